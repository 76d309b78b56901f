/*
 * Rectangle blocks used for level collision. IceBlock keeps BoxBlock's rectangle logic unchanged
 * but is a separate type.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;

namespace JumpKing.Level
{
    class BoxBlock : IBlock
    {
        private Rectangle m_collider;

        public BoxBlock(Rectangle p_collider)
        {
            m_collider = p_collider;
        }

        Rectangle IBlock.GetRect()
        {
            return m_collider;
        }

        /// <summary>
        /// On a hit, the out rectangle is the overlap: hitbox (0,0,10,10) against collider
        /// (8,8,8,8) gives (8,8,2,2). On a miss it is all zeros.
        /// </summary>
        bool IBlock.Intersects(Rectangle p_hitbox, out Rectangle p_intersection)
        {
            bool intersection = m_collider.Intersects(p_hitbox);
            if (intersection) p_intersection = Rectangle.Intersect(p_hitbox, m_collider);
            else p_intersection = new Rectangle(0, 0, 0, 0);

            return intersection;
        }
    }

    class IceBlock : BoxBlock
    {
        public IceBlock(Rectangle p_collider) : base(p_collider) {}
    }
}
