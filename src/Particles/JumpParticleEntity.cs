/*
 * Plays one-shot sprite animations at a world position. The static factories pick the sprite set
 * and the frame duration; the splash variant also plays an enter or exit sound. Update derives the
 * frame index from elapsed time and destroys the entity once it passes the last frame. Draw maps
 * the position through the camera. The factories keep no reference to the entity they create.
 */
using Microsoft.Xna.Framework;
using EntityComponent;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.Particles
{
    class JumpParticleEntity : Entity
    {
        /// <summary>
        /// The normal jump dust runs at 30 frames per second. The water variants below use 15.
        /// </summary>
        const float TIME_STEP = 1 / 30f;

        Vector2 m_draw_dst;

        float m_timer;
        Sprite[] m_sprites;
        float m_time_step;

        int m_sprite_index;

        public static void CreateParticle(int x, int y)
        {
            new JumpParticleEntity(x, y, JKContentManager.Particles.JumpParticleSprites, TIME_STEP);
        }

        public static void CreateWaterParticle(int x, int y)
        {
            new JumpParticleEntity(x, y, JKContentManager.Particles.JumpParticleSpritesWater, 1 / 15.0f);
        }

        public static void CreateWaterSplashParticle(Point p_pos, bool p_enter)
        {
            // Entering water plays the enter splash sound and leaving plays the exit one. The
            // sprites are the same either way.
            if (p_enter)
            {
                JKContentManager.Audio.WaterSplashEnter.Play();
            }
            else
            {
                JKContentManager.Audio.WaterSplashExit.Play();
            }

            CreateWaterSplashParticle(p_pos.X, p_pos.Y);
        }

        public static void CreateWaterSplashParticle(int x, int y)
        {
            new JumpParticleEntity(x, y, JKContentManager.Particles.WaterSplashSprites, 1 / 15.0f);
        }

        private JumpParticleEntity(int x, int y, Sprite[] p_sprites, float p_time_step)
        {
            m_time_step = p_time_step;

            m_sprites = p_sprites;

            m_draw_dst = new Vector2(x, y);
        }

        protected override void Update(float p_delta)
        {
            m_timer += p_delta;

            // The frame comes from total time, not a counter. With a timer of 0.1 and a step of
            // 1/30 the index is 3, so frames can be skipped on slow updates.
            m_sprite_index = (int)(m_timer / m_time_step);

            // An index equal to the frame count means the animation has finished.
            if (m_sprite_index >= m_sprites.Length)
            {
                Destroy();
            }
        }

        public override void Draw()
        {
            m_sprites[m_sprite_index].Draw(Camera.TransformVector2(m_draw_dst), SpriteEffects.None);
        }
    }
}
