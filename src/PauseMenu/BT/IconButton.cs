/*
 * A menu entry drawn as a sprite that runs its child action when confirm is pressed while it is
 * the item being ticked.
 */
using BehaviorTree;
using JumpKing.Controller;
using JumpKing.PauseMenu.BT.Actions;
using JumpKing.Util;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.PauseMenu.BT
{
    class IconButton : IBTdecorator, IMenuItem
    {
        Sprite m_sprite;
        public IconButton(Sprite p_sprite, IBTnode p_child) : base(p_child)
        {
            m_sprite = p_sprite;
        }
        /// <summary>
        /// Builds the back button, whose action makes the given selector finish with Success on its
        /// next tick.
        /// </summary>
        public static IconButton CreateBackButton(MenuSelector p_owner)
        {
            return new IconButton(
                JKContentManager.GUI.BackButton,
                new MenuSelectorBack(p_owner)
            );
        }
        public void Draw(int x, int y, bool selected)
        {
            m_sprite.Draw(x, y, SpriteEffects.None);
        }
        public Microsoft.Xna.Framework.Point GetSize()
        {
            return m_sprite.source.Size;
        }
        protected override BTresult MyRun(TickData p_data)
        {
            // Once the child has returned Running, later ticks keep running it without a new
            // confirm press, so actions that span several frames can finish. Otherwise the child
            // starts only on confirm, and the returned Failure tells MenuSelector that nothing was
            // activated, so no select sound plays.
            if (last_result == BTresult.Running)
            {
                return Child.Run(p_data);
            }
            if (ControllerManager.instance.MenuController.GetPadState().confirm)
            {
                return Child.Run(p_data);
            }
            return BTresult.Failure;
        }
    }
}
