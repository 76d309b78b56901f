/*
 * Tests whether two rectangles overlap using XNA's Rectangle.Intersects.
 */
using Microsoft.Xna.Framework;

namespace JumpKing
{
    public class CollisionManager
    {
        public static bool Overlap(Rectangle p_left, Rectangle p_right)
        {
            return p_left.Intersects(p_right);
            
        }
    }
}
