/*
 * Keeps the player's all-time stats and a snapshot taken at the start of the current attempt, and
 * registers achievements from them. Initialize creates the single instance, which loads both from
 * SaveLube and counts jumps and falls through PlayerEntity events. Update adds a tick each frame
 * and checks worn skin combinations. Per-run figures come from subtracting the snapshot from the
 * all-time stats. OnVictory, OnGiveUp and OnNewGame end an attempt by taking a new snapshot and
 * saving, while OnExitToMenu only counts a session.
 */
using JumpKing.GogGalaxy;
using JumpKing.Player;
using JumpKing.Player.Possessions;
using JumpKing.SaveThread.SaveComponents;
using System;

namespace JumpKing.MiscSystems.Achievements
{
    class AchievementManager
    {
        public static AchievementManager instance;

        /// <summary>
        /// Set by Update and cleared when an attempt ends or on exit to the menu; Shutdown uses it
        /// to count a session only if play was under way.
        /// </summary>
        private bool m_in_game_loop;
        /// <summary>
        /// All-time stats at the start of the current attempt; GetCurrentStats subtracts it.
        /// </summary>
        private PlayerStats m_snapshot;
        private PlayerStats m_all_time_stats;
        private PlayerStats m_win_stats;


        private AchievementManager()
        {
            m_all_time_stats = SaveThread.SaveLube.PermanentPlayerStats;
            m_snapshot = SaveThread.SaveLube.PlayerStatsAttemptSnapshot;

            // Subscribes to static events; Initialize refuses a second instance, so each jump and
            // fall is counted once.
            PlayerEntity.OnJumpCall += OnPlayerJump;
            PlayerEntity.OnSplatCall += OnPlayerFall;
        }

        public static void Initialize()
        {
            if (instance != null)
            {
                throw new Exception("already initted");
            }

            instance = new AchievementManager();
        }

        /// <summary>
        /// Requires Initialize to have run, since instance is read without a null check.
        /// </summary>
        public static void Shutdown()
        {
            if (instance.m_in_game_loop)
            {
                instance.OnExitToMenu();
            }
        }

        private void TakeNewSnapshot()
        {
            // Copies the struct, so the new baseline stays fixed while the all-time stats keep
            // growing.
            m_snapshot = m_all_time_stats;
            SaveThread.SaveLube.PlayerStatsAttemptSnapshot = m_snapshot;
        }

        private void SavePermaStats()
        {
            SaveThread.SaveLube.PermanentPlayerStats = m_all_time_stats;
        }

        public PlayerStats WinStats
        {
            get { return m_win_stats; }
        }

        /// <summary>
        /// Runs every Update, so an achievement is registered again on each frame the combination
        /// is worn.
        /// </summary>
        private void CheckSkinCombo()
        {
            if (Player.Skins.SkinManager.IsWearingSkin(MiscEntities.WorldItems.Items.SnakeRing) &&
                Player.Skins.SkinManager.IsWearingSkin(MiscEntities.WorldItems.Items.GiantBoots))
            {
                AchievementRegister.RegisterAchievement(AchievementCode.WEAR_GIANTBOOTS_AND_ICERING);
            }

            if (Player.Skins.SkinManager.IsWearingSkin(MiscEntities.WorldItems.Items.GnomeHat) &&
                Player.Skins.SkinManager.IsWearingSkin(MiscEntities.WorldItems.Items.Tunic) &&
                Player.Skins.SkinManager.IsWearingSkin(MiscEntities.WorldItems.Items.YellowShoes))
            {
                AchievementRegister.RegisterAchievement(AchievementCode.WEAR_TUNIC_YELLOWSHOES_AND_GNOMEHAT);
            }

            if (Player.Skins.SkinManager.IsWearingSkin(MiscEntities.WorldItems.Items.Shoes) &&
                Player.Skins.SkinManager.IsWearingSkin(MiscEntities.WorldItems.Items.SnakeRing) &&
                Player.Skins.SkinManager.IsWearingSkin(MiscEntities.WorldItems.Items.CapeOwl))
            {
                AchievementRegister.RegisterAchievement(AchievementCode.WEAR_SHOES_RING_AND_OWLCAPE);
            }

            if (Player.Skins.SkinManager.IsWearingSkin(MiscEntities.WorldItems.Items.GnomeHat))
            {
                AchievementRegister.RegisterAchievement(AchievementCode.GET_GNOME_HAT);
            }
        }

