/*
 * Writes a fixed value under a key on the entity's blackboard and succeeds.
 */
using BehaviorTree;

namespace EntityComponent.BT
{
    public class SetBBKeyNode<T> : EntityBTNode
    {
        private string m_key;
        private T m_value;

        public SetBBKeyNode(Entity p_entity, string p_key, T p_value) : base(p_entity)
        {
            m_key = p_key;
            m_value = p_value;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            GetComponent<BlackBoardComp>().Set(m_key, m_value);
            return BTresult.Success;
        }
    }
}
