/*
 * Moves a sprite vertically under gravity from a given initial velocity for a precomputed number
 * of ticks. The constructor simulates the same per-tick steps MyRun uses until the total
 * displacement is within 0.001 of the target, and stores that count. Each run then replays the
 * velocity and position tick by tick and succeeds on the TOTAL_TICKS-th tick.
 */
using BehaviorTree;
using JumpKing.Util.DrawBT;
using System;

namespace JumpKing.GameManager.MultiEnding.NormalEnding.King
{
    internal class JumpToTargetHeight : ISpriteBTnode
    {
        private readonly float VELOCITY;
        private readonly float TARGET_MOVE;
        private readonly int TOTAL_TICKS;

        private int m_ticks;
        private float m_current_vel;

        public JumpToTargetHeight(ISpriteEntity p_entity, float p_velocity, float p_target_move) : base(p_entity)
        { 
            // figure out tick count
            VELOCITY = p_velocity;
            TARGET_MOVE = p_target_move;

            float move = 0;
            m_current_vel = VELOCITY;
            TOTAL_TICKS = 0;

            // Precondition: some tick's cumulative displacement must land within 0.001 of the
            // target, otherwise this loop keeps running.
            do
            {
                move += m_current_vel;
                m_current_vel += PlayerValues.GRAVITY;
                TOTAL_TICKS++;
            }
            while (Math.Abs(move - TARGET_MOVE) >= 0.001f);

            // The simulation used up m_current_vel, so it is restored before any run.
            Reset();
        }

        public int TotalTicks => TOTAL_TICKS;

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
            // Moving before adding gravity matches the constructor's order, so the entity ends at
            // the target offset.
            SpriteEntity.Position.Y += m_current_vel;
            m_current_vel += PlayerValues.GRAVITY;

            ++m_ticks;
            if (m_ticks >= TOTAL_TICKS)
            {
                return BTresult.Success;
            }

            return BTresult.Running;
        }
    }
}
