/*
 * Display-only world item. Like BasicWorldItemEntity it adds its state to the save's world-item
 * list, but it has no pickup hitbox. It stays in the scene until its state leaves that list,
 * whether through RemoveAllItemsOfType or any other removal. CheckIfRemoved then destroys it on
 * its next update.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.MiscEntities.WorldItems.Entities
{
    class WorldItemEntityDisplay : EntityComponent.Entity
    {
        Sprite m_sprite;
        WorldItemState m_state;
        Microsoft.Xna.Framework.Vector2 m_render_pos;

        public WorldItemEntityDisplay(WorldItemState p_state, Sprite p_sprite)
        {
            if (!SaveThread.SaveLube.GetWorldItems().Contains(p_state))
                SaveThread.SaveLube.AddWorldItem(p_state);

            m_state = p_state;

            m_sprite = p_sprite;
            m_render_pos = p_state.position.ToVector2();

            AddComponents(
                new CheckIfRemoved(p_state)
            );
        }

        public override void Draw()
        {
            m_sprite.Draw(Camera.TransformVector2(m_render_pos));
        }

        /// <summary>
        /// Removes every displayed item of the given type from both the save list and the scene.
        /// Matching compares the item field of each stored WorldItemState.
        /// </summary>
        public static void RemoveAllItemsOfType(Items p_item)
        {
            var items = EntityComponent.EntityManager.instance.FindAll<WorldItemEntityDisplay>();
            foreach (var item in items)
            {
                if (item.m_state.item == p_item)
                {
                    SaveThread.SaveLube.RemoveWorldItem(item.m_state);
                    item.Destroy();
                }
            }
        }

        class CheckIfRemoved : EntityComponent.Component
        {
            WorldItemState m_state;
            public CheckIfRemoved(WorldItemState p_state)
            {
                m_state = p_state;
            }

            protected override void Update(float p_delta)
            {
                // Checks every update, so a removal made elsewhere in the save list also removes
                // this display.
                if (!SaveThread.SaveLube.GetWorldItems().Contains(m_state))
                {
                    DestroyGameObject();
                }
            }
        }
    }
}
