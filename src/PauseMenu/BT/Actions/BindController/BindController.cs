/*
 * Provides the behavior tree nodes and menu items for the controller binding menu. They share
 * state through the entity's blackboard. SelectDevice publishes the chosen PadInstance under
 * BBKEY_PAD, and most of the others read it, so it must have run before them. BindCatchSave and
 * BindCatchRevert keep and restore a snapshot of the binding. PollButton and the WaitUntil nodes
 * wait on input. LoadBind, SaveBind and BindDefault load, store and reset bindings.
 * EnableController raises a flag that makes SaveNotifier recompute whether the current binding
 * differs from the stored one.
 */
using EntityComponent;
using EntityComponent.BT;
using BehaviorTree;
using Microsoft.Xna.Framework;

namespace JumpKing.PauseMenu.BT.Actions.BindController
{
    class BindCatchSave : EntityBTNode
    {
        /// <summary>
        /// This is the blackboard key for the snapshot written by BindCatchSave and read by
        /// BindCatchRevert.
        /// </summary>
        internal const string BBKEY_BIND_CATCH = "BBKEY_BIND_CATCH 4890381023";

        public BindCatchSave(EntityComponent.Entity p_entity) : base(p_entity)
        {
        }

        BlackBoardComp blackboard
        {
            get { return GetComponent<BlackBoardComp>(); }
        }

        protected override BTresult MyRun(TickData p_data)
        {
            var t_old = blackboard.Get<JumpKing.Controller.PadInstance>(PollButton.BBKEY_PAD).GetBind();
            // BindCatchSave has to run before BindCatchRevert, because the revert reads this key.
            blackboard.Set(BBKEY_BIND_CATCH, t_old.CreateCopy());
            return BTresult.Success;
        }
    }

    class BindCatchRevert : EntityBTNode
    {
        public BindCatchRevert(EntityComponent.Entity p_entity) : base(p_entity)
        {
        }

        BlackBoardComp blackboard
        {
            get { return GetComponent<BlackBoardComp>(); }
        }

        protected override BTresult MyRun(TickData p_data)
        {
            var t_instance = blackboard.Get<JumpKing.Controller.PadInstance>(PollButton.BBKEY_PAD);
            var old_bind = blackboard.Get<JumpKing.Controller.PadBinding>(BindCatchSave.BBKEY_BIND_CATCH);
            // The pad gets back the snapshot object stored under BBKEY_BIND_CATCH.
            t_instance.SetBind(old_bind);
            return BTresult.Success;
        }
    }
    
    class BindDefault : EntityBTNode
    {
        public BindDefault(EntityComponent.Entity p_entity) : base(p_entity)
        {
        }

        protected override BTresult MyRun(TickData p_data)
        {
            var t_pad = GetComponent<BlackBoardComp>().Get<JumpKing.Controller.PadInstance>(PollButton.BBKEY_PAD);
            // The binding is replaced with the pad's own default binding.
            t_pad.SetBind(t_pad.GetPad().GetDefaultBind());
            return BTresult.Success;
        }
    }

    class EnableController : IEntityToggle, IMenuItem
    {
        const int PADDING = 2;

        public EnableController(EntityComponent.Entity p_entity, bool p_default_value) : base(p_entity, p_default_value)
        {
        }

        protected override void OnToggle()
        {
            // The binding is read, changed and set back, so the pad receives the change through
            // SetBind.
            var t_bind = m_pad.GetBind();
            t_bind.Enabled = toggle;
            m_pad.SetBind(t_bind);

            // Raising this flag makes SaveNotifier compare against the saved binding on its next
            // Draw.
            GetComponent<BlackBoardComp>().Set(SaveNotifier.BBKEY_CHECK_IF_UNSAVED, true);
        }

        protected override BTresult MyRun(TickData p_data)
        {
            // The toggle is synced from the pad before the base logic runs, so it reflects
            // bindings changed elsewhere, for example by a revert, load or default.
            toggle = m_pad.GetBind().Enabled;
            return base.MyRun(p_data);
        }

