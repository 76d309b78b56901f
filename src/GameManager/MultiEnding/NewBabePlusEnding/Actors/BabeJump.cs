/*
 * Behavior-tree node that makes a sprite entity hop. Each run starts with an upward velocity from
 * a jump strength of 15. Every tick it moves the entity's Y by that velocity and then adds
 * gravity. It switches to the second jump sprite once the velocity turns positive. It succeeds as
 * soon as the downward velocity reaches 2, not when the entity gets back to its start height.
 */
using BehaviorTree;
using JumpKing.Util.DrawBT;

namespace JumpKing.GameManager.MultiEnding.NewBabePlusEnding.Actors
{
    internal class BabeJump : ISpriteBTnode
    {
        /// <summary>
        /// Accumulated displacement, updated each tick; success here depends only on velocity.
        /// </summary>
        private float m_moved;
        private float m_velocity;

        public BabeJump(ISpriteEntity p_entity) : base(p_entity)
        {
        }

        protected override void OnNewRun()
        {
            base.OnNewRun();
            Reset();
        }

        protected override void ResumeRun()
        {
            base.ResumeRun();
            Reset();
        }

        private void Reset()
        {
            m_velocity = -PlayerValues.FPS30_Values.CalculateJumpStrength(15, PlayerValues.GRAVITY);

            m_moved = 0;
            SpriteEntity.SetSprite(JKContentManager.PlayerSprites._CurrentSprites.nbp_babe.GetSprite(JKMemory.KingSpriteLayers.NBPBabe.SpriteKey.BabeJump_1));
        }

        protected override BTresult MyRun(TickData p_data)
        {
            m_moved += m_velocity;

            if (m_velocity > 0)
            {
                SpriteEntity.SetSprite(JKContentManager.PlayerSprites._CurrentSprites.nbp_babe.GetSprite(JKMemory.KingSpriteLayers.NBPBabe.SpriteKey.BabeJump_2));
            }

            // This check runs before the position update, so the tick on which velocity reaches 2
            // does not move the entity.
            if (m_velocity >= 2f)
            {
                return BTresult.Success;
            }

            SpriteEntity.Position.Y += m_velocity;
            m_velocity += PlayerValues.GRAVITY;

            return BTresult.Running;
        }
    }
}
