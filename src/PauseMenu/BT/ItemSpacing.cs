/*
 * An invisible, unselectable menu entry that only takes up a fixed amount of layout space.
 */
using BehaviorTree;
using Microsoft.Xna.Framework;
namespace JumpKing.PauseMenu.BT
{
    class ItemSpacing : IBTnode, IMenuItem, UnSelectable
    {
        Point m_size;
        public ItemSpacing(int x, int y)
        {
            m_size = new Point(x, y);
        }
        public void Draw(int x, int y, bool selected)
        {
        }
        public Point GetSize()
        {
            return m_size;
        }
        protected override BTresult MyRun(TickData p_data)
        {
            // Failure means running it never counts as an activation; the cursor also skips it
            // because it is UnSelectable.
            return BTresult.Failure;
        }
    }
}
