/*
 * Makes the babe sprite hop once per run. Each new or resumed run restores an upward velocity and
 * the take-off frame. Every tick then adds the velocity to a running total, moves the sprite and
 * applies gravity, switching to the falling frame on the way down. The run succeeds on the first
 * tick the running total is back at zero or below, and shows the landing frame.
 */
using BehaviorTree;
using JumpKing.Util.DrawBT;

namespace JumpKing.GameManager.Ending.Babe
{
    internal class Jump : ISpriteBTnode
    {
        /// <summary>
        /// Running sum of every velocity added this run; negative means above the start height,
        /// because Y grows downward.
        /// </summary>
        private float m_moved;
        private float m_velocity;

        public Jump(ISpriteEntity p_entity) : base(p_entity)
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
            m_velocity =  - PlayerValues.FPS30_Values.CalculateJumpStrength(15, PlayerValues.GRAVITY);
            m_moved = 0f;

            this.SpriteEntity.SetSprite(JKContentManager.PlayerSprites._CurrentSprites.BabeJump[1]);
        }

        private void OnSuccess()
        {
            this.SpriteEntity.SetSprite(JKContentManager.PlayerSprites._CurrentSprites.BabeJump[3]);
        }

        protected override BTresult MyRun(TickData p_data)
        {
            m_moved += m_velocity;

            // Velocity turns positive once gravity has cancelled the upward jump.
            if(m_velocity > 0f)
            {
                // we're falling
                this.SpriteEntity.SetSprite(JKContentManager.PlayerSprites._CurrentSprites.BabeJump[2]);
            }

            if(m_moved >= 0f) // we've moved all the way down
            {
                OnSuccess();
                return BTresult.Success;
            }

            // Gravity is added after the move, so the first tick moves by the full jump velocity.
            this.SpriteEntity.Position.Y += m_velocity;

            m_velocity += PlayerValues.GRAVITY;

            return BTresult.Running;
        }
    }
}
