/*
 * Represents one shake source. It holds an amplitude (x, y) and an intensity, and on each Update
 * it flips the sign of its offset at a rate set by the intensity. The result is an offset
 * alternating between (x, y) and (-x, -y), which ScreenshakeManager adds up. Disposing removes the
 * controller from its manager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using System;
using TimerCallback;

namespace JumpKing.MiscSystems
{
    public class ScreenShakeController : IDisposable
    {
        public int x;
        public int y;
        public float intensity;
        ScreenshakeManager m_manager;
        int m_tick;
        Point m_current;
        Point m_flip = new Point(1, 1);

        internal ScreenShakeController(ScreenshakeManager p_manager)
        {
            m_manager = p_manager;
        }

        public void SetIntensity(float p_intensity)
        {
            intensity = p_intensity;
        }

        public void SetScreenshake(Point p_screenshake)
        {
            SetScreenshake(p_screenshake.X, p_screenshake.Y);
        }

        public void SetScreenshake(int p_x, int p_y)
        {
            x = p_x;
            y = p_y;
        }

        public Point GetCurrent()
        {
            return m_current;
        }

        internal void Update(float p_delta)
        {
            // An intensity of 0 turns the source off and zeroes its offset at once.
            if(intensity == 0)
            {
                m_current = Point.Zero;
                return;
            }

            var t_fps = 1.0f / p_delta;

            // A flip happens once m_tick reaches 1 + (1 - intensity) * fps. At 60 fps, intensity 1
            // flips every frame, while 0.5 waits 31 frames, about twice per second.
            if(m_tick >= 1 + (1.0f - intensity) * t_fps)
            {
                m_tick = 0;
                OnTick();
            }

            ++m_tick;
        }

        void OnTick()
        {
            // m_flip starts at (1, 1), so the first tick gives (-x, -y).
            m_flip.X *= -1;
            m_flip.Y *= -1;
            m_current.X = m_flip.X * x;
            m_current.Y = m_flip.Y * y;
        }

        public void Dispose()
        {
            m_manager.RemoveController(this);
        }
    }
}
