/*
 * Runs the main play state as a behaviour-tree node that stays Running until the game is won or
 * left. OnNewRun creates the pause manager and player, hands the player to the save manager and
 * starts saving, then constructs several managers and an entity without keeping references to
 * them. Each tick updates pause and achievements and reacts to pause changes. It then checks for
 * an ending, which returns Success, or for exit to menu, which returns Failure; both tear down
 * through OnStopPlaying. OnPreGameStart must run before the first tick, because MyRun uses the
 * ending manager it creates.
 */
using BehaviorTree;
using EntityComponent;
using JumpKing;
using JumpKing.MiscEntities;
using JumpKing.Player;
using JumpKing.PauseMenu;
using JumpKing.SaveThread;
using JumpKing.MiscSystems;
using JumpKing.MiscSystems.Achievements;
using JumpKing.MiscSystems.LocationText;
using JumpKing.Props;
using JumpKing.GameManager.MultiEnding;
using Microsoft.Xna.Framework;

namespace JumpKing.GameManager
{
	class GameLoop : IBTnode
	{
		private static GameLoop _instance;
		private AmbienceManager AmbienceManager { get { return AmbienceManager.instance; } }

		public static GameLoop instance			{ get { return _instance; } }
		public static PlayerEntity m_player;

		private PauseManager m_pause_manager;
		private AchievementManager m_achievement_manager;

		private EndingManager m_ending_manager;

		public GameLoop()
		{
			// The last constructed instance becomes the static instance that other states use.
			_instance = this;
		}

		public void OnPreGameStart()
		{
			m_ending_manager = new EndingManager();
		}

		protected override void OnNewRun()
		{
			m_achievement_manager = AchievementManager.instance;
			m_pause_manager = new PauseManager();
			m_player = new PlayerEntity();

			SaveManager.instance.RegisterPlayer(m_player);
			SaveManager.instance.StartSaving();

			new AmbienceManager();
			new LocationTextManager();
			new ScreenEventManager();
			new FullRunManager();
			new EarthquakeEntity();
		}

		private void OnStopPlaying()
		{
			m_player.Destroy();
			SaveManager.instance.StopSaving();
			JumpGame.screenShakeManager.Reset();
		}

		protected override BTresult MyRun(TickData p_data)
		{
			// The step is fixed at one sixtieth of a second and ignores p_data.delta_time, so
			// pause and achievement timers advance per tick rather than by measured time.
			float delta_time = 1.0f / 60.0f;

			// This is captured before PauseUpdate so the check below can tell whether this tick
			// changed the pause state; achievements follow the state from before the update.
			bool is_paused = m_pause_manager.IsPaused;
			m_pause_manager.PauseUpdate(delta_time);
			
			if (!is_paused)
			{
				m_achievement_manager.Update(delta_time);
			}

			if (is_paused != m_pause_manager.IsPaused)
			{
				// A change from running to paused calls OnPause, and a change from paused to
				// running calls OnResume.
				if (!is_paused)
					OnPause();
				else
					OnResume();
			}

			IEnding ending;
			// Tick for win state
			if (m_ending_manager.CheckWin(out ending))
			{
                GameEnding.SetEnding(ending);
				m_achievement_manager.OnVictory();
				OnStopPlaying();
				// Both exits tear down first and then call Resume on the pause manager before
				// returning.
				m_pause_manager.Resume();
				return BTresult.Success;
			}

			// Tick for "exit to title"
			if(m_pause_manager.ExitToMenu)
			{
				m_achievement_manager.OnExitToMenu();
				OnStopPlaying();
				m_pause_manager.Resume();
				return BTresult.Failure;
			}

			return BTresult.Running;
		}

		void OnPause()
		{
			AmbienceManager.OnPause();
		}

		void OnResume()
		{
			AmbienceManager.OnResume();
		}

		static readonly Vector2 TIMER_DISPLAY_POSITION = new Vector2(12, 8);
		public void Draw()
		{
			m_pause_manager.Draw();

			// Display timer
			if(PauseManager.instance != null && AchievementManager.instance != null)
			{
				if(!PauseManager.instance.IsPaused && SaveLube.generalSettings.gui_use_timer)
				{
					PlayerStats stats = AchievementManager.instance.GetCurrentStats();
					// The hours come from TotalHours, so they are not wrapped at 24: 26h05m09s
					// gives 26, while minutes and seconds are the 0 to 59 components, giving 5 and
					// 9.
					int hours = (int)stats.timeSpan.TotalHours;
					int minutes = stats.timeSpan.Minutes;
					int seconds = stats.timeSpan.Seconds;
					string time_display = FormatStopWatchElement(hours) + ":" + FormatStopWatchElement(minutes) + ":" + FormatStopWatchElement(seconds);
					
					JumpKing.Util.TextHelper.DrawString(JKContentManager.Font.MenuFont, time_display, TIMER_DISPLAY_POSITION, Color.White, Vector2.Zero);
				}
			}
		}

		/// <summary>
		/// Pads only single-digit values: 5 becomes "05", 12 stays "12", and hours of 100 or more
		/// keep all their digits, e.g. "123".
		/// </summary>
		private string FormatStopWatchElement(int p_element)
		{
			string display = p_element.ToString();
			if(display.Length == 1)
				display = "0" + display;

			return display;
		}
	}
}
