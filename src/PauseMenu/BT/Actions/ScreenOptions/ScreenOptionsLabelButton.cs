/*
 * Button labelled with the current screen mode; confirm opens the screen mode menu.
 */
using System;
using JumpKing.PlayerPreferences.Persocom;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.PauseMenu.BT.Actions.ScreenOptions
{
    class ScreenOptionsLabelButton : TextButton
    {
        /// <summary>
        /// The label passed to the base is only the mode at construction; Draw replaces it.
        /// </summary>
        public ScreenOptionsLabelButton(SpriteFont p_font, MenuSelector p_select_mode) : base(GetLabel(), p_select_mode, p_font)
        {
        }

        static string GetLabel()
        {
            return GraphicsPreferencesRuntime.instance.GetPrefs().screen_mode.ToString();
        }

        public override void Draw(int x, int y, bool selected)
        {
            // The text is reset on every draw, so the label follows a mode that was changed
            // elsewhere, e.g. by EnableFullscreen.
            Text = GetLabel();
            base.Draw(x, y, selected);
        }

        /// <summary>
        /// Reports the widest and tallest of all ScreenMode names, which may come from different
        /// names, so the size stays the same whichever mode is shown.
        /// </summary>
        public override Point GetSize()
        {
            Point size = Point.Zero;
            foreach (ScreenMode mode in Enum.GetValues(typeof(ScreenMode)))
            {
                Point mode_size = MenuItemHelper.GetSize(mode.ToString(), Font);
                size.X = Math.Max(size.X, mode_size.X);
                size.Y = Math.Max(size.Y, mode_size.Y);
            }
            return size;
        }
    }
}
