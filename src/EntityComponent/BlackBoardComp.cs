/*
 * String-keyed store of values of any type, shared by an entity's behaviour-tree nodes.
 */
using System.Collections.Generic;

namespace EntityComponent
{
    public class BlackBoardComp : Component
    {
        private Dictionary<string, object> m_values = new Dictionary<string, object>();

        /// <summary>
        /// The last write wins.
        /// </summary>
        public void Set<T>(string p_key, T p_value)
        {
            m_values[p_key] = p_value;
        }

        /// <summary>
        /// default(T) for a key never set.
        /// </summary>
        public T Get<T>(string p_key)
        {
            if (m_values.TryGetValue(p_key, out object value))
            {
                return (T)value;
            }
            return default(T);
        }

        internal bool HasKey(string p_key) => m_values.ContainsKey(p_key);
    }
}
