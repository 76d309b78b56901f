/*
 * Runs the game's ending as a behavior-tree node. On a new run it stops saving, queues the
 * game-complete save task, builds its own tree and spawns the ending king and cherub. It also
 * finds the existing babe, removes the ambience manager and centres the camera on the king. Each
 * tick advances that inner tree, which pans the camera, broadcasts scroll-over and waits for the
 * credits broadcast. It then shows each credit block in turn and fades to black. When the tree
 * finishes, the three ending entities are destroyed.
 */
using BehaviorTree;
using JumpKing.GameManager.Ending;
using Microsoft.Xna.Framework;

using JumpKing.Level;
using JumpKing.XnaWrappers;
using JumpKing.Util.BroadcastBT;
using JumpKing.Util;
using Microsoft.Xna.Framework.Graphics;
using EntityComponent;

namespace JumpKing.GameManager
{
	class GameEnding : IBTnode
	{
		/// <summary>
		/// EndingBabe waits on this message before starting its jump.
		/// </summary>
		public const string BROADCAST_SCROLL_OVER = "scroll over 123";
		public const string BROADCAST_START_CREDITS = "BROADCAST_START_CREDITS";

		BTmanager m_BT;

		/// <summary>
		/// Kept as fields so DrawBG can tell which of the last two steps is running.
		/// </summary>
		FadeNode m_fade;
		PauseNode m_end_pause;

		EndingKing m_king;
		EndingBabe m_babe;
		EndingCherub m_cherub;

		#region Behavior Tree

		public GameEnding()
		{
			
		}

		private BTmanager MakeBT()
		{
			this.m_fade = new FadeNode(3.0f, FadeNode.Mode.FadeIn);
			this.m_end_pause = new PauseNode(2.0f);

			var go_until_end = new BTsequencor();
			go_until_end.AddChild(new StopSFX(JKContentManager.Audio.Music.EndingJingle));
			go_until_end.AddChild(new PlaySFX(JKContentManager.Audio.Music.Ending));
			go_until_end.AddChild(EndingScroll.CreateStartPanCamera());
			go_until_end.AddChild(new BroadcastNode(GameEnding.BROADCAST_SCROLL_OVER));
			go_until_end.AddChild(new RecieverWaitNode(GameEnding.BROADCAST_START_CREDITS));

			var fade_in = new FadeTextEntity.TimeSections { fade_in_time = 1.0f, stay_time = 3.0f, fade_out_time = 1.0f };
			Vector2 pos = new Vector2(240, 255);

			//Time stays
			FadeTextEntity.TimeSections stay = new FadeTextEntity.TimeSections{fade_in_time = 0.0f, stay_time = 5.0f, fade_out_time = 1.0f};

			// Each credit becomes one block of text nodes added to the sequence, so the blocks
			// show one after another.
			foreach (LanguageManager.Credit credit in LanguageManager.FULL_CREDITS)
			{
				BTsimultaneous curr_credits = new BTsimultaneous();

				//Header
				curr_credits.AddChild(new SpawnTextNode(
					credit.header.ToUpper(),
					pos,
					Vector2.One/2,
					fade_in,
					Color.White,
					JKContentManager.Font.OptimusUnderline
					));

				// Names stack under the header at the header height plus a 4-pixel margin, then
				// one name height per index; a header of 16 and names of 16 put name 1 at y = 255
				// + 20 + 16 = 291. people[0] is measured, so every credit needs at least one name.
				float height = JKContentManager.Font.MenuFont.MeasureString(credit.header).Y;
				height += 4; // A bit of margin
				float person_height = JKContentManager.Font.MenuFont.MeasureString(credit.people[0]).Y;

				//Name (s)
				for (int i = 0; i < credit.people.Length; i++)
				{
					curr_credits.AddChild(new SpawnTextNode(
						credit.people[i],
						pos + new Vector2(0, height + (i * person_height)),
						Vector2.One / 2,
						fade_in,
						Color.White
						));

				}

				go_until_end.AddChild(curr_credits);
			}

			go_until_end.AddChild(m_fade);
			go_until_end.AddChild(m_end_pause);

			return new BTmanager(go_until_end);
		}

		private void OnEnd()
		{
			TryDestroy(m_king);
			TryDestroy(m_babe);
			TryDestroy(m_cherub);
		}

		private static void TryDestroy(Entity entity)
		{
			if (entity != null) entity.Destroy();
		}


		#endregion

		#region IBTnode
		protected override void OnNewRun()
		{
			base.OnNewRun();

			SaveThread.SaveManager.instance.StopSaving();
			SaveThread.SaveManager.instance.AddTaskOnGameComplete();

			m_BT = this.MakeBT();



			m_king = new EndingKing();

			// Found rather than created; if none exists it stays null, which TryDestroy accepts.
			m_babe = EntityComponent.EntityManager.instance.Find<EndingBabe>();
			m_cherub = new EndingCherub();

			EntityComponent.EntityManager.instance.Find<AmbienceManager>().Destroy();

			JumpKing.Camera.UpdateCamera(m_king.Position.ToPoint());
		}

		protected override BTresult MyRun(TickData p_data)
		{
			var result = m_BT.Run(p_data.delta_time);

			// Both Success and Failure end the ending and destroy its entities.
			if (result != BTresult.Running) OnEnd();

			return result;
		}

		#endregion

		/// <summary>
		/// Depends on m_BT and m_fade, which exist only after OnNewRun has built the tree.
		/// </summary>
		public void Draw()
		{
			DrawBG();
		}

		private void DrawBG()
		{
			// draw black
			float alpha = (m_fade.IsRunningAccurate(m_BT.GetTick())) ? m_fade.Alpha : 0.0f;

			// Alpha follows the fade while it runs, is forced to full black during the closing 2 s
			// pause, and is 0 otherwise, so the overlay is invisible for the rest of the ending.
			if (m_end_pause.IsRunningAccurate(m_BT.GetTick()))
			{
				alpha = 1.0f;
			}

			var bg_colour = new Color(0.0f, 0.0f, 0.0f, alpha);

			Game1.spriteBatch.Draw(JKContentManager.Pixel.texture, JumpGame.GAME_RECT, bg_colour);
		}
	}
}
