/*
 * An unselectable stat line that shows play time from the chosen stats, plus static formatters
 * that other code can use with any stats object.
 */
using JumpKing.MiscSystems.Achievements;
namespace JumpKing.PauseMenu.BT.Stats
{
    class TimeInfo : IStatInfo
    {
        public TimeInfo(StatType p_type) : base(p_type)
        {
        }

        protected override string GetLabel()
        {
            return CreateLabel(Stats);
        }
        public static string CreateLabel(PlayerStats p_stats)
        {
            var time = p_stats.timeSpan;
            // Hours come from TotalHours truncated, so 27.5 hours shows as 27h rather than
            // wrapping to 3h.
            return LanguageJK.language.TIMEINFO_TIME + (int)time.TotalHours + "h " + time.Minutes + "m " + time.Seconds + "s";
        }

        public static string CreateLabelWithMs(PlayerStats p_stats, int p_ms_minute_threshold)
        {
            var time = p_stats.timeSpan;
            // Below the threshold the time shows as mm:ss.mmm, so 1 min 5.042 s becomes 01:05.042;
            // at or above it, the hours label is used.
            if (time.TotalMinutes < p_ms_minute_threshold)
            {
                return FormatTime(time.Minutes, 2) + ":" + FormatTime(time.Seconds, 2) + "." + FormatTime(time.Milliseconds, 3);
            }
            return CreateLabel(p_stats);
        }
        /// <summary>
        /// Left-pads with zeros to p_slots digits, so (5, 3) gives 005; longer values are returned
        /// unchanged.
        /// </summary>
        private static string FormatTime(int p_unit, int p_slots)
        {
            string digits = p_unit.ToString();
            while (digits.Length < p_slots)
            {
                digits = "0" + digits;
            }
            return digits;
        }
    }
}
