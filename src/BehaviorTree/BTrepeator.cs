/*
 * Runs its child every tick and succeeds only on a tick when the child returns the target result;
 * on every other tick it reports Running and never fails. A child that finished starts a fresh run
 * on the next tick, so it keeps repeating until the target appears.
 */
namespace BehaviorTree
{
    class BTrepeator : IBTdecorator
    {
        BTresult m_target_result;

        public BTrepeator(IBTnode p_child, BTresult p_target_result)
            : base(p_child)
        {
            m_target_result = p_target_result;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            if (Child.Run(p_data) == m_target_result)
            {
                return BTresult.Success;
            }
            return BTresult.Running;
        }
    }
}
