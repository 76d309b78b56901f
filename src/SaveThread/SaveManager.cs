/*
 * Run blocks in a loop that ticks Update with a fixed 60 Hz step until Stop clears the running
 * flag and the task queue is empty. While StartSaving has put it in the Saving state, each time
 * the save timer reports Done the combined save file is written, and a failure is logged rather
 * than thrown. Other code queues delete and game-complete requests, and the next tick drains them
 * in order. Stop then writes the file one last time, retrying until the write succeeds.
 */
using EntityComponent;
using JumpKing.Level;
using JumpKing.Player;
using JumpKing.SaveThread.SaveComponents;
using JumpKing.XnaWrappers;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Threading;

namespace JumpKing.SaveThread
{
    public class SaveManager
    {
        enum State
        {
            Idle = 0,
            Saving,
        }

        public const int NORMAL_HZ = 60;
        public const int SAVE_HZ = 1;
        /// <summary>
        /// Set by the constructor, so it holds the most recently constructed manager.
        /// </summary>
        public static SaveManager instance;

        private PlayerEntity m_player;
        private State m_state;
        private bool m_running = true;
        private List<SaveTask> m_tasks_todo = new List<SaveTask>();
        /// <summary>
        /// Built with 1 / SAVE_HZ, which is 1 when SAVE_HZ = 1, and fed 1/60 on each Update, so
        /// about sixty ticks pass between save attempts.
        /// </summary>
        private Timer m_save_timer = new Timer(1 / SAVE_HZ);

        public SaveManager()
        {
            instance = this;
        }

        public void ProgramStartInitialize()
        {
            SaveLube.ProgramStartInitialize();
        }

        public void RegisterPlayer(PlayerEntity p_player)
        {
            m_player = p_player;
        }

        public void Stop()
        {
            m_running = false; 
            // Run sleeps about 16 ms per tick, so this pause gives it time to see the cleared flag
            // and drain queued tasks before the final write below.
            Thread.Sleep(500);

            bool saved = false;
            // The final write is retried every 500 ms until it does not throw, so Stop blocks for
            // as long as saving keeps failing.
            while (!saved)
            {
                try
                {
                    SaveLube.SaveCombinedSaveFile();
                    saved = true;
                }
                catch
                {
                    Thread.Sleep(500);
                }
            }
        }

        public void Run()
        {
            // The loop keeps going after Stop while tasks remain, so a queued delete is still
            // carried out.
            while (m_running || m_tasks_todo.Count > 0)
            {
                Update(1.0f / NORMAL_HZ);
                // 1000 / NORMAL_HZ is integer division (16 ms), while Update always receives
                // exactly 1/60 s, so the timer follows the tick count rather than wall-clock time.
                Thread.Sleep(1000 / NORMAL_HZ);
            }
        }

        public void StartSaving()
        {
            m_state = State.Saving;
        }

        public void StopSaving()
        {
            m_state = State.Idle;
        }

        public SaveState GetSaveFile()
        {
            return SaveLube.PlayerPosition;
        }

        public void AddTaskDeleteSaveFile()
        {
            lock (m_tasks_todo) m_tasks_todo.Add(SaveTask.DeleteSaveFile);
        }

        public void AddTaskOnGameComplete()
        {
            lock (m_tasks_todo) m_tasks_todo.Add(SaveTask.GameCompleted);
        }

        private void _onGameCompleted()
        {
            _deleteSaveFile();
        }

        private void _deleteSaveFile()
        {
            SaveLube.DeleteSaves();
        }

        public bool IsNewGame
        {
            get
            {
                // True when the stored player position equals the default SaveState, that is, when
                // no position has been recorded yet.
                return SaveLube.PlayerPosition.IsSame(SaveState.GetDefault());
            }
        }

        private void Update(float p_delta)
        {
            if (m_save_timer.Update(p_delta) == Timer.Result.Done)
            {
                switch (m_state)
                {
                    case State.Saving:
                        {
                            try
                            {
                                SaveLube.SaveCombinedSaveFile();
                            }
                            catch (Exception e)
                            {
                                // The exception is logged instead of rethrown, so the loop keeps
                                // running and tries again at the next timer tick.
                                Program.crashLog.AddErrorMessage("caught: save file error: " + e.ToString());
                            }
                        }
                        break;
                }
            }

            // Tasks run first-in first-out, and each is removed only after it has been handled. A
            // value with no matching case is simply dropped.
            lock (m_tasks_todo)
            while (m_tasks_todo.Count > 0)
            {
                switch (m_tasks_todo[0])
                {
                    case SaveTask.DeleteSaveFile:
                        _deleteSaveFile();
                        break;
                    case SaveTask.GameCompleted:
                        _onGameCompleted();
                        break;
                }

                m_tasks_todo.RemoveAt(0);
            }
        }

        public bool IsSafe
        {
            // True once Update has handled every queued task.
            get { return m_tasks_todo.Count == 0; }
        }


        private SaveState FetchSave()
        {
            return SaveLube.PlayerPosition;
        }
    }
}
