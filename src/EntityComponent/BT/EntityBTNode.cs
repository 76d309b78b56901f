/*
 * A behaviour-tree node that belongs to an entity and looks the entity's components up when it
 * runs (the components may not be attached yet when the node is built).
 */
using BehaviorTree;

namespace EntityComponent.BT
{
    public abstract class EntityBTNode : IBTnode
    {
        protected readonly Entity game_object;

        public EntityBTNode(Entity p_entity)
        {
            game_object = p_entity;
        }

        protected T GetComponent<T>() where T : Component
            => game_object.GetComponent<T>();
    }
}
