/*
 * Wraps a menu item node so a MenuSelector can hide and show it at run time while it keeps its
 * place in the menu order. Drawing, sizing and running all pass straight through to the wrapped
 * item. Enable and Disable hand this wrapper, not the child, to the selector, so the wrapper
 * itself must be the child added to that selector.
 */
using BehaviorTree;
using BehaviorTree.Util;
using Microsoft.Xna.Framework;
namespace JumpKing.PauseMenu.BT
{
    class EnableableMenuItem : IBTdecorator, IMenuItem
    {
        IMenuItem m_child;
        MenuSelector m_selector;
        /// <summary>
        /// The generic constraint ensures the item is both a tree node and a menu item, since the
        /// private constructor casts it to IBTnode for the base.
        /// </summary>
        public static EnableableMenuItem CreateEnableableMenuItem<T>(MenuSelector p_selector, T p_item) where T : IBTnode, IMenuItem
        {
            return new EnableableMenuItem(p_selector, p_item);
        }
        private EnableableMenuItem(MenuSelector p_selector, IMenuItem p_child) : base(p_child as IBTnode)
        {
            m_selector = p_selector;
            m_child = p_child;
        }
        public void Draw(int x, int y, bool selected)
        {
            m_child.Draw(x, y, selected);
        }
        public Point GetSize()
        {
            return m_child.GetSize();
        }
        public void Enable()
        {
            m_selector.EnableMenuItem(this);
        }
        public void Disable()
        {
            m_selector.DisableMenuItem(this);
        }
        protected override BTresult MyRun(TickData p_data)
        {
            return Child.Run(p_data);
        }
    }
}
