/*
 * A rectangular block that counts as touched only when the hitbox overlaps it without reaching
 * below its bottom edge.
 */
using Microsoft.Xna.Framework;
using System.Linq;

namespace JumpKing.Level
{
    internal class QuarkBlock : IBlock
    {
        private Rectangle m_collider;

        public QuarkBlock(Rectangle p_collider)
        {
            this.m_collider = p_collider;
        }

        Rectangle IBlock.GetRect() { return m_collider; }

        bool IBlock.Intersects(Rectangle p_hitbox, out Rectangle p_intersection)
        {
            // With a collider bottom of 100, a hitbox ending at 100 can intersect, while one
            // ending at 101 cannot and gets an empty rectangle.
            bool ret = m_collider.Intersects(p_hitbox) && p_hitbox.Bottom <= m_collider.Bottom;

            if (ret)
            {
                p_intersection = Rectangle.Intersect(p_hitbox, m_collider);
                return ret;
            }
            else
            {
                p_intersection = new Rectangle(0, 0, 0, 0);
                return ret;
            }
        }
    }
}