        public void Update(float p_delta)
        {
            m_in_game_loop = true;
            // One tick per Update; PlayerStats.timeSpan turns ticks into time.
            m_all_time_stats._ticks++;

            CheckSkinCombo();
        }

        public void OnVictory()
        {
            // Captured before attempts and times_won increase, so WinStats hold this run's counts
            // together with the totals from before this win.
            m_win_stats = GetCurrentStats();
            m_all_time_stats.attempts++;
            m_all_time_stats.times_won++;

            // Must run before TakeNewSnapshot, because the ending checks read GetCurrentStats,
            // whose falls and time drop to zero once the snapshot matches the all-time stats.
            CheckOnWin();
            TakeNewSnapshot();
            SavePermaStats();
            m_in_game_loop = false;
        }

        internal void OnGiveUp()
        {
            m_all_time_stats.attempts++;
            TakeNewSnapshot();
            SavePermaStats();
            m_in_game_loop = false;
        }

        internal void OnNewGame()
        {
            OnGiveUp();
        }

        public void OnExitToMenu()
        {
            // No new snapshot is taken here, so the attempt carries over to the next session.
            m_all_time_stats.session++;
            SavePermaStats();
            m_in_game_loop = false;
        }

        public PlayerStats GetCurrentStats()
        {
            // Run counts are all-time minus snapshot. Session adds 1 so the session in progress
            // counts; for example, snapshot 3 and all-time 5 gives 3. Attempts and times_won are
            // the all-time totals, not differences.
            PlayerStats currentStats = new PlayerStats
            {
                jumps = m_all_time_stats.jumps - m_snapshot.jumps,
                falls = m_all_time_stats.falls - m_snapshot.falls,
                _ticks = m_all_time_stats._ticks - m_snapshot._ticks,
                session = m_all_time_stats.session - m_snapshot.session + 1,
                attempts = m_all_time_stats.attempts,
                times_won = m_all_time_stats.times_won
            };
            return currentStats;
        }

        public PlayerStats GetAllTimeStats()
        {
            return m_all_time_stats;
        }

        private void OnPlayerJump()
        {
            m_all_time_stats.jumps++;

            CheckJumps();
        }

        private void OnPlayerFall()
        {
            m_all_time_stats.falls++;

            CheckFalls();
        }

        /// <summary>
        /// Uses &gt;=, so each jump past a threshold registers it again; at 10000 jumps both
        /// JUMP_1000 and JUMP_10000 register.
        /// </summary>
        private void CheckJumps()
        {
            if(m_all_time_stats.jumps >= 1000)
            {
                AchievementRegister.RegisterAchievement(AchievementCode.JUMP_1000);
            }

            if (m_all_time_stats.jumps >= 10000)
            {
                AchievementRegister.RegisterAchievement(AchievementCode.JUMP_10000);
            }

            if (m_all_time_stats.jumps >= 100000)
            {
                AchievementRegister.RegisterAchievement(AchievementCode.JUMP_100000);
            }
        }

        /// <summary>
        /// Uses ==, so each code registers only on the fall that reaches that exact count.
        /// </summary>
        private void CheckFalls()
        {
            if (m_all_time_stats.falls == 100)
            {
                AchievementRegister.RegisterAchievement(AchievementCode.FALL_100);
            }

            if (m_all_time_stats.falls == 1000)
            {
                AchievementRegister.RegisterAchievement(AchievementCode.FALL_1000);
            }
        }

        private void CheckOnWin()
        {
            // An ending value that matches no case registers no ending-specific achievement; the
            // crown and shoes checks below apply to every ending.
            switch(GameManager.MultiEnding.GameEnding.GetEnding())
            {
                case GameManager.MultiEnding.EndingType.Normal:
                    CheckNormalEndingAchievements();
                    break;
                case GameManager.MultiEnding.EndingType.NewBabePlus:
                    CheckNBPEndingAchievements();
                    break;
                case GameManager.MultiEnding.EndingType.Ghost:
                    CheckOWLEndingAchievements();
                    break;
            }

            if(PossessionsHelper.IsWearingCrown())
            {
                AchievementRegister.RegisterAchievement(AchievementCode.WIN_WITH_CROWN);
            }

            if (PossessionsHelper.IsWearingShoes())
            {
                AchievementRegister.RegisterAchievement(AchievementCode.WIN_WITH_SHOES);
            }
        }

