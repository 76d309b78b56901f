/*
 * Behavior-tree leaf that reports a give-up to the achievement manager and always succeeds.
 */
using BehaviorTree;

namespace JumpKing.MiscSystems.Achievements
{
    public class OnGiveUpAch : IBTnode
    {
        protected override BTresult MyRun(TickData p_data)
        {
            AchievementManager.instance.OnGiveUp();
            return BTresult.Success;
        }
    }
}
