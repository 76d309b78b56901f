/*
 * A selector that remembers which child was Running and on the next tick starts from that child,
 * skipping the ones before it. For example, with children A, B, C: if B is Running on tick 5, tick
 * 6 starts at B, and if B then fails the node goes on to C, not back to A. Any Success or Failure
 * puts the start back at the first child. A resume after skipped ticks or a result reset does the
 * same.
 */
using System.Linq;

namespace BehaviorTree
{
    /// <summary>
    /// Runs the children from top to bottom. returns on the first success.
    /// Remembers which child said it was Running. Will try that one first.
    /// </summary>
    class BTselectorRunning : IBTcomposite
    {
        int m_running_index;

        public BTselectorRunning(params IBTnode[] p_children) : base(p_children) { }

        protected override BTresult MyRun(TickData p_data)
        {
            int running_index_prev = m_running_index;
            // Cleared before the loop, so only a child that returns Running this tick sets where
            // the next tick starts.
            m_running_index = 0;

            for (int ii = running_index_prev; ii < Children.Length; ++ii)
            {
                var child_result = Children[ii].Run(p_data);
                switch (child_result)
                {
                    case BTresult.Failure:
                        break;
                    case BTresult.Running:
                        m_running_index = ii;
                        return BTresult.Running;
                    case BTresult.Success:
                        return BTresult.Success;
                }
            }
            return BTresult.Failure;
        }

        protected override void ResumeRun()
        {
            base.ResumeRun();
            // After skipped ticks the children are tried again from the first.
            m_running_index = 0;
        }

        public override void ResetResult()
        {
            base.ResetResult();
            m_running_index = 0;
        }
    }
}
