/*
 * Calls its callback once when the time given to Update adds up to its duration. A paused timer
 * does not advance; a cancelled one never fires.
 */
using System;

namespace TimerCallback
{
    public class CallbackTimer : ICallbackTimer
    {
        private float m_duration;
        private float m_elapsed;
        private Action m_callback;
        private bool m_paused;

        internal bool IsDone { get; private set; }

        internal CallbackTimer(TimeSpan p_duration, Action p_callback)
        {
            m_duration = (float)p_duration.TotalSeconds;
            m_callback = p_callback;
        }

        public void Pause()
        {
            m_paused = true;
        }

        public void Resume()
        {
            m_paused = false;
        }

        public void Cancel()
        {
            IsDone = true;
        }

        public void Update(float p_delta)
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
