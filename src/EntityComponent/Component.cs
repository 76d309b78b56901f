/*
 * A piece of behaviour attached to one entity. Init runs once the owner is set; Start runs once,
 * just before the first Update, when the sibling components are all attached.
 */
namespace EntityComponent
{
    public abstract class Component
    {
        private Entity m_owner;

        private bool m_started = false;

        public bool Enabled { get; set; } = true;

        protected Entity gameObject => m_owner;

        internal void SetOwner(Entity p_owner)
        {
            m_owner = p_owner;
        }

        internal void DoInit()
        {
            Init();
        }

        internal void DoUpdate(float p_delta)
        {
            if (!m_started)
            {
                m_started = true;
                Start();
            }
            Update(p_delta);
        }

        protected T GetComponent<T>() where T : Component
            => m_owner.GetComponent<T>();

        protected void DestroyGameObject()
        {
            m_owner.Destroy();
        }

        protected virtual void Init() { }

        internal virtual void Start() { }

        protected virtual void Update(float p_delta) { }

        internal virtual void OnEntityDestroyed() { }
    }
}
