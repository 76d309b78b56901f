/*
 * Behaviour-tree condition that succeeds while the entity's BodyComp reports snow underfoot and
 * fails otherwise.
 */
namespace JumpKing.Player.nodes
{
    class IsOnSnow : PlayerNode
    {
        public IsOnSnow(EntityComponent.Entity p_entity) : base(p_entity) { }
        protected override BehaviorTree.BTresult MyRun(BehaviorTree.TickData p_data)
        {
            if (!GetComponent<BodyComp>().IsOnSnow) return BehaviorTree.BTresult.Failure;
            return BehaviorTree.BTresult.Success;
        }
    }
}
