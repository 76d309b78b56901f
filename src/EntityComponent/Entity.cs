/*
 * A game object: a bag of components plus its own Update and Draw. Every entity registers itself
 * with the current EntityManager when it is built, and leaves it when it is destroyed.
 */
using System.Collections.Generic;

namespace EntityComponent
{
    public class Entity
    {
        private List<Component> m_components = new List<Component>();

        private bool m_alive = true;

        /// <summary>
        /// False for entities that update themselves (PauseManager): the manager still draws and
        /// finds them, but does not update them.
        /// </summary>
        private readonly bool m_update_by_manager;

        public Entity() : this(true) { }

        public Entity(bool p_update_by_manager)
        {
            m_update_by_manager = p_update_by_manager;
            EntityManager.instance.Add(this);
        }

        public bool IsAlive => m_alive;

        internal bool UpdatedByManager => m_update_by_manager;

        public void AddComponents(params Component[] p_components)
        {
            foreach (Component component in p_components)
            {
                component.SetOwner(this);
                m_components.Add(component);
            }
            foreach (Component component in p_components)
            {
                component.DoInit();
            }
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in m_components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public void Destroy()
        {
            if (!m_alive)
            {
                return;
            }
            m_alive = false;
            OnDestroy();
            foreach (Component component in m_components)
            {
                component.OnEntityDestroyed();
            }
            EntityManager.instance.Remove(this);
        }

        public void GoToFront()
        {
            EntityManager.instance.MoveToFront(this);
        }

        internal void ManagerUpdate(float p_delta)
        {
            UpdateComponents(p_delta);
            if (m_alive)
            {
                Update(p_delta);
            }
        }

        protected void UpdateComponents(float p_delta)
        {
            foreach (Component component in m_components.ToArray())
            {
                if (component.Enabled && m_alive)
                {
                    component.DoUpdate(p_delta);
                }
            }
        }

        protected virtual void Update(float p_delta) { }

        public virtual void Draw() { }

        protected virtual void OnDestroy() { }
    }
}
