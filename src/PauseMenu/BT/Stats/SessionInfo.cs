/*
 * An unselectable stat line that shows the attempt and session counts from the chosen stats, both
 * passed to one localized template.
 */
using JumpKing.MiscSystems.Achievements;
namespace JumpKing.PauseMenu.BT.Stats
{
    class SessionInfo : IStatInfo
    {
        public SessionInfo(StatType p_type) : base(p_type)
        {
        }

        protected override string GetLabel()
        {
            return CreateLabel(Stats);
        }
        public static string CreateLabel(PlayerStats p_stats)
        {
            return LanguageJK.Util.ParseString(LanguageJK.language.SESSIONINFO_ATTEMPTS,
                p_stats.attempts,
                p_stats.session
            );
        }
    }
}
