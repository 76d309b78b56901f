/*
 * Node that asks the game to exit and returns Success at once.
 */
using BehaviorTree;

namespace JumpKing.PauseMenu.BT.Actions
{
    class Quit : IBTnode
    {
        protected override BTresult MyRun(TickData p_data)
        {
            Game1.instance.Exit();
            return BTresult.Success;
        }
    }
}
