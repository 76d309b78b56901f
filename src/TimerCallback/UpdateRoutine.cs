/*
 * Calls its update once per Update until its ticks run out. TicksLeft is counted down before each
 * call, so the last call sees 0.
 */
using System;

namespace TimerCallback
{
    public class UpdateRoutine : Callback
    {
        private Action m_update;

        public int TicksLeft { get; private set; }

        internal UpdateRoutine(int p_ticks, Action p_update)
        {
            TicksLeft = p_ticks;
            m_update = p_update;
        }

        public override void Update(float p_delta)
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
