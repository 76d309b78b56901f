/*
 * A behavior tree composite that works as an interactive menu. Each tick it reads the menu pad,
 * moves a cursor over its visible items and runs only the item under the cursor. It builds two
 * arrays from its children: m_static_menu_items fixes the full order, and m_menu_items holds the
 * currently enabled subset that is drawn, sized and navigated. Initialize must be called after all
 * children are added; EnableMenuItem and DisableMenuItem later edit the visible subset and
 * recompute the bounds. The menu reports Running until the player escapes or pauses, or an item
 * sets a result through SetResult or GoBack.
 */
using BehaviorTree;
using JumpKing.Controller;
using JumpKing.PauseMenu.BT.Actions;
using JumpKing.Util;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.Linq;
using System;
namespace JumpKing.PauseMenu.BT
{
    class MenuSelector : IBTcomposite, IDrawable
    {
        GuiFormat m_format;
        /// <summary>
        /// Every child in insertion order. It never changes after Initialize and is used to find
        /// where a re-enabled item belongs.
        /// </summary>
        IMenuItem[] m_static_menu_items;
        /// <summary>
        /// The currently enabled items; Index always refers into this array.
        /// </summary>
        IMenuItem[] m_menu_items;
        Rectangle m_bounds;
        GuiFrame m_gui_frame;
        int _index;
        bool _allow_escape = true; // enables the escape key as a way to exit out of this menu
        /// <summary>
        /// Nodes ticked on every run before the selected item, whichever item is selected.
        /// </summary>
        List<IBTnode> m_force_run = new List<IBTnode>();
        public MenuSelector(GuiFormat p_format) : base()
        {
            m_format = p_format;
        }
        public bool AllowEscape
        {
            get { return _allow_escape; }
            set { _allow_escape = value; }
        }
        public void SetNodeForceRun(IBTnode p_node)
        {
            m_force_run.Add(p_node);
        }
        /// <summary>
        /// When p_include_back is true and escape is allowed, a back button is appended as the last
        /// child before the item arrays are built, so call this once, after all other children.
        /// </summary>
        public void Initialize(bool p_include_back = true)
        {
            if (p_include_back)
            {
                if (AllowEscape)
                {
                    this.AddChild(IconButton.CreateBackButton(this));
                }
            }
            FetchMenuItems();
            CalculateBounds();
        }
        /// <summary>
        /// Re-inserts p_item right after the nearest item that comes before it in the static order
        /// and is still enabled, or at the front if there is none. Example: static order A,B,C,D
        /// with A and D visible; enabling C scans back from B (hidden) to A (visible) and inserts
        /// after A, giving A,C,D.
        /// </summary>
        public void EnableMenuItem(IMenuItem p_item)
        {
            if (m_menu_items.Contains(p_item))
            {
                //already contains it
                return;
            }
            // If p_item is not in the static list, index stays 0 and becomes -1 after the
            // decrement, so no predecessor is searched and the item goes to the front.
            int index = 0;
            for (int i = 0; i < m_static_menu_items.Length; i++)
            {
                if (m_static_menu_items[i] == p_item)
                {
                    index = i;
                    break;
                }
            }
            index--;
            //find lowest match
            IMenuItem preceding = null;
            while (index >= 0)
            {
                preceding = m_static_menu_items[index];
                if (m_menu_items.Contains(preceding))
                {
                    break;
                }
                index--;
                preceding = null;
            }
            var list = m_menu_items.ToList();
            if (preceding == null)
            {
                list.Insert(0, p_item);
            }
            else
            {
                // After an insert, the next iteration meets p_item rather than preceding, so the
                // item is inserted only once as long as preceding appears only once.
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] == preceding)
                    {
                        list.Insert(i + 1, p_item);
                    }
                }
            }

            m_menu_items = list.ToArray();
            UpdateBounds();
        }
        /// <summary>
        /// Removes the item from the visible list only; it stays in the static order so it can be
        /// re-enabled in the same place.
        /// </summary>
        public void DisableMenuItem(IMenuItem p_item)
        {
            if (!m_menu_items.Contains(p_item))
            {
                return;
            }
            var list = m_menu_items.ToList();
            list.Remove(p_item);
            m_menu_items = list.ToArray();
            UpdateBounds();
            // Example: the cursor is on index 4 of five items and one item is removed; FixIndex
            // clamps the cursor to 3, and the setter plays the move sound because the index
            // changed.
            Index = Index; // fix index to adjust to falling off the menu
        }
        void UpdateBounds()
        {
            m_bounds = m_format.CalculateBounds(m_menu_items);
            m_gui_frame = new GuiFrame(m_bounds);
        }
        /// <summary>
        /// Both arrays start as the same children in the same order; this class's AddChild admits
        /// only menu items.
        /// </summary>
        private void FetchMenuItems()
        {
            m_menu_items = new IMenuItem[Children.Length];
            for (int i = 0; i < m_menu_items.Length; i++)
            {
                m_menu_items[i] = Children[i] as IMenuItem;
            }
            m_static_menu_items = new IMenuItem[Children.Length];
            for (int i = 0; i < m_static_menu_items.Length; i++)
            {
                m_static_menu_items[i] = Children[i] as IMenuItem;
            }
        }
        public Rectangle GetBounds()
        {
            return m_bounds;
        }
        private void CalculateBounds()
        {
            m_bounds = m_format.CalculateBounds(m_menu_items);
            m_gui_frame = new GuiFrame(m_bounds);
        }
        public void AddChild<T>(T p_child) where T : IBTnode, IMenuItem
        {
            base.AddChild(p_child);
        }
        /// <summary>
        /// NULL means no forced result. Any other value ends the menu with that result on its next
        /// tick, until Reset clears it.
        /// </summary>
        BTresult _return_result = BTresult.NULL;
        public void SetResult(BTresult p_result)
        {
            _return_result = p_result;
        }

        /// <summary>
        /// The selected item's result from the previous tick; Running means an item is in the
        /// middle of an action.
        /// </summary>
        BTresult m_last_child_result = BTresult.NULL;
        protected override BTresult MyRun(TickData p_data)
        {
            if (_return_result != BTresult.NULL)
            {
                return _return_result;
            }
            var pad = ControllerManager.instance.MenuController.GetPadState();

            // Cancel, pause and cursor moves are read only when no item was left Running by the
            // previous tick.
            bool move = m_last_child_result != BTresult.Running;

            if (move) // if the last run was the start of a menu item's run, this is an old run, so don't move the menu
            {
                if (AllowEscape)
                {
                    if (pad.cancel)
                    {
                        // Cancel clears pending pad presses and fails this menu, handing control
                        // back to its parent node.
                        ControllerManager.instance.MenuController.ConsumePadPresses();
                        return BTresult.Failure;
                    }
                    if (pad.pause)
                    {
                        // Pause closes the whole pause menu through PauseManager, not just this
                        // menu.
                        PauseManager.SetPause(false);
                        return BTresult.Failure;
                    }
                }
                if (pad.down)
                {
                    // The Index setter clamps and skips unselectable entries, so pressing down on
                    // the last selectable item leaves the cursor where it is.
                    Index++;
                }
                if (pad.up)
                {
                    Index--;
                }
            }

            foreach (var node in m_force_run)
            {
                // Forced nodes are ticked even while the selected item is still Running.
                node.Run(p_data);
            }
            // Entries are stored as IMenuItem, but each one is also a tree node, as the AddChild
            // constraint requires.
            m_last_child_result = ((IBTnode)m_menu_items[Index]).Run(p_data);

            // The select sound plays only on the tick a fresh confirm starts an item, not on later
            // ticks of an item that is already Running.
            if (m_last_child_result != BTresult.Failure && move)
            {
                JKContentManager.Audio.Menu.OnSelect();
            }
            // The selector reports Running here; it only ends through the early returns above or
            // through a result set by an item.
            return BTresult.Running;
        }
        /// <summary>
        /// Setting the index goes through FixIndex, and the cursor sound plays only when the index
        /// actually changes.
        /// </summary>
        private int Index
        {
            get { return _index; }
            set
            {
                var new_index = FixIndex(value, _index);
                if (_index == new_index)
                {
                    return;
                }
                _index = new_index;
                JKContentManager.Audio.Menu.OnMoveCursor();
            }
        }

        /// <summary>
        /// Clamps p_index into the visible range. If it then lands on an UnSelectable item, it
        /// returns p_prev when that item is selectable; otherwise it steps in the direction of
        /// travel, wrapping around, until it reaches a selectable item. Example: items [Text,
        /// Spacer, Button] with p_prev 0 and p_index 1; item 0 is also UnSelectable, so the search
        /// moves +1 to index 2 and returns 2.
        /// </summary>
        private int FixIndex(int p_index, int p_prev)
        {
            // 1. put index back onto the list's operable domain
            while (p_index < 0)
            {
                p_index = 0;
            }
            while (p_index >= m_menu_items.Length)
            {
                p_index = m_menu_items.Length - 1;
            }

            // With an empty list the clamps above leave -1, so this check returns 0 instead.
            if (m_menu_items.Length == 0)
            {
                p_index = 0;
                return 0;
            }

            // 2. if on a nonselectable, fix
            if (m_menu_items[p_index] is UnSelectable)
            {
                if (!(m_menu_items[p_prev] is UnSelectable))
                {
                    return p_prev;
                }
                // i. find which way we wandt to search
                int new_dir = p_index - p_prev;
                // A zero direction comes from Reset, which calls FixIndex(0, 0); searching forward
                // then lands on the first selectable item.
                if (new_dir == 0)
                {
                    new_dir = 1;
                }

                if (m_menu_items.Length == 0)
                {
                    return p_prev;
                }
                // ii. search
                do
                {
                    p_index += new_dir;
                    if (p_index >= m_menu_items.Length)
                    {
                        p_index = 0;
                    }
                    if (p_index < 0)
                    {
                        p_index = m_menu_items.Length - 1;
                    }
                }
                while (m_menu_items[p_index] is UnSelectable);
                return p_index;
            }
            return p_index;
        }
        /// <summary>
        /// A fresh run and a resumed run both clear any forced result, move the cursor to the first
        /// selectable item and drop pending presses, so the menu always opens in the same state.
        /// </summary>
        protected override void OnNewRun()
        {
            Reset();
        }
        protected override void ResumeRun()
        {
            Reset();
        }
        public void GoBack()
        {
            SetResult(BTresult.Success);
        }
        private void Reset()
        {
            _return_result = BTresult.NULL;
            // Index is assigned through the setter, so the cursor sound plays if the cursor was
            // somewhere else.
            Index = FixIndex(0, 0);
            m_last_child_result = BTresult.NULL;

            // Drops presses that were already pending when the menu opened, so they are not acted
            // on.
            ControllerManager.instance.MenuController.ConsumePadPresses();
        }
        /// <summary>
        /// Draws just the frame; PauseManager calls this while its pause node is running.
        /// </summary>
        public void DrawBgOnly()
        {
            m_gui_frame.Draw();
        }
        public void Draw()
        {
            // Only a menu whose last run was Running draws its frame and its items, with the
            // cursor on the current index.
            if (last_result != BTresult.Running)
            {
                return;
            }

            DrawBgOnly();

            m_format.DrawMenuItemsWithCursor(m_menu_items, m_bounds, Index);
        }
    }
}
