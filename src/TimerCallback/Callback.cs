/*
 * What timers and routines share: a paused one does not advance; a cancelled or finished one is
 * done and is dropped by the CallbackManager.
 */
namespace TimerCallback
{
    public abstract class Callback : ICallbackTimer
    {
        protected bool m_paused;

        internal bool IsDone { get; private protected set; }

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

        public abstract void Update(float p_delta);
    }
}
