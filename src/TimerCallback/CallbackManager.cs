/*
 * Owns the live timers and routines and advances them by the time passed to Update, once a frame.
 * Timers and routines created during an Update start on the next one; finished or cancelled ones
 * are dropped.
 */
using System;
using System.Collections.Generic;

namespace TimerCallback
{
    public class CallbackManager
    {
        private List<CallbackTimer> m_timers = new List<CallbackTimer>();
        private List<UpdateRoutine> m_routines = new List<UpdateRoutine>();

        /// <summary>
        /// Calls p_callback once, after p_duration of Update time.
        /// </summary>
        public CallbackTimer CreateTimer(TimeSpan p_duration, Action p_callback)
        {
            CallbackTimer timer = new CallbackTimer(p_duration, p_callback);
            m_timers.Add(timer);
            return timer;
        }

        /// <summary>
        /// Calls p_update once per Update, p_ticks times.
        /// </summary>
        public UpdateRoutine CreateRoutine(int p_ticks, Action p_update)
        {
            UpdateRoutine routine = new UpdateRoutine(p_ticks, p_update);
            m_routines.Add(routine);
            return routine;
        }

        public void Update(float p_delta)
        {
            foreach (CallbackTimer timer in m_timers.ToArray())
            {
                timer.Update(p_delta);
            }
            foreach (UpdateRoutine routine in m_routines.ToArray())
            {
                routine.Update(p_delta);
            }
            m_timers.RemoveAll(timer => timer.IsDone);
            m_routines.RemoveAll(routine => routine.IsDone);
        }
    }
}
