/*
 * Integer line segments, and the crossing test SlopeBlock uses to tell whether a hitbox touches the
 * triangle of a slope.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace SolvonoMaths
{
    public struct Line
    {
        public Point p0;
        public Point p1;

        public Point middle
        {
            get { return new Point((p0.X + p1.X) / 2, (p0.Y + p1.Y) / 2); }
        }
    }

    public static class LineUtil
    {
        /// <summary>
        /// The four edges of the rectangle, corner to corner.
        /// </summary>
        public static Line[] CreateLinesFromRectangle(Rectangle p_rect)
        {
            Point top_left = new Point(p_rect.Left, p_rect.Top);
            Point top_right = new Point(p_rect.Right, p_rect.Top);
            Point bottom_right = new Point(p_rect.Right, p_rect.Bottom);
            Point bottom_left = new Point(p_rect.Left, p_rect.Bottom);

            return new Line[]
            {
                new Line { p0 = top_left, p1 = top_right },
                new Line { p0 = top_right, p1 = bottom_right },
                new Line { p0 = bottom_right, p1 = bottom_left },
                new Line { p0 = bottom_left, p1 = top_left }
            };
        }

        /// <summary>
        /// Tests every segment of one shape against every segment of the other (end points
        /// included) and lists the points where they cross. The list is empty, not null, when
        /// nothing crosses.
        /// </summary>
        public static bool LineShapeIntersect(Line[] p_shape_a, Line[] p_shape_b, out List<Vector2> p_points)
        {
            p_points = new List<Vector2>();
            foreach (Line a in p_shape_a)
            {
                foreach (Line b in p_shape_b)
                {
                    if (LineIntersect(a, b, out Vector2 point))
                    {
                        p_points.Add(point);
                    }
                }
            }
            return p_points.Count > 0;
        }

        private static bool LineIntersect(Line p_a, Line p_b, out Vector2 p_point)
        {
            p_point = Vector2.Zero;

            Vector2 a0 = p_a.p0.ToVector2();
            Vector2 b0 = p_b.p0.ToVector2();
            Vector2 r = p_a.p1.ToVector2() - a0;
            Vector2 s = p_b.p1.ToVector2() - b0;

            float denominator = Cross(r, s);
            if (denominator == 0)
            {
                // Parallel segments; where they overlap the other edges of the shapes cross.
                return false;
            }

            Vector2 between = b0 - a0;
            float t = Cross(between, s) / denominator;
            float u = Cross(between, r) / denominator;
            if (t < 0 || t > 1 || u < 0 || u > 1)
            {
                return false;
            }

            p_point = a0 + t * r;
            return true;
        }

        private static float Cross(Vector2 p_a, Vector2 p_b)
        {
            return p_a.X * p_b.Y - p_a.Y * p_b.X;
        }
    }
}
