/*
 * Splat (fall-damage) state of the player tree. On the first tick after a reset it checks whether
 * the last fall hit MAX_FALL exactly. If not, it fails at once and lets the tree stand the player
 * up. Otherwise it shows the splat sprite, plays the surface sound and fires OnSplatCall. It then
 * holds X still (except on ice), counts SPLAT_TIME only while grounded, and ends with Success on
 * the first left, right or jump input after that.
 */
using BehaviorTree;
using EntityComponent;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.Player.Skins;
using Microsoft.Xna.Framework;

namespace JumpKing.Player
{
	internal class FailState : PlayerNode
	{
		private Timer m_timer = new Timer(PlayerValues.SPLAT_TIME);

		private bool m_wait_done;

		private bool m_evaluate;

		private BodyComp m_body;

		public FailState(Entity p_entity) : base(p_entity)
		{
		}

		/// <summary>
		/// Used when a save is loaded in the splat state. It enters the state directly with no fall
		/// check and no sound, and marks the node as Running.
		/// </summary>
		public void ForceFail()
		{
			this.m_body = base.GetComponent<BodyComp>();
			this.SetSprite();
			this.Reset();
			this.m_evaluate = false;
			this.m_last_result = BTresult.Running;
		}

		protected override void OnNewRun()
		{
			this.m_body = base.GetComponent<BodyComp>();
			this.Reset();
		}

		/// <summary>
		/// Resuming replays the splat sprite and sound and restarts the wait from zero.
		/// </summary>
		protected override void ResumeRun()
		{
			this.Start();
			this.m_timer.Reset();
		}

		protected override BTresult MyRun(TickData p_data)
		{
			if (this.m_evaluate)
			{
				this.m_evaluate = false;
				if (this.body.LastVelocity.Y != PlayerValues.MAX_FALL)
				{
					return BTresult.Failure;
				}
				this.Start();
			}
			if (!this.m_body.IsOnIce)
			{
				this.m_body.velocity.X = 0f;
			}
			if (!this.m_wait_done && this.m_body.IsOnGround)
			{
				this.UpdateTimer(p_data.delta_time);
			}
			if (this.m_wait_done)
			{
				InputComponent.State state = this.input.GetState();
				if (state.right || state.left || state.jump)
				{
					this.Reset();
					return BTresult.Success;
				}
			}
			return BTresult.Running;
		}

		private void SetSprite()
		{
			this.player.SetSprite(JKContentManager.PlayerSprites.splat);
		}

		private void Start()
		{
			this.SetSprite();
			if (!this.body.IsOnIce)
			{
				this.body.velocity.X = 0f;
			}
			if (Skins.SkinManager.IsWearingSkin(Items.GiantBoots))
			{
				JKContentManager.Audio.Player.IronSplat.PlayOneShot();
			}
			if (this.body.IsInWater)
			{
				JKContentManager.Audio.Player.WaterSplat.PlayOneShot();
			}
			else if (this.body.IsOnSnow)
			{
				JKContentManager.Audio.Player.SnowSplat.PlayOneShot();
			}
			else
			{
				JKContentManager.Audio.Player.Splat.PlayOneShot();
			}
			if (PlayerEntity.OnSplatCall != null)
			{
				PlayerEntity.OnSplatCall();
			}
		}

		private void Reset()
		{
			this.m_timer.Reset();
			this.m_wait_done = false;
			this.m_evaluate = true;
		}

		private void UpdateTimer(float p_delta)
		{
			if (this.m_timer.Update(p_delta) == Timer.Result.Done)
			{
				this.m_wait_done = true;
			}
		}
	}
}
