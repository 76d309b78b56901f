/*
 * Behaviour-tree condition that succeeds when the inventory holds the shoes item and fails
 * otherwise, checked afresh on every run.
 */
using JumpKing.MiscEntities.WorldItems;
using JumpKing.MiscEntities.WorldItems.Inventory;

namespace JumpKing.Player.Possessions
{
    using BehaviorTree;

    class OwnsShoes : IBTnode
    {
        protected override BTresult MyRun(TickData p_data)
        {
            if (!InventoryManager.HasItem(Items.Shoes))
            {
                return BTresult.Failure;
            }

            return BTresult.Success;
        }
    }
}
