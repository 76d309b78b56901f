/*
 * Stand-in for System.Windows.Forms.MessageBox, the dialog Program.Run shows after a crash. Windows
 * Forms can't be loaded by the .NET runtime the game runs on here, so the stand-in writes the
 * caption and message to standard error instead. It holds only what Program.Run calls.
 */
using System;

namespace System.Windows.Forms
{
    public enum MessageBoxButtons
    {
        OK,
    }

    public enum MessageBoxIcon
    {
        Hand = 16,
    }

    public enum DialogResult
    {
        OK = 1,
    }

    public static class MessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Console.Error.WriteLine(caption + ": " + text);
            return DialogResult.OK;
        }
    }
}
