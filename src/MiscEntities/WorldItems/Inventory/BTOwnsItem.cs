/*
 * Condition node that succeeds when InventoryManager reports a positive count of its item. It
 * fails otherwise, including when the item was never added.
 */
using BehaviorTree;

namespace JumpKing.MiscEntities.WorldItems.Inventory
{
    class BTOwnsItem : IBTnode
    {
        Items m_item;
        public BTOwnsItem(Items p_item)
        {
            m_item = p_item;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            if (!InventoryManager.HasItem(m_item))
                return BTresult.Failure;

            return BTresult.Success;
        }
    }
}