        string LABEL
        {
            get
            {
                return LanguageJK.language.ENABLECONTROLLER_ENABLED;
            }
        }

        JumpKing.Controller.PadInstance m_pad
        {
            get { return GetComponent<BlackBoardComp>().Get<JumpKing.Controller.PadInstance>(PollButton.BBKEY_PAD); }
        }

        public void Draw(int x, int y, bool selected)
        {
            // The same sync runs here, so the checkbox shows the live value even before the node
            // runs.
            toggle = m_pad.GetBind().Enabled;

            MenuItemHelper.Draw(x, y, LABEL);

            Point t_size = GetSize();
            // The checkbox sits PADDING pixels to the right of the label and is centred on its
            // height.
            DrawCheckBox(new Vector2(x + t_size.X + PADDING, y + t_size.Y / 2), toggle);
        }

        public Point GetSize()
        {
            return MenuItemHelper.GetSize(LABEL);
        }
    }

    class LoadBind : EntityBTNode
    {
        public LoadBind(EntityComponent.Entity p_entity) : base(p_entity)
        {
        }

        protected override BTresult MyRun(TickData p_data)
        {
            var t_pad = GetComponent<BlackBoardComp>().Get<JumpKing.Controller.PadInstance>(PollButton.BBKEY_PAD);

            // The binding is loaded under the pad's save identifier. When nothing is stored, the
            // pad's default binding is used instead.
            var t_bind = JumpKing.SaveThread.SaveLube.LoadControllerBinding(t_pad.GetPad().GetSaveIdentifier());

            if (t_bind == null) { t_bind = t_pad.GetPad().GetDefaultBind(); }

            t_pad.SetBind(t_bind);
            return BTresult.Success;
        }
    }

    class PollButton : EntityBTNode
    {
        public const string BROADCAST_ON_PAD_CHANGE = "BROADCAST_ON_PAD_CHANGE";
        public const string BBKEY_PAD = "BBKEY_PAD";
        public const string BBKEY_POLLED_BUTTON_INDEX = "BBKEY_POLLED_BUTTON_INDEX";

        JumpKing.Controller.PadInstance m_pad;

        public PollButton(EntityComponent.Entity p_entity) : base(p_entity)
        {
        }

        protected override void OnNewRun()
        {
            // The pad is read once per run, so changes to BBKEY_PAD during a run are not seen
            // until the next one.
            m_pad = GetComponent<BlackBoardComp>().Get<JumpKing.Controller.PadInstance>(BBKEY_PAD);
        }

        protected override BTresult MyRun(TickData p_data)
        {
            // An invalid or disconnected pad ends polling with Failure.
            if (!m_pad.IsValid || !m_pad.IsConnected)
            {
                return BTresult.Failure;
            }

            var t_buttons = m_pad.GetPad().GetPressedButtons();

            if(t_buttons.Length > 0)
            {
                // Only the first pressed button is stored. Any others pressed in the same frame
                // are ignored.
                GetComponent<BlackBoardComp>().Set(BBKEY_POLLED_BUTTON_INDEX, t_buttons[0]);
                return BTresult.Success;
            }

            // If the selected pad has no pressed button but any entry in the manager's pressed pad
            // state is set, polling ends with Failure. When nothing is pressed anywhere, it keeps
            // Running.
            var t_state = JumpKing.Controller.ControllerManager.instance.GetPressedPadState();

            foreach (var t_result in t_state.ToArray())
            {
                if (t_result)
                {
                    return BTresult.Failure;
                }
            }

            return BTresult.Running;
        }
    }

    class SaveBind : EntityBTNode
    {
        public SaveBind(EntityComponent.Entity p_entity) : base(p_entity)
        {
        }

