/*
 * Leaf that calls Reset on the given manager, which clears its root's result, and then always
 * reports Success.
 */
using JumpKing;

namespace BehaviorTree.Util
{
    // Resets the whole tree of the given manager.
    class BTresetTree : IBTnode
    {
        BTmanager m_manager;

        public BTresetTree(BTmanager p_manager)
            => m_manager = p_manager;

        protected override BTresult MyRun(TickData p_data)
        {
            m_manager.Reset();

            return BTresult.Success;
        }
    }
}
