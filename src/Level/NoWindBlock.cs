/*
 * A box block that turns wind off wherever it overlaps the hitbox.
 */
using Microsoft.Xna.Framework;

namespace JumpKing.Level
{
    internal class NoWindBlock : BoxBlock
    {

        public NoWindBlock(Rectangle p_collider) : base(p_collider)
        {
        }
    }
}
