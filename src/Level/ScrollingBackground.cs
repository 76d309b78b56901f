/*
 * Animates and draws horizontally scrolling layers described by ScrollingBGdata. Each Layer owns
 * its sprite frames, a frame timer, and a horizontal offset that wraps within the level width.
 * Update gives every layer the same scroll distance (delta times scroll_speed), which each layer
 * scales by its own multiplier. Drawing is split into a background pass and a foreground pass that
 * LevelScreen calls around its main art, and each layer's mode decides which pass draws it.
 */
using JumpKing.JKMemory;
using JumpKing.Level.Data;
using JumpKing.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace JumpKing.Level
{
    internal class ScrollingBackground
    {
        public ScrollingBGdata Info { get { return m_data; } }

        private class Layer
        {
            public Layer(ScrollingBGdata.Layer p_layer)
            {
                m_layer_data = p_layer;
                Texture2D texture = JKContentManager.ScrollingBackgrounds[p_layer.texture];
                // Without animation the layer is one sprite covering the whole texture, with a
                // one-entry frame list.
                if (p_layer.animation == null)
                {
                    m_frames = new float[]{1};
                    m_sprites = new Sprite[]{Sprite.CreateSprite(texture)};
                }
                else
                {
                    m_sprites = ContentUtil.SpriteChopUtilGrid(texture, p_layer.animation.sheet_cells);
                    m_frames = p_layer.animation.frames;
                    // Without explicit durations each sheet cell gets 1/fps, e.g. fps 8 gives
                    // 0.125 per frame; fps 0 gives infinite durations, so the first frame is held.
                    if (m_frames == null || m_frames.Length == 0)
                    {
                        m_frames = new float[m_sprites.Length];
                        for(int i=0; i < m_frames.Length; i++)
                        {
                            m_frames[i] = 1.0f / p_layer.animation.fps;
                        }
                    }
                }
                m_frame_index = new WrappedIndex(m_frames.Length);

                position = p_layer.position;
                scroll_multiplier = p_layer.scroll_multiplier;
            }

            private int GetSpriteIndex()
            {
                // Frame and sprite counts may differ, and the modulo folds the frame index onto
                // the sprites: 6 frames over 4 sprites show sprite 1 at frame 5.
                return m_frame_index.Index % m_sprites.Length;
            }

            private int Width { get { return m_sprites[0].source.Width; } }
            private int Height { get { return m_sprites[0].source.Height; } }

            public void Update(float p_move, float p_delta)
            {
                // m_timer is the layer's horizontal offset in pixels, moved by the scaled scroll
                // distance.
                m_timer += p_move * scroll_multiplier;

                m_frame_timer += p_delta;
                // Several frames can pass in one call when p_delta is longer than a frame; the
                // leftover time carries into the next frame.
                while (m_frame_timer > m_frames[m_frame_index.Index])
                {
                    m_frame_timer -= m_frames[m_frame_index.Index];
                    m_frame_index.Index++;
                }

                // Wraps the offset into the range 0 to PIXEL_WIDTH, both ends included because the
                // checks are strict.
                while (m_timer < 0)
                {
                    m_timer += LevelManager.PIXEL_WIDTH;
                }
                while (m_timer > LevelManager.PIXEL_WIDTH)
                {
                    m_timer -= LevelManager.PIXEL_WIDTH;
                }
            }


            public void DrawBackground()
            {
                // Any mode other than Foreground draws in the background pass.
                if (m_layer_data.layer_mode == LayerMode.Foreground)
                {
                    return;
                }
                Draw();
            }

            public void DrawForeground()
            {
                if (m_layer_data.layer_mode == LayerMode.Background)
                {
                    return;
                }
                Draw();
            }

            public ScrollingBGdata.Layer m_layer_data;

            private void Draw()
            {
                // Two copies one level width apart cover the screen: with a level width of, say,
                // 480 and an offset of 100, they start at x -380 and 100, plus the centring
                // offset. As the offset wraps, both jump back by one width. Y is position minus
                // the frame height.
                int centre_offset = (LevelManager.PIXEL_WIDTH-Width) / 2;
                int left_x = (int)(m_timer - LevelManager.PIXEL_WIDTH) + centre_offset;
                int right_x = left_x + LevelManager.PIXEL_WIDTH;
                sprite.Draw(new Vector2(left_x, position - Height), SpriteEffects.None);
                sprite.Draw(new Vector2(right_x, position - Height), SpriteEffects.None);
            }

            private Sprite sprite
            {
                get { return m_sprites[GetSpriteIndex()]; }
            }


            private WrappedIndex m_frame_index;

            private Sprite[] m_sprites;
            private float[] m_frames;

            public int position;
            public float scroll_multiplier;

            private float m_timer = 0;
            private float m_frame_timer = 0;
        }

        public ScrollingBackground(ScrollingBGdata p_data)
        {
            m_data = p_data;
            m_scroll_speed = p_data.scroll_speed;
            m_layers = new Layer[p_data.layers.Length];
            {
                for(int i=0; i < p_data.layers.Length; i++)
                {
                    var data = p_data.layers[i];
                    m_layers[i] = new Layer(data);
                }
            }
        }

        /// <summary>
        /// Returns null for missing data, so a screen without a scrolling background holds null,
        /// which LevelScreen checks before each use.
        /// </summary>
        public static ScrollingBackground CreateNew(ScrollingBGdata p_data)
        {
            if (p_data == null)
            {
                return null;
            }
            return new ScrollingBackground(p_data);
        }

        public void Update(float p_delta)
        {
            foreach (var layer in m_layers)
            {
                // The scroll distance is delta times the shared speed, and the layer multiplies it
                // by its own scroll_multiplier.
                layer.Update(p_delta * m_scroll_speed, p_delta);
            }
        }

        public void DrawBackground()
        {
            foreach (var layer in m_layers)
            {
                layer.DrawBackground();
            }
        }

        public void DrawForeground()
        {
            foreach (var layer in m_layers)
            {
                // Background-mode layers are filtered inside Layer.DrawForeground, so this pass
                // draws only non-Background layers.
                if (m_data.foreground || (layer.m_layer_data.layer_mode != LayerMode.Background))
                {
                    layer.DrawForeground();
                }
            }
        }

        private Layer[] m_layers;

        private float m_scroll_speed;

        private ScrollingBGdata m_data;
    }
}
