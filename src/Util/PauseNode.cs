/*
 * Succeeds after a fixed wait. One Timer is built once in the constructor and reset both on a
 * fresh run and when a Running node resumes after skipped ticks, so a resumed pause waits its full
 * length again.
 */
using BehaviorTree;

namespace JumpKing.Util
{
    class PauseNode : IBTnode
    {
        Timer m_timer;

        public PauseNode(float p_duration)
        {
            m_timer = new Timer(p_duration);
        }
        protected override void OnNewRun()
        {
            m_timer.Reset();
        }
        protected override void ResumeRun()
        {
            m_timer.Reset();
        }

        protected override BTresult MyRun(TickData p_data)
        {
            if (m_timer.Update(p_data.delta_time) == Timer.Result.Done)
            {
                return BTresult.Success;
            }

            return BTresult.Running;
        }
    }
}
