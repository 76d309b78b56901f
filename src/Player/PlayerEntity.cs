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

		private void UpdateSave()
		{
			this.m_time_stamp++;
			SaveLube.PlayerPosition = this.GetSaveState();
		}

		protected override void Update(float p_delta)
		{
			this.UpdateSave();
		}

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
			this.m_body = new BodyComp(new Vector2(240f, 200f), 18, 26);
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
			BTselector bTselector = new BTselector(new IBTnode[0]);
			BTselector bTselector2 = new BTselector(new IBTnode[0]);
			BTselector bTselector3 = new BTselector(new IBTnode[0]);
			BTsequencor bTsequencor = new BTsequencor();
			this.m_fail_state = new FailState(this);
			BTsimultaneous bTsimultaneous = new BTsimultaneous(new IBTnode[0]);
			BTsequencor bTsequencor2 = new BTsequencor();
			bTsimultaneous.AddChild(bTselector);
			bTsimultaneous.AddChild(bTsequencor2);
			bTsequencor2.AddChild(new IsWearingSkin(Items.GiantBoots));
			bTsequencor2.AddChild(new IsOnGround(this));
			bTsequencor2.AddChild(new DisableComponent(this, this.m_body));
			bTsequencor2.AddChild(new SetScreenShakeNode(this.m_screen_shake, new Point(0, -2), 0.96f));
			bTsequencor2.AddChild(new PauseNode(0.05f));
			bTsequencor2.AddChild(new EnableComponent(this, this.m_body));
			bTsequencor2.AddChild(new PauseNode(0.15f));
			bTsequencor2.AddChild(new SetScreenShakeNode(this.m_screen_shake, new Point(0, 0), 1f));
			bTsequencor2.AddChild(new EndNode());
			BTevaluator child = new BTevaluator(new IsOnGround(this), new StaticNode(bTsimultaneous, BTresult.Success));
			bTselector.AddChild(this.m_fail_state);
			bTselector.AddChild(bTsequencor);
			bTsequencor.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites.idle));
			bTsequencor.AddChild(bTselector3);
			JumpState jumpState = new JumpState(this);
			BTsequencor bTsequencor3 = new BTsequencor();
			bTsequencor3.AddChild(new Walk(this));
			bTsequencor3.AddChild(new WalkAnim(this));
			BTsequencor bTsequencor4 = new BTsequencor();
			bTsequencor4.AddChild(jumpState);
			bTsequencor4.AddChild(new EnableComponent(this, this.m_body));
			bTselector2.AddChild(bTsequencor4);
			bTselector2.AddChild(bTsequencor3);
			BTselectorRunning bTselectorRunning = new BTselectorRunning(new IBTnode[0]);
			BTsequencor bTsequencor5 = new BTsequencor();
			BTsequencor bTsequencor6 = new BTsequencor();
			BTsequencor bTsequencor7 = new BTsequencor();
			bTsequencor7.AddChild(new PauseNode(15f));
			bTsequencor7.AddChild(bTselectorRunning);
			bTselector3.AddChild(bTselector2);
			bTselector3.AddChild(bTsequencor7);
			bTselectorRunning.AddChild(bTsequencor5);
			bTselectorRunning.AddChild(bTsequencor6);
			bTsequencor5.AddChild(new BTinvertor(new JumpKing.Player.nodes.IsOnSnow(this)));
			bTsequencor5.AddChild(new BTrandom(0.5f));
			IdleAnim child2 = new IdleAnim(this);
			for (int i = 0; i < 5; i++)
			{
				bTsequencor5.AddChild(child2);
			}
			bTsequencor6.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites.look_up));
			bTsequencor6.AddChild(new PauseNode(4f));
			BTselector bTselector4 = new BTselector(new IBTnode[0]);
			bTselector4.AddChild(child);
			BTIsNodeRunning child3 = new BTIsNodeRunning(this.m_fail_state);
			BTsequencor bTsequencor8 = new BTsequencor();
			bTsequencor8.AddChild(new SetScreenShakeNode(this.m_screen_shake, new Point(0, 0), 1f));
			bTsequencor8.AddChild(new BTinvertor(child3));
			bTsequencor8.AddChild(new AirAnim(this));
			BTsequencor bTsequencor9 = new BTsequencor();
			BTsimultaneous bTsimultaneous2 = new BTsimultaneous(new IBTnode[0]);
			bTsimultaneous2.AddChild(new PauseNode(this.JUMP_LENIENCY_TIME));
			bTsimultaneous2.AddChild(new StaticNode(jumpState, BTresult.Success));
			BTsequencor bTsequencor10 = new BTsequencor();
			bTsequencor10.AddChild(new BTIsNodeRunning(jumpState));
			bTsequencor10.AddChild(bTsimultaneous2);
			BTselector bTselector5 = new BTselector(new IBTnode[0]);
			bTselector5.AddChild(bTsequencor10);
			bTselector5.AddChild(StaticNodeSimple.Success);
			bTsequencor9.AddChild(bTselector5);
			bTsequencor9.AddChild(new StaticNode(bTsequencor8, BTresult.Running));
			bTselector4.AddChild(bTsequencor9);
			return new BehaviorTreeComp(bTselector4);
		}

		public void SetSprite(Sprite p_sprite)
		{
			this.m_sprite = p_sprite;
		}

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
