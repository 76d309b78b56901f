/*
 * Behaviour-tree action that applies the sprite given at construction to the player on every run
 * and always succeeds.
 */
using Microsoft.Xna.Framework;

namespace JumpKing.Player.nodes
{
    class SetSpriteNode : PlayerNode
    {
        Sprite m_sprite;

        public SetSpriteNode(EntityComponent.Entity p_entity, Sprite p_sprite)
            : base(p_entity)
        {
            m_sprite = p_sprite;
        }

        protected override BehaviorTree.BTresult MyRun(BehaviorTree.TickData p_data)
        {
            player.SetSprite(m_sprite);

            return BehaviorTree.BTresult.Success;
        }
    }
}
