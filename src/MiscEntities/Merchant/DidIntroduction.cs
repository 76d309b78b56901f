/*
 * Behavior-tree condition that succeeds once the merchant's saved state records the introduction;
 * it only reads state.
 */
using BehaviorTree;
using EntityComponent.BT;

namespace JumpKing.MiscEntities.Merchant
{
    class DidIntroduction : EntityBTNode
    {
        public DidIntroduction(EntityComponent.Entity p_entity)
            : base(p_entity)
        {

        }

        protected override BTresult MyRun(TickData p_data)
        {
            if (!GetComponent<MerchantComp>().GetState().has_introduced)
                return BTresult.Failure;

            return BTresult.Success;
        }
    }
}
