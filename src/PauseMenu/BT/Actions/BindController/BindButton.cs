/*
 * Binds the button PollButton caught to one action of the pad being set up. p_order_index picks the
 * slot: 0 replaces the primary button, 1 the secondary; a slot past the end of the list is added.
 * It edits a copy of the pad's binding, because the binding object the pad holds may be the one
 * SaveLube keeps as the saved state.
 */
using EntityComponent;
using EntityComponent.BT;
using BehaviorTree;
using JumpKing.Controller;
using System.Collections.Generic;

namespace JumpKing.PauseMenu.BT.Actions.BindController
{
    class BindButton : EntityBTNode
    {
        JKpadButtons m_button;
        int m_order_index;

        public BindButton(Entity p_entity, JKpadButtons p_button, int p_order_index) : base(p_entity)
        {
            m_button = p_button;
            m_order_index = p_order_index;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            var t_blackboard = GetComponent<BlackBoardComp>();
            var t_pad = t_blackboard.Get<PadInstance>(PollButton.BBKEY_PAD);
            int t_button_index = t_blackboard.Get<int>(PollButton.BBKEY_POLLED_BUTTON_INDEX);

            PadBinding t_bind = t_pad.GetBind().CreateCopy();

            List<int> t_ids = new List<int>(t_bind.GetButtonBind(m_button));
            if (m_order_index < t_ids.Count)
            {
                t_ids[m_order_index] = t_button_index;
            }
            else
            {
                t_ids.Add(t_button_index);
            }

            t_bind.SetButtonBind(m_button, t_ids.ToArray());
            t_pad.SetBind(t_bind);

            return BTresult.Success;
        }
    }
}
