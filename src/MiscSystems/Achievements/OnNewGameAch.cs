/*
 * Behavior-tree leaf that reports a new game to the achievement manager and always succeeds.
 */
using BehaviorTree;

namespace JumpKing.MiscSystems.Achievements
{
    public class OnNewGameAch : IBTnode
    {
        protected override BTresult MyRun(TickData p_data)
        {
            AchievementManager.instance.OnNewGame();
            return BTresult.Success;
        }
    }
}
