/*
 * Defines a distinct block type that behaves exactly like BoxBlock.
 */
using Microsoft.Xna.Framework;

namespace JumpKing.Level
{
    internal class SandBlock : BoxBlock
    {
        /// <summary>
        /// Passes the collider rectangle unchanged to BoxBlock.
        /// </summary>
        public SandBlock(Rectangle p_collider) : base(p_collider)
        {
        }
    }
}
