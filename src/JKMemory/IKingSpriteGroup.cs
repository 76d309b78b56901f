/*
 * Holds a group of sprites keyed by integer, filled in one step when SampleSprites swaps in the
 * dictionary that the subclass's MySampleSprites builds from a texture. The generic accessors turn
 * an enum key into an int with Convert.ToInt32, so an enum member and its underlying value reach
 * the same entry.
 */
using JumpKing;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace JumpKing.JKMemory
{
    public abstract class IKingSpriteGroup
    {
        private Dictionary<int, Sprite> m_key_sprites = new Dictionary<int, Sprite>();

        public int Count { get { return m_key_sprites.Count; } }

        protected abstract Dictionary<int, Sprite> MySampleSprites(Texture2D p_tex);

        public void SampleSprites(Texture2D p_tex) { this.m_key_sprites = this.MySampleSprites(p_tex); }

        internal Sprite _GetSprite(int p_key)
        {
            // Throws KeyNotFoundException for a key that the sampled dictionary lacks.
            return m_key_sprites[p_key];
        }

        internal Sprite _SetSprite(int p_key, Sprite p_sprite)
        {
            return m_key_sprites[p_key] = p_sprite;
        }

        internal Sprite _GetSprite<T>(T p_key) where T : System.IConvertible
        {
            {
                // The IConvertible constraint also admits numbers and strings, so the enum-only
                // rule is checked when the method runs.
                if (!typeof(T).IsEnum)
                {
                    throw new ArgumentException("T has to be an enum");
                }
            }
            return m_key_sprites[System.Convert.ToInt32(p_key)];
        }

        internal Sprite _SetSprite<T>(T p_key, Sprite p_sprite)
        {
            {
                if (!typeof(T).IsEnum)
                {
                    throw new ArgumentException("T has to be an enum");
                }
            }

            return m_key_sprites[System.Convert.ToInt32(p_key)] = p_sprite;
        }

    }
}
