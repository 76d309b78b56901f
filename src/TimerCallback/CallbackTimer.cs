/*
 * Calls its callback once when the time given to Update adds up to its duration. A paused timer
 * does not advance; a cancelled one never fires.
 */
using System;

namespace TimerCallback
{
    public class CallbackTimer : Callback
    {
        private float m_duration;
        private float m_elapsed;
        private Action m_callback;

        internal CallbackTimer(TimeSpan p_duration, Action p_callback)
        {
            m_duration = (float)p_duration.TotalSeconds;
            m_callback = p_callback;
        }

        public override void Update(float p_delta)
        {
            if (m_paused || IsDone)
            {
                return;
            }
            m_elapsed += p_delta;
            if (m_elapsed >= m_duration)
            {
                IsDone = true;
                m_callback();
            }
        }
    }
}
