/*
 * Starts the game process: it creates a crash log, sets the UI language, initializes
 * GalaxyManager, starts a save worker and a content worker on their own threads, then runs Game1
 * on the calling thread until it exits. An exception from the game loop is logged, shown in a
 * message box and followed by stopping both workers. The content worker is kept in a static field
 * so other code can reach it through contentThread once Run has assigned it; before that it is
 * null. Platform queries are fixed to PC.
 */
using ErrorHandling;
using JumpKing.GogGalaxy;
using JumpKing.JKMemory.ManagedAssets.ThreadLube;
using JumpKing.SaveThread;
using LanguageJK;
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace JumpKing
{
    public static class Program
    {
        public enum HardwarePlatform
        {
            Console,
            PC,
        }

        private static ContentThread content;

        private static CrashLog _crashlog;

        private static bool InitSteam()
        {
            GalaxyManager.Initialize();
            return true;
        }
        /// <summary>
        /// Removes steam_appid.txt if present. A failed delete is only printed; the second
        /// existence check is what sets p_quit_program, so the caller sees true only when the file
        /// is still there afterwards.
        /// </summary>
        private static void DeleteSteamAppID(out bool p_quit_program)
        {
            p_quit_program = false;
            if (File.Exists("steam_appid.txt"))
            {
                try
                {
                    File.Delete("steam_appid.txt");
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
                if (File.Exists("steam_appid.txt"))
                {
                    Console.WriteLine("Cannot delete steam_appid.txt. Quitting...");
                    p_quit_program = true;
                }
            }
        }

        public static ContentThread contentThread { get => content; }

        public static CrashLog crashLog => _crashlog;

        public static void Run()
        {
            // Created before anything else so that a failure while loading language.xml can
            // already be written to crashlog.log.
            _crashlog = new CrashLog("crashlog.log");
            try
            {
                LanguageJK.Program.SetLanguage(LanguageJK.Program.LoadLanguageFromFile("language.xml"));
            }
            catch (Exception e)
            {
                _crashlog.AddErrorMessage(e.ToString());
                // Any read or parse error leaves the game in English instead of stopping start-up.
                LanguageJK.Program.SetLanguage(Languages.English);
            }
            if (!InitSteam())
            {
                return;
            }
            // ProgramStartInitialize is called on this thread before Run is handed to the worker
            // thread.
            SaveManager save_manager = new SaveManager();
            save_manager.ProgramStartInitialize();
            Thread save_thread = new Thread(new ThreadStart(save_manager.Run));
            save_thread.Start();
            content = new ContentThread();
            Thread content_thread = new Thread(new ThreadStart(content.Run));
            content_thread.Start();
            try
            {
                using (Game1 game1 = new Game1())
                {
                    game1.Run();
                }
            }
            catch (Exception e)
            {
                save_manager.Stop();
                content.Stop();
                _crashlog.AddErrorMessage(e.ToString());
                MessageBox.Show(e.Message + "\n\n" + e.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // Reached both after a normal exit and after the catch block, so the workers are told
            // to stop either way.
            save_manager.Stop();
            content.Stop();
        }

        /// <summary>
        /// Returns PC unconditionally, so IsPC is true and IsConsole is false.
        /// </summary>
        public static HardwarePlatform GetPlatform() => HardwarePlatform.PC;

        public static bool IsPC() => GetPlatform() == HardwarePlatform.PC;

        public static bool IsConsole() => GetPlatform() != HardwarePlatform.PC; //hah we don't even support consoles
    }
}
