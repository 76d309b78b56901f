/*
 * Shows a logo centred on a white full-screen fill as a behaviour-tree step. Each new run builds a
 * small tree that combines a two-second pause with waiting for the confirm input. Each tick
 * forwards the frame time to that tree and returns its result.
 */
using JumpKing.PauseMenu;
using BehaviorTree;
using BehaviorTree.Util;
using JumpKing.Controller;
using JumpKing.Util;
using Microsoft.Xna.Framework;

namespace JumpKing.GameManager
{
	class GalleroLogoScreen : IBTnode, JumpKing.Util.IDrawable
	{
		const float PAUSE_TIME = 2.0f;

		Vector2 m_logo_pos;
		BTmanager m_btmanager;

		public GalleroLogoScreen()
		{
			m_logo_pos = JumpGame.GAME_RECT.Size.ToVector2() / 2;
		}

		protected override void OnNewRun()
		{
			// The tree is rebuilt on every run, so the pause starts again from zero whenever this
			// screen is entered again.
			m_btmanager = MakeBT();
		}

		BTmanager MakeBT()
		{
			RunAllAnySuccess main = new RunAllAnySuccess();

			main.AddChild(new PauseNode(PAUSE_TIME));
			main.AddChild(new WaitForPressStart());
			
			return new BTmanager(main);
		}

		protected override BTresult MyRun(TickData p_data)
		{
			return m_btmanager.Run(p_data.delta_time);
		}

		public void Draw()
		{
			DrawBG();
			JKContentManager.GalleroLogo.Draw(m_logo_pos, Microsoft.Xna.Framework.Graphics.SpriteEffects.None);
		}

		void DrawBG()
		{
			// This fill is drawn before the logo, so the logo appears on top of it.
			Game1.spriteBatch.Draw(JKContentManager.Pixel.texture, JumpGame.GAME_RECT, Color.White);
		}
	}
}
