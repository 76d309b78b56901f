/*
 * Behavior-tree condition that succeeds once the old man's intro is no longer pending, whether it
 * was said, replaced by a flag quote or skipped for lack of lines.
 */
using BehaviorTree;
using EntityComponent.BT;

namespace JumpKing.MiscEntities.OldMan
{
    class SaidFirstLine : EntityBTNode
    {
        public SaidFirstLine(EntityComponent.Entity p_entity)
            : base(p_entity)
        {

        }

        protected override BTresult MyRun(TickData p_data)
        {
            if (!GetComponent<OldManComp>().SaidFirstLine())
                return BTresult.Failure;

            return BTresult.Success;
        }
    }
}
