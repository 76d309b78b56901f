/*
 * Builds the level's collision screens and answers collision queries against them. LoadScreens
 * reads the level texture and creates one LevelScreen per screen, turning each 8-pixel cell's
 * color into a block, a wind flag or a teleport link. IsInWater, GetCollisionInfo and
 * CheckCollision look at the screen Camera.CurrentScreen indexes and at the screens one index
 * below and one above, so a hitbox crossing a screen border still collides. All state is static,
 * and LoadScreens must run before any query, CurrentScreen or Update, because m_screens is unset
 * until then.
 */
using JumpKing.Level.Data;
using JumpKing.Level.Sampler;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.Linq;

namespace JumpKing.Level
{
    class LevelManager
    {
        /// <summary>
        /// Cell size in pixels. 60 cells × 8 = 480 and 45 cells × 8 = 360, so the block grid covers
        /// exactly PIXEL_WIDTH by PIXEL_HEIGHT.
        /// </summary>
        public const int BLOCK_SIZE = 8;

        public const int PIXEL_WIDTH = 480;
        public const int PIXEL_HEIGHT = 360;

        public const int BLOCKS_WIDTH = 60;
        public const int BLOCKS_HEIGHT = 45;

        /// <summary>
        /// Texture colors that LoadBlocksInterval maps to block types, matched by exact Color
        /// equality. FAKE and WIND produce no collider: fake cells only count as neighbors when
        /// shaping slopes, and wind cells only set the screen's wind flag.
        /// </summary>
        private static readonly Color BLOCKCODE_SOLID = Color.Black;
        private static readonly Color BLOCKCODE_SLOPE = Color.Red;
        private static readonly Color BLOCKCODE_FAKE = new Color(128, 128, 128);
        private static readonly Color BLOCKCODE_ICE = new Color(0, 255, 255);
        private static readonly Color BLOCKCODE_SNOW = new Color(255, 255, 0);
        private static readonly Color BLOCKCODE_WIND = new Color(0, 255, 0);
        private static readonly Color BLOCKCODE_SAND = new Color(255, 106, 0);
        private static readonly Color BLOCKCODE_NO_WIND = new Color(255, 255, 255);
        private static readonly Color BLOCKCODE_WATER = new Color(0, 170, 170);
        private static readonly Color BLOCKCODE_QUARK = new Color(182, 255, 0);

        /// <summary>
        /// Filled by LoadScreens from the texture. While it is 0, the neighbor loops skip every
        /// index.
        /// </summary>
        private static int _total_screens = 0;

        private static LevelScreen[] m_screens;

        public static LevelScreen CurrentScreen => m_screens[Camera.CurrentScreen];

        /// <summary>
        /// Returns true as soon as the current screen or either index neighbor reports water. Only
        /// the info output of TryCollision is read, not whether it reported a collision.
        /// </summary>
        public static bool IsInWater(Rectangle p_hitbox)
        {
            int current_screen = Camera.CurrentScreen;

            Rectangle overlap;
            LevelScreen.CollisionInfo info;

            for (int d = -1; d <= 1; d++)
            {
                int i = current_screen + d;
                // Out-of-range indices are skipped, so on screen 0 only screens 0 and 1 are
                // checked.
                if (i < 0 || i >= TotalScreens) continue;

                m_screens[i].TryCollision(p_hitbox, out overlap, out info);

                if (info.water) return true;
            }

            return false;
        }

        /// <summary>
        /// Merges info from screens current-1, current and current+1, visited in that order. Ice,
        /// snow, water, sand and quark are OR-ed together. Slope and normal keep the last
        /// non-default value, so a slope found on current+1 overrides one on the current screen.
        /// </summary>
        public static LevelScreen.CollisionInfo GetCollisionInfo(Rectangle p_hitbox)
        {
            int current_screen = Camera.CurrentScreen;

            LevelScreen.CollisionInfo collisionInfo_adjacent, collisionInfo_final;
            collisionInfo_final = new LevelScreen.CollisionInfo();

            for (int d = -1; d <= 1; d++)
            {
                int i = current_screen + d;

                if (i < 0 || i >= TotalScreens) continue;

                collisionInfo_adjacent = m_screens[i].GetCollisionInfo(p_hitbox);

                // Wind comes only from the current screen; neighbors never contribute it.
                if (i == current_screen) collisionInfo_final.wind = collisionInfo_adjacent.wind;

                if (collisionInfo_adjacent.slope != SlopeType.None) collisionInfo_final.slope = collisionInfo_adjacent.slope;
                if (collisionInfo_adjacent.normal != Vector2.Zero) collisionInfo_final.normal = collisionInfo_adjacent.normal;

                if (collisionInfo_adjacent.ice) collisionInfo_final.ice = true;
                if (collisionInfo_adjacent.snow) collisionInfo_final.snow = true;
                if (collisionInfo_adjacent.water) collisionInfo_final.water = true;
                if (collisionInfo_adjacent.sand) collisionInfo_final.sand = true;
                if (collisionInfo_adjacent.quark) collisionInfo_final.quark = true;
            }

            return collisionInfo_final;
        }

