/*
 * Draws text snapped to whole pixels. DrawString shifts the position by a fraction of the measured
 * text size given by p_center, then scales the colour by its own alpha before passing it to the
 * shared Game1.spriteBatch, which must already have had Begin called. DrawStyleString draws the
 * same text 5 times when the style is layered and once otherwise.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.Util
{
    public static class TextHelper
    {
        public static void DrawStyleString(SpriteFont p_font, string p_text, Vector2 p_position, Vector2 p_center, TextStyle p_style)
        {
            p_position = p_position.ToPoint().ToVector2();    // prevents blurring

            // Math.Pow(2, 2) + 1 is 5 draws when layered; every draw uses the same position and
            // colour.
            int objectCount = p_style.layered ? (int)Math.Pow(2, 2) + 1 : 1;
            for (int ii = 0; ii < objectCount; ++ii)
            {
                DrawString(p_font, p_text, p_position, p_style.color, p_center);
            }
        }

        public static void DrawString(SpriteFont p_font, string p_text, Vector2 p_position, Color p_color, Vector2 p_center)
        {
            if (p_center != Vector2.Zero)
            {
                // p_center is a fraction of the text size: text measuring 40 by 10 with center
                // (0.5, 0.5) moves up and left by (20, 5), which centres it on the position.
                p_position -= p_font.MeasureString(p_text) * p_center;
            }

            // Snapping happens after the centring offset, so the final position is a whole pixel.
            p_position = p_position.ToPoint().ToVector2();    // prevents blurring

            // Multiplying a Color by a float scales all four channels. For example, A 128 roughly
            // halves both the RGB values and the alpha.
            p_color *= p_color.A / 255.0f;

            Game1.spriteBatch.DrawString(p_font, p_text, p_position, p_color);
        }
    }
}
