/*
 * Clears every entity when a run starts, then waits half a second before returning Success. Draw
 * fills the game area with black.
 */
using BehaviorTree;
using EntityComponent;
using JumpKing.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.GameManager
{
	class LoseGame : IBTnode
	{
		Timer m_timer = new Timer(TIMER);
		const float TIMER = 0.5f;

		protected override void OnNewRun()
		{
			base.OnNewRun();

			EntityManager.instance.DestroyAll();
			// The timer is reset on each run, so every entry waits the full half second.
			m_timer.Reset();
		}

		protected override BTresult MyRun(TickData p_data)
		{
			// Lose wait time

			if(m_timer.Update(p_data.delta_time) == Timer.Result.Done)
			{
				return BTresult.Success;
			}

			return BTresult.Running;
		}

		public void Draw()
		{
			DrawBG();
		}

		void DrawBG()
		{
			Game1.spriteBatch.Draw(JKContentManager.Pixel.texture, JumpGame.GAME_RECT, Color.Black);
		}
	}
}
