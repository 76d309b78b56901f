/*
 * Animates a scenery prop by cycling through its sprites, with each frame given its own duration,
 * and draws it only while the camera shows the prop's screen. The constructor converts the
 * screen-relative position into world coordinates and builds the table of frame durations. Update
 * spends elapsed time against that table, and Draw picks the sprite for the current frame.
 */
using EntityComponent;
using JumpKing.Level;
using JumpKing.Props;
using JumpKing.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace JumpKing.Props
{
    // basic prop that goes in a loop, which is almost all of them
    class LoopingProp : Entity
    {
        private const float TIME_STEP_BONFIRE = 0.1f;
        private const float TIME_STEP_CANDLE = 0.2f;
        private const float TIME_STEP_DUNGEON_TORCH = 0.2f;

        private Sprite[] m_sprites;
        private Vector2 m_position;
        private float m_time_step;
        private int m_screen;

        private bool m_flipped;

        private float[] m_frames;
        private float m_timer;
        private int _index;
        WrappedIndex m_frame_index;

        public LoopingProp(Sprite[] p_sprites, float p_time_step, Point p_position, int p_screen_index1, bool p_random_start, bool p_flipped, float[] p_frames)
        {
            m_flipped = p_flipped;
            m_position = p_position.ToVector2();
            // The incoming screen index is 1-based; the stored one is 0-based so it can be
            // compared with Camera.CurrentScreen.
            m_screen = p_screen_index1 - 1;
            m_sprites = p_sprites;
            m_time_step = p_time_step;
            // Screens stack upward 360 units apart; for example, screen index 3 with Y = 100 gives
            // Y = 100 - 2 * 360 = -620.
            m_position.Y -= m_screen * LevelManager.PIXEL_HEIGHT;

            if (p_frames == null)
            {
                m_frames = new float[p_sprites.Length];
                for (int i = 0; i < m_frames.Length; i++)
                {
                    m_frames[i] = p_time_step;
                }
            }
            else
            {
                m_frames = p_frames;
            }

            m_frame_index = new WrappedIndex(m_frames.Length);

            if (p_random_start)
            {
                // The first Update spends a start offset of up to 100 seconds, so copies of the
                // same prop don't animate in step.
                m_timer = (float)Game1.random.NextDouble() * 100;
            }
        }

        private int Index
        {
            get
            {
                return _index;
            }
            set
            {
                // Wraps the frame index onto the sprite array, so a frames table longer than the
                // sprite list starts reusing sprites from the beginning.
                _index = value % m_sprites.Length;
            }
        }

        protected override void Update(float p_delta)
        {
            m_timer += p_delta;
            // One update can skip several frames; for example, 0.1 s frames and a timer of 0.25 s
            // advance two frames and leave 0.05 s.
            while (true)
            {
                if (m_timer <= m_frames[m_frame_index.Index])
                {
                    break;
                }

                m_timer -= m_frames[m_frame_index.Index];
                m_frame_index.Index++;
            }
            if (m_timer < 0)
            {
                m_timer = 0;
            }

            Index = m_frame_index.Index;
        }

        public override void Draw()
        {
            if (m_screen != Camera.CurrentScreen)
            {
                return;
            }

            Sprite sprite = m_sprites[Index];
            SpriteEffects efx = m_flipped ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            sprite.Draw(Camera.TransformVector2(m_position), efx);
        }
    }
}