        protected override BTresult MyRun(TickData p_data)
        {
            var t_pad_instance = GetComponent<BlackBoardComp>().Get<JumpKing.Controller.PadInstance>(PollButton.BBKEY_PAD);
            JumpKing.SaveThread.SaveLube.SaveControllerBinding(t_pad_instance.GetBind(), t_pad_instance.GetPad().GetSaveIdentifier());
            return BTresult.Success;
        }
    }

    class SaveNotifier : EntityBTNode, IMenuItem
    {
        public const string BBKEY_CHECK_IF_UNSAVED = "BBKEY_UNSAVED_CHANGED";

        TextButton m_button;

        public SaveNotifier(EntityComponent.Entity p_entity, TextButton p_button) : base(p_entity)
        {
            m_button = p_button;
        }

        bool m_unsaved;

        BlackBoardComp blackBoard
        {
            get { return GetComponent<BlackBoardComp>();}
        }

        JumpKing.Controller.PadInstance pad
        {
            get { return blackBoard.Get<JumpKing.Controller.PadInstance>(PollButton.BBKEY_PAD); }
        }

        void UpdateIsSame()
        {
            // The comparison baseline is the saved binding, or the default binding when none is
            // saved, matching what LoadBind would apply.
            var old_bind = JumpKing.SaveThread.SaveLube.LoadControllerBinding(pad.GetPad().GetSaveIdentifier());
            if (old_bind == null)
            {
                old_bind = pad.GetPad().GetDefaultBind();
            }

            m_unsaved = !pad.GetBind().IsSame(old_bind);

            // Clearing the flag means the comparison only runs again after the next change
            // notification, not on every frame.
            blackBoard.Set(BBKEY_CHECK_IF_UNSAVED, false);
        }

        public void Draw(int x, int y, bool selected)
        {
            if (blackBoard.Get<bool>(BBKEY_CHECK_IF_UNSAVED))
            {
                UpdateIsSame();
            }

            string t_text = m_button.Text;

            // A trailing asterisk marks changes that have not been saved.
            if (m_unsaved) { t_text += "*"; }

            MenuItemHelper.Draw(x, y, t_text, Microsoft.Xna.Framework.Color.White, m_button.Font);
        }

        public Point GetSize()
        {
            // The measured size always includes the asterisk, so the layout width stays the same
            // when the marker appears.
            return MenuItemHelper.GetSize(m_button.Text + "*", m_button.Font);
        }

        protected override BTresult MyRun(TickData p_data)
        {
            // Running and resetting are both passed on to the wrapped button.
            return m_button.Run(p_data);
        }

        public override void ResetResult()
        {
            base.ResetResult();
            m_button.ResetResult();
        }
    }

    class SelectDevice : EntityBTNode, IMenuItem
    {
        SelectDeviceOptions m_select;

        /// <summary>
        /// This string is only used for its length and drawn width. Device names longer than it are
        /// shortened.
        /// </summary>
        public const string MAX_NAME_SIZE = "xbox 360 controller 1____";

        public SelectDevice(EntityComponent.Entity p_entity) : base(p_entity)
        {
            // Wrap mode means moving past the last device returns to the first.
            m_select = new SelectDeviceOptions(GetOptionCount(), 0, IOptions.EdgeMode.Wrap);
        }

        protected override void OnNewRun()
        {
            RefreshCount();
        }

        void RefreshCount()
        {
            // The count is refreshed on every run and draw so that pads connected or removed
            // meanwhile are picked up. BBKEY_PAD is then published again for the current option.
            m_select.OptionCount = GetOptionCount();
            SetBlackboard();
        }

        int GetOptionCount()
        {
            return JumpKing.Controller.ControllerManager.instance.GetConnectedPads().Count;
        }

        void SetBlackboard()
        {
            GetComponent<BlackBoardComp>().Set(PollButton.BBKEY_PAD, JumpKing.Controller.ControllerManager.instance.GetConnectedPads()[m_select.CurrentOption]);
        }

        protected override BTresult MyRun(TickData p_data)
        {
            RefreshCount();
            // The blackboard is published again after option input is handled, so a new choice
            // reaches the other nodes in the same tick.
            var t_result = m_select.Run(p_data);

            SetBlackboard();

            return t_result;
        }

