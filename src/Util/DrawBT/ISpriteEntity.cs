/*
 * Holds the drawing state of an entity (position, current sprite and sprite effects) that the
 * sprite behaviour-tree nodes write and anything drawing the entity reads.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BehaviorTree;
using EntityComponent;

namespace JumpKing.Util.DrawBT
{
    abstract class ISpriteEntity : Entity
    {
        /// <summary>
        /// A public field so nodes such as MoveNode can add to it directly.
        /// </summary>
        public Vector2 Position;
        Sprite m_sprite;
        SpriteEffects m_effects;

        public void SetSprite(Sprite p_sprite)
        {
            m_sprite = p_sprite;
        }

        public void SetSpriteEffects(SpriteEffects p_effects)
        {
            m_effects = p_effects;
        }

        public Sprite sprite
        {
            get { return m_sprite; }
        }

        public SpriteEffects spriteEffects
        {
            get { return m_effects; }
        }
    }
}
