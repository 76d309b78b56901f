/*
 * Behavior-tree action that registers an achievement when the old man's talk count exactly equals
 * the required number. It succeeds either way, so it never blocks its branch; a count already past
 * the target does not register.
 */
using BehaviorTree;
using EntityComponent.BT;
using JumpKing.MiscSystems.Achievements;

namespace JumpKing.MiscEntities.OldMan
{
    class TalkAchievementCheck : EntityBTNode
    {
        private AchievementCode m_code;
        private int m_required_times_talked;

        public TalkAchievementCheck(EntityComponent.Entity p_entity, int p_required_times_talked, AchievementCode p_achievement)
            : base(p_entity)
        {
            m_required_times_talked = p_required_times_talked;
            m_code = p_achievement;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            var comp = GetComponent<OldManComp>();

            if (comp.GetState().times_talked == m_required_times_talked)
            {
                AchievementRegister.RegisterAchievement(m_code);
            }

            return BTresult.Success;
        }
    }
}
