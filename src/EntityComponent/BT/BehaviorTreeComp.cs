/*
 * Runs one behaviour tree on its entity, a tick every update whatever the last result, so a
 * finished tree starts over on the next update.
 */
using BehaviorTree;

namespace EntityComponent.BT
{
    class BehaviorTreeComp : Component
    {
        private BTmanager m_manager;

        private IBTnode m_root;

        public BehaviorTreeComp(IBTnode p_root)
        {
            m_root = p_root;
            m_manager = new BTmanager(p_root);
        }

        public BTmanager GetRaw() => m_manager;

        public void Reset()
        {
            m_manager.Reset();
        }

        protected override void Update(float p_delta)
        {
            m_manager.Run(p_delta);
        }

        /// <summary>
        /// Unregisters the tree's broadcast receivers as soon as the entity is gone.
        /// </summary>
        internal override void OnEntityDestroyed()
        {
            m_root.OnDispose();
        }
    }
}
