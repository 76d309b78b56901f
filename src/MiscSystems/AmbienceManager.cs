/*
 * Wraps a sound so that volume changes and stops are faded over time rather than applied at once.
 * FadeAmbience stores the requested volume, cancels whatever fade is running, and starts a
 * FadeRoutine whose per-tick callback linearly interpolates the wrapped sound's volume.
 * StopFadeRoutine does the same and also stops the sound once the volume reaches zero. Play resets
 * the volume to zero and re-applies the stored target, so each start fades in. Only one fade is
 * tracked at a time, in m_fade.
 */
using Microsoft.Xna.Framework;
using JumpKing.XnaWrappers;
using System;

namespace JumpKing.MiscSystems
{
    class FadeRoutine
    {
        TimerCallback.UpdateRoutine m_update;
        int m_ticks;
        float m_from;
        float m_to;
        protected IJKSound m_sound;

        public void Cancel()
        {
            if(m_update != null)
            {
                m_update.Cancel();
            }
        }

        public FadeRoutine(float p_from, float p_to, float p_time, IJKSound p_sound)
        {
            m_sound = p_sound;
            m_from = p_from;
            m_to = p_to;
            // Seconds are turned into ticks at 60 per second, so a 1.5 s fade runs for 90 ticks.
            m_ticks = (int)(p_time * 60.0f);
            m_update = Game1.callbackManager.CreateRoutine(m_ticks, _RoutineUpdate);
        }

        protected virtual void _RoutineUpdate()
        {
            // The fraction climbs toward 1 as TicksLeft falls. With 90 ticks and 45 left it is
            // 0.5, which puts the volume halfway between m_from and m_to.
            var t_fraction = 1.0f - ((float)m_update.TicksLeft / (float)m_ticks);

            m_sound.Volume = (m_from * (1.0f - t_fraction) + m_to * t_fraction);
        }
    }

    class StopFadeRoutine : FadeRoutine
    {
        public StopFadeRoutine(float p_from, float p_to, float p_time, IJKSound p_sound) : base(p_from, p_to, p_time, p_sound) { }

        protected override void _RoutineUpdate()
        {
            base._RoutineUpdate();

            // The exact zero test only passes when the target is 0 and the fraction has reached
            // exactly 1. Only then is the sound stopped.
            if(m_sound.Volume == 0)
            {
                m_sound.Stop();
            }
        }
    }

    class FadeAmbience : IJKSound
    {
        IJKSound m_sound;

        float m_fade_out_time;
        float m_fade_in_time;

        float m_target_volume;

        public FadeAmbience(IJKSound p_sound, float p_fade_out_time, float p_fade_in_time)
        {
            m_sound = p_sound;
            // The sound starts silent, so the first Volume assignment or Play fades it in from
            // zero.
            m_sound.Volume = 0.0f;
            m_fade_in_time = p_fade_in_time;
            m_fade_out_time = p_fade_out_time;
        }

        public bool IsLooped
        {
            get { return m_sound.IsLooped;}
            set { m_sound.IsLooped = value;}
        }

        public JKSoundState State
        {
            get { return m_sound.State;}
        }

        FadeRoutine m_fade;

        public float Volume
        {
            get { return m_sound.Volume;}
            set
            {
                // The target is kept so that Play can fade back up to it later.
                m_target_volume = value;

                // The running fade is cancelled first, so two routines never write the volume at
                // once.
                StopFade();

                // Lowering the volume uses the fade-out time. Raising it, or keeping it equal,
                // uses the fade-in time. A time of zero sets the volume immediately.
                if(value < m_sound.Volume)
                {
                    if (m_fade_out_time == 0.0f)
                    {
                        m_sound.Volume = value;
                    }
                    else
                    {
                        m_fade = new FadeRoutine(m_sound.Volume, value, m_fade_out_time, m_sound);
                    }
                }
                else
                {
                    if (m_fade_in_time == 0.0f)
                    {
                        m_sound.Volume = value;
                    }
                    else
                    {
                        m_fade = new FadeRoutine(m_sound.Volume, value, m_fade_in_time, m_sound);
                    }
                }
            }
        }

        void StopFade()
        {
            if(m_fade != null)
            {
                m_fade.Cancel();
            }
        }

        public TimeSpan Duration
        {
            get { return m_sound.Duration;}
        }

        public void Pause()
        {
            m_sound.Pause();
        }

        public void Play()
        {
            StopFade();

            // Zeroing the volume first makes the setter below take the fade-in branch, fading from
            // 0 up to the stored target.
            m_sound.Volume = 0.0f;
            Volume = m_target_volume;

            m_sound.Play();
        }

        public void Resume()
        {
            m_sound.Resume();
        }

        public void Stop()
        {
            StopFade();

            // With no fade-out time the sound stops at once. Otherwise it fades to 0 and then
            // stops. m_target_volume is left unchanged, so the next Play restores it.
            if (m_fade_out_time == 0.0f)
            {
                m_sound.Stop();
            }
            else
            {
                m_fade = new StopFadeRoutine(m_sound.Volume, 0.0f, m_fade_out_time, m_sound);
            }
        }
    }
}
