/*
 * Serializable record of counters kept in saves. It is used both as the all-time totals and as a
 * per-run difference.
 */
using System;
using System.Runtime.Serialization;

namespace JumpKing.MiscSystems.Achievements
{
    [Serializable]
    public struct PlayerStats : SaveThread.ISaveable<PlayerStats>
    {
        [Obsolete("legacy. resulted in innacurate times")]
        public float time;

        public int jumps;
        public int falls;
        public int attempts;
        public int session;
        public int times_won;
        /// <summary>
        /// Marked optional, so data without this field still deserializes, leaving 0 ticks.
        /// </summary>
        [OptionalField(VersionAdded = 2)]
        public int _ticks;

        public TimeSpan timeSpan
        {
            // Ticks times the game's target frame time, plus any legacy seconds; 3600 ticks at
            // 1/60 s give 60 s.
            get { return TimeSpan.FromSeconds(_ticks * Game1.instance.TargetElapsedTime.TotalSeconds + time); }
        }

        /// <summary>
        /// Attempts and session start at 1, not 0.
        /// </summary>
        public PlayerStats GetDefault()
        {
            return new PlayerStats
            {
                _ticks = 0,
                jumps = 0,
                falls = 0,
                attempts = 1,
                session = 1,
                times_won = 0
            };
        }
    }
}
