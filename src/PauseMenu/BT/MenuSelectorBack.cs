/*
 * A behavior tree leaf that makes its menu finish with Success on that menu's next tick, then
 * succeeds itself.
 */
using BehaviorTree;
namespace JumpKing.PauseMenu.BT
{
    class MenuSelectorBack : IBTnode
    {
        MenuSelector m_menu;
        public MenuSelectorBack(MenuSelector p_menu)
        {
            m_menu = p_menu;
        }
        protected override BTresult MyRun(TickData p_data)
        {
            m_menu.GoBack();
            return BTresult.Success;
        }
    }
}
