/*
 * A box block that only sets the water flag in TryCollision.
 */
using Microsoft.Xna.Framework;

namespace JumpKing.Level
{
    internal class WaterBlock : BoxBlock
    {
        public WaterBlock(Rectangle p_collider) : base(p_collider)
        {
        }
    }
}
