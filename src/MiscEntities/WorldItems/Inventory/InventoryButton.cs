/*
 * Builds an inventory menu whose entries show item names with counts. InventoryCreator wraps a
 * MenuSelector. Each CreateInventoryButton call adds an entry to it and adds a condition tree to
 * start_conditions that enables the entry when the item is owned and disables it otherwise.
 * GetFinalMenuNode should come after all the buttons are created. It returns a sequence that runs
 * those conditions before the selector, and it initializes the selector.
 */
using JumpKing.PauseMenu;
using JumpKing.Util;
using BehaviorTree;
using JumpKing.PauseMenu.BT;
using Microsoft.Xna.Framework;

namespace JumpKing.MiscEntities.WorldItems.Inventory
{
    class InventoryButton : IMenuPressable
    {
        Items m_item;


        public static InventoryCreator CreateInventoryCreator(GuiFormat p_inventory_format)
        {
            return new InventoryCreator(new MenuSelector(p_inventory_format));
        }

        public class InventoryCreator
        {
            internal MenuSelector selector;
            internal BehaviorTree.Util.RunAllAnySuccess start_conditions;
            internal InventoryCreator(MenuSelector p_inventory)
            {
                selector = p_inventory;
                start_conditions = new BehaviorTree.Util.RunAllAnySuccess();
            }

            public IBTnode GetFinalMenuNode()
            {
                var bt = new BTsequencor();
                // The start conditions are wrapped in a StaticNode given Success, so that the
                // sequence goes on to the selector.
                bt.AddChild(new StaticNode(start_conditions, BTresult.Success));
                bt.AddChild(selector);

                selector.Initialize(true);

                return bt;
            }

            public BehaviorTree.Util.RunAllAnySuccess GetFinalInventoryEnableSequence()
            {
                return start_conditions;
            }

            public InventoryButton CreateInventoryButton(Items p_item, IBTnode p_child)
            {
                var button = new InventoryButton(p_item, p_child);

                // The enableable wrapper, not the button itself, is what the selector holds and
                // what the enable and disable nodes act on.
                var mbutton = EnableableMenuItem.CreateEnableableMenuItem<InventoryButton>(selector, button);

                selector.AddChild(mbutton);

                // If the item is owned, the entry is enabled. Otherwise the disable node runs,
                // wrapped to report Failure, so root fails for items not owned.
                var root = new BTselector();
                var disableCondition = new DisableMenuItem(mbutton);
                {
                    var enable = new BTsequencor();
                    enable.AddChild(new BTOwnsItem(p_item));
                    enable.AddChild(new EnableMenuItem(mbutton));

                    root.AddChild(enable);
                    root.AddChild(new StaticNode(disableCondition, BTresult.Failure));
                }

                start_conditions.AddChild(root);
                
                return button;
            }
        }

        private InventoryButton(Items p_item, IBTnode p_child) : base(p_child)
        {
            m_item = p_item;
        }


        public override void Draw(int x, int y, bool selected)
        {
            MenuItemHelper.Draw(x, y, ItemNameUtil.GetItemLabel(m_item, GetCount()), Color.White, JKContentManager.Font.MenuFontSmall);
        }

        public override Point GetSize()
        {
            // Measuring with count 10 picks the plural form with a two-digit number for countable
            // items, so the size does not depend on the current count.
            return MenuItemHelper.GetSize(ItemNameUtil.GetItemLabel(m_item, 10), JKContentManager.Font.MenuFontSmall);
        }

        private int GetCount()
        {
            return InventoryManager.GetItemCount(m_item);
        }
    }
}
