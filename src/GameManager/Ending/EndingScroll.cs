using BehaviorTree;
using Microsoft.Xna.Framework;
using System;

namespace JumpKing.GameManager.Ending
{
    /// <summary>
    /// moves the camera's focus along the line provided. It might move slightly differently due to 
    /// rounding errors but it should be pretty close to the scroll passed in.
    /// </summary>
    internal class EndingScroll : IBTnode
    {
        /// <summary>
        /// total amount scrolled
        /// </summary>
        public const int SCROLL_LENGTH = 96;

        /// <summary>
        /// The amount scrolled per tick
        /// </summary>
        private readonly Vector2 m_step;

        /// <summary>
        /// The number of ticks to scroll for
        /// </summary>
        private readonly int m_total_steps;

        /// <summary>
        /// The ticks left to scroll
        /// </summary>
        private int m_tick;

        public EndingScroll(Vector2 p_scroll, float p_step)
        {
            this.m_step = p_scroll;
            m_step.Normalize();
            m_step *= Math.Abs(p_step);

            int steps = (int)Math.Round(p_scroll.Length() / p_step);

            m_total_steps = steps;
        }

        private EndingScroll(int p_repetitions, Vector2 p_step)
        {
            this.m_step = p_step;

            this.m_total_steps = p_repetitions;
        }

        public static EndingScroll CreateStartPanCamera()
        {
            var panToLeft = new Vector2(EndingScroll.SCROLL_LENGTH * -1f, EndingScroll.SCROLL_LENGTH);

            return new EndingScroll(panToLeft, 0.5f);
        }

        /// <summary>
        /// Will do the passed step amount for <paramref name="p_repetitions"/> amount of frames
        /// </summary>
        public static EndingScroll CreateFromReps(Vector2 p_step, int p_repetitions)
        {
            return new EndingScroll(p_repetitions, p_step);
        }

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
            this.m_tick = m_total_steps;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            Camera.Offset += m_step;

            --m_tick;

            if(m_tick <= 0)
            {
                return BTresult.Success;
            }
            return BTresult.Running;
        }
    }
}
