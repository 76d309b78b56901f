/*
 * A solid box block that also sets the snow flag in TryCollision.
 */
using Microsoft.Xna.Framework;

namespace JumpKing.Level
{
    internal class SnowBlock : BoxBlock
    {
        public SnowBlock(Rectangle p_collider) : base(p_collider)
        {
        }
    }
}
