/*
 * Node that unpauses through PauseManager.SetPause(false) and succeeds in the same tick.
 */
using BehaviorTree;

namespace JumpKing.PauseMenu.BT.Actions
{
    class Resume : IBTnode
    {
        protected override BTresult MyRun(TickData p_data)
        {
            PauseManager.SetPause(false);
            return BTresult.Success;
        }
    }
}
