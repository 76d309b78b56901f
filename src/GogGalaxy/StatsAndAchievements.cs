/*
 * Sets the signed-in user's achievements through Galaxy.Api. GalaxyManager creates it after a
 * successful sign-in. Some achievements are set every frame, so a key that was already set is
 * not passed on again.
 */
using System;
using System.Collections.Generic;
using Galaxy.Api;

namespace JumpKing.GogGalaxy
{
    public class StatsAndAchievements : IDisposable
    {
        private HashSet<string> m_set_achievements = new HashSet<string>();

        public void SetAchievement(string p_api_key)
        {
            if (m_set_achievements.Add(p_api_key))
            {
                GalaxyInstance.Stats().SetAchievement(p_api_key);
                GalaxyInstance.Stats().StoreStatsAndAchievements();
            }
        }

        public void ResetStatsAndAchievements()
        {
            GalaxyInstance.Stats().ResetStatsAndAchievements();
            m_set_achievements.Clear();
        }

        public void Dispose()
        {
        }
    }
}
