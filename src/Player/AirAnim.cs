/*
 * Chooses the airborne sprite each tick: the bounce sprite while knocked, the falling sprite when
 * vertical velocity is positive (downward), otherwise the rising sprite; it always reports
 * Success.
 */
using BehaviorTree;
using EntityComponent;

namespace JumpKing.Player
{
	internal class AirAnim : PlayerNode
	{
		public AirAnim(Entity p_entity) : base(p_entity)
		{
		}

		protected override BTresult MyRun(TickData p_data)
		{
			if (this.body.IsKnocked)
			{
				this.player.SetSprite(JKContentManager.PlayerSprites.jump_bounce);
			}
			else if (this.body.velocity.Y > 0f)
			{
				this.player.SetSprite(JKContentManager.PlayerSprites.jump_fall);
			}
			else
			{
				this.player.SetSprite(JKContentManager.PlayerSprites.jump_up);
			}
			return BTresult.Success;
		}
	}
}