        /// <summary>
        /// Starts from the current screen's result; the loop steps by 2, so i is current-1 and then
        /// current+1. A colliding neighbor either replaces overlap and info, when the current
        /// screen missed, or is merged into them. Returns true if any checked screen collided.
        /// </summary>
        public static bool CheckCollision(Rectangle p_hitbox, out Rectangle overlap, out LevelScreen.CollisionInfo info)
        {
            int current_screen = Camera.CurrentScreen;

            bool collided = false;

            if (m_screens[current_screen].TryCollision(p_hitbox, out overlap, out info)) collided = true;

            Rectangle overlap_other; LevelScreen.CollisionInfo info_other;
            for (int i = current_screen - 1; i <= current_screen + 1; i += 2)
            {
                if (i < 0 || i >= TotalScreens) continue;

                // A neighbor that does not collide still passes its sand flag into info.
                if (!m_screens[i].TryCollision(p_hitbox, out overlap_other, out info_other))
                {
                    if (info_other.sand) info.sand = true;
                    continue;
                }

                // When nothing has collided yet, the neighbor's info replaces info, but sand
                // gathered so far is copied into info_other first. Example: the current screen
                // misses with sand true and the neighbor hits with sand false; info becomes the
                // neighbor's info with sand true.
                if (!collided)
                {
                    overlap = overlap_other;
                    if (info.sand) info_other.sand = true;
                    info = info_other;
                }
                else
                {
                    // Union gives the smallest box holding both overlaps: (0,0,4,4) and (10,0,2,2)
                    // give (0,0,12,4). Only ice, sand and slope are merged here; every other field
                    // keeps the earlier collision's value.
                    overlap = Rectangle.Union(overlap, overlap_other);
                    if (info_other.ice) info.ice = true;
                    if (info_other.sand) info.sand = true;
                    if (info_other.slope != SlopeType.None) info.slope = info_other.slope;
                }

                collided = true;
            }

            return collided;
        }

        public static int TotalScreens => _total_screens;

        /// <summary>
        /// The screen count is read from the texture before m_screens is sized. The
        /// scrolling-background XML is loaded before the loop, so it precedes every GetScrollBG
        /// call. Each screen gets its blocks, wind flag and teleport link from LoadBlocksInterval,
        /// and its graphics by the same index.
        /// </summary>
        public static void LoadScreens()
        {
            LevelTexture src = LevelTexture.FromTexture(JKContentManager.LevelTexture);

            _total_screens = src.GetTotalScreensPotential();

            m_screens = new LevelScreen[TotalScreens];

            UltraContent.LoadXmlFiles<ScrollingBGdata>(Game1.instance, "screens/scrolling", ".xml");

            for (int i = 0; i < TotalScreens; i++)
            {
                bool has_wind;
                TeleportLink teleport_link;

                m_screens[i] = new LevelScreen(i, LoadBlocksInterval(src, i, out has_wind, out teleport_link),
                    new LevelScreen.Graphics
                    {
                        background = JKContentManager.GetBackground(i),
                        foreground = JKContentManager.GetForeground(i),
                        backbackground = JKContentManager.GetBackbackground(i),
                        weather = WeatherManager.instance.GetFromScreenIndex(i),

                        scrolling_background = ScrollingBackground.CreateNew(JKContentManager.GetScrollBG(i))
                    }, has_wind, teleport_link);
            }
                 
        }

