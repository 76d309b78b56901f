/*
 * Static helpers that measure or draw a single string with the shared sprite batch, defaulting to
 * the menu font and white.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace JumpKing.PauseMenu
{
    public static class MenuItemHelper
    {
        public static Point GetSize(string p_string)
        {
            return GetSize(p_string, JKContentManager.Font.MenuFont);
        }
        public static Point GetSize(string p_string, SpriteFont p_font)
        {
            // MeasureString gives a float vector; ToPoint converts it to whole pixels.
            return p_font.MeasureString(p_string).ToPoint();
        }
        public static void Draw(int x, int y, string p_string)
        {
            Draw(x, y, p_string, Color.White);
        }
        public static void Draw(int x, int y, string p_string, Color p_color)
        {
            Draw(x, y, p_string, p_color, JKContentManager.Font.MenuFont);
        }
        public static void Draw(int x, int y, string p_string, Color p_color, SpriteFont p_font)
        {
            // Game1.spriteBatch must be between Begin and End when this is called.
            Game1.spriteBatch.DrawString(p_font, p_string, new Vector2(x, y), p_color);
        }
    }
}
