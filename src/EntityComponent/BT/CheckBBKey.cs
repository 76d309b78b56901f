/*
 * Succeeds when the entity's blackboard holds the given value under the key; fails otherwise,
 * also when the key was never set.
 */
using BehaviorTree;
using System.Collections.Generic;

namespace EntityComponent.BT
{
    public class CheckBBKey<T> : EntityBTNode
    {
        private string m_key;
        private T m_value;

        public CheckBBKey(Entity p_entity, string p_key, T p_value) : base(p_entity)
        {
            m_key = p_key;
            m_value = p_value;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            BlackBoardComp blackboard = GetComponent<BlackBoardComp>();
            if (blackboard.HasKey(m_key) && EqualityComparer<T>.Default.Equals(blackboard.Get<T>(m_key), m_value))
            {
                return BTresult.Success;
            }
            return BTresult.Failure;
        }
    }
}
