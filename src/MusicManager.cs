/*
 * Keeps one current music sound and gives behavior tree nodes a way to start or stop it.
 */
using JumpKing.XnaWrappers;

namespace JumpKing
{
    static class MusicManager
    {
        static IJKSound m_music;

        public static void Stop()
        {
            if (m_music != null && m_music.State != JKSoundState.Stopped)
            {
                m_music.Stop();   
            }
        }

        public static void Play(IJKSound p_sound)
        {
            // Stops whatever was playing before, so at most one music sound is started from here
            // at a time.
            Stop();
            m_music = p_sound;
            m_music.Play();
        }
    }

    class BTPlayMusic : BehaviorTree.IBTnode
    {
        IJKSound m_music;

        public BTPlayMusic(IJKSound p_music)
        {
            m_music = p_music;
        }

        protected override BehaviorTree.BTresult MyRun(BehaviorTree.TickData p_data)
        {
            MusicManager.Play(m_music);
            // Both nodes finish within a single tick and always report Success.
            return BehaviorTree.BTresult.Success;
        }
    }

    class BTStopMusic : BehaviorTree.IBTnode
    {
        protected override BehaviorTree.BTresult MyRun(BehaviorTree.TickData p_data)
        {
            MusicManager.Stop();
            return BehaviorTree.BTresult.Success;
        }
    }
}
