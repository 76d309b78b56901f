/*
 * Behavior tree condition that succeeds only when MerchantComp's state says the shoes were sold.
 * It gates the merchant's after-sale branch.
 */
using BehaviorTree;
using EntityComponent;
using EntityComponent.BT;
using JumpKing.MiscEntities.OldMan;

namespace JumpKing.MiscEntities.Merchant
{
    class SoldShoes : EntityBTNode
    {
        public SoldShoes(Entity p_entity)
            : base(p_entity)
        {

        }

        protected override BTresult MyRun(TickData p_data)
        {
            bool did_sell = GetComponent<MerchantComp>().GetState().sold_shoes;

            if (!did_sell) return BTresult.Failure;

            return BTresult.Success;
        }
    }
}
