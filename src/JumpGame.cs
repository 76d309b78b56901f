/*
 * Owns a game session: it builds the entity, controller and screen-shake managers, loads the level
 * screens and assembles the behavior tree that leads from the logo and title screen, through the
 * chosen start path and intro, into play, ending or losing. Game1 calls Update each frame, which
 * reads input, advances the tree and, unless paused, steps the level, entities, weather and shake.
 * Draw then paints the black background, the level when a playing state is active, and each
 * running state's overlay in a fixed order. The static instance and shake manager are shared with
 * other code, such as Game1's screen-shake offset.
 */
using Microsoft.Xna.Framework;
using JumpKing.Level;
using JumpKing.GameManager;
using JumpKing.Controller;
using TimerCallback;
using EntityComponent;
using JumpKing.SaveThread;
using BehaviorTree;
using JumpKing.PauseMenu;
using JumpKing.Util;
using JumpKing.Util.Tags;
using Microsoft.Xna.Framework.Graphics;
using JumpKing.MiscSystems.Achievements;
using JumpKing.MiscSystems;
using JumpKing.GameManager.MultiEnding;
using JumpKing.GameManager.TitleScreen;

namespace JumpKing
{
    public class JumpGame
    {
        private static JumpGame _instance;
        public static JumpGame instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Forwards to the manager Game1 creates in Initialize, so both properties reach the same
        /// callback manager.
        /// </summary>
        public static TimerCallback.CallbackManager callbackManager
        {
            get { return Game1.callbackManager; }
        }
        private static ScreenshakeManager _screen_shake_manager;
        public static ScreenshakeManager screenShakeManager
        {
            get { return _screen_shake_manager; }
        }

        private EntityManager                           m_entity_manager;
        private ControllerManager                       m_controller_manager;

        private BTmanager                               m_behavior_tree;

        private GameLoop                                m_game_loop;
        private GameTitleScreen                         m_title_screen;
        private LoseGame                                m_lose_game;
        private GameEnding                              m_ending;
        private StatsScreen                             m_stats_screen;
        private GalleroLogoScreen                       m_gallero_logo;
        private EndingPictureScreen                     m_ending_picture;
        private IntroState                              m_intro;
        private NBPDecisionState                        m_decision_state;
        private OwlMissionInfoState                     m_owl_mission_info;

        /// <summary>
        /// The logical game area at the origin, the same 480 by 360 size as Game1's render target.
        /// </summary>
        public static readonly Rectangle GAME_RECT = new Rectangle(0, 0, Game1.WIDTH, Game1.HEIGHT);

        public JumpGame()
        {
            // Set first, so the managers and nodes built below can already reach
            // JumpGame.instance.
            _instance = this;
            AchievementManager.Initialize();

            _screen_shake_manager       = new ScreenshakeManager();
            m_entity_manager            = new EntityManager();
            m_controller_manager        = new ControllerManager();

            LevelManager.LoadScreens();
            m_behavior_tree             = MakeBT();
        }

        /// <summary>
        /// Called from Game1.OnExiting after the save manager has been stopped.
        /// </summary>
        public void OnExit()
        {
            m_entity_manager.DestroyAll();
            AchievementManager.Shutdown();
        }

        private BTmanager MakeBT()
        {
            m_title_screen              = new GameTitleScreen();
            m_game_loop                 = new GameLoop();
            m_lose_game                 = new LoseGame();
            m_ending                    = new GameEnding();
            m_gallero_logo              = new GalleroLogoScreen();
            m_stats_screen              = new StatsScreen();
            m_ending_picture            = new EndingPictureScreen();
            m_intro                     = new IntroState();
            m_decision_state            = new NBPDecisionState();
            m_owl_mission_info          = new OwlMissionInfoState();

            BTsequencor playingSequence = new BTsequencor();
            playingSequence.AddChild(m_game_loop);
            playingSequence.AddChild(m_ending);
            playingSequence.AddChild(m_ending_picture);
            playingSequence.AddChild(m_stats_screen);

            // The full run of game loop, ending, ending picture and stats is the first child, and
            // the lose state is the alternative.
            BTselectorRunning playingSelector = new BTselectorRunning(new IBTnode[0]);
            playingSelector.AddChild(playingSequence);
            playingSelector.AddChild(m_lose_game);

            BTsequencor outerSequence = new BTsequencor();
            outerSequence.AddChild(m_gallero_logo);
            outerSequence.AddChild(new PauseNode(1));

            outerSequence.AddChild(m_title_screen);

            BTsequencor startNBPPlus = new BTsequencor();
            startNBPPlus.AddChild(new CheckTitleScreenResult(TitleScreenResult.StartNewBabePlus));
            startNBPPlus.AddChild(m_decision_state);

            BTsequencor startNBP = new BTsequencor();
            startNBP.AddChild(new CheckTitleScreenResult(TitleScreenResult.StartNormalGame));
            startNBP.AddChild(new NBPDecisionState.MoveWhiteBirdNode());

            BTsequencor startOwlGame = new BTsequencor();
            startOwlGame.AddChild(new CheckTitleScreenResult(TitleScreenResult.StartOwlGame));
            startOwlGame.AddChild(new NBPDecisionState.MoveWhiteBirdNode());
            startOwlGame.AddChild(m_owl_mission_info);

            // Each start branch begins by checking the title screen result; the last child always
            // returns Success, so the choice does not stop the outer sequence from reaching the
            // intro when none of the checks pass.
            BTselector startChoice = new BTselector(new IBTnode[0]);
            startChoice.AddChild(startNBPPlus);
            startChoice.AddChild(startNBP);
            startChoice.AddChild(startOwlGame);
            startChoice.AddChild(new StaticNodeSimple(BTresult.Success));

            outerSequence.AddChild(startChoice);
            outerSequence.AddChild(m_intro);

            outerSequence.AddChild(playingSelector);


            return new BTmanager(outerSequence);
        }

