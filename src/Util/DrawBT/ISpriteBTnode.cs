/*
 * Base for nodes that act on a sprite entity, keeping a typed reference to the same entity passed
 * to the EntityBTNode base.
 */
using BehaviorTree;
using EntityComponent.BT;

namespace JumpKing.Util.DrawBT
{
    abstract class ISpriteBTnode : EntityBTNode
    {
        ISpriteEntity m_entity;
        public ISpriteBTnode(ISpriteEntity p_entity)
            : base(p_entity)
        {
            m_entity = p_entity;
        }

        public ISpriteEntity SpriteEntity
        {
            get { return m_entity; }
        }
    }
}
