using BehaviorTree;
using JumpKing.Util.DrawBT;
using System;

namespace JumpKing.GameManager.Ending.King
{
    internal class PlainJump : ISpriteBTnode
    {
        /// <summary>
        /// The starting velocity of the jump
        /// </summary>
        private readonly float VELOCITY;

        /// <summary>
        /// The amount we'll move when the jump is over
        /// </summary>
        private readonly float TARGET_MOVE;

        /// <summary>
        /// the total number of ticks calculated in the constructer
        /// </summary>
        private readonly int TOTAL_TICKS;

        /// <summary>
        /// When we reach the total number of ticks, success.
        /// </summary>
        private int m_ticks;

        private float m_current_vel;

        public PlainJump(ISpriteEntity p_entity, float p_velocity, float p_target_move) : base(p_entity)
        {
            this.VELOCITY = p_velocity;
            this.TARGET_MOVE = p_target_move;

            float total_y = 0;
            m_current_vel = this.VELOCITY;

            TOTAL_TICKS = 0;

            do
            {
                total_y += m_current_vel;
                m_current_vel += PlayerValues.GRAVITY;
                ++TOTAL_TICKS;

            } while(Math.Abs(total_y - TARGET_MOVE) >= 0.001f);

            this.Reset();
        }

        public int TotalTicks
        {
            get { return TOTAL_TICKS; }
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
            this.m_current_vel = this.VELOCITY;
            this.m_ticks = 0;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            this.SpriteEntity.Position.Y += this.m_current_vel;

            this.m_current_vel += PlayerValues.GRAVITY;

            ++m_ticks;
            if(m_ticks >= this.TOTAL_TICKS)
            {
                return BTresult.Success;
            }
            return BTresult.Running;
        }
    }
}
