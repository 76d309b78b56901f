using System;
using System.Reflection;
using System.Threading;
using JumpKing;
using JumpKing.Controller;
using JumpKing.GogGalaxy;
using JumpKing.JKMemory.ManagedAssets.ThreadLube;
using JumpKing.SaveThread;
using Xunit;

namespace Tests
{
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    /// <summary>
    /// Starts the program's pieces in the order Program.Run does (crash log, language, Galaxy, save
    /// thread, content thread), creates Game1 and runs its first frame (Initialize, LoadContent, one
    /// Update and Draw). Needs a display (Xvfb) and ALSOFT_DRIVERS=null where there is no sound card.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public Game1 Game { get; }

        readonly SaveManager m_save_manager;
        readonly ContentThread m_content;

        public GameFixture()
        {
            SetProgramField("_crashlog", new ErrorHandling.CrashLog("crashlog.log"));
            try
            {
                LanguageJK.Program.SetLanguage(LanguageJK.Program.LoadLanguageFromFile("language.xml"));
            }
            catch (Exception)
            {
                LanguageJK.Program.SetLanguage(LanguageJK.Languages.English);
            }
            GalaxyManager.Initialize();

            m_save_manager = new SaveManager();
            m_save_manager.ProgramStartInitialize();
            new Thread(m_save_manager.Run) { IsBackground = true }.Start();

            m_content = new ContentThread();
            SetProgramField("content", m_content);
            new Thread(m_content.Run) { IsBackground = true }.Start();

            Game = new Game1();
            Game.RunOneFrame();
        }

        /// <summary>Runs n more frames (Update and Draw each).</summary>
        public void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Game.RunOneFrame();
            }
        }

        public void Dispose()
        {
            m_save_manager.Stop();
            m_content.Stop();
            Game.Dispose();
        }

        // Program keeps the content thread and crash log in private fields that only Run sets.
        static void SetProgramField(string p_name, object p_value)
        {
            typeof(JumpKing.Program).GetField(p_name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, p_value);
        }
    }

    // A keyboard whose held keys a test sets; its bindings are saved under its own name, not the real keyboard's.
    class HeldKeys : IPad
    {
        public int[] held = new int[0];
        readonly KeyboardPad m_keyboard = new KeyboardPad();
        readonly string m_save_identifier;

        public HeldKeys(string p_save_identifier) => m_save_identifier = p_save_identifier;

        public int[] GetPressedButtons() => held;
        public string ButtonToString(int p_button) => m_keyboard.ButtonToString(p_button);
        public PadBinding GetDefaultBind() => m_keyboard.GetDefaultBind();
        public string GetSaveIdentifier() => m_save_identifier;
        public string GetPrintName() => "test keyboard";
        public bool IsConnected() => true;
    }
}
