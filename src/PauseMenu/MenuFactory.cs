/*
 * Builds the pause menu's screens as behavior-tree nodes: confirmation dialogs, the inventory,
 * options, stats, extras and the controller-binding flow. Each builder makes a MenuSelector or
 * DisplayFrame, adds it to m_drawables and returns it, so the caller can nest it under a
 * TextButton as the node that button opens. Draw later walks m_drawables in list order and draws
 * each entry whose node is running at the BTmanager's current tick. The only shared state beyond
 * that list is the bind-unsaved blackboard key on m_entity. OnAfterAddComponents clears that key,
 * and every binding, default, save, load or revert step sets it to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using BehaviorTree;
using BehaviorTree.Util;
using EntityComponent;
using LanguageJK;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.PauseMenu.BT;
using JumpKing.Util;
using JumpKing.MiscSystems.Achievements;
using JumpKing.XnaWrappers;
using JumpKing.PlayerPreferences;
using JumpKing.SaveThread;
using JumpKing.PauseMenu.BT.Actions;
using JumpKing.Controller;
using JumpKing.PauseMenu.BT.Actions.ScreenOptions;
using JumpKing.MiscEntities.WorldItems.Inventory;
using BindController = JumpKing.PauseMenu.BT.Actions.BindController;
using Possessions = JumpKing.PauseMenu.BT.Actions.Possessions;
using Stats = JumpKing.PauseMenu.BT.Stats;

namespace JumpKing.PauseMenu
{
    /// <summary>
    /// Owns the list of menu nodes to draw, plus the entity whose blackboard and bind nodes the
    /// control menus use.
    /// </summary>
    class MenuFactory : Entity
    {
        /// <summary>
        /// Entity given to every BindController node and SetBBKeyNode, and whose BlackBoardComp
        /// holds the unsaved-bindings key.
        /// </summary>
        private readonly Entity m_entity;
        private const int MARGIN = 16;
        private const int ELEMENT_MARGIN = 8;
        private const int PADDING = 16;
        private const int MENU_INDENTATION = 60;
        /// <summary>
        /// Base full-screen format with anchor (1,0). It is used as given nowhere else here, but
        /// CreatePauseInfo starts from a copy of it.
        /// </summary>
        private static readonly GuiFormat GUI_FORMAT = new GuiFormat
        {
            anchor_bounds = new Rectangle(0, 0, Game1.WIDTH, Game1.HEIGHT),
            anchor = new Vector2(1, 0),

            all_margin = MARGIN,
            element_margin = ELEMENT_MARGIN,
            all_padding = PADDING,
        };

        /// <summary>
        /// Left column of the controls screen, a 240-pixel-wide band from x=0. Its right margin is
        /// cut to ELEMENT_MARGIN (8) so it sits close to the right column.
        /// </summary>
        private static readonly GuiFormat CONTROLS_GUI_FORMAT_LEFT = new GuiFormat
        {
            anchor_bounds = new Rectangle(0, 0, 240, Game1.HEIGHT),
            anchor = new Vector2(0, 0),

            margin = new GuiSpacing { top = MARGIN, left = MARGIN, right = ELEMENT_MARGIN, bottom = MARGIN },
            element_margin = ELEMENT_MARGIN,
            all_padding = PADDING,
        };

        /// <summary>
        /// Right column of the controls screen, the 240-pixel band starting at x=240. It mirrors
        /// the left column, with the reduced margin on its left side.
        /// </summary>
        private static readonly GuiFormat CONTROLS_GUI_FORMAT_RIGHT = new GuiFormat
        {
            anchor_bounds = new Rectangle(240, 0, 240, Game1.HEIGHT),
            anchor = new Vector2(0, 0),

            margin = new GuiSpacing { top = MARGIN, left = ELEMENT_MARGIN, right = MARGIN, bottom = MARGIN },
            element_margin = ELEMENT_MARGIN,
            all_padding = PADDING,
        };

        /// <summary>
        /// Draw order is list order. Builders append, except CreateBindControls, which inserts its
        /// display frame at an index it recorded earlier.
        /// </summary>
        private List<IDrawable> m_drawables = new List<IDrawable>();
        private List<IDrawable> Drawables { get { return m_drawables; } }

        /// <summary>
        /// Lets outside code register extra drawables. Draw casts every entry to IBTnode, so
        /// anything added here must implement that too.
        /// </summary>
        public void AddDrawable(IDrawable p_drawable)
        {
            Drawables.Add(p_drawable);
        }

        public MenuFactory(Entity p_entity)
        {
            m_entity = p_entity;
        }

        /// <summary>
        /// Sets the unsaved-bindings key to false before any menu runs. m_entity must already hold
        /// a BlackBoardComp, because the GetComponent result is used directly.
        /// </summary>
        public void OnAfterAddComponents()
        {
            m_entity.GetComponent<BlackBoardComp>().Set(BindController.SaveNotifier.BBKEY_CHECK_IF_UNSAVED, false);
        }

        /// <summary>
        /// Confirmation dialog with three children: a red warning line, "No", which backs out of
        /// this same menu through MenuSelectorBack, and "Yes", which runs ExitToMainMenu.
        /// </summary>
        public MenuSelector CreateExitToMenu(GuiFormat p_format)
        {
            MenuSelector menu = new MenuSelector(p_format);
            m_drawables.Add(menu);

            menu.AddChild(new TextInfo(language.MENUFACTORY_SAVEGAME_AREYOUSURE, Color.Red));
            menu.AddChild(new TextButton(language.MENUFACTORY_NO, new MenuSelectorBack(menu)));
            menu.AddChild(new TextButton(language.MENUFACTORY_YES, new BT.Actions.ExitToMainMenu()));
            menu.Initialize();
            return menu;
        }

        /// <summary>
        /// Same three-child dialog as CreateExitToMenu, except that "Yes" runs Quit.
        /// </summary>
        public MenuSelector CreateQuit(GuiFormat p_format)
        {
            MenuSelector menu = new MenuSelector(p_format);
            m_drawables.Add(menu);

            menu.AddChild(new TextInfo(language.MENUFACTORY_SAVEGAME_AREYOUSURE, Color.Red));
            menu.AddChild(new TextButton(language.MENUFACTORY_NO, new MenuSelectorBack(menu)));
            menu.AddChild(new TextButton(language.MENUFACTORY_YES, new Quit()));
            menu.Initialize();
            return menu;
        }

        /// <summary>
        /// Dialog like CreateQuit, but the confirm button runs a BTsequencor whose children are
        /// delete save, give-up achievement, then Quit, in that order.
        /// </summary>
        public MenuSelector CreateGiveUp(GuiFormat p_format)
        {
            MenuSelector menu = new MenuSelector(p_format);
            m_drawables.Add(menu);

            var success = new BTsequencor();
            success.AddChild(new DeleteSaveFile());
            success.AddChild(new OnGiveUpAch());
            success.AddChild(new Quit());

            menu.AddChild(new TextInfo(language.MENUFACTORY_SAVEGAME_AREYOUSURE, Color.Red));
            menu.AddChild(new TextButton(language.MENUFACTORY_NO, new MenuSelectorBack(menu)));
            menu.AddChild(new TextButton(language.MENUFACTORY_SAVEGAME_DELETE_SAVE, success));
            menu.Initialize();
            return menu;
        }

        /// <summary>
        /// Like CreateGiveUp, but the caller's p_on_delete takes Quit's place as the last step
        /// after the save is deleted and the new-game achievement runs.
        /// </summary>
        public MenuSelector CreateNewGame(GuiFormat p_format, IBTnode p_on_delete)
        {
            MenuSelector menu = new MenuSelector(p_format);
            m_drawables.Add(menu);

            var success = new BTsequencor();
            success.AddChild(new DeleteSaveFile());
            success.AddChild(new OnNewGameAch());
            success.AddChild(p_on_delete);

            menu.AddChild(new TextInfo(language.MENUFACTORY_SAVEGAME_AREYOUSURE, Color.Red));
            menu.AddChild(new TextButton(language.MENUFACTORY_NO, new MenuSelectorBack(menu)));
            menu.AddChild(new TextButton(language.MENUFACTORY_SAVEGAME_DELETE_SAVE, success));
            menu.Initialize();
            return menu;
        }

        /// <summary>
        /// Registers one button per item on an InventoryCreator. Wearables get an item menu with a
        /// ToggleSkin for that item. The rest get an item menu holding only "Inspect". The
        /// creator's selector is registered first, so it is drawn before every item menu.
        /// </summary>
        public IBTnode CreateInventory(GuiFormat p_format, GuiFormat p_item_format, GuiFormat p_inspect_format, out RunAllAnySuccess p_inventory_condition)
        {
            InventoryButton.InventoryCreator creator = InventoryButton
                .CreateInventoryCreator(p_format);
            m_drawables.Add(creator.selector);


            creator.CreateInventoryButton(Items.Crown, CreateItemMenu<Possessions.ToggleSkin>(p_item_format, p_inspect_format,
                language.MENUFACTORY_INVENTORY_CROWN_DESC,
                new Possessions.ToggleSkin(Items.Crown)));

            creator.CreateInventoryButton(Items.CrownNBP, CreateItemMenu<Possessions.ToggleSkin>(p_item_format, p_inspect_format,
                language.MENUFACTORY_INVENTORY_CROWNNBP_DESC,
                new Possessions.ToggleSkin(Items.CrownNBP)));

            creator.CreateInventoryButton(Items.CrownOwl, CreateItemMenu<Possessions.ToggleSkin>(p_item_format, p_inspect_format,
                language.MENUFACTORY_CROWN_OWL,
                new Possessions.ToggleSkin(Items.CrownOwl)));

            creator.CreateInventoryButton(Items.CapeOwl, CreateItemMenu<Possessions.ToggleSkin>(p_item_format, p_inspect_format,
                language.MENUFACTORY_KINGS_CAPE,
                new Possessions.ToggleSkin(Items.CapeOwl)));

            creator.CreateInventoryButton(Items.Cap, CreateItemMenu<Possessions.ToggleSkin>(p_item_format, p_inspect_format,
                language.MENUFACTORY_INVENTORY_CAP_DESC,
                new Possessions.ToggleSkin(Items.Cap)));

            creator.CreateInventoryButton(Items.GnomeHat, CreateItemMenu<Possessions.ToggleSkin>(p_item_format, p_inspect_format,
                language.MENUFACTORY_GNOME_HAT,
                new Possessions.ToggleSkin(Items.GnomeHat)));

            creator.CreateInventoryButton(Items.Shoes, CreateItemMenu<Possessions.ToggleSkin>(p_item_format, p_inspect_format,
                language.MENUFACTORY_INVENTORY_SHOES_DESC,
                new Possessions.ToggleSkin(Items.Shoes)));

            creator.CreateInventoryButton(Items.GiantBoots, CreateItemMenu<Possessions.ToggleSkin>(p_item_format, p_inspect_format,
                language.MENUFACTORY_INVENTORY_GIANTBOOTS_DESC,
                new Possessions.ToggleSkin(Items.GiantBoots)));

            creator.CreateInventoryButton(Items.YellowShoes, CreateItemMenu<Possessions.ToggleSkin>(p_item_format, p_inspect_format,
                language.MENUFACTORY_YELLOW_SHOES,
                new Possessions.ToggleSkin(Items.YellowShoes)));

            creator.CreateInventoryButton(Items.Tunic, CreateItemMenu<Possessions.ToggleSkin>(p_item_format, p_inspect_format,
                language.MENUFACTORY_TUNIC,
                new Possessions.ToggleSkin(Items.Tunic)));

            creator.CreateInventoryButton(Items.SnakeRing, CreateItemMenu<Possessions.ToggleSkin>(p_item_format, p_inspect_format,
                language.MENUFACTORY_INVENTORY_SNAKERING_DESC,
                new Possessions.ToggleSkin(Items.SnakeRing)));
            
            // From here on, items use the non-generic overload, so their menus have no toggle,
            // only "Inspect".
            creator.CreateInventoryButton(Items.GoldRing, CreateItemMenu(p_item_format, p_inspect_format,
                language.MENUFACTORY_INVENTORY_GOLDRING_DESC));

            creator.CreateInventoryButton(Items.Silver, CreateItemMenu(p_item_format, p_inspect_format,
                language.MENUFACTORY_INVENTORY_SILVER_DESC));

            creator.CreateInventoryButton(Items.Ruby, CreateItemMenu(p_item_format, p_inspect_format,
                language.MENUFACTORY_INVENTORY_RUBY_DESC));

            creator.CreateInventoryButton(Items.GhostFragment, CreateItemMenu(p_item_format, p_inspect_format,
                language.MENUFACTORY_GHOST_FRAGMENT));

            creator.CreateInventoryButton(Items.Shroom, CreateItemMenu(p_item_format, p_inspect_format,
                language.MENUFACTORY_SHROOM));

            creator.CreateInventoryButton(Items.BugNote, CreateItemMenu(p_item_format, p_inspect_format,
                language.MENUFACTORY_INVENTORY_BUG_NOTE_DESC));



            // Read only after every button is registered. The out condition and the returned node
            // both come from the creator's accumulated state.
            p_inventory_condition = creator.GetFinalInventoryEnableSequence();
            return creator.GetFinalMenuNode();




        }

        /// <summary>
        /// T is ToggleItemEquip only to satisfy the generic constraint. The params array is empty,
        /// so the resulting menu holds just the "Inspect" button.
        /// </summary>
        private MenuSelector CreateItemMenu(GuiFormat p_format, GuiFormat p_inspect_format, string p_description)
        {
            return CreateItemMenu<Possessions.ToggleItemEquip>(p_format, p_inspect_format, p_description);
        }

        /// <summary>
        /// Builds two menus. The first is an inspect menu whose lines are the description fitted to
        /// p_inspect_format. The second is the item menu, with "Inspect" first and then each
        /// p_menuitems node in the order given. Both are registered with the item menu ahead of
        /// inspect, so inspect is drawn after it.
        /// </summary>
        private MenuSelector CreateItemMenu<T>(GuiFormat p_format, GuiFormat p_inspect_format, string p_description, params T[] p_menuitems) where T : IBTnode, IMenuItem
        {
            MenuSelector menu = new MenuSelector(p_format);
            MenuSelector inspect = new MenuSelector(p_inspect_format);

            // ' ' is passed as the split character, so the description is fitted by breaking at
            // spaces.
            var description = TextInfo.CreateFittedInfo(p_inspect_format, p_description, Color.Gray, JKContentManager.Font.MenuFont, ' ');
            foreach (var info in description)
            {
                inspect.AddChild(info);
            }
            inspect.Initialize(true);

            menu.AddChild(new TextButton(language.MENUFACTORY_INSPECT, inspect));

            foreach (var node in p_menuitems)
            {
                menu.AddChild(node);
            }

            menu.Initialize(true);

            m_drawables.Add(menu);
            m_drawables.Add(inspect);
            return menu;
        }

        /// <summary>
        /// Graphics is added only when Program.IsPC() is true. On other platforms the menu has just
        /// Controls and Audio, in that order.
        /// </summary>
        public MenuSelector CreateOptionsMenu(GuiFormat p_format, GuiFormat p_subformat, GuiFormat p_sub_sub_format)
        {
            MenuSelector menu = new MenuSelector(p_format);
            m_drawables.Add(menu);

            // The graphics submenu gets p_subformat, and its screen-mode chooser gets
            // p_sub_sub_format.
            if (Program.IsPC())
                menu.AddChild(new TextButton(language.MENUFACTORY_GRAPHICS,
                    CreateGraphicsOptions(p_subformat, p_sub_sub_format)));

            menu.AddChild(new TextButton(language.MENUFACTORY_CONTROLS, CreateBindControls()));

            menu.AddChild(new TextButton(language.MENUFACTORY_AUDIO, CreateAudioOptions(p_subformat)));

            menu.Initialize(true);

            return menu;
        }

        /// <summary>
        /// Current-type stats (session, time, jumps, falls) in a DisplayFrame built with
        /// BTresult.Running. It is registered after Initialize.
        /// </summary>
        public DisplayFrame CreateStatsDisplay(GuiFormat p_format)
        {
            DisplayFrame display = new DisplayFrame(p_format, BTresult.Running);

            var type = Stats.StatType.Current;

            display.AddChild(new Stats.SessionInfo(type));
            display.AddChild(new Stats.TimeInfo(type));
            display.AddChild(new Stats.JumpInfo(type));
            display.AddChild(new Stats.FallInfo(type));
            display.Initialize();

            m_drawables.Add(display);
            return display;
        }

        /// <summary>
        /// CreateMenuSelector already registers the menu. Total-type stats show time, jumps and
        /// falls, with no session line.
        /// </summary>
        public MenuSelector CreateTotalStatsMenu(GuiFormat p_format)
        {
            var menu = CreateMenuSelector(p_format);

            var type = Stats.StatType.Total;

            menu.AddChild(new Stats.TimeInfo(type));
            menu.AddChild(new Stats.JumpInfo(type));
            menu.AddChild(new Stats.FallInfo(type));

            menu.Initialize(true);

            return menu;
        }

        /// <summary>
        /// Derived from GUI_FORMAT. Margin 16/2 = 8, padding 16/2 + 1 = 9, element margin 0, and
        /// the anchor moves from (1,0) to (0.5,1). It holds a single objective text line.
        /// </summary>
        public DisplayFrame CreatePauseInfo()
        {
            var format = GUI_FORMAT;
            format.all_margin /= 2;
            format.all_padding /= 2;
            format.all_padding += 1;
            format.element_margin = 0;
            format.anchor = new Vector2(.5f, 1);

            DisplayFrame display = new DisplayFrame(format, BTresult.Running);
            display.AddChild(new TextInfo(language.MENUFACTORY_OBJECTIVE, Color.White));

            display.Initialize();
            m_drawables.Add(display);

            return display;
        }

        /// <summary>
        /// Extras menu with four possible buttons: credits, font attribution, total stats, and an
        /// in-game timer toggle that is shown only after a win.
        /// </summary>
        public MenuSelector CreateExtras(GuiFormat p_format, GuiFormat p_sub_format, GuiFormat p_credits_format)
        {
            MenuSelector menu = CreateMenuSelector(p_format);


            MenuSelector credits = CreateMenuSelector(p_credits_format);
            // For each entry of name_credits, collects the header field of every FULL_CREDITS
            // entry whose people contains it, comma-joined. For example, two matches A and B give
            // "A, B". An entry with no match gives an empty string.
            foreach (string header in LanguageManager.name_credits)
            {
                credits.AddChild(new TextInfo(header, Color.Gray));

                string people = "";
                foreach (var name_credit in LanguageManager.FULL_CREDITS)
                {
                    if (name_credit.people.Contains(header))
                    {
                        if (people.Length > 0)
                        {
                            people += ", ";
                        }
                        people += name_credit.header;
                    }
                }

                // Fitted with ',' as the split character. Each resulting line then loses its
                // leading commas and spaces and gets a two-space indent, so "A, B" split across
                // lines shows as "  A" and "  B".
                var people_credits = TextInfo.CreateFittedInfo(p_credits_format, people, Color.Gray, JKContentManager.Font.MenuFontSmall, ',');
                foreach (var info in people_credits)
                {
                    info.Text = "  " + info.Text.TrimStart(',', ' ');
                    if (info.Text != null)
                        credits.AddChild(info);
                }

                // Adds a 4-unit vertical gap after each credit group.
                credits.AddChild(new ItemSpacing(0, 4));
            }

            credits.Initialize(true);
            menu.AddChild(new TextButton(language.MENUFACTORY_CREDITS, credits));

            MenuSelector attribution = CreateMenuSelector(p_sub_format);
            attribution.AddChild(new TextInfo(LanguageJK.Util.ParseString(
                language.MENUFACTORY_CREDIT_FONT_ATTRIBUTION,
                LanguageManager._FONT_ATTRIBUTION), Color.Gray));
            attribution.Initialize(true);
            menu.AddChild(new TextButton(language.MENUFACTORY_CREDIT_ATTRIBUTION, attribution));

            menu.AddChild(new TextButton(language.MENUFACTORY_TOTAL_STATS,
                                         CreateTotalStatsMenu(p_sub_format)));


            // Read from permanent stats while the menu is being built, so the toggle appears only
            // if times_won was above zero at that moment.
            if (SaveLube.PermanentPlayerStats.times_won > 0)
            {
                menu.AddChild(new ToggleInGameTimer());
            }

            menu.Initialize(true);
            return menu;
        }



        /// <summary>
        /// Creates and registers a MenuSelector in one step. Callers still add children and call
        /// Initialize themselves.
        /// </summary>
        private MenuSelector CreateMenuSelector(GuiFormat p_format)
        {
            MenuSelector menu = new MenuSelector(p_format);
            m_drawables.Add(menu);
            return menu;
        }

        /// <summary>
        /// The volume slider is PC-only. The music, SFX and ambience toggles are always added, in
        /// that order.
        /// </summary>
        private MenuSelector CreateAudioOptions(GuiFormat p_format)
        {
            MenuSelector audio = CreateMenuSelector(p_format);

            if (Program.IsPC())
                audio.AddChild(new VolumeSlider());

            audio.AddChild(SoundToggle.CreateSoundToggle(SoundType.Music));
            audio.AddChild(SoundToggle.CreateSoundToggle(SoundType.SFX));
            audio.AddChild(SoundToggle.CreateSoundToggle(SoundType.Ambience));

            audio.Initialize(true);

            return audio;
        }

        /// <summary>
        /// The screen-mode chooser has one button per ScreenMode value, labelled with the enum name
        /// through ToString. ScreenOptionsLabelButton opens that chooser, and SizeModeOption sits
        /// below it.
        /// </summary>
        private IBTnode CreateGraphicsOptions(GuiFormat p_format, GuiFormat p_sub_format)
        {
            MenuSelector graphics = new MenuSelector(p_format);
            m_drawables.Add(graphics);

            MenuSelector select_fullscreen = CreateMenuSelector(p_sub_format);


            select_fullscreen.AddChild(new TextButton(PlayerPreferences.Persocom.ScreenMode.Borderless.ToString(),
                new EnableFullscreen(PlayerPreferences.Persocom.ScreenMode.Borderless)));

            select_fullscreen.AddChild(new TextButton(PlayerPreferences.Persocom.ScreenMode.Windowed.ToString(),
                new EnableFullscreen(PlayerPreferences.Persocom.ScreenMode.Windowed)));

            select_fullscreen.AddChild(new TextButton(PlayerPreferences.Persocom.ScreenMode.Fullscreen.ToString(),
                new EnableFullscreen(PlayerPreferences.Persocom.ScreenMode.Fullscreen)));

            select_fullscreen.Initialize(true);

            graphics.AddChild(new ScreenOptionsLabelButton(JKContentManager.Font.MenuFont, select_fullscreen));
            graphics.AddChild(new SizeModeOption());

            graphics.Initialize(true);

            return graphics;
        }

        /// <summary>
        /// Two side-by-side panels under one BTsimultaneous. The left is a menu of scan, device
        /// select, primary and secondary bind, default, save and load. The right is a frame listing
        /// the eight current bindings.
        /// </summary>
        private BTsimultaneous CreateBindControls()
        {
            MenuSelector control_menu = new MenuSelector(CONTROLS_GUI_FORMAT_LEFT);

            BTsimultaneous controls = new BTsimultaneous();
            controls.AddChild(control_menu);
            m_drawables.Add(control_menu);

            SpriteFont font = JKContentManager.Font.MenuFontSmall;

            control_menu.AddChild(new TextButton(language.MENUFACTORY_INPUT_SCAN_FOR_DEVICES,
                                                 new GetSlimDevices(), font));
            control_menu.AddChild(new BindController.SelectDevice(m_entity));

            // Recorded before the two MakeBindController calls, which each append a confirmation
            // plus eight bind frames. If Count is 10 here, those 18 entries take indices 10–27.
            // The display inserted at 10 then moves them to 11–28, so the display is drawn after
            // control_menu and before every bind popup.
            int insert_location = m_drawables.Count;


            // Order index 0 feeds the primary bind button and 1 the secondary.
            IBTnode bind_panel_primary = MakeBindController(0);
            IBTnode bind_panel_secondary = MakeBindController(1);
            control_menu.AddChild(new TextButton(language.MENUFACTORY_INPUT_BIND_PRIMARY,
                                                 bind_panel_primary, font));
            control_menu.AddChild(new TextButton(language.MENUFACTORY_INPUT_BIND_SECONDARY,
                                                 bind_panel_secondary, font));

            // Default, save and load each run their action first and then set the unsaved-bindings
            // key to true, as the next child of a BTsequencor.
            BTsequencor set_default = new BTsequencor();
            set_default.AddChild(new BindController.BindDefault(m_entity));
            set_default.AddChild(new EntityComponent.BT.SetBBKeyNode<bool>(m_entity, BindController.SaveNotifier.BBKEY_CHECK_IF_UNSAVED, true));
            control_menu.AddChild(new TextButton(language.MENUFACTORY_INPUT_DEFAULT,
                                                 set_default, font));

            BTsequencor save_bind = new BTsequencor();
            save_bind.AddChild(new BindController.SaveBind(m_entity));
            save_bind.AddChild(new EntityComponent.BT.SetBBKeyNode<bool>(m_entity, BindController.SaveNotifier.BBKEY_CHECK_IF_UNSAVED, true));
            // Save and load buttons are wrapped in SaveNotifier with m_entity, the same entity
            // whose blackboard key these sequences set.
            control_menu.AddChild(new BindController.SaveNotifier(m_entity,
                new TextButton(language.MENUFACTORY_SAVE,
                save_bind, font)));

            BTsequencor load_bind = new BTsequencor();
            load_bind.AddChild(new BindController.LoadBind(m_entity));
            load_bind.AddChild(new EntityComponent.BT.SetBBKeyNode<bool>(m_entity, BindController.SaveNotifier.BBKEY_CHECK_IF_UNSAVED, true));
            control_menu.AddChild(new BindController.SaveNotifier(m_entity,
                new TextButton(language.MENUFACTORY_LOAD,
                load_bind, font)));


            control_menu.Initialize(true);
            control_menu.GetBounds();

            // Uses the right-column format. It shows the eight pad buttons in the same order that
            // MakeBindController binds them.
            DisplayFrame display = new DisplayFrame(CONTROLS_GUI_FORMAT_RIGHT, BTresult.Running);

            display.AddChild(new BindController.DisplayBinding(m_entity, JKpadButtons.Up));
            display.AddChild(new BindController.DisplayBinding(m_entity, JKpadButtons.Down));
            display.AddChild(new BindController.DisplayBinding(m_entity, JKpadButtons.Left));
            display.AddChild(new BindController.DisplayBinding(m_entity, JKpadButtons.Right));

            display.AddChild(new BindController.DisplayBinding(m_entity, JKpadButtons.Jump));
            display.AddChild(new BindController.DisplayBinding(m_entity, JKpadButtons.Confirm));
            display.AddChild(new BindController.DisplayBinding(m_entity, JKpadButtons.Cancel));
            display.AddChild(new BindController.DisplayBinding(m_entity, JKpadButtons.Pause));

            display.Initialize();
            m_drawables.Insert(insert_location, display);

            // The display joins control_menu under the simultaneous node, wrapped in a StaticNode
            // built with BTresult.Failure.
            controls.AddChild(new StaticNode(display, BTresult.Failure));

            return controls;
        }

        /// <summary>
        /// Builds the bind flow for one binding slot (p_order_index). First catch_save. Then wait
        /// until there is no menu input. Then one frame per button, in the order Up, Down, Left,
        /// Right, Jump, Confirm, Cancel, Pause. Then wait until there is no input, and finally a
        /// keep-changes dialog. The whole flow is the first child of a BTselector whose second
        /// child plays MenuFail.
        /// </summary>
        private IBTnode MakeBindController(int p_order_index)
        {
            // Centred format (anchor 0.5,0.5) over the full screen. The confirmation and all eight
            // bind frames share it.
            var gui = new GuiFormat
            {
                anchor_bounds = new Rectangle(0, 0, Game1.WIDTH, Game1.HEIGHT),
                anchor = new Vector2(.5f, .5f),

                all_margin = MARGIN,
                element_margin = ELEMENT_MARGIN,
                all_padding = PADDING,
            };



            BindController.BindCatchSave catch_save = new BindController.BindCatchSave(m_entity);
            BindController.BindCatchRevert catch_revert = new BindController.BindCatchRevert(m_entity);
            MenuSelector confirmation = new MenuSelector(gui);
            // Escape is disabled, so the dialog can only end through the timer, "No" or "Yes".
            confirmation.AllowEscape = false;
            MenuSelectorBack revert = new MenuSelectorBack(confirmation);
            // Revert order: restore through catch_revert, set the unsaved key, then back out of
            // the dialog. The timer and the "No" button share this one node.
            BTsequencor revert_action = new BTsequencor();
            revert_action.AddChild(catch_revert);
            revert_action.AddChild(new EntityComponent.BT.SetBBKeyNode<bool>(m_entity, BindController.SaveNotifier.BBKEY_CHECK_IF_UNSAVED, true));
            revert_action.AddChild(revert);
            // Built with 5 and revert_action. It is also the node passed to SetNodeForceRun below.
            TimerAction revert_timer = new TimerAction(language.MENUFACTORY_REVERTS_IN, 5, Color.Gray, revert_action);
            confirmation.AddChild(new TextInfo(language.MENUFACTORY_KEEPCHANGES, Color.Gray));
            confirmation.AddChild(revert_timer);
            confirmation.AddChild(new TextButton(language.MENUFACTORY_NO, revert_action));
            // "Yes" only backs out, keeping the bindings captured during the flow.
            confirmation.AddChild(new TextButton(language.MENUFACTORY_YES, revert));
            confirmation.SetNodeForceRun(revert_timer);
            confirmation.Initialize();

            m_drawables.Add(confirmation);

            BTsequencor set_bindings = new BTsequencor();
            set_bindings.AddChild(catch_save);
            set_bindings.AddChild(new BindController.WaitUntilNoMenuInput());
            set_bindings.AddChild(MakeBindButtonMenu(JKpadButtons.Up, gui, p_order_index));
            set_bindings.AddChild(MakeBindButtonMenu(JKpadButtons.Down, gui, p_order_index));
            set_bindings.AddChild(MakeBindButtonMenu(JKpadButtons.Left, gui, p_order_index));
            set_bindings.AddChild(MakeBindButtonMenu(JKpadButtons.Right, gui, p_order_index));
            set_bindings.AddChild(MakeBindButtonMenu(JKpadButtons.Jump, gui, p_order_index));
            set_bindings.AddChild(MakeBindButtonMenu(JKpadButtons.Confirm, gui, p_order_index));
            set_bindings.AddChild(MakeBindButtonMenu(JKpadButtons.Cancel, gui, p_order_index));
            set_bindings.AddChild(MakeBindButtonMenu(JKpadButtons.Pause, gui, p_order_index));
            set_bindings.AddChild(new BindController.WaitUntilNoInput(m_entity));
            set_bindings.AddChild(confirmation);

            var bindings = new BTselector();
            bindings.AddChild(set_bindings);
            bindings.AddChild(new Util.PlaySFX(JKContentManager.Audio.Menu.MenuFail));

            return bindings;
        }

        /// <summary>
        /// One popup per pad button. Its sequence waits until there is no input, polls a button,
        /// binds it to p_button in the given slot, then sets the unsaved key. The popup's frame and
        /// its TextButton both receive that same sequence.
        /// </summary>
        private BindController.BindButtonFrame MakeBindButtonMenu(JKpadButtons p_button, GuiFormat p_format, int p_order_index)
        {
            BTsequencor bind_sequence = new BTsequencor();
            bind_sequence.AddChild(new BindController.WaitUntilNoInput(m_entity));
            bind_sequence.AddChild(new BindController.PollButton(m_entity));
            bind_sequence.AddChild(new BindController.BindButton(m_entity, p_button, p_order_index));
            bind_sequence.AddChild(new EntityComponent.BT.SetBBKeyNode<bool>(m_entity, BindController.SaveNotifier.BBKEY_CHECK_IF_UNSAVED, true));

            BindController.BindButtonFrame frame =
                new BindController.BindButtonFrame(p_format, bind_sequence);

            // The prompt inserts the enum name: JKpadButtons.Jump gives "Jump" in
            // MENUFACTORY_PRESS_BUTTON.
            frame.AddChild(new TextButton(LanguageJK.Util.ParseString(language.MENUFACTORY_PRESS_BUTTON, p_button.ToString()), bind_sequence));
            frame.Initialize();

            m_drawables.Add(frame);
            return frame;
        }

        /// <summary>
        /// Reads the tick once, so every entry is tested against the same frame. Entries are drawn
        /// in list order, and only those IsRunningAccurate reports as running at that tick.
        /// </summary>
        public void Draw(BTmanager p_bt)
        {
            int current_tick = p_bt.GetTick();
            foreach (IDrawable drawable in Drawables)
            {
                // An explicit cast. Any registered drawable that is not also an IBTnode throws
                // InvalidCastException here.
                if (((IBTnode)drawable).IsRunningAccurate(current_tick))
                {
                    drawable.Draw();
                }
            }
        }
    }
}
