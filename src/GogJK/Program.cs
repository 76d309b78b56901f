/*
 * Process entry point for this build. It is marked STAThread and hands straight to the shared game
 * startup.
 */
using System;

namespace GogJK
{
    public static class Program
    {
        [STAThread]
        static void Main()
            => JumpKing.Program.Run();
    }
}
