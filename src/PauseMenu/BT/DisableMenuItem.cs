/*
 * A behavior tree leaf that, each time it runs, takes an enableable menu item out of its
 * selector's visible list and then succeeds.
 */
using BehaviorTree;
namespace JumpKing.PauseMenu.BT
{
    class DisableMenuItem : IBTnode
    {
        EnableableMenuItem m_item;
        public DisableMenuItem(EnableableMenuItem p_item)
        {
            m_item = p_item;
        }
        protected override BTresult MyRun(TickData p_data)
        {
            m_item.Disable();
            return BTresult.Success;
        }
    }
}
