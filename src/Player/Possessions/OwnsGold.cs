/*
 * Behaviour-tree condition that succeeds only while the inventory holds at least one gold ring; a
 * count of zero or below fails.
 */
using JumpKing.MiscEntities.WorldItems;
using JumpKing.MiscEntities.WorldItems.Inventory;

namespace JumpKing.Player.Possessions
{
    using BehaviorTree;

    class OwnsGold : IBTnode
    {
        protected override BTresult MyRun(TickData p_data)
        {
            if (InventoryManager.GetItemCount(Items.GoldRing) <= 0)
            {
                return BTresult.Failure;
            }

            return BTresult.Success;
        }
    }
}
