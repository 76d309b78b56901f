/*
 * Wraps one child node and lets it receive broadcasts: running the parent runs the child and
 * returns its result, and a matching message is passed to the child's OnRecievedMessage. Resetting
 * the parent's result resets the child's as well.
 */
using BehaviorTree;
using EntityComponent;

namespace JumpKing.Util.BroadcastBT
{
    class RecieverParent<T> : IRecieverNode
        where T : IBTnode, IChildReciever
    {
        T m_child;

        public RecieverParent(string p_message, T p_child)
            : base(p_message)
        {
            m_child = p_child;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            // Whatever the child returns, including Running, becomes this node's result.
            return m_child.Run(p_data);
        }

        public override void ResetResult()
        {
            base.ResetResult();
            // Cascades so the child also starts fresh on its next run.
            m_child.ResetResult();
        }

        protected override void OnRecievedMessage()
        {
            m_child.OnRecievedMessage();
        }
    }
}
