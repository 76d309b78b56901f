/*
 * Plays the ending's flying delivery. The entity stays hidden until the babe broadcasts the play
 * message, then loops a delivery animation while CherubsDeliver runs and broadcasts that delivery
 * is done. It then waits for the leave-now message, loops an escape animation through
 * CherubsEscape and destroys itself. A blackboard key selects which looping animation runs, and
 * the raven-complete flag swaps both animations for raven sprites.
 */
using BehaviorTree;
using EntityComponent;
using EntityComponent.BT;
using JumpKing.GameManager.Ending.Cherubs;
using JumpKing.MiscEntities.Raven;
using JumpKing.PauseMenu.BT;
using JumpKing.Player;
using JumpKing.Util;
using JumpKing.Util.BroadcastBT;
using JumpKing.Util.DrawBT;
using JumpKing.XnaWrappers;
using Microsoft.Xna.Framework;

namespace JumpKing.GameManager.Ending
{
	class EndingCherub : JumpKing.Util.DrawBT.ISpriteEntity
	{
		public const string BROADCAST_PLAY = "cherub play";
		public const string BROADCAST_DELIVERED = "cherub delivered";
		public const string BROADCAST_LEAVE_NOW = "cherub leave now";

		public const string BB_CHERUB_ANIM = "cherub animation";
		enum CherubAnimMode
		{
			Deliver,
			Escape
		}

		/// <summary>
		/// Kept as a field so Draw can skip drawing while this first wait is still running; MakeBT
		/// assigns it, so the constructor has to call MakeBT before any Draw.
		/// </summary>
		private RecieverWaitNode m_wait_until_start;
		public EndingCherub()
		{
			this.Position = new Vector2(480, 0);
			this.SetSprite(JKContentManager.PlayerSprites._CurrentSprites.CherubsDeliver[0]);
			var components = new EntityComponent.Component[]{
														new EntityComponent.BlackBoardComp(),
														MakeBT()
			};

			this.AddComponents(components);

			this.GetComponent<EntityComponent.BlackBoardComp>().Set(BB_CHERUB_ANIM, CherubAnimMode.Deliver);
		}

		private EntityComponent.BT.BehaviorTreeComp MakeBT()
		{
			m_wait_until_start = new RecieverWaitNode(BROADCAST_PLAY);

			var end_cycle = new BTsequencor();
	
			// When RavenComp.IsComplete is set, the raven crown-carrying and flying sprites
			// replace the cherub frames, and the frame time given to both loops is 0.1 instead of
			// 1/30 (about 0.033).
			var deliver = (RavenComp.IsComplete) ? JKContentManager.RavenSprites.CarryCrown : JKContentManager.PlayerSprites._CurrentSprites.CherubsDeliver;
			float delivery_speed = (RavenComp.IsComplete) ? 0.1f : 1.0f / 30.0f;

			var escape = (RavenComp.IsComplete) ? JKContentManager.RavenSprites.FlyEnding : JKContentManager.PlayerSprites._CurrentSprites.CherubsEscape;

			// Each loop runs only while the blackboard key matches its mode; the selector tries
			// Deliver first.
			var deliver_check = new BTevaluator( new CheckBBKey<CherubAnimMode>(this, BB_CHERUB_ANIM, CherubAnimMode.Deliver), new LoopingAnimNode(this, deliver, delivery_speed));
			var escape_check  = new BTevaluator( new CheckBBKey<CherubAnimMode>(this, BB_CHERUB_ANIM, CherubAnimMode.Escape), new LoopingAnimNode(this, escape, delivery_speed));

			var animations = new BTselector();
			animations.AddChild(deliver_check);
			animations.AddChild(escape_check);

			var change_mode_deliver = new SetBBKeyNode<CherubAnimMode>(this, BB_CHERUB_ANIM, CherubAnimMode.Deliver);
			var change_mode_escape = new SetBBKeyNode<CherubAnimMode>(this, BB_CHERUB_ANIM, CherubAnimMode.Escape);

			var bt = new BTsimultaneous();
			bt.AddChild(animations);
			bt.AddChild(end_cycle);

			//deliver child
			end_cycle.AddChild(m_wait_until_start);

			end_cycle.AddChild(change_mode_deliver);
			end_cycle.AddChild(new CherubsDeliver(this));
			// The end of delivery is announced to other listeners, while this sequence then holds
			// until the leave-now message arrives.
			end_cycle.AddChild(new BroadcastNode(BROADCAST_DELIVERED));

			//escape child
			end_cycle.AddChild(new RecieverWaitNode(BROADCAST_LEAVE_NOW));
			end_cycle.AddChild(change_mode_escape);
			end_cycle.AddChild(new CherubsEscape(this));

			end_cycle.AddChild(new SuicideNode(this));



			return new EntityComponent.BT.BehaviorTreeComp(bt);
		}

		public override void Draw()
		{
			// Hidden until BROADCAST_PLAY arrives; drawn at the raw Position nudged by (-1, 2),
			// without the camera transform the babe uses.
			if (!m_wait_until_start.IsRunning())
			{
				sprite.Draw(Position + new Vector2(-1, 2));
			}
		}
	}
}
