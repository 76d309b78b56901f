/*
 * An unselectable stat line that shows the fall count from the current or all-time stats; its
 * static label builder works with any stats object.
 */
using JumpKing.MiscSystems.Achievements;
namespace JumpKing.PauseMenu.BT.Stats
{
    class FallInfo : IStatInfo
    {
        public FallInfo(StatType p_type) : base(p_type)
        {
        }

        protected override string GetLabel()
        {
            return CreateLabel(Stats);
        }
        public static string CreateLabel(PlayerStats p_stat)
        {
            return LanguageJK.Util.ParseString(LanguageJK.language.FALLINFO_FALLS, p_stat.falls);
        }
    }
}
