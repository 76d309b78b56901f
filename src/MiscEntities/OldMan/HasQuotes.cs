/*
 * Behavior-tree condition that succeeds while OldManComp can still give a quote, either one
 * pending in its state or a looping fallback.
 */
using BehaviorTree;
using EntityComponent.BT;

namespace JumpKing.MiscEntities.OldMan
{
    class HasQuotes : EntityBTNode
    {
        public HasQuotes(EntityComponent.Entity p_entity)
            : base(p_entity)
        {

        }

        protected override BTresult MyRun(TickData p_data)
        {
            if (!GetComponent<OldManComp>().HasQuotes())
                return BTresult.Failure;

            return BTresult.Success;
        }
    }
}
