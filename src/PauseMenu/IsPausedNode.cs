/*
 * Behaviour-tree condition that succeeds while PauseManager reports the game as paused, and fails
 * otherwise.
 */
using BehaviorTree;

namespace JumpKing.PauseMenu
{
    class IsPausedNode : IBTnode
    {
        protected override BTresult MyRun(TickData p_data)
        {
            if(PauseManager.instance.IsPaused == false)
            {
                return BehaviorTree.BTresult.Failure;
            }
            else
            {
                return BTresult.Success;
            }
        }
    }
}
