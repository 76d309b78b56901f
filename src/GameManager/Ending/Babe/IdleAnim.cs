/*
 * Plays the BabeIdle frames in a loop, handing the looping base node a time step of one tenth.
 */
using JumpKing.Util.DrawBT;

namespace JumpKing.GameManager.Ending.Babe
{
    internal class IdleAnim : LoopingAnimNode
    {
        private const float TIME_STEP = 1/10f;

        public IdleAnim(ISpriteEntity p_entity) 
            : base(p_entity, JKContentManager.PlayerSprites._CurrentSprites.BabeIdle, IdleAnim.TIME_STEP)
        {
        }
    }
}
