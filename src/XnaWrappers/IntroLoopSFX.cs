/*
 * Plays an intro sound once, then hands off to a looping sound when the intro's length has
 * elapsed, using a callback timer from JumpGame.callbackManager. The pair is exposed as one
 * IJKSound: volume, pause, resume and stop go to both sounds and to the pending timer.
 */
using JumpKing.PlayerPreferences;
using Microsoft.Xna.Framework.Audio;
using System;

namespace JumpKing.XnaWrappers
{
    public class IntroLoopSFX : IJKSound
    {
        private JKSound m_start;
        private JKSound m_loop;

        private TimerCallback.CallbackTimer m_timer;

        public IntroLoopSFX(JKSound p_start, JKSound p_loop)
        {
            m_start = p_start;
            m_loop = p_loop;

            // Sets the loop sound's IsLooped, since this property maps to m_loop.
            IsLooped = true;
        }

        private void PlayLoop()
        {
            m_loop.Play();
        }

        #region IJKSound implementation

        public bool IsLooped { get { return m_loop.IsLooped; } set { m_loop.IsLooped = value; } }

        public JKSoundState State
        {
            get
            {
                // Reports the intro while it is active and the loop once the intro has stopped.
                if (m_start.State == JKSoundState.Stopped) return m_loop.State;
                return m_start.State;
            }
        }

        public float Volume
        {
            get { return m_start.Volume; }
            set
            {
                m_start.Volume = value;
                m_loop.Volume = value;
            }
        }

        public TimeSpan Duration { get { return m_start.Duration + m_loop.Duration; } }

        public void Pause()
        {
            if (m_timer != null)
            {
                m_timer.Pause();
            }
            m_start.Pause();
            m_loop.Pause();
        }

        public void Play()
        {
            if (m_start.State != JKSoundState.Playing)
            {
                // Forced off so the intro ends and the timer-driven PlayLoop takes over. While the
                // intro is already playing, Play does nothing.
                m_start.IsLooped = false;
                m_start.Play();

                m_timer = JumpGame.callbackManager.CreateTimer(m_start.Duration, PlayLoop);
            }
        }

        public void Resume()
        {
            if (m_timer != null)
            {
                m_timer.Resume();
            }
            m_start.Resume();
            m_loop.Resume();
        }

        public void Stop()
        {
            m_start.Stop();
            m_loop.Stop();
            // Cancelling keeps a pending PlayLoop from starting the loop after a stop.
            if (m_timer != null)
            {
                m_timer.Cancel();
            }
        }

        #endregion
    }
}
