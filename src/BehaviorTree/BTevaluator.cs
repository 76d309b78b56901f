/*
 * Runs a condition node and, only if it succeeds on this tick, runs the action node and returns
 * its result; a Running or failed condition is returned as-is and the action is skipped.
 */
namespace BehaviorTree
{
    class BTevaluator : IBTnode
    {
        IBTnode m_condition, m_func;

        public BTevaluator(IBTnode p_condition, IBTnode p_func)
        {
            m_condition = p_condition;
            m_func = p_func;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            var check_result = m_condition.Run(p_data);
            if (check_result != BTresult.Success)
            {
                return check_result;
            }

            return m_func.Run(p_data);
        }
    }
}
