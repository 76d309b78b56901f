/*
 * Turns elapsed time into a repeating frame index. Update adds the time delta to a running total
 * that never goes below zero, and the index is the number of whole steps elapsed, taken modulo the
 * length.
 */
using System;
using Microsoft.Xna.Framework;

namespace JumpKing.Util
{
    class TimerIndex
    {
        private float m_time_step;
        private int m_index_length;
        private float m_timer;
        private int _index;

        private int Index
        {
            get { return _index; }
            set
            {
                // Keeps the index in [0, m_index_length) as long as the value is not negative,
                // which Update ensures by clamping the timer.
                _index = value % m_index_length;
            }
        }

        public TimerIndex(float p_time_step, int p_index_length)
        {
            m_time_step = p_time_step;
            m_index_length = p_index_length;
        }

        public int GetIndex()
        {
            return Index;
        }

        public void Update(float p_delta)
        {
            m_timer += p_delta;

            if (m_timer < 0.0f)
            {
                m_timer = 0.0f;
            }

            // Example: step 0.1 and length 4, with 0.65 seconds elapsed, gives 6 whole steps; 6 %
            // 4 = 2.
            Index = (int)(m_timer / m_time_step);
        }
    }
}
