/*
 * Lets one sound effect overlap itself by keeping a small pool of JKSound voices, three by
 * default, all made from the same SoundEffect, and picking the next voice on each play. It reports
 * itself as never looped and always Stopped, while volume, pause, resume and stop go to every
 * voice.
 */
using JumpKing.PlayerPreferences;
using JumpKing.Util;
using Microsoft.Xna.Framework.Audio;
using System;
using System.Collections.Generic;

namespace JumpKing.XnaWrappers
{
    public class OneShotSound : IJKSound
    {
        private const int POOL_SIZE = 3;

        public OneShotSound(SoundEffect p_sound, SoundType p_type, int p_pool_size = POOL_SIZE)
        {
            m_index = new WrappedIndex(p_pool_size);
            for (int i = 0; i < p_pool_size; ++i)
            {
                m_sound.Add(new JKSound(p_sound, p_type));
            }
        }

        private WrappedIndex m_index;
        /// <summary>
        /// Starts at 0 and is only reported back; the voices keep their own volume of 1 until
        /// Volume is set.
        /// </summary>
        private float m_volume;
        private List<JKSound> m_sound = new List<JKSound>();

        #region IJKSound implementation

        public bool IsLooped { get { return false; } set { } }
        public JKSoundState State
        {
            get { return JKSoundState.Stopped; }
        }

        public float Volume
        {
            get { return m_volume; }
            set
            {
                m_volume = value;
                foreach (JKSound sound in m_sound)
                {
                    sound.Volume = m_volume;
                }
            }
        }

        /// <summary>
        /// Needs at least one voice. All voices share one SoundEffect, so the first one's length
        /// stands for all of them.
        /// </summary>
        public TimeSpan Duration { get { return m_sound[0].Duration; } }

        public void Pause()
        {
            foreach (JKSound sound in m_sound)
            {
                sound.Pause();
            }
        }

        public void Play()
        {
            PlayOneShot();
        }

        public void Resume()
        {
            foreach (JKSound sound in m_sound)
            {
                sound.Resume();
            }
        }

        public void Stop()
        {
            foreach (JKSound sound in m_sound)
            {
                sound.Stop();
            }
        }
        public void PlayOneShot()
        {
            // Advances before choosing, so successive plays use different voices; if the chosen
            // voice is still playing, it is left alone and this play is skipped.
            m_index.Index += 1;
            JKSound sound = m_sound[m_index.Index];
            if (sound.State != JKSoundState.Playing)
            {
                sound.Play();
            }
        }


        #endregion
    }

}