        public bool IsPlaying()
        {
            // Asks the game loop node whether it is running at the tree's current tick.
            return m_game_loop.IsRunningAccurate(m_behavior_tree.GetTick());
        }

        public void Update(GameTime gameTime)
        {
            // A fixed step matching Game1's TargetElapsedTime of 1/60 s, so the simulation
            // advances by the same amount whatever the measured frame time.
            float dt = 1f / 60f;

            // Input is read before the tree runs, so its nodes see this frame's input.
            m_controller_manager.Update();
            m_behavior_tree.Run(dt);

            // The tree and controllers keep running while paused and only the world simulation
            // stops; a missing PauseManager counts as not paused.
            if (!(PauseManager.instance != null && PauseManager.instance.IsPaused))
            {
                LevelManager.Update(dt);
                m_entity_manager.Update(dt);
                WeatherManager.instance.Update(dt);
                _screen_shake_manager.Update(dt);
            }
        }

        private void OnPause()
        {
            // Ambience is notified only when an AmbienceManager exists.
            if (AmbienceManager.instance != null)
            {
                AmbienceManager.instance.OnPause();
            }
        }

        private void OnResume()
        {
            if (AmbienceManager.instance != null)
            {
                AmbienceManager.instance.OnResume();
            }
        }

        public void Draw()
        {
            DrawBG();

            // The level and its foreground are drawn only during the intro, game loop or ending;
            // in other states only the entities appear over the black background.
            if (m_intro.IsRunning() || m_game_loop.IsRunning() || m_ending.IsRunning())
            {
                LevelManager.CurrentScreen.Draw();
                m_entity_manager.Draw();
                LevelManager.CurrentScreen.DrawForeground();
            }
            else
            {
                m_entity_manager.Draw();
            }

            // State overlays follow in this fixed order, and because Game1 begins a deferred
            // sprite batch, later draws paint over earlier ones.
            if (m_gallero_logo.IsRunning())
            {
                m_gallero_logo.Draw();
            }

            if (m_title_screen.IsRunning())
            {
                m_title_screen.Draw();
            }

            if (m_game_loop.IsRunning())
            {
                m_game_loop.Draw();
            }

            if (m_lose_game.IsRunning())
            {
                m_lose_game.Draw();
            }

            if (m_ending.IsRunning())
            {
                m_ending.Draw();
            }

            if (m_stats_screen.IsRunning())
            {
                m_stats_screen.Draw();
            }

            if (m_ending_picture.IsRunning())
            {
                m_ending_picture.Draw();
            }

            if (m_decision_state.IsRunning())
            {
                m_decision_state.Draw();
            }

            if (m_owl_mission_info.IsRunning())
            {
                m_owl_mission_info.Draw();
            }

            // Foreground entities get a second pass after all state overlays.
            foreach (var entity in m_entity_manager.Entities)
            {
                if (entity is IForeground)
                {
                    (entity as IForeground).ForegroundDraw();
                }
            }

            // The intro is drawn last, above everything else.
            if (m_intro.IsRunning())
            {
                m_intro.Draw();
            }
            
        }

        private void DrawBG()
        {
            // Stretches JKContentManager.Pixel across GAME_RECT, tinted black, so the game area is
            // cleared before anything else is drawn.
            Game1.spriteBatch.Draw(JKContentManager.Pixel.texture, GAME_RECT, Color.Black);
        }
    }
}
