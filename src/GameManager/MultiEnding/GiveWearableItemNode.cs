/*
 * A one-tick behaviour tree leaf. It adds its item through `InventoryManager.AddItemOnce`, enables
 * the skin for the same item and succeeds at once, so a sequence moves on in the same tick.
 */
using BehaviorTree;
using EntityComponent;
using JumpKing.Player;
using JumpKing.Player.Skins;

using JumpKing.MiscEntities.WorldItems;
using JumpKing.MiscEntities.WorldItems.Inventory;

namespace JumpKing.GameManager.MultiEnding
{
    class GiveWearableItemNode : IBTnode
    {
        Items m_item;

        public GiveWearableItemNode(Items p_item)
        {
            m_item = p_item;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            InventoryManager.AddItemOnce(m_item);
            Player.Skins.SkinManager.EnableSkin(m_item);

            return BTresult.Success;
        }
    }
}