        /// <summary>
        /// Scans one screen's 60×45 cells row by row. Block colors become 8×8 colliders of the
        /// matching type, and other colors may set wind_enabled or the teleport link. If no such
        /// pixel exists, the outputs stay at no wind and a default TeleportLink.
        /// </summary>
        private static IBlock[] LoadBlocksInterval(LevelTexture p_src, int p_screen, out bool wind_enabled, out TeleportLink teleport)
        {
            wind_enabled = false;
            teleport = new TeleportLink();

            int blocks_x = BLOCKS_WIDTH;
            int blocks_y = BLOCKS_HEIGHT;

            List<IBlock> blocks = new List<IBlock>();

            for (int y = 0; y < blocks_y; y++)
            {
                for (int x = 0; x < blocks_x; x++)
                {
                    Color c = p_src.GetColor(p_screen, x, y);

                    // The wind color is not in IsBlock, so after setting the flag the pixel goes
                    // through the non-block branch and adds no collider.
                    if (c == BLOCKCODE_WIND) wind_enabled = true;

                    // A non-block pixel with green 0 and blue 255 yields a link built from its red
                    // value. If several such pixels appear, the last one scanned wins.
                    if (!IsBlock(c))
                    {
                        // Check if this is a teleport pixel
                        if (c.G == 0 && c.B == 255) teleport = new TeleportLink(c.R);
                        continue;
                    }

                    // For screen 0, cell (2,3) becomes an 8×8 square at (16,24).
                    Point position = new Point(x * BLOCK_SIZE, (y - p_screen * BLOCKS_HEIGHT) * BLOCK_SIZE);
                    Point size = new Point(BLOCK_SIZE, BLOCK_SIZE);

                    Rectangle collider = new Rectangle(position, size);

                    if (c == BLOCKCODE_SOLID)
                    {
                        blocks.Add(new BoxBlock(collider));
                    }
                    else if (c == BLOCKCODE_ICE)
                    {
                        blocks.Add(new IceBlock(collider));
                    }
                    else if (c == BLOCKCODE_SNOW)
                    {
                        blocks.Add(new SnowBlock(collider));
                    }
                    else if (c == BLOCKCODE_SLOPE)
                    {
                        blocks.Add(new SlopeBlock(collider, GetSlopeType(p_src, p_screen, x, y)));
                    }
                    else if (c == BLOCKCODE_NO_WIND)
                    {
                        blocks.Add(new NoWindBlock(collider));
                    }
                    else if (c == BLOCKCODE_WATER)
                    {
                        blocks.Add(new WaterBlock(collider));
                    }
                    else if (c == BLOCKCODE_SAND)
                    {
                        blocks.Add(new SandBlock(collider));
                    }
                    else if (c == BLOCKCODE_QUARK)
                    {
                        blocks.Add(new QuarkBlock(collider));
                    }
                }
            }

            return blocks.ToArray();
        }

        /// <summary>
        /// Colors that produce a collider.
        /// </summary>
        private static bool IsBlock(Color color)
        {
            if (color == BLOCKCODE_SOLID ||
                color == BLOCKCODE_SLOPE ||
                color == BLOCKCODE_ICE ||
                color == BLOCKCODE_SNOW ||
                color == BLOCKCODE_NO_WIND ||
                color == BLOCKCODE_WATER ||
                color == BLOCKCODE_SAND ||
                color == BLOCKCODE_QUARK) return true;

            return false;
        }

        /// <summary>
        /// Block colors that count as solid neighbors when shaping slopes. No-wind, water and quark
        /// cells are left out.
        /// </summary>
        private static bool IsBlockSolid(Color color)
        {
            if (color == BLOCKCODE_SOLID ||
                color == BLOCKCODE_SLOPE ||
                color == BLOCKCODE_ICE ||
                color == BLOCKCODE_SNOW ||
                color == BLOCKCODE_SAND) return true;

            return false;
        }

        /// <summary>
        /// Tests four neighbor pairs in a fixed order and returns the first match. Solid cells to
        /// the right and below give TopLeft; to the left and below give TopRight. With solid cells
        /// on all four sides, TopLeft wins; with no matching pair the result is None.
        /// </summary>
        private static SlopeType GetSlopeType(LevelTexture p_src, int p_screen, int p_x, int p_y)
        {
            int x = p_x;
            int y = p_y;

            if (IsBlockEdge(p_src, p_screen, x + 1, y) && IsBlockEdge(p_src, p_screen, x, y + 1)) return SlopeType.TopLeft;
            if (IsBlockEdge(p_src, p_screen, x - 1, y) && IsBlockEdge(p_src, p_screen, x, y + 1)) return SlopeType.TopRight;
            if (IsBlockEdge(p_src, p_screen, x + 1, y) && IsBlockEdge(p_src, p_screen, x, y - 1)) return SlopeType.BottomLeft;
            if (IsBlockEdge(p_src, p_screen, x - 1, y) && IsBlockEdge(p_src, p_screen, x, y - 1)) return SlopeType.BottomRight;

            return SlopeType.None;
        }

        /// <summary>
        /// Columns left of 0 or at 60 and beyond count as edges, so a slope at the screen's side
        /// treats the outside as wall. Fake cells also count, letting a cell with no collider shape
        /// a slope.
        /// </summary>
        private static bool IsBlockEdge(LevelTexture p_src, int p_screen, int p_x, int p_y)
        {
            bool is_screen_edge = true;

            if (p_x < 0) return is_screen_edge;
            if (p_x >= BLOCKS_WIDTH) return is_screen_edge;

            Color c = p_src.GetColor(p_screen, p_x, p_y);

            return IsBlockSolid(c) || (c == BLOCKCODE_FAKE);
        }

        /// <summary>
        /// Updates every loaded screen, not just the visible one.
        /// </summary>
        public static void Update(float p_delta)
        {
            foreach (var level in m_screens)
            {
                level.Update(p_delta);
            }
        }
    }
}
