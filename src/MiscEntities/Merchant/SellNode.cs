/*
 * Behavior tree node that calls OnSell on its entity's MerchantComp and always succeeds. In the
 * merchant tree it follows CanSellShoes and the on-sale line.
 */
using BehaviorTree;
using EntityComponent;
using EntityComponent.BT;
using JumpKing.MiscEntities.Merchant.Lines;
using JumpKing.MiscEntities.OldMan;

namespace JumpKing.MiscEntities.Merchant
{
    class SellNode : EntityBTNode
    {
        public SellNode(Entity p_entity) : base(p_entity)
        {

        }

        protected override BTresult MyRun(TickData p_data)
        {
            GetComponent<MerchantComp>().OnSell();
            return BTresult.Success;
        }
    }                                                                       
}
