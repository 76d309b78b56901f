/*
 * World item that can be picked up. It adds its state to the save's world-item list if that list
 * lacks it, draws its sprite at the state's position, and gives a WorldItemComp the hitbox used
 * for pickup.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.MiscEntities.WorldItems.Entities
{
    class BasicWorldItemEntity : EntityComponent.Entity
    {
        Sprite m_sprite;
        WorldItemState m_state;
        Microsoft.Xna.Framework.Vector2 m_render_pos;

        public BasicWorldItemEntity(WorldItemState p_state, Sprite p_sprite, Microsoft.Xna.Framework.Point p_hitbox_size)
        {
            if (!SaveThread.SaveLube.GetWorldItems().Contains(p_state))
                SaveThread.SaveLube.AddWorldItem(p_state);
            

            m_state = p_state;

            m_sprite = p_sprite;
            m_render_pos = p_state.position.ToVector2();
            Microsoft.Xna.Framework.Rectangle rect = new Microsoft.Xna.Framework.Rectangle();
            rect.Location = p_state.position;
            rect.Width = p_hitbox_size.X;
            rect.Height = p_hitbox_size.Y;
            // Shifts the box by its size times the sprite center. A 10x10 size with center (0.5,
            // 0.5) moves it up and left by (5, 5), which centers it on the position.
            rect.Location = rect.Location - (p_hitbox_size.ToVector2() * m_sprite.center).ToPoint();
            AddComponents(
                new WorldItemComp(m_state, rect)
            );
        }

        public override void Draw()
        {
            m_sprite.Draw(Camera.TransformVector2(m_render_pos));
        }
    }
}
