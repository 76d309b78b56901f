/*
 * A behavior tree leaf that stores a chosen result in a MenuSelector, which the menu returns on
 * its next tick, and then succeeds.
 */
using BehaviorTree;
namespace JumpKing.PauseMenu.BT
{
    class SetMenuResult : IBTnode
    {
        MenuSelector m_menu;
        BTresult m_result;
        public SetMenuResult(MenuSelector p_menu, BTresult p_result)
        {
            m_menu = p_menu;
            m_result = p_result;
        }
        protected override BTresult MyRun(TickData p_data)
        {
            m_menu.SetResult(m_result);
            return BTresult.Success;
        }
    }
}
