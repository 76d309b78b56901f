/*
 * Holds every live entity in draw order, updates and draws them each frame. Entities may be
 * created, destroyed or moved to the front while the list is being walked, so every walk goes over
 * a copy.
 */
using System.Collections.Generic;
using System.Linq;

namespace EntityComponent
{
    public class EntityManager
    {
        public static EntityManager instance { get; private set; }

        private List<Entity> m_entities = new List<Entity>();

        public EntityManager()
        {
            instance = this;
        }

        /// <summary>
        /// The live entities in draw order (the last is drawn on top).
        /// </summary>
        public IEnumerable<Entity> Entities => m_entities.ToArray();

        internal void Add(Entity p_entity)
        {
            m_entities.Add(p_entity);
        }

        internal void Remove(Entity p_entity)
        {
            m_entities.Remove(p_entity);
        }

        internal void MoveToFront(Entity p_entity)
        {
            if (m_entities.Remove(p_entity))
            {
                m_entities.Add(p_entity);
            }
        }

        public void Update(float p_delta)
        {
            foreach (Entity entity in m_entities.ToArray())
            {
                if (entity.IsAlive && entity.UpdatedByManager)
                {
                    entity.ManagerUpdate(p_delta);
                }
            }
        }

        public void Draw()
        {
            foreach (Entity entity in m_entities.ToArray())
            {
                if (entity.IsAlive)
                {
                    entity.Draw();
                }
            }
        }

        public T Find<T>() where T : Entity
            => m_entities.OfType<T>().FirstOrDefault(e => e.IsAlive);

        public T[] FindAll<T>() where T : Entity
            => m_entities.OfType<T>().Where(e => e.IsAlive).ToArray();

        public void DestroyAll()
        {
            foreach (Entity entity in m_entities.ToArray())
            {
                entity.Destroy();
            }
        }
    }
}
