/*
 * Behavior-tree action that marks the merchant as introduced through MerchantComp, which saves the
 * change, and then succeeds.
 */
using BehaviorTree;
using EntityComponent.BT;

namespace JumpKing.MiscEntities.Merchant
{
    class IntroduceNode : EntityBTNode
    {
        public IntroduceNode (EntityComponent.Entity p_entity)
            : base(p_entity)
        {

        }

        protected override BTresult MyRun(TickData p_data)
        {
            GetComponent<MerchantComp>().OnIntroduction();

            return BTresult.Success;
        }
    }
}
