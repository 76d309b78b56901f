/*
 * Behavior tree node that tells its DisplayTextEntity to start fading out and succeeds at once.
 * The entity must be set, through the constructor or SetEntity, before the node runs.
 */
using BehaviorTree;

namespace JumpKing.MiscEntities.DisplayTextEntity
{
    class KillDisplayTextNode : IBTnode
    {
        DisplayTextEntity m_entity;

        public KillDisplayTextNode() { }

        public KillDisplayTextNode(DisplayTextEntity p_entity)
        {
            m_entity = p_entity;
        }

        public void SetEntity(DisplayTextEntity p_entity)
        {
            m_entity = p_entity;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            m_entity.StartFadeOut();

            return BTresult.Success;
        }
    }
}
