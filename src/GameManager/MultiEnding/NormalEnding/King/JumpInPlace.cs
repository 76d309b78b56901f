/*
 * Jump that returns to its start height, with an upward velocity of |speed| times gravity. For
 * speed 3 the displacements are -3g, -2g, and so on up to 3g, which sum to zero after 7 ticks.
 */
using BehaviorTree;
using JumpKing.Util.DrawBT;
using System;

namespace JumpKing.GameManager.MultiEnding.NormalEnding.King
{
    internal class JumpInPlace : JumpToTargetHeight //exists for clarity
    {
        public JumpInPlace(ISpriteEntity p_entity, int speed) : base(p_entity, -Math.Abs(speed) * PlayerValues.GRAVITY, 0)
        {
        }
    }
}
