/*
 * Base for nodes with at most one child. The child may be null until SetChild is called, so reset
 * and dispose check for it; subclasses that run the child need it set before the first run.
 */
namespace BehaviorTree
{
    /// <summary>
    /// This node is allowed to have 1 child only. Use this to modify
    /// the result of the child.
    /// </summary>
    abstract class IBTdecorator : IBTnode
    {
        private IBTnode m_child;

        public IBTdecorator(IBTnode p_child=null)
        {
            m_child = p_child;
        }

        public void SetChild(IBTnode p_child)
        {
            m_child = p_child;
        }

        /// <summary>
        /// Use this to access the child
        /// </summary>
        public IBTnode Child
        {
            get { return m_child; }
        }

        public override void ResetResult()
        {
            base.ResetResult();

            if (m_child != null)
            {
                m_child.ResetResult();
            }
        }

        public override void OnDispose()
        {
            base.OnDispose();
            
            if (m_child != null)
            {
                m_child.OnDispose();
            }
        }
    }
}
