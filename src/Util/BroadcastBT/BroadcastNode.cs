/*
 * Sends its message to every registered receiver node on the tick it runs, then succeeds at once.
 */
using BehaviorTree;

namespace JumpKing.Util.BroadcastBT
{
    class BroadcastNode : IBTnode
    {
        string m_broadcast_message;

        public BroadcastNode(string p_broadcast_message)
        {
            m_broadcast_message = p_broadcast_message;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            // Delivery is immediate, so receivers react inside this same call, whether or not they
            // are running.
            IRecieverNode.OnBroadcastMessage(m_broadcast_message);
            return BTresult.Success;
        }
    }
}
