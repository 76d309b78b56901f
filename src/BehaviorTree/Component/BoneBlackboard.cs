/*
 * String-keyed store of values of any type, shared by the nodes that read and write it.
 */
using System;
using System.Collections.Generic;

namespace BehaviorTree.Component
{
    class BoneBlackboard
    {
        private Dictionary<string, object> m_values = new Dictionary<string, object>();

        /// <summary>
        /// Throws if the key was never set. The cast also throws if the stored value is not of type
        /// T.
        /// </summary>
        public T Get<T>(string p_key)
        {
            if (m_values.ContainsKey(p_key))
                return (T)m_values[p_key];
            else
                throw new Exception("key does not exist");
        }

        public void Set<T>(string p_key, T p_value)
        {
            // Writing an existing key overwrites it, so the last write wins.
            if (m_values.ContainsKey(p_key))
                m_values[p_key] = p_value;
            else
                m_values.Add(p_key, p_value);
        }
    }
}
