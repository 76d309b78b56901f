/*
 * Moves sound work onto a separate loop. Callers use LubedSound objects, which only queue commands
 * and store loop and volume settings. ContentThread.Run sleeps 16 ms between passes and replays
 * each queue against the wrapped ManagedSound. Every access to m_sounds and to each m_commands
 * list in these classes holds a lock on that list. CreateSound registers a sound with the loop,
 * and StopAndPauseUntilDone ends the loop and waits for Run to return.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework;

namespace JumpKing.JKMemory.ManagedAssets.ThreadLube
{
    public class ContentThread
    {
        /// <summary>
        /// Integer division makes each sleep 1000 / 60 = 16 ms, added after each pass's own work.
        /// </summary>
        public const int HERTZ = 60;
        private bool m_running = true;
        /// <summary>
        /// Run sets this on entry and clears it on exit; StopAndPauseUntilDone polls it to learn
        /// that the loop has ended.
        /// </summary>
        private bool m_doing_update = true;
        private List<LubedSound> m_sounds = new List<LubedSound>();

        public void Stop()
        {
            m_running = false;
        }

        /// <summary>
        /// Blocks the caller, checking every 16 ms, until Run finishes its current pass and
        /// returns.
        /// </summary>
        public void StopAndPauseUntilDone()
        {
            Stop();
            while (m_doing_update)
            {
                Thread.Sleep(1000 / HERTZ);
            }
        }

        public void Run()
        {
            m_doing_update = true;
            while (m_running)
            {
                Update();
                Thread.Sleep(1000 / HERTZ);
            }
            m_doing_update = false;
        }

        private void Update()
        {
            UpdateSounds();
        }

        private void UpdateSounds()
        {
            LubedSound l;
            // The list stays locked for the whole pass, so a CreateSound call on another thread
            // waits until the pass ends. Walking from the end lets RemoveAt(i) drop a disposed
            // sound without shifting entries not yet visited.
            lock (m_sounds)
            for (int i = m_sounds.Count - 1; i >= 0; --i)
            {
                l = m_sounds[i];
                // Pushes the stored loop flag and volume on every pass, so a LubedSound setter
                // takes effect by the next pass. It does nothing while no sound is loaded.
                l.ApplyStoredValues();

                // Commands run oldest first, and each is removed only after it has been handled.
                lock (l.m_commands)
                while (l.m_commands.Count > 0)
                {
                    // Dispose unregisters the sound and stops its processing. The Dispose entry
                    // and anything queued after it stay in its list, which is no longer visited.
                    if (l.m_commands[0] == LubedSound.Command.Dispose)
                    {
                        m_sounds.RemoveAt(i);
                        break;
                    }
                    switch (l.m_commands[0])
                    {
                        case LubedSound.Command.Load:
                            l.m_wrapped.Load();
                            // Reapplies the settings at once, so a newly loaded sound gets its
                            // loop flag and volume without waiting a pass.
                            l.ApplyStoredValues();
                            break;
                        case LubedSound.Command.Unload:
                            l.m_wrapped.Unload();
                            break;
                        case LubedSound.Command.Play:
                            l.m_wrapped.sound.Play();
                            break;
                        case LubedSound.Command.Stop:
                            // Stop checks for a loaded sound and does nothing when there is none.
                            if (l.m_wrapped.sound != null) l.m_wrapped.sound.Stop();
                            break;
                        case LubedSound.Command.Pause:
                            l.m_wrapped.sound.Pause();
                            break;
                        case LubedSound.Command.Resume:
                            l.m_wrapped.sound.Resume();
                            break;
                        
                    }
                    l.m_commands.RemoveAt(0);
                }
            }
        }

        public LubedSound CreateSound(ManagedSound p_sound)
        {
            LubedSound l = new LubedSound(p_sound);
            lock (m_sounds) m_sounds.Add(l);
            return l;
        }

    }

    /// <summary>
    /// Handle for a ManagedSound whose control calls only queue a command under the list lock and
    /// return. The content thread carries out the commands later.
    /// </summary>
    public class LubedSound : XnaWrappers.IJKSound, IManagedAsset, IDisposable
    {
        internal enum Command
        {
            Pause,
            Play,
            Resume,
            Stop,
            Load,
            Unload,
            Dispose
        }

        /// <summary>
        /// Records the requested state at once. After Load() this is true while IsLoaded() stays
        /// false until the content thread runs the Load command.
        /// </summary>
        private bool m_premature_is_loaded = false;
        internal List<Command> m_commands = new List<Command>();
        internal ManagedSound m_wrapped;
        private bool _is_looped;
        private float _stored_volume = 1.0f;

        internal LubedSound(ManagedSound p_sound)
        {
            m_wrapped = p_sound;
        }



        public bool IsLoaded()
        {
            return m_wrapped.IsLoaded();
        }

        public bool PrematureIsLoaded()
        {
            return m_premature_is_loaded;
        }

        public void Load()
        {
            m_premature_is_loaded = true;
            lock (m_commands) m_commands.Add(Command.Load);
        }

        public void Unload()
        {
            m_premature_is_loaded = false;
            lock (m_commands) m_commands.Add(Command.Unload);
        }

        public void Pause()
        {
            lock (m_commands) m_commands.Add(Command.Pause);
        }

        public void Play()
        {
            lock (m_commands) m_commands.Add(Command.Play);
        }

        public void Resume()
        {
            lock (m_commands) m_commands.Add(Command.Resume);
        }

        public void Stop()
        {
            lock (m_commands) m_commands.Add(Command.Stop);
        }

        public void Dispose()
        {
            lock (m_commands) m_commands.Add(Command.Dispose);
        }

        internal void ApplyStoredValues()
        {
            if (m_wrapped.sound == null) return;
            m_wrapped.sound.IsLooped = _is_looped;
            m_wrapped.sound.Volume = _stored_volume;
        }

        /// <summary>
        /// Stored only; it reaches the sound through ApplyStoredValues on the next pass. Volume
        /// below works the same way and starts at 1.0.
        /// </summary>
        public bool IsLooped
        {
            set { _is_looped = value; }
            get { return _is_looped; }
        }

        /// <summary>
        /// Reads the live sound and falls back to Stopped when nothing is loaded; Duration falls
        /// back to TimeSpan.Zero the same way.
        /// </summary>
        public XnaWrappers.JKSoundState State
        {
            get { return m_wrapped.sound == null ? XnaWrappers.JKSoundState.Stopped : m_wrapped.sound.State; }
        }

        public float Volume
        {
            get { return _stored_volume; }
            set { _stored_volume = value; }
        }

        public TimeSpan Duration
        {
            get { return m_wrapped.sound == null ? TimeSpan.Zero : m_wrapped.sound.Duration; }
        }
    }

}
