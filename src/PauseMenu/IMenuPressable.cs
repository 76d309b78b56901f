/*
 * Behaviour-tree decorator for menu items. Its child runs when the menu controller reports
 * confirm, and keeps running on later ticks while it last returned Running; otherwise the node
 * fails. Subclasses supply drawing and size.
 */
using BehaviorTree;
using JumpKing.Controller;
using Microsoft.Xna.Framework;

namespace JumpKing.PauseMenu
{
    abstract class IMenuPressable : IBTdecorator, IMenuItem
    {
        public IMenuPressable(IBTnode p_child = null) : base (p_child)
        {

        }

        protected override BTresult MyRun(TickData p_data)
        {
            if(last_result == BTresult.Running)
            {
                return Child.Run(p_data);
            }
            //If we've been pressed
            else if(ControllerManager.instance.MenuController.GetPadState().confirm)
            {
                return Child.Run(p_data);
            }

            return BTresult.Failure;
        }
        public abstract void Draw(int x, int y, bool selected);
        public abstract Point GetSize();
    }
}
