/*
 * A triangular block: its bounding box split along a diagonal, keeping the half opposite the
 * corner its SlopeType names. The slanted face and the unit normal point toward that corner, with
 * Y growing downward. Intersects first rejects by bounding box. It then gathers points where the
 * outlines cross, plus triangle corners and midpoints inside the hitbox, and reports their
 * bounding rectangle as the overlap.
 */
using SolvonoMaths;
using JumpKing.Level;
using Microsoft.Xna.Framework;
using System;
using System.Linq;

namespace JumpKing.Level
{
    internal class SlopeBlock : IBlock
    {
        private Rectangle m_box;

        private SlopeType m_type;

        private Line[] m_lines;

        private void MakeLines()
        {
            m_box.Deconstruct(out int x, out int y, out int width, out int height);

            // Three edges, p0→p1, p1→p2 and p2→p0, close the triangle.
            m_lines = new Line[3];

            Point p0;
            Point p1;
            Point p2;
            // Each case lists the corners kept; e.g. TopLeft keeps top-right, bottom-right and
            // bottom-left, so the diagonal faces up-left. An unlisted type gives three zero
            // points.
            switch (m_type)
            {
                case SlopeType.TopLeft:
                    p0 = new Point(x + width, y);
                    p1 = new Point(x + width, y + height);
                    p2 = new Point(x, y + height);
                    break;
                case SlopeType.TopRight:
                    p0 = new Point(x, y);
                    p1 = new Point(x + width, y + height);
                    p2 = new Point(x, y + height);
                    break;
                case SlopeType.BottomLeft:
                    p0 = new Point(x, y);
                    p1 = new Point(x + width, y);
                    p2 = new Point(x + width, y + height);
                    break;
                case SlopeType.BottomRight:
                    p0 = new Point(x, y);
                    p1 = new Point(x + width, y);
                    p2 = new Point(x, y + height);
                    break;
                default:
                    p0 = new Point();
                    p1 = new Point();
                    p2 = new Point();
                    break;
            }

            m_lines[0] = new Line { p0 = p0, p1 = p1 };
            m_lines[1] = new Line { p0 = p1, p1 = p2 };
            m_lines[2] = new Line { p0 = p2, p1 = p0 };
        }

        public SlopeBlock(Rectangle p_position, SlopeType p_slope_type)
        {
            m_box = p_position;
            m_type = p_slope_type;
            this.MakeLines();
        }

        Rectangle IBlock.GetRect()
        {
            return m_box;
        }

        public SlopeType GetSlopeType()
        {
            return m_type;
        }

        /// <summary>
        /// The unit normal of the slanted face, e.g. TopRight gives (1,-1) normalized to about
        /// (0.707,-0.707), pointing up-right on screen.
        /// </summary>
        public Vector2 GetNormal()
        {
            var ret = Vector2.Zero;
            switch (m_type)
            {
                case SlopeType.TopLeft:
                    ret = new Vector2(-1, -1);
                    break;
                case SlopeType.TopRight:
                    ret = new Vector2(1, -1);
                    break;
                case SlopeType.BottomLeft:
                    ret = new Vector2(-1, 1);
                    break;
                case SlopeType.BottomRight:
                    ret = new Vector2(1, 1);
                    break;
            }
            ret.Normalize();
            return ret;
        }

        bool IBlock.Intersects(Rectangle p_hitbox, out Rectangle p_intersection)
        {
            p_intersection = new Rectangle();

            // Cheap box test first; only overlapping boxes reach the line math.
            if (!m_box.Intersects(p_hitbox))
            {
                return false;
            }

            // LineUtil reports whether the triangle's edges cross the hitbox's edges and fills
            // list with points, which the checks below add to.
            bool ret = LineUtil.LineShapeIntersect(m_lines, LineUtil.CreateLinesFromRectangle(p_hitbox), out var list);

            foreach(var line in m_lines)
            {
                // An edge with an endpoint inside the hitbox adds both endpoints; otherwise an
                // edge whose midpoint lies inside adds that midpoint, which counts as a hit even
                // without crossings.
                if (p_hitbox.Contains(line.p0) || p_hitbox.Contains(line.p1))
                {
                    ret = true;
                    list.Add(line.p0.ToVector2());
                    list.Add(line.p1.ToVector2());
                }
                else if (p_hitbox.Contains(line.middle))
                {
                    ret = true;
                    list.Add(line.middle.ToVector2());
                }
            }

            // Bounding box of the collected points, truncated to int: points (10,4), (16,4) and
            // (10,9) give (10,4,6,5). TryCollision reads this rectangle only when true is
            // returned.
            Point current_min = new Point(int.MaxValue, int.MaxValue);
            Point current_max = new Point(int.MinValue, int.MinValue);
            foreach (Vector2 v in list)
            {
                if (v.X < current_min.X)
                    current_min.X = (int)v.X;
                if (v.Y < current_min.Y)
                    current_min.Y = (int)v.Y;
                if (v.X > current_max.X)
                    current_max.X = (int)v.X;
                if (v.Y > current_max.Y)
                    current_max.Y = (int)v.Y;
            }

            p_intersection = new Rectangle(
                current_min.X,
                current_min.Y,
                current_max.X - current_min.X,
                current_max.Y - current_min.Y
            );

            return ret;
        }
    }
}
