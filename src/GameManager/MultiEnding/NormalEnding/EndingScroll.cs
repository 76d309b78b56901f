/*
 * A behaviour tree node that pans the camera by adding a fixed step to Camera.Offset once per
 * tick, and succeeds after a set number of ticks. The countdown is restored whenever the node
 * starts or resumes, so a reused instance pans its full distance each time.
 */
using BehaviorTree;
using Microsoft.Xna.Framework;
using System;

namespace JumpKing.GameManager.MultiEnding.NormalEnding
{
    class EndingScroll : IBTnode
    {
        public const int SCROLL_LENGTH = 96;

        private readonly int m_total_steps;
        private readonly Vector2 m_step;
        private int m_tick;

        /// <summary>
        /// Rescales p_scroll to length |p_step| and counts length / step ticks. For example, (-96,
        /// 96) with 0.5 has a length of about 135.76, giving round(271.5) = 272 ticks of about
        /// (-0.354, 0.354).
        /// </summary>
        public EndingScroll(Vector2 p_scroll, float p_step)
        {
            m_step = p_scroll;
            m_step.Normalize();
            m_step *= Math.Abs(p_step);
            m_total_steps = (int)Math.Round(p_scroll.Length() / p_step);
        }
        private EndingScroll(int p_repetitions, Vector2 p_step)
        {
            m_step = p_step;
            m_total_steps = p_repetitions;
        }

        public static EndingScroll CreateStartPanCamera()
        {
            return new EndingScroll(new Vector2(-SCROLL_LENGTH, SCROLL_LENGTH), 0.5f);
        }
        public static EndingScroll CreateStartPanCameraNBP()
        {
            return new EndingScroll(new Vector2(SCROLL_LENGTH, SCROLL_LENGTH), 0.5f);
        }


        public static EndingScroll CreateFromReps(Vector2 p_step, int p_repetitions)
        {
            return new EndingScroll(p_repetitions, p_step);
        }

        /// <summary>
        /// Halves the step and doubles the count, covering the same distance in twice as many
        /// ticks. For example, (6, 0) with 7 repetitions becomes 14 ticks of (3, 0).
        /// </summary>
        public static EndingScroll CreateFrom30FPS(Vector2 p_step, int p_repetitions)
        {
            return new EndingScroll(p_repetitions * 2, p_step / 2f);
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
            m_tick = m_total_steps;
        }

        /// <summary>
        /// The step is applied before the count is checked, so a total of 0 or less still moves the
        /// camera once and then succeeds.
        /// </summary>
        protected override BTresult MyRun(TickData p_data)
        {
            Camera.Offset += m_step;

            m_tick--;
            if (m_tick <= 0)
            {
                return BTresult.Success;
            }
            return BTresult.Running;
        }
    }
}
