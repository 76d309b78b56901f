/*
 * Behaviour-tree check that succeeds while the body is grounded or on sand. Landing sounds play
 * only when it succeeds after a non-Success result.
 */
using BehaviorTree;
using EntityComponent;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.Particles;
using JumpKing.Player.Skins;
using Microsoft.Xna.Framework;

namespace JumpKing.Player
{
	internal class IsOnGround : PlayerNode
	{
		public IsOnGround(Entity p_entity) : base(p_entity)
		{
		}

		protected override BTresult MyRun(TickData p_data)
		{
			bool on_ground = this.body.IsOnGround || this.body.IsOnSand;
			if (on_ground && this.last_result != BTresult.Success)
			{
				if (Skins.SkinManager.IsWearingSkin(Items.GiantBoots))
				{
					JKContentManager.Audio.Player.IronLand.PlayOneShot();
				}
				// Only one surface sound plays, in the order water, ice, snow, sand, then plain.
				// The giant-boots sound plays in addition.
				if (this.body.IsInWater)
				{
					JKContentManager.Audio.Player.WaterLand.PlayOneShot();
				}
				else if (this.body.IsOnIce)
				{
					JKContentManager.Audio.Player.IceLand.PlayOneShot();
				}
				else if (this.body.IsOnSnow)
				{
					JKContentManager.Audio.Player.SnowLand.PlayOneShot();
				}
				else if (this.body.IsOnSand)
				{
					JKContentManager.Audio.Player.SandLand.PlayOneShot();
				}
				else
				{
					JKContentManager.Audio.Player.Land.PlayOneShot();
				}
				// No snow particle on the very first evaluation, when there is no previous result
				// yet.
				if (this.last_result != BTresult.NULL && this.body.IsOnSnow)
				{
					Rectangle hitbox = base.GetComponent<BodyComp>().GetHitbox();
					SnowParticleEntity.CreateParticle(hitbox.Center.X, hitbox.Bottom);
				}
			}
			return on_ground ? BTresult.Success : BTresult.Failure;
		}
	}
}
