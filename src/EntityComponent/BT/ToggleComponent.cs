/*
 * Switch one component of the entity on or off, then succeed.
 */
using BehaviorTree;

namespace EntityComponent.BT
{
    public class EnableComponent : EntityBTNode
    {
        /// <summary>
        /// The component is held as given, not found through GetComponent when the node runs, and
        /// nothing checks that it belongs to p_entity.
        /// </summary>
        private Component m_component;

        public EnableComponent(Entity p_entity, Component p_component) : base(p_entity)
        {
            m_component = p_component;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            m_component.Enabled = true;
            return BTresult.Success;
        }
    }

    public class DisableComponent : EntityBTNode
    {
        private Component m_component;

        public DisableComponent(Entity p_entity, Component p_component) : base(p_entity)
        {
            m_component = p_component;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            // UpdateComponents skips disabled components, so this component's Update, and a Start
            // it has not had yet, wait until it is enabled again.
            m_component.Enabled = false;
            return BTresult.Success;
        }
    }
}
