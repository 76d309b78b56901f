using System;
using Steamworks;
using System.Windows.Forms;

namespace SteamJK
{
#if WINDOWS || LINUX
    /// <summary>
    /// The main class.
    /// </summary>
    public static class Program
    {
        [STAThread]
        private static void Main()
        {
            JumpKing.Program.Run();
        }
    }
#endif
}
