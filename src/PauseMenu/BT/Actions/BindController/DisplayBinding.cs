/*
 * Shows one pad button and the device buttons bound to it, as a read-only menu row. The label is
 * drawn first, and each bound device button is placed one third of the measured width further
 * right. Names too wide for a third are cut down and marked with "*". MyRun returns Failure, so
 * running the row never counts as success.
 */
using EntityComponent;
using EntityComponent.BT;
using Microsoft.Xna.Framework;
using BehaviorTree;
using Microsoft.Xna.Framework.Graphics;
using JumpKing.Controller;

namespace JumpKing.PauseMenu.BT.Actions.BindController
{
    class DisplayBinding : EntityBTNode, IMenuItem, UnSelectable
    {
        JKpadButtons m_button;
        /// <summary>
        /// The spaces widen the measured row, and each third of this width becomes one column.
        /// </summary>
        const string MAX_NAME_SIZE = "xbox 360 controller 1____         ";

        public DisplayBinding(Entity p_entity, JKpadButtons p_button) : base(p_entity)
        {
            m_button = p_button;
        }

        SpriteFont Font
        {
            get { return JKContentManager.Font.MenuFontSmall; }
        }

        PadInstance pad
        {
            get { return GetComponent<BlackBoardComp>().Get<PadInstance>(PollButton.BBKEY_PAD); }
        }


        public void Draw(int x, int y, bool selected)
        {
            var t_binds = pad.GetBind().GetButtonBind(m_button);

            var t_label = m_button.ToString() + " : ";

            var t_pad = pad.GetPad();

            MenuItemHelper.Draw(x, y, t_label, Color.Gray, Font);

            var t_width = GetSize().X;

            for (int i = 0; i < t_binds.Length; i++)
            {
                // With a width of 150, the label is at x, the first bind at x + 50 and the second
                // at x + 100.
                x += (int)(t_width / 3.0f);
                t_label = t_pad.ButtonToString(t_binds[i]);
                t_label = FormatString(t_label);
                MenuItemHelper.Draw(x, y, t_label, Color.Gray, Font);
            }

            // A button with no binds shows "-" in the first column.
            if(t_binds.Length == 0)
            {
                x += (int)(t_width / 3.0f);
                t_label = "-";
                MenuItemHelper.Draw(x, y, t_label, Color.Gray, Font);
            }

            MenuItemHelper.Draw(x, y, t_label, Color.Gray, Font);
        }

        string FormatString(string p_string)
        {
            // A name may take at most one third of the row width.
            var t_max = GetSize().X / 3;

            var t_point = MenuItemHelper.GetSize(p_string, Font);

            if (t_point.X > t_max)
            {
                // Characters are dropped from the end until the name fits. One more is then
                // replaced with "*", so the marker also fits within the limit.
                while(MenuItemHelper.GetSize(p_string, Font).X > t_max) 
                {
                    p_string = p_string.Substring(0, p_string.Length - 1);
                }
                return p_string.Substring(0, p_string.Length - 1) + "*";
            }
            return p_string;
        }

        public Point GetSize()
        {
            return MenuItemHelper.GetSize(MAX_NAME_SIZE, Font);
        }

        protected override BTresult MyRun(TickData p_data)
        {
            // Failure keeps this row from ever acting like a button that ran successfully.
            return BTresult.Failure;
        }
    }
}
