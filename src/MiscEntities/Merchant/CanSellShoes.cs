/*
 * Behavior-tree condition that succeeds only when the player holds at least the merchant's current
 * price in the configured currency, reading that price from MerchantComp state on every run.
 */
using BehaviorTree;
using EntityComponent;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.MiscEntities.WorldItems.Inventory;

namespace JumpKing.MiscEntities.Merchant
{
    class CanSellShoes : EntityComponent.BT.EntityBTNode
    {
        private Items m_currency_type;

        public CanSellShoes ( Entity p_entity, Items p_currency_type)
            : base(p_entity)
        {
            m_currency_type = p_currency_type;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            MerchantComp comp = GetComponent<MerchantComp>();

            // Strict less-than, so holding exactly the price is enough: 10 coins against a
            // required_gold of 10 succeeds.
            if (InventoryManager.GetItemCount(m_currency_type) < comp.GetState().required_gold)
                return BTresult.Failure;

            return BTresult.Success;
        }
    }
}
