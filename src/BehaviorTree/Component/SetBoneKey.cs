/*
 * Action node that writes a fixed value under a key on the blackboard and always succeeds.
 */
namespace BehaviorTree.Component
{
    class SetBoneKey<T> : ComponentNode
    {
        private string m_key;
        private T m_value;

        public SetBoneKey(BoneBlackboard p_blackboard, string p_key, T p_value)
        {
            m_key = p_key;
            m_value = p_value;
            AddComponent(p_blackboard);
        }

        protected override BTresult MyRun(TickData p_data)
        {
            // A later CheckBoneKey with the same key and value then returns Success.
            GetComponent<BoneBlackboard>().Set<T>(m_key, m_value);
            return BTresult.Success;
        }
    }
}
