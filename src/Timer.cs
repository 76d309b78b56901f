/*
 * Counts elapsed time toward a duration and reports when it is reached. Any overshoot is kept for
 * the next cycle, so repeated periods do not drift, and MultiUpdate reports how many whole periods
 * a large step covered.
 */
using System;
using System.Linq;

namespace JumpKing
{
    public class Timer
    {
        public enum Result
        {
            Running,
            Done,
        }

        public struct MultiResult
        {
            public int times_finished;
        }

        private float m_timer;
        private float m_duration;

        public Timer(float p_duration)
        {
            m_duration = p_duration;
        }

        public float Duration
        {
            get { return m_duration; }
            // Negative values are stored as 0. A zero duration makes both update methods report
            // completion at once without advancing m_timer.
            set { m_duration = Math.Max(0f, value); }
        }

        public float Current { get { return m_timer; } }

        public void Reset()
        {
            m_timer = 0f;
        }

        /// <summary>
        /// Subtracts whole durations and keeps the remainder: duration 1.0 and timer 1.2 leave 0.2.
        /// </summary>
        private void WindbackReset()
        {
            while (m_timer >= m_duration) m_timer -= m_duration;
        }

        public Result Update(float p_delta)
        {
            if (Duration == 0f) return Result.Done;
            m_timer += p_delta;
            if (m_timer >= m_duration)
            {
                WindbackReset();
                return Result.Done;
            }
            else
            {
                return Result.Running;
            }
        }

        public MultiResult MultiUpdate(float p_delta)
        {
            if (Duration == 0f) return new MultiResult { times_finished = 1 };
            m_timer += p_delta;

            if (m_timer >= m_duration)
            {
                // Taken before the windback, then truncated: duration 0.5 and timer 1.3 give 2.6,
                // so times_finished is 2 and 0.3 carries over.
                float result = m_timer / m_duration;
                WindbackReset();
                return new MultiResult
                {
                    times_finished = (int)result
                };
            }
            else
            {
                return new MultiResult
                {
                    times_finished = 0
                };
            }
        }

    }
}
