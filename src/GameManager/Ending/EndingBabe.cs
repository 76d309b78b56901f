/*
 * Drives the babe seen at the ending as an entity whose behavior tree has two branches. One is an
 * idle-animation branch gated by a blackboard key. The other is a scripted sequence: it waits
 * until the player stands on the win screen and plays the jingle. After the scroll-over broadcast
 * it jumps, walks, kisses and signals the cherub, then waits for the kill broadcast before
 * removing itself. The script sets the key to None before showing fixed sprites, so the idle
 * branch stops driving the sprite, and sets it back to Idle afterwards.
 */
using JumpKing;
using JumpKing.Level;
using JumpKing.XnaWrappers;
using JumpKing.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BehaviorTree;
using EntityComponent;
using Microsoft.Xna.Framework.Audio;
using JumpKing.GameManager.Ending.Babe;
using EntityComponent.BT;
using JumpKing.Player;
using JumpKing.Util.BroadcastBT;
using JumpKing.GameManager.Ending.Cherubs;
using JumpKing.MiscEntities.Raven;
using JumpKing.Util.DrawBT;


namespace JumpKing.GameManager.Ending
{
	class EndingBabe : JumpKing.Util.DrawBT.ISpriteEntity
	{
		/// <summary>
		/// Blackboard key holding a BabeAnimMode; Idle lets IdleAnim run and None holds it back.
		/// </summary>
		public const string BB_DO_IDLE_KEY = "BB_DO_IDLE_KEY";
		enum BabeAnimMode
		{
			Idle,
			None
		}

		/// <summary>
		/// Message the scripted sequence waits on before playing the pickup sound and removing this
		/// entity.
		/// </summary>
		public const string BROADCAST_KILL = "KILL";

		public EndingBabe()
		{
			var play_rect = JumpKing.JumpGame.GAME_RECT;

			// Placed 156 (4 * 39) pixels right of and 52 above the play rect centre, then raised
			// by WinScreen0 full screen heights so it sits on that screen; with WinScreen0 = 2,
			// for example, the extra offset is -2 * Height.
			this.Position = play_rect.Center.ToVector2() + new Vector2(4 * 39, -52) + new Vector2(0, LevelManager.WinScreen0 * -play_rect.Height);

			this.SetSprite(JKContentManager.PlayerSprites._CurrentSprites.BabeIdle[0]);

			var components = new EntityComponent.Component[]{
														new EntityComponent.BlackBoardComp(),
														MakeBT()
			};

			this.AddComponents(components);

			// Set only after AddComponents, because the blackboard component must already be
			// attached for GetComponent to find it.
			this.GetComponent<EntityComponent.BlackBoardComp>().Set(BB_DO_IDLE_KEY, BabeAnimMode.Idle);
		}

