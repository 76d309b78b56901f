/*
 * Runs children in order within one tick until one returns Running or Failure. Running is
 * remembered so the next tick resumes from that child; Failure, or success of all children, puts
 * the start back at the first child. A resume after skipped ticks and a result reset also start
 * again from the first child. No children means immediate Success.
 */
using System.Linq;

namespace BehaviorTree
{
    /// <summary>
    /// Runs the children from top to bottom. This continues untill someone says
    /// Running. Then on the next loop, it will start where it left off.
    /// </summary>
    class BTsequencor : IBTcomposite
    {
        int m_running_index;

        public BTsequencor() : base() { }
        public BTsequencor(params IBTnode[] p_children) : base(p_children) { }

        protected override BTresult MyRun(BehaviorTree.TickData p_data)
        {
            int running_index_prev = m_running_index;
            // Cleared before the loop; only a Running child sets it again, so a Failure or a full
            // pass starts the next run at the first child.
            m_running_index = 0;

            for (int ii = running_index_prev; ii < Children.Length; ++ii)
            {
                var result = Children[ii].Run(p_data);
                switch (result)
                {
                    case BTresult.Running:
                        m_running_index = ii;
                        return BTresult.Running;
                    case BTresult.Failure:
                        return BTresult.Failure;
                }
            }
            return BTresult.Success;
        }

        protected override void ResumeRun()
        {
            base.ResumeRun();
            // A sequence left Running and not run for a tick or more starts again from the first
            // child.
            m_running_index = 0;
        }

        public override void ResetResult()
        {
            base.ResetResult();
            m_running_index = 0;
        }
    }
}
