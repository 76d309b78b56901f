/*
 * Wraps one SoundEffectInstance for a sound of a given SoundType and applies the player's sound
 * preferences to its output volume. Every constructed JKSound registers itself in a static list,
 * so OnSoundSettingsChange can push new preferences to all live sounds; Dispose removes it again.
 */
using JumpKing.PlayerPreferences;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using System;
using System.Collections.Generic;

namespace JumpKing.XnaWrappers
{
    public class JKSound : IJKSound, IDisposable
    {
        private static List<JKSound> _instances = new List<JKSound>();
        public static void OnSoundSettingsChange(SoundPrefs p_prefs)
        {
            foreach (JKSound sound in _instances)
            {
                sound._OnSoundSettingsChange(p_prefs);
            }
        }

        public JKSound(SoundEffect p_sound, SoundType p_type)
        {
            m_type = p_type;

            m_sound = p_sound;
            m_instance = p_sound.CreateInstance();
            _instances.Add(this);
            // _volume is already 1 here from its field initializer, so a new sound starts at the
            // master level when its type is enabled.
            _RefreshVolume(ISettingManager<SoundPrefsRuntime, SoundPrefs>.instance.GetPrefs());
        }

        public SoundType soundType => m_type;

        private SoundEffect m_sound;
        private SoundEffectInstance m_instance;
        private SoundType m_type;

        public TimeSpan Duration => m_sound.Duration;

        public void Dispose()
        {
            // Disposes the SoundEffect passed to the constructor as well as the instance.
            this.m_instance.Dispose();
            this.m_sound.Dispose();
            _instances.Remove(this);
        }
        private void _OnSoundSettingsChange(SoundPrefs p_prefs)
        {
            _RefreshVolume(p_prefs);
        }

        public bool IsLooped
        {
            get => m_instance.IsLooped;
            set { m_instance.IsLooped = value; }
        }

        private bool CheckIfEnabled(SoundPrefs p_prefs)
        {
            // Maps the type to its on/off preference; any other SoundType throws.
            switch (m_type)
            {
                case SoundType.SFX:
                    return p_prefs.sfx_on;
                case SoundType.Ambience:
                    return p_prefs.ambience_on;
                case SoundType.Music:
                    return p_prefs.music_on;
                default:
                    throw new Exception("missing type!");
            }
        }

        public JKSoundState State
        {
            get
            {
                switch (m_instance.State)
                {
                    case SoundState.Playing:
                        return JKSoundState.Playing;
                    case SoundState.Paused:
                        return JKSoundState.Paused;
                    // Stopped and any other instance state report Stopped.
                    default:
                        return JKSoundState.Stopped;
                }
            }
        }

        public float Volume
        {
            get => _volume;
            set
            {
                _volume = value;

                _RefreshVolume(ISettingManager<SoundPrefsRuntime, SoundPrefs>.instance.GetPrefs());
            }
        }

        private float _volume = 1f;

        private void _RefreshVolume(SoundPrefs p_prefs)
        {
            // Effective volume is this sound's own volume times master, or silence when the
            // category is off; Volume 0.5 with master 0.8 gives 0.4.
            m_instance.Volume = CheckIfEnabled(p_prefs) ? Volume * p_prefs.master : 0f;
        }

        public void Play()
        {
            m_instance.Play();
        }
        public void Pause()
        {
            m_instance.Pause();
        }
        public void Resume()
        {
            m_instance.Resume();
        }
        public void Stop()
        {
            m_instance.Stop();
        }
        public void PlayOneShot()
        {
            // Starts playback only when the sound is not already playing, so repeated calls do not
            // restart it.
            if (State != JKSoundState.Playing)
            {
                Play();
            }
        }
    }
}
