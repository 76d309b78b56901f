/*
 * Menu item that steps left/right through a fixed number of options, drawn as "< name >".
 * Wrap goes round from the last option to the first; Clamp stops at either end.
 */
using BehaviorTree;
using JumpKing.Controller;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.PauseMenu.BT.Actions
{
    abstract class IOptions : IBTnode, IMenuItem
    {
        public enum EdgeMode
        {
            Wrap,
            Clamp
        }

        /// <summary>
        /// Gap between the name and each arrow; GetExtraWidth counts it twice, once per side.
        /// </summary>
        const int PADDING = 4;

        SpriteFont m_font;
        EdgeMode m_edge_mode;
        int m_option_count;
        int m_current_option;

        protected IOptions(int p_option_count, int p_default_option, EdgeMode p_edge_mode, SpriteFont p_font)
        {
            m_font = p_font;
            m_edge_mode = p_edge_mode;
            m_option_count = p_option_count;
            // Goes through the clamping setter, so m_option_count must already be set; a default
            // of 7 with 3 options becomes 2.
            CurrentOption = p_default_option;
        }

        public int OptionCount
        {
            get { return m_option_count; }
            // Reassigning the current option clamps it into the new range, e.g. option 4 becomes 2
            // when the count drops from 5 to 3.
            set
            {
                m_option_count = value;
                CurrentOption = m_current_option;
            }
        }

        public int CurrentOption
        {
            get { return m_current_option; }
            // The Max keeps the upper bound at 0 when there are no options, so CurrentOption is
            // then 0 rather than -1.
            protected set { m_current_option = MathHelper.Clamp(value, 0, System.Math.Max(0, m_option_count - 1)); }
        }

        public static int GetExtraWidth()
        {
            return JKContentManager.GUI.ArrowLeft.source.Width + JKContentManager.GUI.ArrowRight.source.Width + PADDING * 2;
        }

        protected abstract bool CanChange();

        protected abstract string CurrentOptionName();

        protected abstract void OnOptionChange(int option);

        protected override BTresult MyRun(TickData p_data)
        {
            var pad = ControllerManager.instance.MenuController.GetPadState();

            // Holding left and right together gives a direction of 0, which is treated like no
            // input.
            int direction = 0;
            if (pad.left)
            {
                direction--;
            }
            if (pad.right)
            {
                direction++;
            }

            // With fewer than two options there is nothing to step to, so Failure is returned and
            // OnOptionChange is not called.
            if (direction == 0 || m_option_count < 2 || !CanChange())
            {
                return BTresult.Failure;
            }

            int option = m_current_option + direction;
            if (m_edge_mode == EdgeMode.Wrap)
            {
                // Adding the count keeps the left operand of % from going negative: with 3
                // options, left from 0 gives (-1 + 3) % 3 = 2, and right from 2 gives 5 % 3 = 0.
                option = (option + m_option_count) % m_option_count;
            }
            else if (option < 0 || option >= m_option_count)
            {
                // In Clamp mode, stepping past either end fails and leaves the current option as
                // it was.
                return BTresult.Failure;
            }

            // The option is stored before OnOptionChange runs, so the subclass already sees the
            // new CurrentOption.
            CurrentOption = option;
            OnOptionChange(option);
            return BTresult.Success;
        }

        public virtual void Draw(int x, int y, bool selected)
        {
            // A menu item that cannot change is drawn grey.
            MyDraw(x, y, CanChange() ? Color.White : Color.Gray);
        }

        protected void MyDraw(int x, int y, Color color)
        {
            string name = CurrentOptionName();
            // Both arrows are drawn at half the name's measured height.
            float mid_y = y + m_font.MeasureString(name).Y / 2;

            JKContentManager.GUI.ArrowLeft.Draw(x, mid_y);
            x += JKContentManager.GUI.ArrowLeft.source.Width + PADDING;

            MenuItemHelper.Draw(x, y, name, color, m_font);
            // x moves past the name's width plus the gap, so the right arrow follows the text.
            x += MenuItemHelper.GetSize(name, m_font).X + PADDING;

            JKContentManager.GUI.ArrowRight.Draw(x, mid_y);
        }

        public virtual Point GetSize()
        {
            // The width follows the current option's name, so the reported size changes as the
            // option changes.
            Point size = MenuItemHelper.GetSize(CurrentOptionName(), m_font);
            size.X += GetExtraWidth();
            return size;
        }
    }
}
