/*
 * Base for unselectable text lines that show a player statistic. StatType chooses between current
 * and all-time stats, and the label is rebuilt on every draw so it follows the stats as they
 * change.
 */
using JumpKing.MiscSystems.Achievements;
using Microsoft.Xna.Framework;
using System;

namespace JumpKing.PauseMenu.BT.Stats
{
    abstract class IStatInfo : TextInfo
    {
        StatType m_type;
        protected abstract string GetLabel();
        /// <summary>
        /// Appended only while measuring, so the reserved width covers five extra characters and
        /// the layout does not shift as numbers grow.
        /// </summary>
        private string MEASURE_STRING_EXTRA = "12345";
        public IStatInfo(StatType p_type) : base("...", Color.Gray)
        {
            m_type = p_type;
            // GetLabel is abstract and runs here from the base constructor, before any subclass
            // constructor body; it can use m_type because that field is set just above.
            Text = GetLabel();
        }
        protected PlayerStats Stats
        {
            get
            {
                switch (m_type)
                {
                    case StatType.Current:
                        return AchievementManager.instance.GetCurrentStats();
                    case StatType.Total:
                        return AchievementManager.instance.GetAllTimeStats();
                    default:
                        // Any StatType other than Current or Total throws.
                        throw new System.Exception("missing option");
                }
            }
        }
        public override Point GetSize()
        {
            // measure with a few additional characters to counter jitter
            Text = GetLabel() + MEASURE_STRING_EXTRA;
            return base.GetSize();
        }
        public override void Draw(int x, int y, bool selected)
        {
            Text = GetLabel();
            base.Draw(x, y, selected);
        }
    }
}
