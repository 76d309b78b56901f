/*
 * Plain data for a scrolling background: its speed, a foreground flag, and layers, each with a
 * texture name, vertical position, scroll multiplier, layer mode and optional sheet animation.
 */
using Microsoft.Xna.Framework;

namespace JumpKing.Level.Data
{
    public class ScrollingBGdata
    {
        public class LayerAnimation
        {
            public float fps;
            public Point sheet_cells;
            /// <summary>
            /// Per-frame durations; when null or empty, ScrollingBackground gives every sheet cell
            /// 1/fps.
            /// </summary>
            public float[] frames;
        }

        public class Layer
        {
            public string texture;
            public int position;
            public float scroll_multiplier;
            public LayerAnimation animation;

            public LayerMode layer_mode;
        }

        public float scroll_speed;
        public Layer[] layers;

        public bool foreground;
    }
}
