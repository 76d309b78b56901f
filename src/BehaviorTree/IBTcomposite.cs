/*
 * Base for nodes with many children. It stores the children in an array that AddChild replaces
 * with a longer copy, and it passes ResetResult and OnDispose on to every child so a whole subtree
 * is reset or unregistered together.
 */
using System.Collections.Generic;
using System.Linq;

namespace BehaviorTree
{
    /// <summary>
    /// Contains multiple children.
    /// </summary>
    abstract class IBTcomposite : IBTnode
    {
        private IBTnode[] m_children;

        public IBTcomposite(params IBTnode[] p_children)
        {
            m_children = p_children;
        }

        /// <summary>
        /// Adds a child to the end of this node's children.
        /// </summary>
        public IBTcomposite AddChild(IBTnode p_child)
        {
            // Copies into a new array on each add; any reference to the old Children array keeps
            // the old contents.
            List<IBTnode> temp = m_children.ToList();
            temp.Add(p_child);
            m_children = temp.ToArray();
            return this;
        }

        /// <summary>
        /// Use this to access the children of this node.
        /// </summary>
        public IBTnode[] Children
        {
            get { return m_children; }
        }

        public override void ResetResult()
        {
            base.ResetResult();
            foreach (var child in Children)
            {
                child.ResetResult();
            }
        }

        public override void OnDispose()
        {
            base.OnDispose();
            foreach (var child in Children)
            {
                child.OnDispose();
            }
        }
    }
}