        public void Draw(int x, int y, bool selected)
        {
            RefreshCount();
            m_select.Draw(x, y, selected);
        }

        public Point GetSize()
        {
            var t_size = MenuItemHelper.GetSize(MAX_NAME_SIZE);
            // The extra width that IOptions reports is added to the measured name width.
            t_size.X += IOptions.GetExtraWidth();

            return t_size;
        }
    }

    class SelectDeviceOptions : IOptions
    {
        public SelectDeviceOptions(int p_option_count, int p_default_option, EdgeMode p_edge_mode) : base(p_option_count, p_default_option, p_edge_mode, JKContentManager.Font.MenuFontSmall)
        {
        }

        protected override bool CanChange()
        {
            return true;
        }

        protected override string CurrentOptionName()
        {
            var t_name = CurrentPadInstance.GetPad().GetPrintName();

            // The sample string is 25 characters long. A longer name keeps its first 22 characters
            // plus "...", which makes 25 again.
            if(t_name.Length > SelectDevice.MAX_NAME_SIZE.Length)
            {
                t_name = t_name.Substring(0, SelectDevice.MAX_NAME_SIZE.Length - 3);
                t_name += "...";
            }

            return t_name;
        }

        JumpKing.Controller.PadInstance CurrentPadInstance
        {
            get { return JumpKing.Controller.ControllerManager.instance.GetConnectedPads()[CurrentOption]; }
        }

        public override void Draw(int x, int y, bool selected)
        {
            // The pad the manager reports as main is drawn in white, and any other pad in gray;
            // this is decided by reference equality.
            var t_color = object.ReferenceEquals(JumpKing.Controller.ControllerManager.instance.GetMain(), CurrentPadInstance) ? Microsoft.Xna.Framework.Color.White : Microsoft.Xna.Framework.Color.Gray;
            MyDraw(x, y, t_color);
        }

        protected override void OnOptionChange(int option)
        {
        }
    }

    internal class WaitUntilNoInput : EntityBTNode
    {
        JumpKing.Controller.PadInstance m_pad;

        public WaitUntilNoInput(EntityComponent.Entity p_entity) : base(p_entity)
        {
        }

        protected override void OnNewRun()
        {
            base.OnNewRun();

            var t_blackBoard = GetComponent<BlackBoardComp>();
            m_pad = t_blackBoard.Get<JumpKing.Controller.PadInstance>(PollButton.BBKEY_PAD);
        }

        protected override BTresult MyRun(TickData p_data)
        {
            // An invalid or disconnected pad fails instead of waiting forever.
            if (!m_pad.IsValid || !m_pad.IsConnected)
            {
                return BTresult.Failure;
            }

            var t_buttons = m_pad.GetPad().GetPressedButtons();

            // The node keeps Running while any button on the selected pad is held.
            if (t_buttons.Length != 0)
            {
                return BTresult.Running;
            }

            return BTresult.Success;
        }
    }

    internal class WaitUntilNoInputAll : IBTnode
    {
        protected override BTresult MyRun(TickData p_data)
        {
            var t_state = JumpKing.Controller.ControllerManager.instance.GetPadState();

            // The node waits until no entry in the manager's pad state is set, which covers more
            // than the selected pad.
            foreach (var t_pressed in t_state.ToArray())
            {
                if (t_pressed)
                {
                    return BTresult.Running;
                }
            }

            return BTresult.Success;
        }
    }

    internal class WaitUntilNoMenuInput : IBTnode
    {
        protected override BTresult MyRun(TickData p_data)
        {
            var t_state = JumpKing.Controller.ControllerManager.instance.MenuController.GetPadState();

            // The node only looks at the menu controller's state, so input elsewhere does not
            // block it.
            foreach(var t_pressed in t_state.ToArray())
            {
                if (t_pressed)
                {
                    return BTresult.Running;
                }
            }

            return BTresult.Success;
        }
    }
}
