using System;
using System.Threading;
using LanguageJK;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using JumpKing.GameManager;
using JumpKing.GameManager.TitleScreen;
using JumpKing.Controller;
using JumpKing.Level;
using JumpKing.Util;
using TimerCallback;
using JumpKing.GameManager.MultiEnding;
using EntityComponent;
using JumpKing.PlayerPreferences;
using JumpKing.SaveThread;
using JumpKing.Persocom;
using JumpKing.GogGalaxy;

namespace JumpKing
{



    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Game
    {
        public static GraphicsDeviceManager graphics;
        public static SpriteBatch spriteBatch;
        private static Game1 _instance;

        public static Game1 instance
        {
            get { return _instance; }
        }

        public static Random random;

        public const int WIDTH = 480;
        public const int HEIGHT = 360;

        private RenderTarget2D m_render_target;
        private static TimerCallback.CallbackManager _callback_manager;

        public static TimerCallback.CallbackManager callbackManager
        {
            get { return _callback_manager; }
        }

        private Rectangle _game_rect;

        private JumpGame m_game;
        
        public Game1()
        {
            Window.Title = language.GAMETITLESCREEN_GAME_TITLENAME;
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            _instance = this;

            random = new Random();
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            _callback_manager = new TimerCallback.CallbackManager();
            MyInit();

            base.Initialize();
        }

        private void WindowSizeChanged(object sender, EventArgs e)
        {
            WindowsManager.instance.OnWindowSizeChanged();
            CalculateGameRect();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.


            spriteBatch = new SpriteBatch(GraphicsDevice);
            JKContentManager.LoadAssets(this);
            ContentInit();
        }

        protected override void UnloadContent()
        {
            JKContentManager.UnloadNonMonoContent();
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            GalaxyManager.Instance.Update();

            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            _callback_manager.Update(dt);
            MyUpdate(gameTime);

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(m_render_target);
            GraphicsDevice.Clear(Color.Black);
            StartBatch();

            MyDraw();
            EndBatch();

            GraphicsDevice.SetRenderTarget(null);
            GraphicsDevice.Clear(Color.Black);

            DrawRenderTarget();
            
            base.Draw(gameTime);
        }

        public Point GetScreenSize()
        {
            return new Point(graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight);
        }

        public Rectangle GetGameRect()
        {
            return _game_rect;
        }

        private void CalculateGameRect()
        {
            Point screenSize = GetScreenSize();
            Rectangle returnRect = new Rectangle(0, 0, WIDTH, HEIGHT);

            float gameAspectRatio = (float)WIDTH / HEIGHT;
            float aspectRatio = (float)screenSize.X / screenSize.Y;

            if (gameAspectRatio < aspectRatio)
            {
                // 'Blackbar on left/right' eg. Widescreen
                returnRect.Height = screenSize.Y;
                returnRect.Width = (int)Math.Round(gameAspectRatio * returnRect.Height);
                returnRect.X = (screenSize.X - returnRect.Width) / 2;
            }
            else
            {
                // 'Blackbar on top/bottom' eg. Full RETROSCREEEEN
                returnRect.Width = screenSize.X;
                returnRect.Height = (int)Math.Round(returnRect.Width / gameAspectRatio);
                returnRect.Y = (screenSize.Y - returnRect.Height) / 2;
            }

            _game_rect = returnRect;
        }

        private void DrawRenderTarget()
        {
            CalculateGameRect();

            StartBatch();
            Rectangle r = GetGameRect();

            r.Location += JumpGame.screenShakeManager.GetOffset();
            spriteBatch.Draw(m_render_target, r, Color.White);
            EndBatch();
        }

        protected override void OnExiting(object sender, ExitingEventArgs args)
        {
            base.OnExiting(sender, args);
            SaveManager.instance.Stop();
            m_game.OnExit();
            Program.contentThread.StopAndPauseUntilDone();
        }

        public void StartBatch()
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
        }

        public void EndBatch()
        {
            spriteBatch.End();
        }

        private void MyInit()
        {
            m_render_target = new RenderTarget2D(GraphicsDevice, WIDTH, HEIGHT);
            PlayerPreferences.ISettingManager<SoundPrefsRuntime, SoundPrefs>.Initialize();

            if (Program.IsPC())
            {
                WindowsManager.Initialize();
            }
            
            CalculateGameRect();
            TargetElapsedTime = TimeSpan.FromSeconds(1.0f / 60.0f);
            Window.ClientSizeChanged += WindowSizeChanged;
        }

        private void ContentInit()
        {
            m_game = new JumpGame();
        }

        private void MyUpdate(GameTime gameTime)
        {
            m_game.Update(gameTime);
        }

        private void MyDraw()
        {
            m_game.Draw();
        }
    }
}
