/*
 * Draws a hidden wall that fades out while the player's hitbox overlaps any of its hitboxes, then
 * fades back in. Each update compares the current overlap with the previous one to catch the
 * moments the player enters and leaves, and plays the configured sounds then. The overlap also
 * drives a small fade helper, whose alpha Draw applies to the sprite.
 */
using EntityComponent;
using JumpKing.Player;
using JumpKing.Props;
using JumpKing.XnaWrappers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace JumpKing.Props.RaymanWall
{
    class RaymanWallEntity : Entity
    {
        private const float FADE_DURATION = 0.2f;

        private Sprite m_sprite;
        private RaymanData m_data;
        private Vector2 m_position;
        private Fade m_fade;
        /// <summary>
        /// Defaults to the common Rayman sound unless sfx_info names another; the sound for leaving
        /// defaults to none.
        /// </summary>
        private IJKSound m_appear_sfx;
        private IJKSound m_disappear_sfx;
        private bool m_last_touch;
        /// <summary>
        /// Once this is false, the wall plays no more sounds unless its play mode is PlayEveryTime.
        /// </summary>
        private bool m_do_play_sfx = true;

        public RaymanWallEntity(RaymanData p_data, int screen_index1)
        {
            m_fade = new Fade(FADE_DURATION);
            m_data = p_data;
            m_sprite = JKContentManager.Props.RaymanSprites[p_data.texture_name];
            m_position = p_data.Position.ToVector2();

            m_appear_sfx = JKContentManager.Audio.RaymanSFX;
            m_disappear_sfx = null;
            if (p_data.sfx_info != null)
            {
                if (p_data.sfx_info.sfx_name_enable != null)
                {
                    m_appear_sfx = JKContentManager.Audio.Music.event_music[p_data.sfx_info.sfx_name_enable];
                }

                if (p_data.sfx_info.sfx_name_disable != null)
                {
                    m_disappear_sfx = JKContentManager.Audio.Music.event_music[p_data.sfx_info.sfx_name_disable];
                }
            }
        }

        private void PlaySFX(IJKSound p_sound)
        {
            if (p_sound != null && m_do_play_sfx)
            {
                p_sound.Play();
            }
        }

        private void OnTouch()
        {
            if (m_do_play_sfx)
            {
                PlaySFX(m_appear_sfx);
            }
        }

        private void OnTouchRemove()
        {
            if (m_do_play_sfx)
            {
                PlaySFX(m_disappear_sfx);
            }

            // Sounds are switched off the first time the player leaves; PlayEveryTime turns them
            // back on, so every later touch and leave plays again.
            m_do_play_sfx = false;

            if (m_data.sfx_info != null && m_data.sfx_info.play_mode == RayManSFX.PlayMode.PlayEveryTime)
            {
                m_do_play_sfx = true;
            }
        }

        protected override void Update(float p_delta)
        {
            bool is_touching = TouchPlayer();

            // Only the update where the overlap starts or ends triggers a sound, so standing
            // inside the wall plays nothing more.
            if (!m_last_touch && is_touching)
            {
                OnTouch();
            }

            if (m_last_touch && !is_touching)
            {
                OnTouchRemove();
            }

            m_last_touch = is_touching;
            m_fade.Update(is_touching, p_delta);
        }

        private bool TouchPlayer()
        {
            // The player is looked up on every update; with no player entity the wall counts as
            // untouched and fades back in.
            PlayerEntity player = EntityManager.instance.Find<PlayerEntity>();
            if (player == null)
            {
                return false;
            }
            
            Rectangle player_hitbox = player.GetComponent<BodyComp>().GetHitbox();
            // The hitboxes are in world space; PropManager runs CorrectPosition before creating
            // the entity, which fills them from the sprite when none were listed.
            foreach (Rectangle hitbox in m_data.hitboxes)
            {
                if (player_hitbox.Intersects(hitbox))
                {
                    return true;
                }
            }

            return false;
        }

        public override void Draw()
        {
            // The sprite comes from common content, so its alpha is set right before each draw;
            // walls that use the same texture each draw with their own fade.
            m_sprite.SetAlpha(m_fade.Alpha);
            m_sprite.Draw(Camera.TransformVector2(m_position), SpriteEffects.None);
        }

        private void DebugDraw()
        {
            JKContentManager.Pixel.sprite.SetAlpha(m_fade.Alpha);
            foreach (Rectangle hitbox in m_data.hitboxes)
            {
                JKContentManager.Pixel.sprite.Draw(Camera.TransformRect(hitbox), SpriteEffects.None);
            }
            JKContentManager.Pixel.sprite.SetAlpha(1);
        }

        private class Fade
        {
            private float m_alpha;
            private float m_duration;

            private Color m_color = Color.White;

            public Fade(float p_duration)
            {
                m_duration = p_duration;
            }

            public void Update(bool p_touching, float p_delta)
            {
                // Alpha falls while the wall is touched and rises otherwise, at 1 / duration per
                // second. With 0.2 s and 1/60 s updates, each step is about 0.083, so a full fade
                // takes 12 updates. Alpha starts at 0, so a new wall fades in.
                float dir = p_touching ? -1 : 1;
                m_alpha += dir * p_delta / m_duration;
                m_alpha = Math.Min(1, m_alpha);
                m_alpha = Math.Max(0, m_alpha);
                m_color.A = (byte)(m_alpha * 255);
            }

            public float Alpha
            {
                get { return m_alpha; }
            }

            public Color GetColor()
            {
                return m_color;
            }
        }
    }
}
