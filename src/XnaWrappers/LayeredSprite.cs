/*
 * Combines a base sprite and any number of extra layers into one Sprite that draws all of them at
 * the same position, size and effect. Every Draw overload walks Sprites in list order, base first,
 * so later layers are drawn after earlier ones.
 */
using JumpKing.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace JumpKing.XnaWrappers
{
    internal class LayeredSprite : Sprite
    {
        /// <summary>
        /// Returns the live list, so layers added or removed later change what every Draw call
        /// renders.
        /// </summary>
        public List<Sprite> Sprites { get => m_sprites; }
        private List<Sprite> m_sprites = new List<Sprite>();

        public LayeredSprite(Sprite p_sprite, params Sprite[] p_layers)
        {
            Sprites.Add(p_sprite);
            foreach (Sprite sprite in p_layers)
            {
                Sprites.Add(sprite);
            }
        }

        public override void Draw(float x, float y, SpriteEffects p_effect = SpriteEffects.None)
        {
            foreach (Sprite layer in Sprites)
            {
                layer.Draw(x, y, p_effect);
            }
        }

        public override void Draw(Rectangle p_dst, SpriteEffects p_effect = SpriteEffects.None)
        {
            foreach (Sprite layer in Sprites)
            {
                layer.Draw(p_dst, p_effect);
            }
        }

        public override void Draw(Vector2 p_pos, SpriteEffects p_effect = SpriteEffects.None)
        {
            foreach (Sprite layer in Sprites)
            {
                layer.Draw(p_pos, p_effect);
            }
        }
    };
}
