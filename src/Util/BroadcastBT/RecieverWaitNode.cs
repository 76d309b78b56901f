/*
 * Stays Running until its message has been broadcast, then succeeds. The flag is cleared on each
 * fresh run, so a message that arrived before the node started running is forgotten and it waits
 * for another.
 */
using BehaviorTree;

namespace JumpKing.Util.BroadcastBT
{
    class RecieverWaitNode : IRecieverNode
    {
        bool m_recieved;

        public RecieverWaitNode(string p_message)
            : base(p_message)
        {
        }

        protected override void OnNewRun()
        {
            base.OnNewRun();
            m_recieved = false;
        }

        protected override void OnRecievedMessage()
        {
            // Can be set at any time, even while the node is not running; only a later OnNewRun
            // clears it.
            m_recieved = true;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            if (!m_recieved)
            {
                return BTresult.Running;
            }
            return BTresult.Success;
        }
    }
}
