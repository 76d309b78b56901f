/*
 * Looping babe idle animation that cycles the BabeIdle sprite frames with a 0.1 time step.
 */
using JumpKing.Util.DrawBT;

namespace JumpKing.GameManager.MultiEnding.NormalEnding.Babe
{
    internal class IdleAnim : LoopingAnimNode
    {
        private const float TIME_STEP = 0.1f;
        public IdleAnim(ISpriteEntity p_entity) : base(p_entity, JKContentManager.PlayerSprites._CurrentSprites.BabeIdle, TIME_STEP)
        {
        }
    }
}
