/*
 * Behavior-tree action that takes and consumes the next quote from OldManComp and stores it on the
 * blackboard under BB_QUOTE_KEY for later nodes; it fails without writing when no quote is
 * available.
 */
using BehaviorTree;
using EntityComponent.BT;

namespace JumpKing.MiscEntities.OldMan
{
    class FetchQuote : EntityBTNode
    {
        public FetchQuote(EntityComponent.Entity p_entity)
            : base(p_entity)
        {

        }

        protected override BTresult MyRun(TickData p_data)
        {
            OldManComp old_man = GetComponent<OldManComp>();

            if (!old_man.HasQuotes())
                return BTresult.Failure;

            OldManQuote quote = old_man.GetAndConsumeQuote();

            GetComponent<EntityComponent.BlackBoardComp>().Set(OldManEntity.BB_QUOTE_KEY, quote);

            return BTresult.Success;
        }
    } 
}
