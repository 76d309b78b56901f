/*
 * Runs the pause menu as a single entity that toggles pause when the menu pad's pause is pressed
 * and, while paused, ticks and draws a behavior tree of menus. When the game is not paused, the
 * tree's root succeeds at once. Otherwise it runs a start sequence that enables or disables the
 * inventory entry, plays the pause transition, then runs the stats panels and the main menu
 * together; if that sequence fails, a Resume node runs. MenuFactory builds the menus and draws
 * them. SetPause resets the tree, so every pause starts from the beginning.
 */
using BehaviorTree;
using BehaviorTree.Util;
using EntityComponent;
using EntityComponent.BT;
using JumpKing.Controller;
using JumpKing.Controller.Slim;
using JumpKing.Level;
using JumpKing.MiscEntities.OldMan;
using JumpKing.PauseMenu.BT;
using JumpKing.PauseMenu.BT.Actions;
using JumpKing.PauseMenu.BT.Stats;
using JumpKing.Util;
using JumpKing.Util.Tags;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace JumpKing.PauseMenu
{
    class PauseManager : Entity, IForeground
    {
        public static readonly GuiFormat GUI_FORMAT = new GuiFormat()
        {
            anchor_bounds = new Rectangle(0, 0, Game1.WIDTH, Game1.HEIGHT),
            anchor = new Vector2(1, 0),
            all_margin = MARGIN,
            element_margin = ELEMENT_MARGIN,
            all_padding = PADDING,
        };
        /// <summary>
        /// Set by the constructor; SetPause does nothing until an instance exists.
        /// </summary>
        public static PauseManager instance;
        MenuFactory m_factory;
        BehaviorTreeComp m_bt_manager;
        const int MARGIN = 16; // outer gap
        const int ELEMENT_MARGIN = 8; // item shadow gap
        const int PADDING = 16; // inner distance to content
        public const int MENU_INDENTATION = 60;
        MenuSelector m_main_menu;
        PauseNode m_pause;
        public PauseManager() : base(false)
        {
            instance = this;
            m_factory = new MenuFactory(this);
            AddComponents();
            m_factory.OnAfterAddComponents();
        }
        void AddComponents()
        {
            m_bt_manager = MakeBT();
            AddComponents(new BlackBoardComp(), m_bt_manager);
        }
        BehaviorTreeComp MakeBT()
        {
            m_pause = new PauseNode(0.15f);

            #region formats

            GuiFormat menu_format = GUI_FORMAT;

            // Narrower variants for submenus: the full width minus 60, minus 120 and minus 180.
            menu_format.anchor_bounds.Width -= MENU_INDENTATION;

            GuiFormat min_menu_format = GUI_FORMAT;
            min_menu_format.anchor_bounds.Width -= 120;

            GuiFormat min_menu_supplementary_format = GUI_FORMAT;
            min_menu_supplementary_format.anchor_bounds.Width -= 180;
#endregion

            m_main_menu = new MenuSelector(GUI_FORMAT);
            // The factory is given the main menu as a drawable.
            m_factory.AddDrawable(m_main_menu);

            #region bottom menu display frame
            BTsimultaneous bottom_menu = new BTsimultaneous();
            {
                var display_stats_format = GUI_FORMAT;

                display_stats_format.anchor = Vector2.Zero;

                bottom_menu.AddChild(new StaticNode(m_factory.CreateStatsDisplay(display_stats_format), BTresult.Failure));

                bottom_menu.AddChild(new StaticNode(m_factory.CreatePauseInfo(), BTresult.Failure));

                bottom_menu.AddChild(m_main_menu);
            }
            #endregion

            #region subsidiary menu logic
            GuiFormat inventory_format = menu_format;
            // Inventory entries sit 1 apart instead of the usual 8.
            inventory_format.element_margin = 1;

            // CreateInventory also hands back full_result, the node used below to decide whether
            // the inventory entry is shown.
            IBTnode min_max_menu = m_factory.CreateInventory(
                    inventory_format,
                    min_menu_format,
                    min_menu_supplementary_format,
                    out RunAllAnySuccess full_result
                );

            TextButton inventory_item = new TextButton(LanguageJK.language.PAUSEMANAGER_INVENTORY, min_max_menu);

            // The wrapper, not inventory_item, goes into the main menu, so the entry can be hidden
            // and shown again in the same place.
            EnableableMenuItem enableable_inventory_item = EnableableMenuItem.CreateEnableableMenuItem(m_main_menu, inventory_item);


            m_main_menu.AddChild(new TextButton(LanguageJK.language.PAUSEMANAGER_RESUME, new Resume()));
            m_main_menu.AddChild(enableable_inventory_item);
            m_main_menu.AddChild(new TextButton(LanguageJK.language.PAUSEMANAGER_OPTIONS, m_factory.CreateOptionsMenu(
                menu_format, min_menu_format, min_menu_supplementary_format)));
            m_main_menu.AddChild(new TextButton(LanguageJK.language.PAUSEMANAGER_SAVEEXIT, m_factory.CreateExitToMenu(menu_format)));
            m_main_menu.AddChild(new TextButton(LanguageJK.language.PAUSEMANAGER_GIVEUP, m_factory.CreateGiveUp(menu_format)));

            // No back button; this runs after all five entries have been added.
            m_main_menu.Initialize(p_include_back: false);
#endregion

            #region start-menu logic

            BTsequencor start_sequence_menu = new BTsequencor();

            // The inventory entry is enabled when full_result succeeds; otherwise the selector
            // falls through to disabling it, so the entry's visibility is decided again on every
            // pause.
            BTsequencor enable_inventory_if_full = new BTsequencor();
            enable_inventory_if_full.AddChild(full_result);
            enable_inventory_if_full.AddChild(new EnableMenuItem(enableable_inventory_item));
            BTselector selector = new BTselector();
            selector.AddChild(enable_inventory_if_full);
            selector.AddChild(new DisableMenuItem(enableable_inventory_item));
            start_sequence_menu.AddChild(selector);

            // The pause transition runs before the menus; while it runs, Draw shows only the main
            // menu's frame.
            start_sequence_menu.AddChild(m_pause);

            start_sequence_menu.AddChild(bottom_menu);
            #endregion

            #region bt root
            BTselector root = new BTselector();
            // When not paused, the inverted check succeeds and nothing else in the tree runs.
            root.AddChild(new BTinvertor(new IsPausedNode()));
            root.AddChild(start_sequence_menu);
            // Reached only when the menu sequence fails.
            root.AddChild(new Resume());
            return new BehaviorTreeComp(root);
            #endregion
        }
        public bool ExitToMenu { get { return _exit_to_menu; } }
        bool _exit_to_menu;
        public void OnExitToMenu()
        {
            _exit_to_menu = true;
        }
        public void PauseUpdate(float p_delta)
        {
            // Pause presses are read here only while unpaused; while paused, the main menu handles
            // its own pause press. The tree ticks on every call either way.
            if (!IsPaused)
            {
                UpdatePause();
            }
            UpdateComponents(p_delta);
        }
        public override void Draw()
        {
            if (!IsPaused)
            {
                return;
            }
            // While the pause node runs, only the main menu's background frame is drawn; the
            // tree's root is then passed to the factory to draw.
            if (m_pause.IsRunning())
            {
                m_main_menu.DrawBgOnly();
            }
            m_factory.Draw(m_bt_manager.GetRaw());
        }
        void UpdatePause()
        {
            if (ControllerManager.instance.MenuController.GetPadState().pause)
            {
                SetPause(!IsPaused);
            }
        }
        public static void SetPause(bool p_pause)
        {
            if (instance != null)
            {
                instance._SetPause(p_pause);
            }
        }
        /// <summary>
        /// The tree is reset both when opening and when closing, so each pause starts again from
        /// the inventory check and the transition.
        /// </summary>
        void _SetPause(bool p_pause)
        {
            _paused = p_pause;
            m_bt_manager.Reset();
            if (IsPaused)
            {
                JKContentManager.Audio.Menu.OnOpenMenu();
                GoToFront();
            }
        }
        bool _paused;
        public bool IsPaused { get { return _paused; } }
        public void Resume()
        {
            // Goes through the static SetPause, so it acts on the current instance.
            SetPause(false);
        }
        public void ForegroundDraw()
        {
            Draw();
        }
    }
}
