/*
 * Entity that unlocks an achievement when the player touches any of its hitboxes. Its tree runs a
 * touch check, then the unlock, then a node built to report Running, so the sequence does not
 * complete after unlocking.
 */
using BehaviorTree;
using EntityComponent;
using EntityComponent.BT;
using JumpKing.MiscEntities;
using JumpKing.MiscEntities.Util;
using JumpKing.MiscSystems.Achievements;
using Microsoft.Xna.Framework;

namespace JumpKing.Props.Achievements
{
	internal class AchievementTrigger : EntityComponent.Entity
	{
		public AchievementTrigger(AchievementCode p_code, params Rectangle[] p_hitboxes)
		{
			AddComponents(new Component[]
			{
				new BlackBoardComp(),
				this.MakeBT(p_hitboxes, p_code)
			});
		}

		private BehaviorTreeComp MakeBT(Rectangle[] p_hitboxes, AchievementCode p_code)
		{
			BTsequencor sequence = new BTsequencor();
			sequence.AddChild(new PlayerTouch(p_hitboxes));
			sequence.AddChild(new UnlockAchievement(p_code));
			sequence.AddChild(new StaticNodeSimple(BTresult.Running));
			return new BehaviorTreeComp(sequence);
		}
	}
}
