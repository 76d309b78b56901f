/*
 * Behaviour-tree condition that succeeds when the inventory holds the crown item and fails
 * otherwise; it keeps no state between runs.
 */
using JumpKing.MiscEntities.WorldItems;
using JumpKing.MiscEntities.WorldItems.Inventory;

namespace JumpKing.Player.Possessions
{
    using BehaviorTree;

    class OwnsCrown : IBTnode
    {
        protected override BTresult MyRun(TickData p_data)
        {
            if (!InventoryManager.HasItem(Items.Crown))
            {
                return BTresult.Failure;
            }

            return BTresult.Success;
        }
    }
}
