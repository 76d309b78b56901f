/*
 * Plays looping ambience for the screen the camera is on, and loads or unloads those sounds by
 * distance in screens. Save data lists sections that each cover a run of screens. ToInstance
 * expands them into one AmbienceScreen per screen, and every screen in a section shares that
 * section's Ambience array. Each frame, Update first loads or unloads sounds. On a screen change
 * it then stops the old screen's tracks, plays the new screen's tracks and lets the old ones
 * decide whether to fade. Tracks are looked up by name through the static instance, so a manager
 * must be built before any Ambience.track is read.
 */
using EntityComponent;
using JumpKing.Controller;
using JumpKing.JKMemory.ManagedAssets.ThreadLube;
using JumpKing.Level;
using JumpKing.XnaWrappers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JumpKing
{
    public class AmbienceManager : Entity
    {
        /// <summary>
        /// Wraps one named ambience sound. m_playing records whether the current screen wants it,
        /// and m_restart whether it should be faded out once it is no longer wanted.
        /// </summary>
        public class AmbienceTrack
        {
            JKContentManager.Audio.AmbienceSound m_ambience_sound;
            bool m_restart;

            bool m_playing;

            IJKSound m_sound { get { return m_ambience_sound.lube; } }

            void FadeStop()
            {
                m_ambience_sound.volume_fade.Stop();
            }

            float FadeVolume { get { return m_ambience_sound.volume_fade.Volume; } set { m_ambience_sound.volume_fade.Volume = value; } }

            public LubedSound Content { get { return m_ambience_sound.lube; } }

            public AmbienceTrack(JKContentManager.Audio.AmbienceSound p_sound, bool p_restart)
            {
                m_ambience_sound = p_sound;
                m_restart = p_restart;

                m_playing = false;
            }

            /// <summary>
            /// Does not halt playback: it zeroes the fade volume and clears looping so the sound
            /// will not repeat.
            /// </summary>
            public void Stop()
            {
                m_playing = false;
                FadeVolume = 0;
                m_sound.IsLooped = false;
            }

            public void Play(float p_volume)
            {
                m_playing = true;
                FadeVolume = p_volume;
                m_sound.IsLooped = true;
                // Play is only called when the sound is not already playing, so a track shared by
                // consecutive screens keeps its position instead of starting over.
                if (m_sound.State != JKSoundState.Playing) m_sound.Play();
            }

            public void AfterSwitch()
            {
                // Runs after the new screen's Play, so a track also used there has m_playing true
                // again and is left alone. Only restart tracks that are no longer wanted get
                // FadeStop.
                if (!m_playing && m_restart)
                {
                    FadeStop();
                }
            }

            public void Pause()
            {
                m_sound.Pause();
            }

            public void Resume()
            {
                m_sound.Resume();
            }
        }

        public class Ambience
        {
            public string name;
            public float volume;
            /// <summary>
            /// Looks up the name in the dictionary; a name that is not among the loaded ambience
            /// keys throws KeyNotFoundException.
            /// </summary>
            public AmbienceTrack track { get { return instance.m_ambience_sounds[name]; } }
        }

        public class AmbienceScreen
        {
            public Ambience[] ambience;
            public void Play()
            {
                foreach (var a in ambience)
                {
                    a.track.Play(a.volume);
                }
            }

            public void Stop()
            {
                foreach (var a in ambience)
                {
                    a.track.Stop();
                }
            }

            public void AfterSceneSwitch()
            {
                foreach (var a in ambience)
                {
                    a.track.AfterSwitch();
                }
            }

            public void Pause()
            {
                foreach (var a in ambience)
                {
                    a.track.Pause();
                }
            }

            public void Resume()
            {
                foreach(var a in ambience)
                {
                    a.track.Resume();
                }
            }
        }

        public struct AmbienceInfo
        {
            public string name;
            public SoundType type;
            public bool restart;
            public float fade_out_length;
            public float fade_in_length;
        }

        public struct AmbienceSave
        {
            public Ambience[] ambience;
            public int screens;
        }

        public struct AmbienceSaveValues
        {
            public AmbienceInfo[] special_info;
            public AmbienceSave[] sections;

            private int _real_length;
            /// <summary>
            /// Sums the screens over all sections, so sections of 2 and 3 screens give 5. The
            /// result is kept in _real_length, but a total of 0 is recomputed on every read.
            /// </summary>
            public int RealLength //The amount of screens
            {
                get 
                {
                    if (_real_length != 0) return _real_length;

                    int sum = 0;
                    foreach(var s in sections)
                    {
                        sum += s.screens;
                    }

                    _real_length = sum;
                    return sum;
                }
            }

            public AmbienceValues ToInstance()
            {
                AmbienceValues ambience = new AmbienceValues();
                ambience.sections = new AmbienceScreen[RealLength];
                ambience.special_info = special_info;

                int current = 0;
                int sum = 0;

                // Each section fills the next s.screens slots. With 2 and 3 screens, indexes 0 and
                // 1 get the first section's array and 2 to 4 get the second's. A section of 0
                // screens fills nothing.
                foreach(var s in sections)
                {
                    sum += s.screens;
                    while(current < sum)
                    {
                        var data = (ambience.sections[current++] = new AmbienceScreen());
                        data.ambience = s.ambience;
                    }
                }
                return ambience;
            }
        }

        public class AmbienceValues
        {
            public AmbienceInfo[] special_info;
            public AmbienceScreen[] sections;
        }


        /// <summary>
        /// A sound is loaded within 1 screen and unloaded at 3 or more, and left as it is at
        /// exactly 2. Moving back and forth over one screen boundary therefore does not reload it.
        /// </summary>
        const int LOAD_DISTANCE = 1;
        const int UNLOAD_DISTANCE = 3;

        private AmbienceValues m_values;

        public static AmbienceManager instance;
        public Dictionary<string, AmbienceTrack> m_ambience_sounds;
        public AmbienceManager()
        {
            instance = this;
            AmbienceSaveValues init_values = JKContentManager.Audio.AmbienceSaveValues;
            m_values = init_values.ToInstance();


            m_ambience_sounds = new Dictionary<string, AmbienceTrack>();

            foreach (var key in JKContentManager.Audio.Ambience.Keys)
            {
                // Tracks default to no restart; if special_info names a key more than once, the
                // last entry wins.
                bool restart = false;
                foreach(var info in m_values.special_info)
                {
                    if(info.name == key)
                    {
                        restart = info.restart;
                    }
                }
                m_ambience_sounds.Add(key,new AmbienceTrack(JKContentManager.Audio.Ambience[key],restart));
            }
        }

        protected override void OnDestroy()
        {
            foreach(var s in m_values.sections)
            {
                s.Stop();
            }
            m_values = null;
        }

        /// <summary>
        /// -1 means no screen yet, so the first Update only plays the starting screen.
        /// </summary>
        int m_current_screen = -1;

        protected override void Update(float p_delta)
        {
            // Runs every frame, not only on screen changes, so loading keeps following the camera.
            LoadSounds();
            int new_screen = Camera.CurrentScreen;
            if (m_current_screen != new_screen)
            {
                // Stop comes before Play: a track used on both screens is marked stopped and then
                // played again, so its sound keeps running.
                if (IsIndexValid(m_current_screen))
                {
                    m_values.sections[m_current_screen].Stop();
                }

                if (IsIndexValid(new_screen))
                {
                    m_values.sections[new_screen].Play();
                }

                if (IsIndexValid(m_current_screen))
                {
                    m_values.sections[m_current_screen].AfterSceneSwitch();
                }

                m_current_screen = new_screen;
            }
        }

        void LoadSounds()
        {
            int distance;
            foreach(var s in m_ambience_sounds)
            {
                distance = GetDistance(s.Value);
                if (s.Value.Content.PrematureIsLoaded())
                {
                    // A loaded sound is only unloaded when it is far away and either silent or
                    // stopped, so a track that is still fading out is not cut off.
                    if (distance >= UNLOAD_DISTANCE && (s.Value.Content.Volume == 0 || s.Value.Content.State == JKSoundState.Stopped))
                    {
                        s.Value.Content.Unload();
                    }
                }
                else //not loaded
                {
                    if (distance <= LOAD_DISTANCE)
                    {
                        s.Value.Content.Load();
                    }
                }
            }
        }

        int GetDistance(AmbienceTrack p_track)
        {
            // Finds the nearest screen that uses the track, counted from the camera's screen: a
            // track on screens 4 and 9 seen from 6 gives 2. A track used on no screen keeps
            // int.MaxValue, so it is never loaded.
            int distance = int.MaxValue;
            int curr = Camera.CurrentScreen;
            for(int i = 0; i < m_values.sections.Length; ++i)
            {
                foreach(var a in m_values.sections[i].ambience)
                {
                    if(a.track == p_track)
                    {
                        distance = Math.Min(Math.Abs(curr - i), distance);
                    }
                }
            }

            return distance;
        }

        private bool IsIndexValid(int p_index)
        {
            return (p_index != -1) && (p_index < m_values.sections.Length); //Sections may be unintentionally empty (such as when not relevant) so do not check if valid
        }


        public void OnPause()
        {
            if (m_current_screen >= 0 && m_current_screen < m_values.sections.Length)
            {
                m_values.sections[m_current_screen].Pause();
            }
        }

        public void OnResume()
        {
            if (m_current_screen >= 0 && m_current_screen < m_values.sections.Length)
            {
                m_values.sections[m_current_screen].Resume();
            }
         
        }
    }
}
