/*
 * A behavior tree leaf that, each time it runs, puts an enableable menu item back into its
 * selector's visible list and then succeeds.
 */
using BehaviorTree;
using JumpKing.PauseMenu.BT.Stats;
namespace JumpKing.PauseMenu.BT
{
    class EnableMenuItem : IBTnode
    {
        EnableableMenuItem m_item;
        public EnableMenuItem(EnableableMenuItem p_item)
        {
            m_item = p_item;
        }
        protected override BTresult MyRun(TickData p_data)
        {
            m_item.Enable();
            return BTresult.Success;
        }
    }
}
