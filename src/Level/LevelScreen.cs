/*
 * Models one screen of a level: its index, block hitboxes, layered graphics, wind flag and
 * teleport link. TryCollision is the central query. It walks every block once, turns zone blocks
 * into CollisionInfo flags, unions the overlaps of solid blocks and picks a slope type from the
 * slopes it touches. IsWindOnPosition and GetCollisionInfo only wrap it. Draw paints the back
 * layers, and draws the hitboxes in debug colours when no main background is set. DrawForeground
 * paints weather, the foreground texture and foreground scrolling layers.
 */
using JumpKing.GameManager;
using JumpKing.JKMemory;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace JumpKing.Level
{
    internal class LevelScreen
    {
        /// <summary>
        /// Art and effects for one screen; any field may be null, and each draw path checks for
        /// null before use.
        /// </summary>
        public struct Graphics
        {
            public Texture2D background;
            public Texture2D foreground;
            public Texture2D backbackground;

            public ScrollingBackground scrolling_background;

            public WeatherInstance weather;
        }

        /// <summary>
        /// Result of TryCollision: the flags start false, slope starts as None, and normal stays
        /// zero unless a slope is touched.
        /// </summary>
        public struct CollisionInfo
        {
            public SlopeType slope;
            public Vector2 normal;

            public bool ice;
            public bool snow;
            public bool wind;
            public bool water;
            public bool sand;
            public bool quark;
        }

        private TeleportLink m_teleport;

        /// <summary>
        /// Screen index, returned by GetIndex0 and passed to the weather's GetMask.
        /// </summary>
        private int m_index;

        private IBlock[] m_hitboxes;

        private Graphics m_graphics;

        /// <summary>
        /// Same reference as m_graphics.scrolling_background; Update reads this field, while
        /// drawing reads the struct's copy.
        /// </summary>
        private ScrollingBackground m_scrolling_background;

        private bool m_wind_enabled;

        public LevelScreen(int p_index, IBlock[] p_hit_boxes, Graphics p_graphics, bool p_wind_enabled, TeleportLink p_teleport)
        {
            m_index = p_index;
            m_hitboxes = p_hit_boxes;
            this.m_graphics = p_graphics;
            this.m_scrolling_background = p_graphics.scrolling_background;
            m_wind_enabled = p_wind_enabled;

            m_teleport = p_teleport;
        }

        public int GetIndex0()
        {
            return this.m_index;
        }

        public bool WindEnabled
        {
            get { return m_wind_enabled; }
        }

        public bool CanTeleport
        {
            // Delegates to m_teleport, so the constructor needs a non-null TeleportLink; the
            // parameterless TeleportLink reports false.
            get { return m_teleport.IsEnabled; }
        }

        public TeleportLink teleport
        {
            get { return this.m_teleport; }
        }

        /// <summary>
        /// Wind is on when the screen allows it and no NoWindBlock overlaps the hitbox; the overlap
        /// and the return value are discarded.
        /// </summary>
        public bool IsWindOnPosition(Rectangle p_hitbox)
        {
            Rectangle overlap;
            CollisionInfo info;
            this.TryCollision(p_hitbox, out overlap, out info);
            return info.wind;
        }

        public CollisionInfo GetCollisionInfo(Rectangle p_hitbox)
        {
            Rectangle overlap;
            CollisionInfo info;
            this.TryCollision(p_hitbox, out overlap, out info);
            return info;
        }

        /// <summary>
        /// Translucent white for no-wind zones in DebugDraw; multiplying a Color scales all four
        /// channels, alpha included.
        /// </summary>
        private static readonly Color NO_WIND_COLOR = Color.White * 0.2f;

        /// <summary>
        /// What you are really checking for is if anything intersects. The rest is added bonus so trying
        /// to refactor this method into two methods is not the way to go.
        /// </summary>
        public bool TryCollision(Rectangle p_hitbox, out Rectangle ret_overlap, out CollisionInfo info)
        {
            // Starts from a neutral result with wind as the screen allows; an overlapping
            // NoWindBlock can only turn it off.
            info = new CollisionInfo();
            info.slope = SlopeType.None;
            info.ice = false;
            info.wind = this.WindEnabled;

            bool ret_value = false;
            ret_overlap = new Rectangle();

            // Horizontal centre distance of the slope that last set info.slope; -1 means no slope
            // has set it yet.
            int closest_diff = -1;

            // closest_hit tracks the highest solid non-slope block (smallest Y) and closest_slope
            // the highest slope; both feed the ramp rule after the loop.
            IBlock closest_hit = null;
            IBlock closest_slope = null;

            Rectangle inter;
            foreach (var hitbox in m_hitboxes)
            {
                if (hitbox.Intersects(p_hitbox, out inter))
                {
                    // Zone blocks only set flags; they never make the method return true and never
                    // add to the overlap.
                    if (hitbox is NoWindBlock)
                    {
                        info.wind = false;
                    }
                    else if (hitbox is WaterBlock)
                    {
                        info.water = true;
                    }
                    else if (hitbox is SandBlock)
                    {
                        info.sand = true;
                    }
                    else if (hitbox is QuarkBlock)
                    {
                        info.quark = true;
                    }
                    else
                    {
                        // The first solid overlap is taken as is; later ones are merged into the
                        // smallest covering rectangle, e.g. (0,0,4,4) and (10,0,4,4) give
                        // (0,0,14,4).
                        if (!ret_value)
                        {
                            ret_overlap = inter;
                        }
                        else
                        {
                            ret_overlap = Rectangle.Union(inter, ret_overlap);
                        }

                        ret_value = true;

                        if (hitbox is SlopeBlock)
                        {
                            SlopeBlock slope = hitbox as SlopeBlock;
                            // closest_slope is chosen by height alone, apart from the slope-type
                            // choice below.
                            if (closest_slope == null || hitbox.GetRect().Y < closest_slope.GetRect().Y)
                            {
                                closest_slope = slope;
                            }
                            // Type and normal come from the slope whose centre X lies nearest the
                            // hitbox centre, and ties go to the later block. With slope centres 8
                            // and 20 and a hitbox centre of 12, the distances are 4 and 8, so the
                            // first slope's type stays.
                            int diff = Math.Abs(hitbox.GetRect().Center.X - p_hitbox.Center.X);
                            if (closest_diff >= 0 && diff > closest_diff)
                            {
                                continue;
                            }
                            closest_diff = diff;
                            info.slope = slope.GetSlopeType();
                            info.normal = slope.GetNormal();
                        }
                        else if (closest_hit == null || hitbox.GetRect().Y < closest_hit.GetRect().Y)
                        {
                            closest_hit = hitbox;
                        }


                        // Ice and snow blocks are solid as well, so they set their flag after they
                        // have counted toward the overlap and the highest-block choice.
                        if (hitbox is IceBlock)
                        {
                            info.ice = true;
                        }
                        else if (hitbox is SnowBlock)
                        {
                            info.snow = true;
                        }
                    }
                }
            }

            /*I am not sure whether this is intended behaviour or not; it may be a weird artifact of how
             * collisions are handled in Jump King, but anyway, if you have a horizontal collision(left/right)
             * and a slope collision on the same frame, Jump King ignores the direction of the slope, no
             * matter what it is: Basically this makes you able to run over ramps like these: /
             * Because of how Jump King is written, this little hack is necessary.
             */
            var cs_slope = closest_slope as SlopeBlock;
            // Ramp rule traced: a box top at Y 100 and a TopRight slope top at Y 104 give 100 <=
            // 104, so info.slope becomes None while info.normal keeps the slope's value. TopLeft
            // and BottomLeft slopes are never cleared here.
            if (closest_hit != null && closest_slope != null && closest_hit.GetRect().Y <= closest_slope.GetRect().Y)
            {
                if (cs_slope.GetSlopeType() == SlopeType.BottomRight || cs_slope.GetSlopeType() == SlopeType.TopRight)
                {
                    info.slope = SlopeType.None;
                }
            }

            return ret_value;
        }

        /// <summary>
        /// Only the scrolling background animates; a screen without one does nothing here.
        /// </summary>
        public void Update(float p_delta)
        {
            if (m_scrolling_background != null)
            {
                m_scrolling_background.Update(p_delta);
            }
        }

        /// <summary>
        /// Paints back to front: the static back-background at fixed screen coordinates, then
        /// Background-pass scrolling layers, then the camera-offset main background.
        /// </summary>
        public void Draw()
        {
            DrawBG(m_graphics.backbackground);
            DrawScrollingBG(false);
            DrawMG(m_graphics.background);

            // Without a main background texture, the raw hitboxes are drawn instead, tinted by
            // block type.
            if (m_graphics.background == null)
            {
                DebugDraw();
            }
        }

        private void DebugDraw()
        {
            Rectangle rect;
            Sprite sprite = JKContentManager.Pixel.sprite;
            Sprite draw_sprite = sprite;
            Color color;
            foreach (var hitbox in m_hitboxes)
            {
                rect = hitbox.GetRect();
                Camera.TransformRect(ref rect);
                // The first matching type wins; any other block, slopes and quark blocks included,
                // is drawn red.
                if (hitbox is NoWindBlock)
                {
                    color = NO_WIND_COLOR;
                }
                else if (hitbox is IceBlock)
                {
                    color = Color.Cyan;
                }
                else if (hitbox is SnowBlock)
                {
                    color = Color.White;
                }
                else if (hitbox is WaterBlock)
                {
                    color = Color.Blue;
                }
                else if (hitbox is SandBlock)
                {
                    color = new Color(255, 72, 0);
                }
                else
                {
                    color = Color.Red;
                }

                // Box blocks stretch the one-pixel sprite over their rectangle, and slopes use the
                // triangle sprite for their type.
                if (hitbox is BoxBlock)
                {
                    draw_sprite = sprite;
                }
                else if (hitbox is SlopeBlock)
                {
                    switch ((hitbox as SlopeBlock).GetSlopeType())
                    {
                        case SlopeType.TopLeft:
                            draw_sprite = JKContentManager.SlopeSprites.top_left;
                            break;
                        case SlopeType.TopRight:
                            draw_sprite = JKContentManager.SlopeSprites.top_right;
                            break;
                        case SlopeType.BottomLeft:
                            draw_sprite = JKContentManager.SlopeSprites.bottom_left;
                            break;
                        case SlopeType.BottomRight:
                            draw_sprite = JKContentManager.SlopeSprites.bottom_right;
                            break;
                    }
                }

                Game1.spriteBatch.Draw(draw_sprite.texture, rect, draw_sprite.source, color);
            }
        }

        private void DrawBG(Texture2D p_texture)
        {
            if (p_texture == null)
            {
                return;
            }
            Game1.spriteBatch.Draw(p_texture, StaticRect, Color.White);
        }

        private void DrawMG(Texture2D p_texture)
        {
            if (p_texture == null)
            {
                return;
            }
            Game1.spriteBatch.Draw(p_texture, DrawRect, Color.White);
        }

        /// <summary>
        /// Full screen in pixels with no camera offset, so the back-background stays fixed while
        /// the camera moves.
        /// </summary>
        private Rectangle StaticRect
        {
            get
            {
                return new Rectangle(0, 0, LevelManager.PIXEL_WIDTH, LevelManager.PIXEL_HEIGHT);
            }
        }

        /// <summary>
        /// The same full-screen rectangle, moved only by the camera's offset.
        /// </summary>
        private Rectangle DrawRect
        {
            get
            {
                return Camera.OnlyOffsetRect(new Rectangle(0, 0, LevelManager.PIXEL_WIDTH, LevelManager.PIXEL_HEIGHT));
            }
        }

        /// <summary>
        /// Layers over the player pass: weather flagged as background, then the foreground texture,
        /// then foreground scrolling layers, then weather flagged as foreground.
        /// </summary>
        public void DrawForeground()
        {
            DrawWeather(false);

            if (m_graphics.foreground != null)
            {
                Game1.spriteBatch.Draw(m_graphics.foreground, DrawRect, Color.White);
            }

            DrawScrollingBG(true);
            DrawWeather(true);
        }

        private void DrawScrollingBG(bool p_foreground)
        {
            if (m_graphics.scrolling_background == null)
            {
                return;
            }

            if (p_foreground)
            {
                m_graphics.scrolling_background.DrawForeground();
            }
            else
            {
                m_graphics.scrolling_background.DrawBackground();
            }
        }

        private void DrawWeather(bool p_foreground)
        {
            if (m_graphics.weather != null)
            {
                // XOR returns early when the weather's foreground flag differs from the requested
                // pass, so each weather draws in exactly one of the two DrawWeather calls.
                if (m_graphics.weather.Info.foreground ^ p_foreground)
                {
                    return;
                }

                // Draws the weather texture through the mask shader, using the mask for this
                // screen's index.
                JKContentManager.Shaders.Mask.Draw(m_graphics.weather.GetTexture(), m_graphics.weather.GetMask(m_index));
            }
        }
    }
}
