/*
 * Node that calls PauseManager's exit-to-menu handler and succeeds in the same tick.
 */
using BehaviorTree;

namespace JumpKing.PauseMenu.BT.Actions
{
    class ExitToMainMenu : IBTnode
    {
        protected override BTresult MyRun(TickData p_data)
        {
            PauseManager.instance.OnExitToMenu();
            return BTresult.Success;
        }
    }
}
