/*
 * Pop-up shown while one action is being bound: a frame around its menu items (the "press a button
 * for ..." text). It runs the bind sequence itself every tick and returns its result, so it is drawn
 * while the sequence waits for a button and the menu behind it holds its cursor.
 */
using BehaviorTree;
using Microsoft.Xna.Framework;

namespace JumpKing.PauseMenu.BT.Actions.BindController
{
    class BindButtonFrame : IBTcomposite, IDrawable
    {
        GuiFormat m_format;
        IBTnode m_bind_sequence;
        IMenuItem[] m_menu_items;
        Rectangle m_bounds;
        GuiFrame m_gui_frame;

        public BindButtonFrame(GuiFormat p_format, IBTnode p_bind_sequence) : base()
        {
            m_format = p_format;
            m_bind_sequence = p_bind_sequence;
        }

        public void AddChild<T>(T p_child) where T : IBTnode, IMenuItem
        {
            base.AddChild(p_child);
        }

        public void Initialize()
        {
            m_menu_items = new IMenuItem[Children.Length];
            for (int i = 0; i < m_menu_items.Length; i++)
            {
                m_menu_items[i] = Children[i] as IMenuItem;
            }
            m_bounds = m_format.CalculateBounds(m_menu_items);
            m_gui_frame = new GuiFrame(m_bounds);
        }

        protected override BTresult MyRun(TickData p_data)
        {
            return m_bind_sequence.Run(p_data);
        }

        public void Draw()
        {
            if (last_result != BTresult.Running)
            {
                return;
            }

            m_gui_frame.Draw();
            m_format.DrawMenuItems(m_menu_items, m_bounds);
        }
    }
}
