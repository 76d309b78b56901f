/*
 * An unselectable stat line that shows the jump count from the current or all-time stats; its
 * static label builder works with any stats object.
 */
using JumpKing.MiscSystems.Achievements;
namespace JumpKing.PauseMenu.BT.Stats
{
    class JumpInfo : IStatInfo
    {
        public JumpInfo(StatType p_type) : base(p_type)
        {
        }
        protected override string GetLabel()
        {
            return CreateLabel(Stats);
        }
        public static string CreateLabel(PlayerStats p_stats)
        {
            return LanguageJK.Util.ParseString(LanguageJK.language.JUMPINFO_JUMPS, p_stats.jumps.ToString());
        }
    }
}
