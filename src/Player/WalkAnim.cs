/*
 * Walking animation driven by a per-call counter. It shows the idle sprite and resets the counter
 * when there is no horizontal input, on snow, or in giant boots.
 */
using BehaviorTree;
using EntityComponent;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.Player.Skins;

namespace JumpKing.Player
{
	internal class WalkAnim : PlayerNode
	{
		private float tick;

		public WalkAnim(Entity p_entity) : base(p_entity)
		{
		}

		private void Reset()
		{
			this.tick = 0f;
		}

		protected override BTresult MyRun(TickData p_data)
		{
			if (this.input.GetState().dpad.X == 0 || this.GetComponent<BodyComp>().IsOnSnow || Skins.SkinManager.IsWearingSkin(Items.GiantBoots))
			{
				this.Reset();
				this.player.SetSprite(JKContentManager.PlayerSprites.idle);
				return BTresult.Success;
			}
			this.tick += 1f;
			this.SetGroundSprite();
			return BTresult.Success;
		}

		private void SetGroundSprite()
		{
			// The cycle is walk_one, smear, walk_two, smear, then wraps. With ANIM_STILL 5 and
			// ANIM_SMEAR 2, ticks 1-5 show walk_one, 6-7 smear, 8-12 walk_two, and 13-14 smear;
			// tick 15 resets to 0 and shows walk_one.
			if (this.tick > PlayerValues.ANIM_STILL * 2f + PlayerValues.ANIM_SMEAR * 2f)
			{
				this.Reset();
				this.SetGroundSprite();
				return;
			}
			if (this.tick > PlayerValues.ANIM_STILL * 2f + PlayerValues.ANIM_SMEAR)
			{
				this.player.SetSprite(JKContentManager.PlayerSprites.walk_smear);
				return;
			}
			if (this.tick > PlayerValues.ANIM_STILL + PlayerValues.ANIM_SMEAR)
			{
				this.player.SetSprite(JKContentManager.PlayerSprites.walk_two);
				return;
			}
			if (this.tick > PlayerValues.ANIM_STILL)
			{
				this.player.SetSprite(JKContentManager.PlayerSprites.walk_smear);
				return;
			}
			this.player.SetSprite(JKContentManager.PlayerSprites.walk_one);
		}
	}
}
