/*
 * Drives menu pages built by a MenuFactory as a player would. Each PadState passed to Run is
 * written into MenuController's private _menu_state by reflection, and then the menu tree runs one
 * tick, so one state is one press. The expected press lists count DOWN steps from the first item
 * of each page. The tests change shared statics (the pause manager instance, save data, graphics
 * and sound prefs, the keyboard binding, the inventory), and each test puts what it changed back
 * in a finally block.
 */
using System.Reflection;
using System.Threading;
using BehaviorTree;
using EntityComponent;
using JumpKing;
using JumpKing.Controller;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.MiscEntities.WorldItems.Inventory;
using JumpKing.MiscSystems.Achievements;
using JumpKing.PauseMenu;
using JumpKing.Player.Skins;
using JumpKing.PlayerPreferences;
using JumpKing.PlayerPreferences.Persocom;
using JumpKing.SaveThread;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tests
{
    // Each test opens one page of the menus MenuFactory builds and presses its items as a player would,
    // one menu press per tick.
    [Collection("Game")]
    public class MenuTests
    {
        /// <summary>
        /// The empty press: a tick with nothing pressed, which every press list starts with.
        /// </summary>
        static readonly PadState _ = new PadState();
        static readonly PadState OK = new PadState { confirm = true };
        static readonly PadState DOWN = new PadState { down = true };
        static readonly PadState LEFT = new PadState { left = true };
        static readonly PadState BACK = new PadState { cancel = true };

        /// <summary>
        /// Reflection handles for the menu's press state and for MonoGame's private exit flag,
        /// which Game.Exit sets, so a test can see a quit request and clear it.
        /// </summary>
        static readonly FieldInfo MENU_STATE = typeof(MenuController).GetField("_menu_state", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly FieldInfo SHOULD_EXIT = typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance);

        readonly MenuFactory m_factory;
        readonly GuiFormat m_format = PauseManager.GUI_FORMAT;
        /// <summary>
        /// Counts ticks across Run calls and is passed to each TickData.
        /// </summary>
        int m_tick;

        public MenuTests(GameFixture p_fixture)
        {
            var holder = new Entity();
            holder.AddComponents(new BlackBoardComp());
            // The factory gets an entity with a blackboard; OnAfterAddComponents is called by hand
            // before any page is built.
            m_factory = new MenuFactory(holder);
            m_factory.OnAfterAddComponents();
        }

        // One tick of the menu with these presses of this frame.
        void Run(IBTnode p_menu, params PadState[] p_presses)
        {
            foreach (PadState pressed in p_presses)
            {
                MENU_STATE.SetValue(ControllerManager.instance.MenuController, pressed);
                p_menu.Run(new TickData(1f / 60f, m_tick++));
            }
        }

        [Fact]
        public void PauseOpensOnPauseAndResumeCloses()
        {
            PauseManager previous = PauseManager.instance;
            // A fresh PauseManager takes over PauseManager.instance during the test; the finally
            // block destroys it and restores the previous one.
            var pause = new PauseManager();
            try
            {
                // A pause press on one update opens the pause menu.
                MENU_STATE.SetValue(ControllerManager.instance.MenuController, new PadState { pause = true });
                pause.PauseUpdate(1f / 60f);
                Assert.True(pause.IsPaused);

                for (int i = 0; i < 20; i++)
                {
                    MENU_STATE.SetValue(ControllerManager.instance.MenuController, _);
                    pause.PauseUpdate(1f / 60f);
                }
                // After twenty idle frames, OK on the item under the cursor closes the pause
                // again.
                MENU_STATE.SetValue(ControllerManager.instance.MenuController, OK);
                pause.PauseUpdate(1f / 60f);
                Assert.False(pause.IsPaused);
            }
            finally
            {
                pause.Destroy();
                PauseManager.instance = previous;
            }
        }

        [Fact]
        public void SaveAndExitYesTellsTheGameLoopToExit()
        {
            PauseManager previous = PauseManager.instance;
            var pause = new PauseManager();
            try
            {
                // the cursor starts on No
                Run(m_factory.CreateExitToMenu(m_format), _, DOWN, OK);
                // The menu reaches the fresh PauseManager through PauseManager.instance, the one
                // the finally block restores.
                Assert.True(pause.ExitToMenu);
            }
            finally
            {
                pause.Destroy();
                PauseManager.instance = previous;
            }
        }

        [Fact]
        public void GiveUpDeletesTheSaveAndQuits()
        {
            SaveState state = SaveState.GetDefault();
            state.position = new Vector2(100, -500);
            // A saved position makes the game count as started, so the save's deletion shows up in
            // IsNewGame.
            SaveLube.PlayerPosition = state;
            Assert.False(SaveManager.instance.IsNewGame);
            try
            {
                var menu = m_factory.CreateGiveUp(m_format);
                // DOWN moves from the first item to the second, and OK picks it.
                Run(menu, _, DOWN, OK);
                // The save is wiped and the quit is requested after the press, so this waits up to
                // 200 ticks, 10 ms apart (about 2 seconds), ticking the menu meanwhile.
                for (int i = 0; i < 200 && !(bool)SHOULD_EXIT.GetValue(Game1.instance); i++)
                {
                    Thread.Sleep(10);
                    Run(menu, _);
                }
                Assert.True(SaveManager.instance.IsNewGame);
                Assert.True((bool)SHOULD_EXIT.GetValue(Game1.instance));
            }
            finally
            {
                // Cleared so that the shared game is not left flagged to quit.
                SHOULD_EXIT.SetValue(Game1.instance, false);
            }
        }

        [Fact]
        public void GraphicsSetsWindowModeAndSize()
        {
            GraphicPrefs before = GraphicsPreferencesRuntime.instance.GetPrefs();
            GraphicPrefs borderless = before;
            borderless.screen_mode = ScreenMode.Borderless;
            borderless.size_mode = SizeMode.x2;
            // Starting from borderless at size x2 makes both the change to Windowed and the later
            // change to x1 visible.
            GraphicsPreferencesRuntime.instance.SetPrefs(borderless);
            try
            {
                var options = m_factory.CreateOptionsMenu(m_format, m_format, m_format);
                // Graphics > screen mode > Windowed
                Run(options, _, OK, OK, DOWN, OK);
                Assert.Equal(ScreenMode.Windowed, GraphicsPreferencesRuntime.instance.GetPrefs().screen_mode);
                Assert.False(Game1.instance.Window.IsBorderless || Game1.graphics.IsFullScreen);
                // 960 is 480 times 2, the x2 size kept after the switch to windowed.
                Assert.Equal(960, Game1.graphics.PreferredBackBufferWidth);

                // back to Graphics > size x1
                Run(options, BACK, DOWN, LEFT);
                Assert.Equal(SizeMode.x1, GraphicsPreferencesRuntime.instance.size_mode);
                Assert.Equal(new Point(480, 360), new Point(Game1.graphics.PreferredBackBufferWidth, Game1.graphics.PreferredBackBufferHeight));
            }
            finally
            {
                GraphicsPreferencesRuntime.instance.SetPrefs(before);
            }
        }

        [Fact]
        public void AudioSetsVolumeAndSwitchesMusic()
        {
            SoundPrefs before = SoundPrefsRuntime.instance.GetPrefs();
            SoundPrefs full = before;
            full.master = 1;
            full.music_on = true;
            // Master at 1 and music on, so one step down and the music switch both show as
            // changes.
            SoundPrefsRuntime.instance.SetPrefs(full);
            try
            {
                var options = m_factory.CreateOptionsMenu(m_format, m_format, m_format);
                // Audio > volume one step down, then Music off
                Run(options, _, DOWN, DOWN, OK, LEFT, DOWN, OK);
                SoundPrefs now = SoundPrefsRuntime.instance.GetPrefs();
                // One step below 1 must give 0.9, compared to three decimal places.
                Assert.Equal(0.9f, now.master, 3);
                Assert.False(now.music_on);
                // Only music was switched; sound effects stay on.
                Assert.True(now.sfx_on);
            }
            finally
            {
                SoundPrefsRuntime.instance.SetPrefs(before);
            }
        }

        [Fact]
        public void ControlsDefaultRestoresTheDefaultBinding()
        {
            // The first connected pad is taken as the keyboard, and its binding is put back in the
            // finally block.
            PadInstance keyboard = ControllerManager.instance.GetConnectedPads()[0];
            PadBinding before = keyboard.GetBind();
            PadBinding changed = before.CreateCopy();
            // Jump on W differs from the default, so restoring the defaults can be seen.
            changed.jump = new[] { (int)Microsoft.Xna.Framework.Input.Keys.W };
            keyboard.SetBind(changed);
            try
            {
                var options = m_factory.CreateOptionsMenu(m_format, m_format, m_format);
                // Controls > Default (scan, device, bind primary, bind secondary, default)
                Run(options, _, DOWN, OK, DOWN, DOWN, DOWN, DOWN, OK);
                Assert.True(keyboard.GetBind().IsSame(keyboard.GetPad().GetDefaultBind()));
            }
            finally
            {
                keyboard.SetBind(before);
            }
        }

        [Fact]
        public void ExtrasTimerToggleShowsTheTimer()
        {
            PlayerStats stats = SaveLube.PermanentPlayerStats;
            GeneralSettings settings = SaveLube.generalSettings;
            PlayerStats won = stats;
            won.times_won = 1;
            // One win is recorded before the page is built; the finally block restores the stats
            // and settings.
            SaveLube.PermanentPlayerStats = won;
            try
            {
                var extras = m_factory.CreateExtras(m_format, m_format, m_format);
                // credits, attribution, total stats, timer
                Run(extras, _, DOWN, DOWN, DOWN, OK);
                // OK on the timer item flips the timer setting from whatever it was.
                Assert.NotEqual(settings.gui_use_timer, SaveLube.generalSettings.gui_use_timer);
            }
            finally
            {
                SaveLube.PermanentPlayerStats = stats;
                SaveLube.generalSettings = settings;
            }
        }

        [Fact]
        public void InventoryEquipPutsTheItemOnAndOff()
        {
            Inventory saved = SaveLube.inventory;
            SaveLube.inventory = new Inventory().GetDefault();
            // A default inventory with only the cap added, so the cap is the first item on the
            // page.
            InventoryManager.AddItem(Items.Cap);
            try
            {
                var inventory = m_factory.CreateInventory(m_format, m_format, m_format, out var any_owned);
                // The starting wear state is kept, because the skin state is shared and may
                // already be on.
                bool wearing = SkinManager.IsWearingSkin(Items.Cap);
                // the only item owned is the cap: open it, Equip
                Run(inventory, _, OK, DOWN, OK);
                Assert.NotEqual(wearing, SkinManager.IsWearingSkin(Items.Cap));
                // A second OK on the same item flips the cap back to its starting state.
                Run(inventory, _, OK);
                Assert.Equal(wearing, SkinManager.IsWearingSkin(Items.Cap));
            }
            finally
            {
                // The cap is taken off and the saved inventory put back, whatever the test left.
                SkinManager.SetSkinEnabled(Items.Cap, false);
                SaveLube.inventory = saved;
            }
        }
    }
}
