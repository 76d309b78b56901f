/*
 * Condition node that compares one blackboard entry with a fixed value: Success if they are equal,
 * Failure otherwise.
 */
using System;

namespace BehaviorTree.Component
{
    class CheckBoneKey<T> : ComponentNode
    {
        private string m_key;
        private T m_value;

        public CheckBoneKey(BoneBlackboard p_blackboard, string p_key, T p_value)
        {
            m_key = p_key;
            m_value = p_value;
            AddComponent(p_blackboard);
        }

        protected override BTresult MyRun(TickData p_data)
        {
            // Equals is called on the stored value, so a missing key or a stored null throws
            // instead of failing.
            if (GetComponent<BoneBlackboard>().Get<T>(m_key).Equals(m_value))
                return BTresult.Success;

            return BTresult.Failure;
        }
    }
}
