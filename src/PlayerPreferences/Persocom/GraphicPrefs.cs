/*
 * Saved graphics preferences. IsSame compares screen mode, size mode and vsync but not the
 * obsolete screen_size, so changing that field alone triggers no save. The default is borderless,
 * vsync on and size x2.
 */
using System;
using Microsoft.Xna.Framework;

namespace JumpKing.PlayerPreferences.Persocom
{
    public struct GraphicPrefs : ISetting<GraphicPrefs>
    {
        public ScreenMode screen_mode;
        public SizeMode size_mode;
        public bool vsync_on;
        [Obsolete("free resizing is now disabled")]
        public Point screen_size;

        bool ISetting<GraphicPrefs>.IsSame(GraphicPrefs p_other)
        {
            return screen_mode == p_other.screen_mode && vsync_on == p_other.vsync_on && size_mode == p_other.size_mode;
        }

        GraphicPrefs ISetting<GraphicPrefs>.GetDefault()
        {
            return new GraphicPrefs()
            {
                screen_mode = ScreenMode.Borderless,
                vsync_on = true,
                size_mode = SizeMode.x2
            };
        }
    }
}
