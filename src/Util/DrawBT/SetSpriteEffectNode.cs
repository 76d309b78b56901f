/*
 * Sets the entity's sprite effects, such as flipping, once and succeeds on the same tick.
 */
using Microsoft.Xna.Framework.Graphics;
using BehaviorTree;

namespace JumpKing.Util.DrawBT
{
    class SetSpriteEffectNode : ISpriteBTnode
    {
        SpriteEffects m_effect;

        public SetSpriteEffectNode(ISpriteEntity p_entity, SpriteEffects p_effect)
            : base(p_entity)
        {
            m_effect = p_effect;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            SpriteEntity.SetSpriteEffects(m_effect);
            return BTresult.Success;
        }
    }
}
