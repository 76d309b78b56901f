/*
 * Base for nodes that hold helper objects and look them up by type.
 */
using System;
using System.Collections.Generic;

namespace BehaviorTree.Component
{
    abstract class ComponentNode : IBTnode
    {
        private Dictionary<Type, object> m_components = new Dictionary<Type, object>();

        public ComponentNode() : base() { }

        /// <summary>
        /// Entries are keyed by runtime type, so adding a second object of the same type throws.
        /// </summary>
        public void AddComponent<T>(T p_component) => m_components.Add(p_component.GetType(), p_component);
        public T GetComponent<T>()
        {
            // Matches the exact runtime type only, not subclasses. Returns default, which is null
            // for classes, when nothing matches.
            foreach (var e in m_components.Values)
            {
                if (e.GetType() == typeof(T)) return (T)e;
            }

            return default(T);
        }
    }
}
