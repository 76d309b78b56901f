/*
 * Shows four lines of end-of-run statistics centred on a black screen: attempt and session, time
 * with milliseconds, jumps and falls. The tree is built once in the constructor and reset on each
 * run, while the lines are rebuilt each run from the achievement manager's win stats. The state
 * succeeds on the first input after a half-second pause.
 */
using BehaviorTree;
using BehaviorTree.Util;
using JumpKing.MiscSystems.Achievements;
using JumpKing.PauseMenu.BT.Stats;
using JumpKing.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LanguageJK;

namespace JumpKing.GameManager
{
	class StatsScreen : IBTnode, JumpKing.Util.IDrawable
	{
		const int LINE_COUNT = 4;
		const int NUM_DIGITS_ON_MS = 15;
		const int LINE_SPACING = 20;

		BTmanager m_BT;

		SpriteFont m_font;
		string[] m_lines;

		public StatsScreen()
		{
			m_font = JKContentManager.Font.MenuFont;
			m_BT = MakeBT();
		}

		protected override void OnNewRun()
		{
			m_BT.Reset();

			MakeLines(AchievementManager.instance.WinStats);
		}

		void MakeLines(PlayerStats p_stats)
		{
			m_lines = new string[LINE_COUNT];
			m_lines[0] = LanguageJK.Util.ParseString(LanguageJK.language.STATSSCREEEN_COMPLETED_ON_ATTEMPT, p_stats.attempts, p_stats.session);
			m_lines[1] = TimeInfo.CreateLabelWithMs(p_stats, NUM_DIGITS_ON_MS);
			m_lines[2] = JumpInfo.CreateLabel(p_stats);
			m_lines[3] = FallInfo.CreateLabel(p_stats);
		}

		BTmanager MakeBT()
		{
			const float PAUSE_TIME_TO_ALLOW_ANY_INPUT = 0.5f;

			BTsequencor sequencor = new BTsequencor();
			// Input during the first half second is not checked, so the screen cannot be skipped
			// at once.
			sequencor.AddChild(new PauseNode(PAUSE_TIME_TO_ALLOW_ANY_INPUT));
			sequencor.AddChild(new BTWaitForSuccess(new AnyInputNode()));

			return new BTmanager(sequencor);
		}

		protected override BTresult MyRun(TickData p_data)
		{
			return m_BT.Run(p_data.delta_time);
		}

		public void Draw()
		{
			DrawBG();
			DrawStats();
		}

		void DrawStats()
		{
			TextStyle style = new TextStyle()
			{
				color = Color.White,
				layered = false,
			};

			int x = JumpGame.GAME_RECT.Width / 2;
			// The lines start 50 pixels above the centre and step down 20 pixels: four lines land
			// at centre -50, -30, -10 and +10.
			int y = JumpGame.GAME_RECT.Height / 2 - 50;

			for(int i = 0; i < m_lines.Length; i++)
			{
				// The origin of (0.5, 0.5) centres each string on (x, y).
				JumpKing.Util.TextHelper.DrawStyleString(m_font, m_lines[i], new Vector2(x, y), Vector2.One / 2, style);
				y += LINE_SPACING;
			}
		}

		void DrawBG()
		{
			Game1.spriteBatch.Draw(JKContentManager.Pixel.texture, JumpGame.GAME_RECT, Color.Black);
		}
	}
}
