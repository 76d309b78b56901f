/*
 * An unselectable stat line that shows how many times the chosen stats record the game as
 * completed.
 */
using JumpKing.MiscSystems.Achievements;
namespace JumpKing.PauseMenu.BT.Stats
{
    class TotalWinsInfo : IStatInfo
    {
        public TotalWinsInfo(StatType p_type) : base(p_type)
        {
        }
        protected override string GetLabel()
        {
            return LanguageJK.Util.ParseString(LanguageJK.language.TOTALWINSINFO_TIMES_COMPLETED, Stats.times_won);
        }
    }
}
