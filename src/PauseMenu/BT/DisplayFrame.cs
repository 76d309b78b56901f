/*
 * A behavior tree composite that lays out and draws its children as a fixed, framed panel of menu
 * items that the player cannot navigate. Children can only be added through AddChild, which admits
 * only nodes that are also menu items. Initialize must run after the last child is added, because
 * it copies the child list and computes the frame bounds from that copy. Running the node never
 * ticks a child; it returns the fixed result given at construction.
 */
using BehaviorTree;
using BehaviorTree.Util;
using JumpKing.PauseMenu.BT.Actions;
using JumpKing.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace JumpKing.PauseMenu.BT
{
    class DisplayFrame : IBTcomposite, IDrawable // does not use parent menus bounds
    {
        GuiFormat m_format;
        BTresult m_static_result;
        IMenuItem[] m_menu_items;
        Rectangle m_bounds;
        GuiFrame m_gui_frame;
        bool _frame_enabled = true;
        public DisplayFrame(GuiFormat p_format, BTresult p_static_result) : base()
        {
            m_static_result = p_static_result;
            m_format = p_format;
        }
        public bool FrameEnabled
        {
            get { return _frame_enabled; }
            set { _frame_enabled = value; }
        }
        /// <summary>
        /// Call once, after the last AddChild; children added later are neither drawn nor counted
        /// in the bounds.
        /// </summary>
        public void Initialize()
        {
            FetchMenuItems();
            CalculateBounds();
        }
        private void FetchMenuItems()
        {
            m_menu_items = new IMenuItem[Children.Length];
            for (int i = 0; i < m_menu_items.Length; i++)
            {
                m_menu_items[i] = Children[i] as IMenuItem;
            }
        }
        public void AddChild<T>(T p_child) where T : IBTnode, IMenuItem
        {
            base.AddChild(p_child);
        }
        private void CalculateBounds()
        {
            m_bounds = m_format.CalculateBounds(m_menu_items);
            m_gui_frame = new GuiFrame(m_bounds);
        }
        public void Draw()
        {
            // Nothing is drawn unless last_result is Running, so a frame built with a static
            // result other than Running never shows.
            if (last_result != BTresult.Running)
            {
                return;
            }
            if (FrameEnabled)
            {
                m_gui_frame.Draw();
            }
            m_format.DrawMenuItems(m_menu_items, m_bounds);
        }

        protected override BTresult MyRun(TickData p_data)
        {
            return m_static_result;
        }
    }
}
