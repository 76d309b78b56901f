/*
 * Spawns snow puffs whose sprite set depends on the current screen. SnowSettings holds spans of
 * screen indices, each mapped to a sprite set. CreateParticle makes one particle for every span
 * that contains the screen. Each particle runs its frames at 12 per second and destroys itself
 * after the last one.
 */
using EntityComponent;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace JumpKing.Particles
{
    public class SnowParticleEntity : Entity
    {
        [System.Serializable]
        public struct SnowSettings
        {
            public struct SpriteSpan
            {
                public int start;
                public int end;
                public int sprite;

                public bool IsInSpan(int p_value)
                {
                    // Both ends are inclusive, so start 10 and end 12 cover screens 10, 11 and 12.
                    return p_value >= start && p_value <= end;
                }
            }

            public List<SpriteSpan> sprite_spans;
        }

        const float TIME_STEP = 1 / 12.0f;

        Vector2 m_position;

        float m_timer;
        Sprite[] m_sprites;

        int m_sprite_index;

        public static void CreateParticle(int x, int y)
        {
            // Overlapping spans create several particles at one spot. A screen outside every span
            // creates none.
            foreach(var t_span in JKContentManager.Particles.SnowSettings.sprite_spans)
            {
                if (t_span.IsInSpan(Camera.CurrentScreenIndex1))
                {
                    new SnowParticleEntity(x, y, t_span.sprite);
                }
            }
        }

        private SnowParticleEntity(int x, int y, int p_sprite_index)
        {
            // The particle is drawn 3 pixels above the given y.
            m_position = new Vector2(x, y - 3);

            m_sprites = JKContentManager.Particles.GetSnowParticleSprites(p_sprite_index);
        }

        protected override void Update(float p_delta)
        {
            m_timer += p_delta;

            // At 12 frames per second, a timer of 0.25 gives frame index 3.
            m_sprite_index = (int)(m_timer / TIME_STEP);

            if (m_sprite_index >= m_sprites.Length)
            {
                Destroy();
            }
        }

        public override void Draw()
        {
            m_sprites[m_sprite_index].Draw(Camera.TransformVector2(m_position), SpriteEffects.None);
        }
    }
}
