/*
 * A sequence that, once all its children have succeeded, keeps returning Success without running
 * them again. Only ResetResult clears that finished state. ResumeRun also clears it, but ResumeRun
 * fires only for a node left Running, never after a finish; a finished node gets OnNewRun instead,
 * which this class does not override. While unfinished it behaves like BTsequencor: it carries on
 * from the Running child, goes back to the first child on Failure, and after a resume following
 * skipped ticks starts again from the first child.
 */
using System.Linq;

namespace BehaviorTree
{
    /// <summary>
    /// Same as BTsequence, except this guarantees it will not run 
    /// from the beginning again, even if ResumeRun was called.
    /// </summary>
    class BTsequenceOnce : IBTcomposite
    {
        int m_running_index;
        bool m_finished;

        public BTsequenceOnce(params IBTnode[] p_children) : base(p_children) { }

        protected override BTresult MyRun(BehaviorTree.TickData p_data)
        {
            if (m_finished)
            {
                return BTresult.Success;
            }

            int running_index_prev = m_running_index;
            // Cleared first so a Failure, or reaching the end, leaves the next run starting at the
            // first child.
            m_running_index = 0;

            for (int ii = running_index_prev; ii < Children.Length; ++ii)
            {
                var result = Children[ii].Run(p_data);
                // Success is not handled in the switch, so the loop moves on to the next child in
                // the same tick.
                switch (result)
                {
                    case BTresult.Running:
                        m_running_index = ii;
                        return BTresult.Running;
                    case BTresult.Failure:
                        return BTresult.Failure;
                }
            }

            // Set only when every child succeeded, including when there are no children.
            m_finished = true;
            return BTresult.Success;
        }

        protected override void ResumeRun()
        {
            base.ResumeRun();
            Reset();
        }

        private void Reset()
        {
            m_running_index = 0;
            m_finished = false;
        }

        public override void ResetResult()
        {
            base.ResetResult();
            m_running_index = 0;
            m_finished = false;
        }
    }
}
