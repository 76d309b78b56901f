/*
 * Moves a sprite vertically along a gravity arc, one step per tick, until it has covered a target
 * distance. The constructor runs the same per-tick steps ahead of time to count how many ticks the
 * move takes. Each run then replays that many ticks from the starting velocity and returns Success
 * on the last one. Reset restores the velocity and tick count whenever a run starts or resumes.
 */
using System;
using BehaviorTree;
using JumpKing.Player;
using JumpKing.Util.DrawBT;

namespace JumpKing.GameManager.MultiEnding.NormalEnding.King
{
    class PlainJump : ISpriteBTnode
    {
        private readonly float VELOCITY;
        private readonly float TARGET_MOVE;
        private readonly int TOTAL_TICKS;

        private int m_ticks;
        private float m_current_vel;

        public PlainJump(ISpriteEntity p_entity, float p_velocity, float p_target_move) : base(p_entity)
        {
            VELOCITY = p_velocity;
            TARGET_MOVE = p_target_move;

            float moved = 0.0f;

            m_current_vel = VELOCITY;
            TOTAL_TICKS = 0;
            // This mirrors MyRun's position and velocity update, so TOTAL_TICKS is the tick at
            // which the summed displacement comes within 0.001 of TARGET_MOVE. Being a do-while,
            // it always counts at least one tick.
            do
            {
                moved += m_current_vel;
                m_current_vel += PlayerValues.GRAVITY;
                TOTAL_TICKS += 1;
            } while (Math.Abs(moved - TARGET_MOVE) >= 0.001f);
            
            // The simulation above changed m_current_vel, so it must be restored to VELOCITY
            // before the first run.
            Reset();
        }

        public int TotalTicks { get { return TOTAL_TICKS; } }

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
            m_current_vel = VELOCITY;
            m_ticks = 0;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            base.SpriteEntity.Position.Y += m_current_vel;
            m_current_vel += PlayerValues.GRAVITY;

            m_ticks++;

            if (m_ticks >= TOTAL_TICKS)
            {
                return BTresult.Success;
            }

            return BTresult.Running;
        }
    }
}
