/*
 * Base for the player's behaviour-tree nodes. It exposes the owning entity as PlayerEntity, plus
 * its BodyComp and InputComponent, both looked up again on every access.
 */
using EntityComponent;
using EntityComponent.BT;

namespace JumpKing.Player
{
	internal abstract class PlayerNode : EntityBTNode
	{
		public PlayerEntity player
		{
			get
			{
				return (PlayerEntity)this.game_object;
			}
		}

		public BodyComp body
		{
			get
			{
				return base.GetComponent<BodyComp>();
			}
		}

		public InputComponent input
		{
			get
			{
				return base.GetComponent<InputComponent>();
			}
		}

		public PlayerNode(Entity p_entity) : base(p_entity)
		{
		}
	}
}
