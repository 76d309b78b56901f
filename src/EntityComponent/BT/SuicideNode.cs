/*
 * Destroys its entity and succeeds.
 */
using BehaviorTree;

namespace EntityComponent.BT
{
    public class SuicideNode : EntityBTNode
    {
        public SuicideNode(Entity p_entity) : base(p_entity) { }

        protected override BTresult MyRun(TickData p_data)
        {
            // Entity.Destroy returns early once the entity is dead, so running this node again
            // only returns Success.
            game_object.Destroy();
            return BTresult.Success;
        }
    }
}
