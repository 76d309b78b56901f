/*
 * Lays out and draws a vertical stack of menu items inside an anchored box. GuiSpacing holds
 * per-side sizes, and GuiFormat adds an anchor rectangle, a fractional anchor point and a gap
 * between items. CalculateBounds sizes the box from the items. The Draw methods take that box as
 * p_bounds and stack each item below the last by its height plus element_margin.
 */
using JumpKing.PauseMenu.BT;
using Microsoft.Xna.Framework;
using System;

namespace JumpKing.PauseMenu
{
    public struct GuiSpacing
    {
        public int top;
        public int bottom;
        public int left;
        public int right;

        public int width
        {
            get
            {
                return left + right;
            }
        }

        public int height
        {
            get
            {
                return top + bottom;
            }
        }
    }

    public struct GuiFormat
    {
        public Rectangle anchor_bounds;
        public Vector2 anchor;
        public int element_margin;
        public GuiSpacing margin;
        public GuiSpacing padding;

        /// <summary>
        /// Setting writes the value to all four sides. Reading returns margin.top alone, which
        /// matches the other sides only if they were set together.
        /// </summary>
        public int all_margin
        {
            get
            {
                // margin.top, bottom, left and right should be the same
                return margin.top;
            }
            set
            {
                margin.top = value;
                margin.bottom = value;
                margin.left = value;
                margin.right = value;
            }
        }

        public int all_padding
        {
            get { return padding.top; }
            set
            {
                padding.top = value;
                padding.bottom = value;
                padding.left = value;
                padding.right = value;
            }
        }

        public void DrawMenuItems(IMenuItem[] p_menu_items, Rectangle p_bounds)
        {
            int offset_y = padding.top;
            for (int i = 0; i < p_menu_items.Length; i++)
            {
                p_menu_items[i].Draw(padding.left + p_bounds.X, p_bounds.Y + offset_y, true);

                Point size = p_menu_items[i].GetSize();
                offset_y += size.Y + element_margin;
            }
        }

        public void DrawMenuItemsWithCursor(IMenuItem[] p_menu_items, Rectangle p_bounds, int p_index)
        {
            int offset_y = padding.top;
            for (int i = 0; i < p_menu_items.Length; i++)
            {
                // The selected item is shifted 5 pixels right and gets a true flag; every other
                // item gets false.
                p_menu_items[i].Draw(padding.left + p_bounds.X + (i == p_index ? 5 : 0), p_bounds.Y + offset_y, i == p_index);

                Point size = p_menu_items[i].GetSize();

                // The cursor sits at the box's left edge, level with the selected item, unless
                // that item is UnSelectable.
                if (p_index == i && !(p_menu_items[p_index] is UnSelectable))
                {
                    Game1.spriteBatch.Draw(JKContentManager.GUI.Cursor, new Vector2(p_bounds.X, p_bounds.Y + offset_y), Color.White);

                }
                offset_y += size.Y + element_margin;
            }
        }

        public Rectangle CalculateBounds(IMenuItem[] p_menu_items)
        {
            Rectangle rect = new Rectangle();

            // first deflate the bound by the margin
            GuiFormat format = this;
            // format is a struct copy, so deflating its bounds leaves this format unchanged.
            format.anchor_bounds.X += format.margin.left;
            format.anchor_bounds.Y += format.margin.top;
            format.anchor_bounds.Width -= format.margin.width;
            format.anchor_bounds.Height -= format.margin.height;

            // Example: bounds (0,0,480,360) with margin 10 deflate to (10,10,460,340), and anchor
            // (0.5,0.5) puts this point at (240,180).
            rect.X = (int)(format.anchor_bounds.X + format.anchor_bounds.Width * format.anchor.X);
            rect.Y = (int)(format.anchor_bounds.Y + format.anchor_bounds.Height * format.anchor.Y);

            int items_length = p_menu_items.Length;
            // Width is the widest item and height is the sum of item heights plus element_margin
            // between items. Items (100,20) and (80,20) with gap 4 give 100 by 44, and padding 8
            // makes that 116 by 60.
            for (int i = 0; i < items_length; i++)
            {
                Point size = p_menu_items[i].GetSize();
                if (size.X > rect.Width) rect.Width = size.X;
                rect.Height += size.Y;
            }
            rect.Height += format.element_margin * (items_length - 1);

            rect.Width += format.padding.width;
            rect.Height += format.padding.height;

            // cannot be bigger than anchor bounds
            if (rect.Width > format.anchor_bounds.Width)
            {
                rect.Width = Math.Min(rect.Width, format.anchor_bounds.Width);
            }

            // finally, apply anchor
            rect.X -= (int)(rect.Width * format.anchor.X);
            rect.Y -= (int)(rect.Height * format.anchor.Y);


            return rect;
        }
    }
}
