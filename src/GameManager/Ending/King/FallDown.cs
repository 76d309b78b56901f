/*
 * Drops the king from rest under gravity for JumpUp.TICKS ticks, the same count JumpUp rises for,
 * showing the fall frame.
 */
using JumpKing.Util.DrawBT;
using BehaviorTree;

namespace JumpKing.GameManager.Ending.King
{
    internal class FallDown : ISpriteBTnode
    {
        private float m_velocity;

        private int m_ticks;

        public FallDown(ISpriteEntity p_entity) : base(p_entity)
        {
        }

        protected override void OnNewRun()
        {
            base.OnNewRun();

            this.Reset();
        }

        protected override void ResumeRun()
        {
            base.ResumeRun();

            this.Reset();
        }

        private void Reset()
        {
            m_ticks = JumpUp.TICKS;
            m_velocity = 0f;

            this.SpriteEntity.SetSprite(JKContentManager.PlayerSprites.jump_fall);
        }

        protected override BTresult MyRun(TickData p_data)
        {
            // Gravity is added before moving, so the first tick moves by GRAVITY; the final tick
            // returns Success without moving.
            m_velocity += PlayerValues.GRAVITY;

            --m_ticks;

            if (m_ticks <= 0)
            {
                return BTresult.Success;
            }

            this.SpriteEntity.Position.Y += m_velocity;
            return BTresult.Running;
        }
    }
}
