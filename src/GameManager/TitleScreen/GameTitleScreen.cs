/*
 * Builds and runs the title screen as a behaviour tree. OnNewRun clears every entity, reloads the
 * save and builds a sequence that plays music and the logo intro, then waits for a jump press on a
 * press-start prompt. The sequence then runs the main menu and finally fades the logo. Menu
 * buttons chain flag, save and result nodes, so choosing a mode records a TitleScreenResult; for
 * an existing save, that choice first passes a confirmation and reloads the save. The logo tree
 * and the title tree talk through named broadcasts and the static LogoEntity.instance.
 */
using System;
using System.Linq;
using BehaviorTree;
using BehaviorTree.Util;
using EntityComponent;
using EntityComponent.BT;
using JumpKing;
using JumpKing.Controller;
using JumpKing.MiscEntities;
using JumpKing.PauseMenu;
using JumpKing.PauseMenu.BT;
using JumpKing.PauseMenu.BT.Actions;
using JumpKing.SaveThread;
using JumpKing.Util;
using JumpKing.Util.BroadcastBT;
using JumpKing.Util.Tags;
using LanguageJK;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.GameManager.TitleScreen
{
    /// <summary>
    /// A behaviour-tree node whose MyRun advances its own inner title tree, and also the drawable
    /// that paints that tree's entities and menu.
    /// </summary>
    class GameTitleScreen : IBTnode, JumpKing.Util.IDrawable
    {
        private BTmanager m_btmanager;
        Point m_player_dst;

        FollyPlayer m_folly;
        SaveState m_save;

        MenuFactory m_menu_factory;

        /// <summary>
        /// Story flags treated as DLC flags; CreateRemoveDlcFlagNode clears each one that is not
        /// whitelisted, so a mode choice leaves at most the chosen one set.
        /// </summary>
        static readonly StoryEventFlags[] DLC_FLAGS = new StoryEventFlags[]
        {
            StoryEventFlags.StartedNBP,
            StoryEventFlags.StartedGhost
        };

        FadeTextEntity.TimeSections m_time_sections = new FadeTextEntity.TimeSections
        {
            fade_in_time = 1f,
            fade_out_time = 1f,
            stay_time = 3f
        };

        IBTnode m_menu;
        /// <summary>
        /// Sent once m_menu finishes; the menu entity built in CreateMenu waits for it and then
        /// destroys itself.
        /// </summary>
        const string BROADCAST_MENU_KILL = "BROADCAST_MENU_KILL";


        /// <summary>
        /// DestroyAll runs first so that the FollyPlayer created by LoadSave is not removed along
        /// with the old entities. The result defaults to Continue, so the Continue button, whose
        /// chain sets no result, still reports Continue.
        /// </summary>
        protected override void OnNewRun()
        {
            EntityManager.instance.DestroyAll();

            LoadSave();
            m_btmanager = MakeBT();

            TitleScreenResultUtil.SetTitleScreenResult(TitleScreenResult.Continue);
        }

        /// <summary>
        /// Reads the current save and replaces the FollyPlayer; the IsAlive check skips destroying
        /// a player that is already gone, for example after DestroyAll in OnNewRun. ReloadSaveNode
        /// calls this again from inside a confirmed menu choice.
        /// </summary>
        void LoadSave()
        {
            m_save = SaveManager.instance.GetSaveFile();
            if (m_folly != null && m_folly.IsAlive)
            {
                m_folly.Destroy();
            }
            m_folly = new FollyPlayer(m_save);
        }

        /// <summary>
        /// Each step starts only after the previous one succeeds: music, logo intro, a short wait,
        /// the press-start prompt, the jump press and its sound, a 0.7 s pause, removal of the
        /// prompt, the menu, and then the logo fade-out.
        /// </summary>
        BTmanager MakeBT()
        {
            m_menu = CreateMenu();

            BTsequencor seq = new BTsequencor();
            seq.AddChild(new BTPlayMusic(JKContentManager.Audio.Music.TitleScreen));
            seq.AddChild(new PlayLogo());

            RunAllAnySuccess delay = new RunAllAnySuccess();
            delay.AddChild(new PauseNode(1f));
            delay.AddChild(new WaitForPressStart());

            seq.AddChild(delay);

            seq.AddChild(new SpawnStart());
            // Holds the sequence until the PressStartEntity spawned just above broadcasts its init
            // message, then waits a further 1/30 s before PressStart listens for the jump button.
            seq.AddChild(new RecieverWaitNode(PressStartEntity.BROADCAST_WAIT_FOR_INIT));
            seq.AddChild(new PauseNode(1f / 30));
            seq.AddChild(new PressStart());
            seq.AddChild(new PlaySFX(JKContentManager.Audio.PressStart));
            // Tells the press-start entities that start was pressed; KillAllStart removes them 0.7
            // s later.
            seq.AddChild(new BroadcastNode(PressStartEntity.BROADCAST_ON_START));

            seq.AddChild(new PauseNode(0.7f));

            seq.AddChild(new KillAllStart());

            // m_menu is the node returned by CreateMenu; Draw checks whether it is running to
            // decide whether to show the footer text.
            seq.AddChild(m_menu);
            seq.AddChild(new BroadcastNode(BROADCAST_MENU_KILL));

            // Runs only after the menu has finished and starts LogoEntity's fade-out through
            // LogoEntity.instance.
            seq.AddChild(new FadeLogo());

            return new BTmanager(seq);
        }

        /// <summary>
        /// Builds the main menu and its submenus once per run. It reads
        /// SaveManager.instance.IsNewGame at build time to decide which buttons and stats exist,
        /// and MakeBT runs the node it returns.
        /// </summary>
        IBTnode CreateMenu()
        {
            // The menu factory hangs off this entity, whose own tree waits for BROADCAST_MENU_KILL
            // and then destroys it, so the entity lives until MakeBT broadcasts after the menu.
            Entity ent = new Entity();
            BTsequencor die = new BTsequencor();
            die.AddChild(new RecieverWaitNode(BROADCAST_MENU_KILL));
            die.AddChild(new SuicideNode(ent));
            ent.AddComponents(
                new BlackBoardComp(),
                new BehaviorTreeComp(die)
            );
            m_menu_factory = new MenuFactory(ent);
            m_menu_factory.OnAfterAddComponents();

            // Every format starts from the pause-menu format with anchor X at 0 and anchor_bounds
            // Y at 160. Options, extras and babeplus shift anchor_bounds X by 60, 120 and 180,
            // stats anchors at (1, 0), and nomusic keeps the pause format but with no element
            // margin.
            var format = PauseManager.GUI_FORMAT;
            format.anchor.X = 0;
            format.anchor_bounds.Y = 160;

            var options_format = format;
            var extras_format = format;
            var babeplus_format = format;
            var stats_format = format;
            stats_format.anchor = new Vector2(1, 0);

            var nomusic_format = PauseManager.GUI_FORMAT;
            nomusic_format.element_margin = 0;

            options_format.anchor_bounds.Y = 160;
            extras_format.anchor_bounds.Y = 160;

            options_format.anchor_bounds.X += 60;
            extras_format.anchor_bounds.X += 120;
            babeplus_format.anchor_bounds.X += 180;

            MenuSelector menu = new MenuSelector(format);
            menu.AllowEscape = false;

            m_menu_factory.AddDrawable(menu);

            BTsimultaneous menu_and_stats = new BTsimultaneous();

            // The stats panel exists only for an existing save; it sits beside the menu, wrapped
            // in a StaticNode with a fixed Failure result.
            if (!SaveManager.instance.IsNewGame)
            {
                menu_and_stats.AddChild(new StaticNode(m_menu_factory.CreateStatsDisplay(stats_format), BTresult.Failure));
            }

            menu_and_stats.AddChild(menu);

            // Shared by every mode choice and by the Continue button. IsNewGame is checked when
            // the chain runs, not when it is built: on a new game the selector deletes the save
            // file. Otherwise, or if the deletion fails, it falls back to a plain success, so
            // SetMenuResult always runs and gives the main menu a Success result.
            BTsequencor on_continue = new BTsequencor();

            var delete_save_file = new BTsequencor();
            delete_save_file.AddChild(new IsNewGame());
            delete_save_file.AddChild(new DeleteSaveFile());

            var selector = new BTselector();
            selector.AddChild(delete_save_file);
            selector.AddChild(new StaticNodeSimple(BTresult.Success));

            on_continue.AddChild(selector);
            on_continue.AddChild(new SetMenuResult(menu, BTresult.Success));

            if (!SaveManager.instance.IsNewGame)
            {
                menu.AddChild(new TextButton(language.GAMETITLESCREEN_CONTINUE, on_continue));
            }

            var other_babes = new MenuSelector(options_format);

            m_menu_factory.AddDrawable(other_babes);

            AddNewBabePlusButton(other_babes, extras_format, on_continue);
            AddGhostOfTheBabeButton(other_babes, extras_format, on_continue);
            other_babes.Initialize();

            TextButton other_babes_button = new TextButton(language.GAMETITLESCREEN_OTHER_BABES, other_babes, new Color(0, 255, 0));

            // Button order depends on wins: after at least one win, the OTHER_BABES submenu comes
            // before New Game; otherwise New Game comes first. Continue, when present, is added
            // before both.
            if(SaveLube.PermanentPlayerStats.times_won > 0)
            {
                menu.AddChild(other_babes_button);
                AddNewGameButton(menu, options_format, on_continue);
            }
            else
            {
                AddNewGameButton(menu, options_format, on_continue);
                menu.AddChild(other_babes_button);
            }

            menu.AddChild(new TextButton(language.GAMETITLESCREEN_OPTIONS, m_menu_factory.CreateOptionsMenu(options_format, extras_format, babeplus_format)));

            menu.AddChild(new TextButton(language.GAMETITLESCREEN_EXTRAS, m_menu_factory.CreateExtras(options_format, extras_format, nomusic_format)));

            // Quit is added only when Program.IsPC() is true.
            if (Program.IsPC())
            {
                menu.AddChild(new TextButton(language.GAMETITLESCREEN_QUIT, m_menu_factory.CreateQuit(options_format)));
            }

            menu.Initialize();

            return menu_and_stats;
        }

        /// <summary>
        /// With no save, confirming starts the mode at once. With a save, the chain runs behind the
        /// confirmation menu from CreateNewGame and reloads the save before on_continue. Either way
        /// StartedGhost is cleared, StartedNBP is set and the result becomes StartNewBabePlus.
        /// </summary>
        void AddNewBabePlusButton(MenuSelector main_menu, GuiFormat options_format, IBTnode on_continue)
        {
            if (SaveManager.instance.IsNewGame)
            {
                BTsequencor on_confirm = new BTsequencor();
                on_confirm.AddChild(CreateRemoveDlcFlagNode(StoryEventFlags.StartedNBP));
                on_confirm.AddChild(new AddFlagNode(StoryEventFlags.StartedNBP));
                on_confirm.AddChild(new SetTitleScreenResultNode(TitleScreenResult.StartNewBabePlus));
                on_confirm.AddChild(on_continue);

                main_menu.AddChild(new TextButton(language.GAMETITLESCREEN_NEW_BABE_PLUS, on_confirm, Color.White));
            }
            else
            {
                BTsequencor on_confirm = new BTsequencor();
                on_confirm.AddChild(CreateRemoveDlcFlagNode(StoryEventFlags.StartedNBP));
                on_confirm.AddChild(new AddFlagNode(StoryEventFlags.StartedNBP));
                // Here the result is set after on_continue, so it is set only if on_continue
                // succeeds, and otherwise stays at the Continue default; in the new-game branch it
                // is set before on_continue.
                on_confirm.AddChild(new ReloadSaveNode(this));
                on_confirm.AddChild(on_continue);
                on_confirm.AddChild(new SetTitleScreenResultNode(TitleScreenResult.StartNewBabePlus));

                var newgame = m_menu_factory.CreateNewGame(options_format, on_confirm);
                main_menu.AddChild(new TextButton(language.GAMETITLESCREEN_NEW_BABE_PLUS, newgame, Color.White));
            }
        }

        /// <summary>
        /// Builds a sequence that removes each DLC flag not in the whitelist. Called with no
        /// arguments, the params array is empty, so both flags are removed; with StartedNBP only
        /// StartedGhost is removed. A null whitelist also removes both.
        /// </summary>
        IBTnode CreateRemoveDlcFlagNode(params StoryEventFlags[] p_whitelist)
        {
            BTsequencor seq = new BTsequencor();
            foreach(var dlc_flag in DLC_FLAGS)
            {
                if(p_whitelist == null || !p_whitelist.Contains(dlc_flag))
                {
                    seq.AddChild(new RemoveFlagNode(dlc_flag));
                }
            }
            return seq;
        }

        /// <summary>
        /// Same pattern as AddNewBabePlusButton, but it clears both DLC flags, adds none and
        /// reports StartNormalGame.
        /// </summary>
        void AddNewGameButton(MenuSelector main_menu, GuiFormat options_format, IBTnode on_continue)
        {
            if (SaveManager.instance.IsNewGame)
            {
                BTsequencor on_confirm = new BTsequencor();
                on_confirm.AddChild(CreateRemoveDlcFlagNode());
                on_confirm.AddChild(new SetTitleScreenResultNode(TitleScreenResult.StartNormalGame));
                on_confirm.AddChild(on_continue);
                main_menu.AddChild(new TextButton(language.GAMETITLESCREEN_NEW_GAME, on_confirm));
            }
            else
            {
                BTsequencor on_confirm = new BTsequencor();
                on_confirm.AddChild(CreateRemoveDlcFlagNode());
                on_confirm.AddChild(new ReloadSaveNode(this));
                on_confirm.AddChild(on_continue);
                on_confirm.AddChild(new SetTitleScreenResultNode(TitleScreenResult.StartNormalGame));

                var confirm_new_game = m_menu_factory.CreateNewGame(options_format, on_confirm);
                main_menu.AddChild(new TextButton(language.GAMETITLESCREEN_NEW_GAME, confirm_new_game));
            }
        }

        /// <summary>
        /// Mirrors AddNewBabePlusButton for StartedGhost and StartOwlGame: the other DLC flag is
        /// cleared and StartedGhost is added. An existing save goes through the confirmation menu
        /// and a reload first.
        /// </summary>
        void AddGhostOfTheBabeButton(MenuSelector main_menu, GuiFormat options_format, IBTnode on_continue)
        {
            string label = language.GAMETITLESCREEN_GHOST_OF_THE_BABE;
            Color color = Color.White;

            if (SaveManager.instance.IsNewGame)
            {
                BTsequencor on_confirm = new BTsequencor();
                on_confirm.AddChild(CreateRemoveDlcFlagNode(StoryEventFlags.StartedGhost));
                on_confirm.AddChild(new AddFlagNode(StoryEventFlags.StartedGhost));
                on_confirm.AddChild(new SetTitleScreenResultNode(TitleScreenResult.StartOwlGame));
                on_confirm.AddChild(on_continue);
                main_menu.AddChild(new TextButton(label, on_confirm, color));
            }
            else
            {
                BTsequencor on_confirm = new BTsequencor();
                on_confirm.AddChild(CreateRemoveDlcFlagNode(StoryEventFlags.StartedGhost));
                on_confirm.AddChild(new AddFlagNode(StoryEventFlags.StartedGhost));
                on_confirm.AddChild(new ReloadSaveNode(this));
                on_confirm.AddChild(on_continue);
                on_confirm.AddChild(new SetTitleScreenResultNode(TitleScreenResult.StartOwlGame));

                var confirm_new_game = m_menu_factory.CreateNewGame(options_format, on_confirm);
                main_menu.AddChild(new TextButton(label, confirm_new_game, color));
            }
        }

        /// <summary>
        /// Lets a menu chain re-read the save through the title screen's LoadSave; it returns
        /// Success every time.
        /// </summary>
        class ReloadSaveNode : IBTnode
        {
            GameTitleScreen m_title_screen;

            public ReloadSaveNode(GameTitleScreen p_title_screen)
            {
                m_title_screen = p_title_screen;
            }

            protected override BTresult MyRun(TickData p_data)
            {
                m_title_screen.LoadSave();
                return BTresult.Success;
            }
        }

        void OnDone()
        {
        }

        /// <summary>
        /// Returns the inner tree's result unchanged, so this node stays Running until the whole
        /// title sequence has ended with the logo fade-out started.
        /// </summary>
        protected override BTresult MyRun(TickData p_data)
        {
            BTresult result = m_btmanager.Run(p_data.delta_time);
            if (result == BTresult.Success)
            {
                OnDone();
            }
            return result;
        }

        /// <summary>
        /// Succeeds on a new game and fails otherwise; as the first child of delete_save_file, it
        /// decides whether DeleteSaveFile runs.
        /// </summary>
        class IsNewGame : IBTnode
        {
            protected override BTresult MyRun(TickData p_data)
            {
                if(SaveManager.instance.IsNewGame)
                {
                    return BTresult.Success;
                }
                return BTresult.Failure;
            }
        }

        /// <summary>
        /// Spawns a PressStartEntity when the node starts and succeeds on its first tick.
        /// </summary>
        class SpawnStart : IBTnode
        {
            protected override void OnNewRun()
            {
                new PressStartEntity();
            }

            protected override BTresult MyRun(TickData p_data)
            {
                return BTresult.Success;
            }
        }

        /// <summary>
        /// Also spawns a PressStartEntity on start, then stays Running until GetPressedPadState
        /// reports a jump press.
        /// </summary>
        class PressStart : IBTnode
        {
            protected override void OnNewRun()
            {
                base.OnNewRun();
                new PressStartEntity();
            }

            protected override BTresult MyRun(TickData p_data)
            {
                PadState pads = ControllerManager.instance.GetPressedPadState();
                if (!pads.jump)
                {
                    return BTresult.Running;
                }
                return BTresult.Success;
            }
        }

        /// <summary>
        /// Uses FindAll so that every PressStartEntity is removed, including the separate ones
        /// created by SpawnStart and by PressStart.
        /// </summary>
        class KillAllStart : IBTnode
        {
            protected override BTresult MyRun(TickData p_data)
            {
                var start_entities = EntityManager.instance.FindAll<PressStartEntity>();
                foreach(var start_entity in start_entities)
                {
                    start_entity.Destroy();
                }

                return BTresult.Success;
            }
        }

        /// <summary>
        /// Draws in this order: a black background over the game rectangle, the logo and prompt,
        /// the saved player pose on a new game, footer text while the menu runs, and the menu
        /// factory last.
        /// </summary>
        public void Draw()
        {
            DrawBG();
            ReDrawEntities();
            if(JumpKing.SaveThread.SaveManager.instance.IsNewGame)
            {
                m_folly.Draw();
            }
            if(m_menu.IsRunning())
            {
                // Both red lines share position (240, 0) and differ only in the Y of the last
                // argument, -0.5 and -1.5.
                TextHelper.DrawString(JKContentManager.Font.MenuFontSmall, language.GAMETITLESCREEN_OBS_RECOMMENDED_SETTINGS, new Vector2(240, 0), Color.Red, new Vector2(0.5f, -0.5f));
                TextHelper.DrawString(JKContentManager.Font.MenuFontSmall, language.GAMETITLESCREEN_GAME_CAPTURE_OBS, new Vector2(240, 0), Color.Red, new Vector2(0.5f, -1.5f));
                TextHelper.DrawString(JKContentManager.Font.MenuFont, language.GAMETITLESCREEN_COPYRIGHT_GALLERO, new Vector2(337, 30), Color.Gray, new Vector2(0f,-0.5f));

                TextHelper.DrawString(JKContentManager.Font.MenuFont, language.GAMETITLESCREEN_ALL_PROGESS_SAVED, new Vector2(462, 352), Color.Gray, new Vector2(1,1));
            }
            m_menu_factory.Draw(m_btmanager);
        }

        void DrawBG()
        {
            Game1.spriteBatch.Draw(JKContentManager.Pixel.texture, JumpGame.GAME_RECT, Color.Black);
        }

        /// <summary>
        /// Draws the logo and the prompt explicitly; Find returns a single entity of each type, so
        /// only that one is drawn here.
        /// </summary>
        void ReDrawEntities()
        {
            LogoEntity logo = EntityManager.instance.Find<LogoEntity>();
            PressStartEntity start = EntityManager.instance.Find<PressStartEntity>();
            if(logo != null)
            {
                logo.Draw();
            }
            if(start != null)
            {
                start.Draw();
            }
        }

        /// <summary>
        /// Draws the splat sprite at m_player_dst, unflipped when the save direction is 1 and
        /// flipped otherwise, as FollyPlayer does.
        /// </summary>
        void DrawPlayer()
        {
            var effect = m_save.direction == 1 ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
            JKContentManager.PlayerSprites.splat.Draw(m_player_dst.ToVector2(), effect);
        }
    }

    /// <summary>
    /// Starts the logo intro and succeeds when the LogoEntity broadcasts BROADCAST_PLAYLOGO_DONE,
    /// or else when the timer reaches TOTAL_PLAY_DURATION, 2.0 + 10 / 20 = 2.5 seconds.
    /// </summary>
    class PlayLogo : IBTnode
    {
        public const string BROADCAST_PLAYLOGO_DONE = "BROADCAST_PLAYLOGO_DONE";

        BTmanager m_bt;

        Timer m_timer = new Timer(LogoEntity.TOTAL_PLAY_DURATION);

        BTmanager MakeBT()
        {
            BTsequencor seq = new BTsequencor();
            seq.AddChild(new RecieverWaitNode(BROADCAST_PLAYLOGO_DONE));

            return new BTmanager(seq);
        }

        /// <summary>
        /// Each run creates a new LogoEntity, which also replaces LogoEntity.instance, builds a
        /// fresh listener tree and restarts the timer.
        /// </summary>
        protected override void OnNewRun()
        {
            new LogoEntity();
            m_bt = MakeBT();
            m_timer.Reset();
        }
        protected override BTresult MyRun(TickData p_data)
        {
            BTresult result = m_bt.Run(p_data.delta_time);
            if(result == BTresult.Success)
            {
                return BTresult.Success;
            }

            if (m_timer.Update(p_data.delta_time) == Timer.Result.Done)
            {
                return BTresult.Success;
            }

            return BTresult.Running;
        }
    }

    class FadeLogo : IBTnode
    {
        protected override BTresult MyRun(TickData p_data)
        {
            LogoEntity.instance.DoFadeOut();

            return BTresult.Success;
        }
    }

    /// <summary>
    /// Plays the logo intro as its own tree: the fade-in together with the move, or a start press;
    /// then a hit sound and shake, the done broadcast, a wait for DoFadeOut, a fade-out and
    /// self-removal. The static instance points at the most recently constructed logo.
    /// </summary>
    class LogoEntity : Entity
    {

        const float MOVE_DURATION = 2.0f;
        public const float FADE_OUT_DURATION = 1.0f;

        public static LogoEntity instance = null;

        static public float TOTAL_PLAY_DURATION
        {
            get
            {
                return MOVE_DURATION + Shake.TotalDuration;
            }
        }

        MoveUp m_move;
        Shake m_shake;
        FadeNode m_fade_in;
        FadeNode m_fade_out;

        LogoWaitUntilStart m_on_start_node;

        /// <summary>
        /// Releases LogoWaitUntilStart so that the fade-out and SuicideNode can run. It takes
        /// effect only once the tree has reached that node, because the node's OnNewRun clears the
        /// flag.
        /// </summary>
        public void DoFadeOut()
        {
            m_on_start_node.OnPressStart();
        }

        public LogoEntity()
        {
            instance = this;
            Init();
        }

        void Init()
        {
            AddComponents(MakeBT());
        }

        BehaviorTreeComp MakeBT()
        {
            m_on_start_node = new LogoWaitUntilStart();
            m_move = new MoveUp(this, MOVE_DURATION);
            m_shake = new Shake(this);
            m_fade_in = new FadeNode(MOVE_DURATION, FadeNode.Mode.FadeIn, 4);
            m_fade_out = new FadeNode(FADE_OUT_DURATION, FadeNode.Mode.FadeOut, 4);

            BTsequencor top = new BTsequencor();

            // Fade
            BTsequencor fade = new BTsequencor();
            fade.AddChild(m_fade_in);
            fade.AddChild(new EndNode());

            // Move
            BTsequencor move = new BTsequencor();
            move.AddChild(m_move);

            RunAllAnySuccess parallel = new RunAllAnySuccess();
            parallel.AddChild(fade);
            parallel.AddChild(move);

            RunAllAnySuccess and_start = new RunAllAnySuccess();
            and_start.AddChild(new WaitForPressStart());
            and_start.AddChild(parallel);

            top.AddChild(and_start);
            
            top.AddChild(new PlaySFX(JKContentManager.Audio.Menu.TitleHit));
            top.AddChild(m_shake);

            // This broadcast lets PlayLogo finish before its timer does; the tree then waits at
            // m_on_start_node until FadeLogo calls DoFadeOut.
            top.AddChild(new BroadcastNode(PlayLogo.BROADCAST_PLAYLOGO_DONE));
            top.AddChild(m_on_start_node);
            top.AddChild(m_fade_out);
            top.AddChild(new SuicideNode(this));

            return new BehaviorTreeComp(top);
        }

        /// <summary>
        /// The position comes from MoveUp while it runs and from END_POSITION otherwise, plus the
        /// shake magnitude on Y. It is then shifted by half the logo size, so the point is the
        /// centre: at (240, 105), a 200 by 100 logo gets its corner at (140, 55). Alpha is 1 except
        /// during a fade, and the fade-out check comes last, so it wins.
        /// </summary>
        public override void Draw()
        {
            base.Draw();
            BehaviorTreeComp comp = GetComponent<BehaviorTreeComp>();

            Rectangle dst = new Rectangle();
            if (m_move.IsRunningAccurate(comp.GetRaw().GetTick()))
            {
                dst.Location = (m_move.position + new Vector2(0, m_shake.Magnitude)).ToPoint();
            }
            else
            {
                dst.Location = (MoveUp.END_POSITION + new Vector2(0, m_shake.Magnitude)).ToPoint();
            }
            dst.Width = JKContentManager.TitleLogo.Width;
            dst.Height = JKContentManager.TitleLogo.Height;

            dst.X -= dst.Width / 2;
            dst.Y -= dst.Height / 2;

            float alpha = 1;
            if (m_fade_in.IsRunningAccurate(comp.GetRaw().GetTick()))
            {
                alpha = m_fade_in.Alpha;
            }
            if (m_fade_out.IsRunningAccurate(comp.GetRaw().GetTick()))
            {
                alpha = m_fade_out.Alpha;
            }

            Game1.spriteBatch.Draw(JKContentManager.TitleLogo, dst, Color.White * alpha);
        }

    }

    /// <summary>
    /// Keeps the logo tree Running until OnPressStart sets the flag; OnNewRun clears the flag, so a
    /// call made before the node starts is lost.
    /// </summary>
    class LogoWaitUntilStart : IBTnode
    {
        bool m_start;

        protected override void OnNewRun()
        {
            m_start = false;
        }
        public void OnPressStart()
        {
            m_start = true;
        }
        protected override BTresult MyRun(TickData p_data)
        {
            if (!m_start)
            {
                return BTresult.Running;
            }
            return BTresult.Success;
        }
    }

    /// <summary>
    /// Moves the logo up 0.125 per tick for 120 ticks, 15 in all, from START_POSITION (240, 120) to
    /// END_POSITION (240, 105).
    /// </summary>
    class MoveUp : EntityComponent.BT.EntityBTNode
    {
        readonly public static Vector2 START_POSITION = new Vector2(240, 120);
        readonly public static Vector2 END_POSITION = START_POSITION + new Vector2(0, -15);

        public Vector2 position;

        float m_duration;
        int tick;

        public MoveUp(Entity p_entity, float p_duration) : base(p_entity)
        {
            m_duration = p_duration;
            Reset();
        }

        protected override void OnNewRun()
        {
            Reset();
        }

        void Reset()
        {
            position = START_POSITION;
            tick = 0;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            position.Y -= 0.125f;

            // The 120th call succeeds after its own decrement, so Y ends at exactly 105.
            if (++tick >= 120)
            {
                return BTresult.Success;
            }

            return BTresult.Running;
        }
    }

    /// <summary>
    /// Shakes the logo vertically: Magnitude is the countdown value, negated when it is even, so it
    /// runs -10, 9, -8, and so on down to 1. Each value is held for four calls, three skipped plus
    /// one that decrements, so the node succeeds after 40 calls.
    /// </summary>
    class Shake : EntityComponent.BT.EntityBTNode
    {
        const int HZ = 3;
        int skip = HZ;

        const int SHAKE_START = 10;
        public int Magnitude;

        int tick;

        /// <summary>
        /// 10 / 20 = 0.5 seconds; PlayLogo adds this to MOVE_DURATION for its fallback timer.
        /// </summary>
        static public float TotalDuration
        {
            get
            {
                return SHAKE_START / 20f;
            }
        }

        public Shake(Entity p_entity) : base(p_entity)
        {
        }

        protected override void OnNewRun()
        {
            tick = SHAKE_START;
        }

        /// <summary>
        /// skip is not reset in OnNewRun, but it is set back to HZ before the final decrement, so a
        /// rerun keeps the same rhythm. Magnitude is 0 before the first run and keeps its last
        /// value, 1, after success; LogoEntity.Draw adds it in every case.
        /// </summary>
        protected override BTresult MyRun(TickData p_data)
        {
            bool positive = tick / 2 * 2 == tick;

            Magnitude = tick;
            if (positive)
            {
                Magnitude *= -1;
            }

            if (skip > 0)
            {
                skip--;
                return BTresult.Running;
            }
            skip = HZ;

            if (--tick <= 0)
            {
                return BTresult.Success;
            }

            return BTresult.Running;
        }
    }
}
