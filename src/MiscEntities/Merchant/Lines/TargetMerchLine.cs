/*
 * Behavior tree node that picks a merchant line by LineType and stores it in the blackboard under
 * "BB_QUOTE_KEY". It always succeeds.
 */
using BehaviorTree;
using EntityComponent;
using EntityComponent.BT;
using JumpKing.MiscEntities.OldMan;

namespace JumpKing.MiscEntities.Merchant.Lines
{
    class TargetMerchLine : EntityBTNode
    {
        private LineType m_type;

        public TargetMerchLine(Entity p_entity, LineType p_type) : base(p_entity)
        {
            m_type = p_type;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            var comp = GetComponent<MerchantComp>();
            var bb = GetComponent<BlackBoardComp>();

            const string KEY = "BB_QUOTE_KEY";
            // Sale, NoGold and Sold ask MerchantComp for its next line of that kind, and OnSale
            // asks for its on-sale quote. Any other LineType leaves the blackboard unchanged.
            switch (m_type)
            {
                case LineType.Sale:
                    bb.Set(KEY, comp.GetNextSale());
                    break;
                case LineType.NoGold:
                    bb.Set(KEY, comp.GetNextNoGold());
                    break;
                case LineType.OnSale:
                    bb.Set(KEY, comp.GetOnSaleQuote());
                    break;
                case LineType.Sold:
                    bb.Set(KEY, comp.GetNextSold());
                    break;
            }            

            return BTresult.Success;
        }
    }
}
