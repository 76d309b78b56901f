/*
 * Sets the entity's sprite once and succeeds on the same tick.
 */
using BehaviorTree;

namespace JumpKing.Util.DrawBT
{
    class SetSpriteNode : ISpriteBTnode
    {
        Sprite m_sprite;

        public SetSpriteNode(ISpriteEntity p_entity, Sprite p_sprite)
            : base(p_entity)
        {
            m_sprite = p_sprite;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            SpriteEntity.SetSprite(m_sprite);
            return BTresult.Success;
        }
    }
}
