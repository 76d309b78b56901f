/*
 * Behavior-tree condition that succeeds when the bird's current perch, read from the entity's
 * RavenComp, is flagged as holding treasure, and fails otherwise.
 */
using BehaviorTree;
using EntityComponent.BT;

namespace JumpKing.MiscEntities.Raven
{
    class HasTreasure : EntityBTNode
    {
        public HasTreasure(EntityComponent.Entity p_entity) : base(p_entity) { }

        protected override BTresult MyRun(TickData p_data)
        {
            if (!GetComponent<RavenComp>().CurrentPosition.treasure)
                return BTresult.Failure;

            return BTresult.Success;
        }
    }
}