		private EntityComponent.BT.BehaviorTreeComp MakeBT()
		{
			// IdleAnim is reached only while the key reads Idle.
			var do_idle            = new BTevaluator( new CheckBBKey<BabeAnimMode>(this, BB_DO_IDLE_KEY, BabeAnimMode.Idle), new Babe.IdleAnim(this));

			var dance = new BTselector();
			dance.AddChild(do_idle);

			var enable_idle_node   = new SetBBKeyNode<BabeAnimMode>(this, BB_DO_IDLE_KEY, BabeAnimMode.Idle);
			var disable_idle_node  = new SetBBKeyNode<BabeAnimMode>(this, BB_DO_IDLE_KEY, BabeAnimMode.None);

			var do_initial_kiss = new BTsequencor();
			do_initial_kiss.AddChild(enable_idle_node);
	
			// The check returns Failure until the player is grounded on the win screen; the
			// repeater is given Success as its target result.
			do_initial_kiss.AddChild(new BTrepeator(new IsPlayerStandingOnWinScreen(), BTresult.Success));

			do_initial_kiss.AddChild(new PlaySFX(JKContentManager.Audio.Music.EndingJingle));

			// Holds here until GameEnding broadcasts scroll-over after its camera pan.
			do_initial_kiss.AddChild(new RecieverWaitNode(GameEnding.BROADCAST_SCROLL_OVER));
			do_initial_kiss.AddChild(new PauseNode(1.0f));
			do_initial_kiss.AddChild(disable_idle_node);
			do_initial_kiss.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.BabeJump[0]));
			do_initial_kiss.AddChild(new PauseNode(0.5f));
			do_initial_kiss.AddChild(new PlaySFX(JKContentManager.Audio.Babe.Jump));
			do_initial_kiss.AddChild(new Babe.Jump(this));
			do_initial_kiss.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.BabeJump[3]));
			do_initial_kiss.AddChild(new PlaySFX(JKContentManager.Audio.Player.Land));
			do_initial_kiss.AddChild(new PauseNode(0.1f));
			do_initial_kiss.AddChild(enable_idle_node);
			do_initial_kiss.AddChild(new PauseNode(0.5f));
			do_initial_kiss.AddChild(MoveNode.CreateFrom30FPS(this, 44, new Vector2(-1, 0)));
			do_initial_kiss.AddChild(new PauseNode(.4f));
			do_initial_kiss.AddChild(disable_idle_node);
			do_initial_kiss.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.BabeKiss));
			do_initial_kiss.AddChild(new PlaySFX(JKContentManager.Audio.Babe.Kiss));
			do_initial_kiss.AddChild(new PauseNode(0.5f));
			do_initial_kiss.AddChild(enable_idle_node);
			// Starts the cherub, whose own sequence waits on this broadcast before it shows or
			// moves.
			do_initial_kiss.AddChild(new BroadcastNode(EndingCherub.BROADCAST_PLAY));
			do_initial_kiss.AddChild(new PauseNode(1.0f));
			do_initial_kiss.AddChild(MoveNode.CreateFrom30FPS(this, 8, new Vector2(1, 0)));

			do_initial_kiss.AddChild(new RecieverWaitNode(BROADCAST_KILL));
			do_initial_kiss.AddChild(new PlaySFX(JKContentManager.Audio.Babe.Pickup));
			do_initial_kiss.AddChild(new SuicideNode(this));


			// Root holding both the key-gated idle branch and the scripted sequence.
			var redboy = new BTsimultaneous();

			redboy.AddChild(dance);
			redboy.AddChild(do_initial_kiss);



			return new EntityComponent.BT.BehaviorTreeComp(redboy);
		}

		public override void Draw()
		{
			// Position is in world coordinates spanning the screens, so it goes through the camera
			// transform before drawing.
			sprite.Draw(Camera.TransformVector2(this.Position));
		}


		public static void RefreshLayer()
		{
			// Moves the EndingBabe found in the entity manager to the front of the draw order.
			EntityManager.instance.Find<EndingBabe>().GoToFront();
		}

		// to know when its safe to make babe dance, and to do other things so the game doesn't black screen the exit
		class IsPlayerStandingOnWinScreen : IBTnode
		{
			/// <summary>
			/// Cached after the first successful lookup; while no player exists, each access
			/// searches again.
			/// </summary>
			private PlayerEntity _player;
			private PlayerEntity player
			{
				get
				{
					if (_player == null)
					{
						_player = EntityComponent.EntityManager.instance.Find<PlayerEntity>();
					}

					return _player;
				}
			}
			/// <summary>
			/// Success only when a player exists, the camera is on WinScreen0 and the player's body
			/// is on the ground; every other case returns Failure.
			/// </summary>
			protected override BTresult MyRun(TickData p_data)
			{
				if (player == null)
					return BTresult.Failure;


				if (Camera.CurrentScreen != LevelManager.WinScreen0)
				{
					return BTresult.Failure;
				}

				if (player.GetComponent<BodyComp>().IsOnGround)
				{
					return BTresult.Success;
				}
				else
				{
					return BTresult.Failure;
				}
			}
		}
	}
}
