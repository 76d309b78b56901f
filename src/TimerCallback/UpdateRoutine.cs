/*
 * Calls its update once per Update until its ticks run out. TicksLeft is counted down before each
 * call, so the last call sees 0.
 */
using System;

namespace TimerCallback
{
    public class UpdateRoutine : ICallbackTimer
    {
        private Action m_update;
        private bool m_paused;

        public int TicksLeft { get; private set; }

        internal bool IsDone { get; private set; }

        internal UpdateRoutine(int p_ticks, Action p_update)
        {
            TicksLeft = p_ticks;
            m_update = p_update;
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
            if (TicksLeft > 0)
            {
                TicksLeft--;
                m_update();
            }
            if (TicksLeft <= 0)
            {
                IsDone = true;
            }
        }
    }
}
