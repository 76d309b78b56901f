/*
 * Menu item "name [x]": confirm flips the box and hands the new value to the subclass.
 */
using BehaviorTree;
using JumpKing.Controller;
using Microsoft.Xna.Framework;

namespace JumpKing.PauseMenu.BT.Actions
{
    abstract class ITextToggle : IBTnode, IMenuItem
    {
        const int PADDING = 4;

        protected bool toggle;

        protected ITextToggle(bool p_default_value)
        {
            toggle = p_default_value;
        }

        protected abstract string GetName();

        protected abstract void OnToggle();

        /// <summary>
        /// Re-reads the value for toggles whose value can also change elsewhere.
        /// </summary>
        protected virtual void RefreshToggle()
        {
        }

        protected override BTresult MyRun(TickData p_data)
        {
            // Refreshing first makes confirm flip the value as it is now, not a value the toggle
            // read earlier.
            RefreshToggle();

            if (ControllerManager.instance.MenuController.GetPadState().confirm)
            {
                // The flip happens before OnToggle, so the subclass reads the new value from
                // toggle.
                toggle = !toggle;
                OnToggle();
                return BTresult.Success;
            }
            // Failure when confirm was not pressed this tick; the value is unchanged.
            return BTresult.Failure;
        }

        public void Draw(int x, int y, bool selected)
        {
            RefreshToggle();

            string name = GetName();
            Point size = MenuItemHelper.GetSize(name);
            MenuItemHelper.Draw(x, y, name);

            Sprite box = toggle ? JKContentManager.GUI.CheckBoxTrue : JKContentManager.GUI.CheckBoxFalse;
            // The box sits PADDING to the right of the name, at half the name's height.
            box.Draw(x + size.X + PADDING, y + size.Y / 2);
        }

        public Point GetSize()
        {
            Point size = MenuItemHelper.GetSize(GetName());
            // CheckBoxTrue's width is used in both states.
            size.X += PADDING + JKContentManager.GUI.CheckBoxTrue.source.Width;
            return size;
        }
    }
}
