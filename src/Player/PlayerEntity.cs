/*
 * Player entity: it builds the body, input, behaviour tree and camera components, restores
 * position, velocity, facing and splat state from the save file, and publishes a fresh save
 * snapshot each tick. The behaviour tree decides between ground behaviour (splat, idle, walk,
 * jump, idle animations, giant-boots landing shake) and air behaviour (late-jump window and air
 * sprites). Static OnJumpCall and OnSplatCall let other code react to those events.
 */
using BehaviorTree;
using BehaviorTree.Util;
using EntityComponent;
using EntityComponent.BT;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.MiscSystems;
using JumpKing.Player.nodes;
using JumpKing.Player.Skins;
using JumpKing.SaveThread;
using JumpKing.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.Player
{
	public class PlayerEntity : EntityComponent.Entity
	{
		private const int JUMP_LENIENCY_FRAMES = 2;

		private int m_time_stamp;

		private float JUMP_LENIENCY_TIME
		{
			get
			{
				return 0.033333335f;
			}
		}

		public void ApplySaveState(SaveState p_save)
		{
			this.m_body.position = p_save.position;
			this.m_body.velocity = p_save.velocity;
			this.SetDirection(p_save.direction);
			if (p_save.state == SaveState.PlayerState.Splat)
			{
				this.m_fail_state.ForceFail();
			}
		}

		private SaveState GetSaveState()
		{
			return new SaveState
			{
				position = this.m_body.position,
				velocity = this.m_body.velocity,
				time_stamp = this.m_time_stamp,
				is_on_ground = this.m_body.IsOnGround,
				direction = ((this.m_flip == SpriteEffects.FlipHorizontally) ? -1 : 1),
				state = (this.m_fail_state.IsRunning() ? SaveState.PlayerState.Splat : SaveState.PlayerState.Idle)
			};
		}

		/// <summary>
		/// Each tick increments the time stamp and publishes a new snapshot through SaveLube.
		/// </summary>
		private void UpdateSave()
		{
			this.m_time_stamp++;
			SaveLube.PlayerPosition = this.GetSaveState();
		}

		protected override void Update(float p_delta)
		{
			this.UpdateSave();
		}

		/// <summary>
		/// Order matters. The shake controller must exist before MakeBT uses it, components must
		/// exist before ApplySaveState writes to m_body and m_fail_state, and the camera is centred
		/// on the restored position.
		/// </summary>
		public PlayerEntity() : base()
		{
			this.m_screen_shake = JumpGame.screenShakeManager.CreateShakeController();
			this.SetSprite(Sprite.CreateSprite(JKContentManager.Pixel.texture, new Rectangle(0, 0, 1, 1)));
			this.SetComponents();
			this.ApplySaveState(SaveManager.instance.GetSaveFile());
			Camera.UpdateCamera(this.m_body.GetHitbox().Center);
		}

		protected override void OnDestroy()
		{
			this.m_screen_shake.Dispose();
		}

		private void SetComponents()
		{
			// This start position is overwritten by ApplySaveState in the constructor.
			this.m_body = new BodyComp(new Vector2(240f, 200f), PlayerValues.PLAYER_WIDTH, PlayerValues.PLAYER_HEIGHT);
			this.m_bt = this.MakeBT();
			base.AddComponents(new EntityComponent.Component[]
			{
				this.m_body,
				new InputComponent(),
				this.m_bt,
				new CameraFollowComp()
			});
		}

		private BehaviorTreeComp MakeBT()
		{
			// Root is a selector: the ground branch comes first, gated by an IsOnGround check with
			// its body wrapped to report Success, and the in-air branch comes otherwise. Grounded,
			// the fail_or_stand branch and the giant-boots landing run side by side.
			BTselector fail_or_stand = new BTselector(new IBTnode[0]);
			BTselector jump_or_walk = new BTselector(new IBTnode[0]);
			BTselector move_or_idle = new BTselector(new IBTnode[0]);
			BTsequencor standing = new BTsequencor();
			this.m_fail_state = new FailState(this);
			BTsimultaneous on_ground = new BTsimultaneous(new IBTnode[0]);
			// With giant boots on landing, the body is disabled, the screen shakes, the body is
			// re-enabled after 0.05 s, and the shake is cleared after another 0.15 s.
			BTsequencor giant_boots_landing = new BTsequencor();
			on_ground.AddChild(fail_or_stand);
			on_ground.AddChild(giant_boots_landing);
			giant_boots_landing.AddChild(new IsWearingSkin(Items.GiantBoots));
			giant_boots_landing.AddChild(new IsOnGround(this));
			giant_boots_landing.AddChild(new DisableComponent(this, this.m_body));
			giant_boots_landing.AddChild(new SetScreenShakeNode(this.m_screen_shake, new Point(0, -2), 0.96f));
			giant_boots_landing.AddChild(new PauseNode(0.05f));
			giant_boots_landing.AddChild(new EnableComponent(this, this.m_body));
			giant_boots_landing.AddChild(new PauseNode(0.15f));
			giant_boots_landing.AddChild(new SetScreenShakeNode(this.m_screen_shake, new Point(0, 0), 1f));
			giant_boots_landing.AddChild(new EndNode());
			// fail_or_stand tries FailState first; when it fails, standing sets the idle sprite
			// and then jumps, walks or idles.
			BTevaluator ground_evaluator = new BTevaluator(new IsOnGround(this), new StaticNode(on_ground, BTresult.Success));
			fail_or_stand.AddChild(this.m_fail_state);
			fail_or_stand.AddChild(standing);
			standing.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites.idle));
			standing.AddChild(move_or_idle);
			JumpState jumpState = new JumpState(this);
			BTsequencor walk = new BTsequencor();
			walk.AddChild(new Walk(this));
			walk.AddChild(new WalkAnim(this));
			BTsequencor jump = new BTsequencor();
			jump.AddChild(jumpState);
			// The body is re-enabled after a jump, so leaving the ground works even if the
			// giant-boots sequence disabled it.
			jump.AddChild(new EnableComponent(this, this.m_body));
			jump_or_walk.AddChild(jump);
			jump_or_walk.AddChild(walk);
			BTselectorRunning idle_animations = new BTselectorRunning(new IBTnode[0]);
			BTsequencor stretch = new BTsequencor();
			BTsequencor look_up = new BTsequencor();
			BTsequencor idle = new BTsequencor();
			// Idle animations start only after 15 seconds without jumping or walking.
			idle.AddChild(new PauseNode(15f));
			idle.AddChild(idle_animations);
			move_or_idle.AddChild(jump_or_walk);
			move_or_idle.AddChild(idle);
			idle_animations.AddChild(stretch);
			idle_animations.AddChild(look_up);
			// Stretch needs no snow and a 50% roll, then runs the same IdleAnim instance five
			// times in a row.
			stretch.AddChild(new BTinvertor(new JumpKing.Player.nodes.IsOnSnow(this)));
			stretch.AddChild(new BTrandom(0.5f));
			IdleAnim idle_anim = new IdleAnim(this);
			for (int i = 0; i < 5; i++)
			{
				stretch.AddChild(idle_anim);
			}
			look_up.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites.look_up));
			look_up.AddChild(new PauseNode(4f));
			BTselector root = new BTselector(new IBTnode[0]);
			root.AddChild(ground_evaluator);
			BTIsNodeRunning is_failing = new BTIsNodeRunning(this.m_fail_state);
			BTsequencor air_anim = new BTsequencor();
			// In the air the shake is cleared, and the air sprite is set only while FailState is
			// not running, so the splat sprite stays.
			air_anim.AddChild(new SetScreenShakeNode(this.m_screen_shake, new Point(0, 0), 1f));
			air_anim.AddChild(new BTinvertor(is_failing));
			air_anim.AddChild(new AirAnim(this));
			BTsequencor in_air = new BTsequencor();
			// Late jump: while JumpState is still running after leaving the ground, it keeps
			// running alongside a short pause, giving a brief window to jump after walking off an
			// edge.
			BTsimultaneous jump_leniency = new BTsimultaneous(new IBTnode[0]);
			jump_leniency.AddChild(new PauseNode(this.JUMP_LENIENCY_TIME));
			jump_leniency.AddChild(new StaticNode(jumpState, BTresult.Success));
			BTsequencor late_jump = new BTsequencor();
			late_jump.AddChild(new BTIsNodeRunning(jumpState));
			late_jump.AddChild(jump_leniency);
			BTselector try_late_jump = new BTselector(new IBTnode[0]);
			try_late_jump.AddChild(late_jump);
			try_late_jump.AddChild(StaticNodeSimple.Success);
			in_air.AddChild(try_late_jump);
			in_air.AddChild(new StaticNode(air_anim, BTresult.Running));
			root.AddChild(in_air);
			return new BehaviorTreeComp(root);
		}

		public void SetSprite(Sprite p_sprite)
		{
			this.m_sprite = p_sprite;
		}

		/// <summary>
		/// Zero keeps the current facing; GetSaveState writes -1 when flipped and 1 otherwise, so
		/// facing round-trips through saves.
		/// </summary>
		public void SetDirection(int p_direction)
		{
			if (p_direction == 0)
			{
				return;
			}
			this.m_flip = ((p_direction > 0) ? SpriteEffects.None : SpriteEffects.FlipHorizontally);
		}

		public override void Draw()
		{
			// The sprite is drawn at a fixed offset from the hitbox's top-left, converted to
			// screen space by the camera.
			Vector2 position = this.m_body.position + new Vector2(9f, 26f);
			this.m_sprite.Draw(Camera.TransformVector2(position), this.m_flip);
		}

		public static PlayerEntity.OnJump OnJumpCall;

		public static PlayerEntity.OnSplat OnSplatCall;

		private ScreenShakeController m_screen_shake;

		private BodyComp m_body;

		private BehaviorTreeComp m_bt;

		private FailState m_fail_state;

		private Sprite m_sprite;

		private SpriteEffects m_flip;

		public delegate void OnJump();

		public delegate void OnSplat();
	}
}
