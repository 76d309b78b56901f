/*
 * Base for nodes that react to broadcast messages. Every instance adds itself to a static list
 * when built and removes itself in OnDispose, so nodes whose trees are never disposed stay
 * registered. A broadcast visits every registered node: a node whose own message matches gets
 * OnRecievedMessage, and every node gets OnRecievedMessageAll with the raw text.
 */
using System.Collections.Generic;
using BehaviorTree;

namespace JumpKing.Util.BroadcastBT
{
    abstract class IRecieverNode : IBTnode
    {
        /// <summary>
        /// Shared by every receiver in every tree; broadcasts reach all of them.
        /// </summary>
        static List<IRecieverNode> _recievers = new List<IRecieverNode>();

        private string m_message;

        public IRecieverNode(string p_message)
        {
            m_message = p_message;
            _recievers.Add(this);
        }

        public override void OnDispose()
        {
            _recievers.Remove(this);
        }

        internal static void OnBroadcastMessage(string p_message)
        {
            foreach(IRecieverNode wait_node in _recievers)
            {
                wait_node._OnBroadcastMessage(p_message);
            }
        }

        internal void _OnBroadcastMessage(string p_message)
        {
            // Matching is exact string equality with the message given at construction.
            if (m_message == p_message)
            {
                OnRecievedMessage();
            }
            // Called for every broadcast, matching or not, after any OnRecievedMessage call.
            OnRecievedMessageAll(p_message);
        }

        protected virtual void OnRecievedMessageAll(string p_message)
        {
        }

        protected abstract void OnRecievedMessage();
    }
}
