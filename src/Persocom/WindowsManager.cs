/*
 * Keeps a single instance that controls the game window through the static Game1 graphics device
 * manager. It sets back-buffer sizes, switches between windowed, fullscreen and borderless modes,
 * and applies each change with ApplyChanges. Initialize builds the instance once; a second call
 * throws.
 */
using JumpKing.PlayerPreferences;
using JumpKing.PlayerPreferences.Persocom;
using Microsoft.Xna.Framework;

namespace JumpKing.Persocom
{
    /// <summary>
    /// only supports windows...
    /// </summary>
    internal class WindowsManager
    {
        public static WindowsManager instance;
        private WindowsManager()
        {
            // instance is assigned before the graphics preferences are initialized, because that
            // setup applies the saved screen mode through WindowsManager.instance.
            instance = this;
            Game1.instance.Window.AllowUserResizing = false;
            PlayerPreferences.ISettingManager<GraphicsPreferencesRuntime, GraphicPrefs>.Initialize();
        }

        public static void Initialize()
        {
            if (instance == null)
            {
                instance = new WindowsManager();
            }
            else
            {
                throw new System.Exception("already initialized!");
            }
        }



        private static Point GetScreenSize()
        {
            return new Point(Game1.graphics.PreferredBackBufferWidth, Game1.graphics.PreferredBackBufferHeight);
        }

        public void OnWindowSizeChanged()
        {

        }


        public Point SetWindowSizeScaled(int scale)
        {
            // The size is a whole multiple of the base resolution: scale 2 gives twice Game1.WIDTH
            // by twice Game1.HEIGHT.
            Point scale_size = new Point(Game1.WIDTH * scale, Game1.HEIGHT * scale);
            Game1.graphics.PreferredBackBufferWidth = scale_size.X;
            Game1.graphics.PreferredBackBufferHeight = scale_size.Y;

            Game1.graphics.ApplyChanges();

            return scale_size;
        }

        public void SetWindowSize(int x, int y)
        {
            SetWindowSize(new Point(x, y));
        }

        public void SetWindowSize(Point size)
        {
            // Returns early when the back buffer already has this size, so ApplyChanges is not
            // called.
            if (Game1.graphics.PreferredBackBufferWidth == size.X &&
                Game1.graphics.PreferredBackBufferHeight == size.Y) return;


            Game1.graphics.PreferredBackBufferWidth = size.X;
            Game1.graphics.PreferredBackBufferHeight = size.Y;

            Game1.graphics.ApplyChanges();
        }

        public Point SetFullscreen(ScreenMode p_mode)
        {
            switch (p_mode)
            {
                case ScreenMode.Fullscreen:
                case ScreenMode.Borderless:
                    // Both modes use the adapter's current display resolution as the back-buffer
                    // size.
                    var native_display_mode = Game1.instance.GraphicsDevice.Adapter.CurrentDisplayMode;
                    int width = native_display_mode.Width;
                    int height = native_display_mode.Height;

                    SetWindowSize(width, height);

                    // The fullscreen flag and the borderless flag are each applied with their own
                    // ApplyChanges call, fullscreen first.
                    Game1.graphics.IsFullScreen = p_mode == ScreenMode.Fullscreen;
                    Game1.graphics.ApplyChanges();

                    Game1.instance.Window.IsBorderless = p_mode == ScreenMode.Borderless;
                    Game1.graphics.ApplyChanges();

                    if (p_mode == ScreenMode.Borderless)
                    {
                        // A borderless window is moved to the screen origin so it lines up with
                        // the display.
                        Game1.instance.Window.Position = Point.Zero;
                    }

                    return new Point(width, height);

                case ScreenMode.Windowed:
                    Game1.instance.Window.IsBorderless = false;
                    Game1.graphics.IsFullScreen = false;
                    Game1.graphics.ApplyChanges();

                    // Returns the preferred back-buffer size as it stands, which is whatever was
                    // last set before this call.
                    return GetScreenSize();

                default:
                    throw new System.Exception("missing option");
            }
        }
    }
}
