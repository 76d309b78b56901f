/*
 * Succeeds while another node's stored result is Running and fails otherwise. It does not run that
 * node, and it does not check whether the node ran this tick.
 */
namespace BehaviorTree
{
    class BTIsNodeRunning : IBTnode
    {
        IBTnode m_check;

        public BTIsNodeRunning(IBTnode p_check)
        {
            m_check = p_check;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            if (m_check.IsRunning())
            {
                return BTresult.Success;
            }

            return BTresult.Failure;
        }
    }
}