        private void CheckNBPEndingAchievements()
        {
            AchievementRegister.RegisterAchievement(AchievementCode.WIN_NBP);

            if (GetCurrentStats().falls == 0)
            {
                AchievementRegister.RegisterAchievement(AchievementCode.WIN_NBP_NO_FALLS);
            }

            var save = FullRunSave.fullRunSave;

            if(save.wear_giant_boots)
            {
                AchievementRegister.RegisterAchievement(AchievementCode.WIN_GIANTBOOTS_NBP);
            }

            if(save.wear_snake_ring)
            {
                AchievementRegister.RegisterAchievement(AchievementCode.WIN_ICERING_NPB);
            }
        }

        private void CheckOWLEndingAchievements()
        {
            // Both time checks can pass: a 25-minute run registers both the 60-minute and the
            // 30-minute codes.
            if (GetCurrentStats().timeSpan.TotalMinutes < 60)
            {
                AchievementRegister.RegisterAchievement(AchievementCode.WIN_TIME_60_OWL);
            }

            if (GetCurrentStats().timeSpan.TotalMinutes < 30)
            {
                AchievementRegister.RegisterAchievement(AchievementCode.WIN_TIME_30_OWL);
            }

            // Reads the saved raven state named tsuchinoko; its is_done flag decides GET_OWLCAPE.
            var tsuchinoko_done = RavenSaves.GetState("tsuchinoko").is_done;
            
            if(tsuchinoko_done)
            {
                AchievementRegister.RegisterAchievement(AchievementCode.GET_OWLCAPE);
            }

            AchievementRegister.RegisterAchievement(AchievementCode.WIN_OWL);

            // Needs exactly 2 falls this run, not at most 2.
            if(GetCurrentStats().falls == 2)
            {
                AchievementRegister.RegisterAchievement(AchievementCode.WIN_OWL_2_FALL);
            }

            var full_save = FullRunSave.fullRunSave;

            if (full_save.wear_giant_boots)
            {
                AchievementRegister.RegisterAchievement(AchievementCode.WIN_GIANTBOOTS_OWL);
            }

            if (full_save.wear_snake_ring)
            {
                AchievementRegister.RegisterAchievement(AchievementCode.WIN_ICERING_OWL);
            }
        }

        private void CheckNormalEndingAchievements()
        {
            if (GetCurrentStats().timeSpan.TotalMinutes < 60)
            {
                AchievementRegister.RegisterAchievement(AchievementCode.WIN_TIME_60);
            }

            // A 10-minute run registers both WIN_TIME_60 and WIN_TIME_15.
            if (GetCurrentStats().timeSpan.TotalMinutes < 15)
            {
                AchievementRegister.RegisterAchievement(AchievementCode.WIN_TIME_15);
            }

            AchievementRegister.RegisterAchievement(AchievementCode.WIN);

            if (GetCurrentStats().falls == 0)
            {
                AchievementRegister.RegisterAchievement(AchievementCode.WIN_NO_FALLS);
            }

            var save = FullRunSave.fullRunSave;

            if (save.wear_giant_boots)
            {
                AchievementRegister.RegisterAchievement(AchievementCode.WIN_GIANTBOOTS_REGULAR);
            }

            if (save.wear_snake_ring)
            {
                AchievementRegister.RegisterAchievement(AchievementCode.WIN_ICERING_REGULAR);
            }

            var crow_save = RavenSaves.GetState("raven");
            int times_fled = crow_save.TimesFled();

            // Only exactly two flights in the saved raven state count.
            if(times_fled == 2)
            {
                AchievementRegister.RegisterAchievement(AchievementCode.WIN_TOUCH_CROW_2);
            }
        }
    }

    public static class AchievementRegister
    {
        /// <summary>
        /// Sends the enum name as the achievement key; when StatsAndAchievements is null the call
        /// does nothing.
        /// </summary>
        public static void RegisterAchievement(AchievementCode p_achievement)
        {
            var gogGalaxy = GogGalaxy.GalaxyManager.Instance.StatsAndAchievements;
            if(gogGalaxy != null)
            {
                gogGalaxy.SetAchievement(p_achievement.ToString());
            }
        }

        public static void CLEAR_ACHIEVEMENT_DEBUG()
        {
            var gogGalaxy = GogGalaxy.GalaxyManager.Instance.StatsAndAchievements;
            if (gogGalaxy != null)
            {
                // Resets all stats and achievements through GOG Galaxy.
                gogGalaxy.ResetStatsAndAchievements();
            }
        }
    }
}
