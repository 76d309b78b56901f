/*
 * Behaviour-tree nodes that control sounds and succeed on the same tick they run. PlaySFX starts a
 * stopped sound or resumes a paused one and leaves a playing one alone. PlayEventSFX plays a named
 * entry from the event music table on every run. StopSFX stops the sound it was given.
 */
using BehaviorTree;
using JumpKing.XnaWrappers;

namespace JumpKing.Util
{
    class PlaySFX : IBTnode
    {
        IJKSound m_music;

        public PlaySFX(IJKSound p_music)
        {
            m_music = p_music;
        }

        protected override void OnNewRun()
        {
            // The work happens in OnNewRun, which fires only when the previous result was not
            // Running; since MyRun always succeeds, that is every run.
            switch (m_music.State)
            {
                case JKSoundState.Stopped:
                    m_music.Play();
                    break;
                case JKSoundState.Playing:
                    break;
                case JKSoundState.Paused:
                    m_music.Resume();
                    break;
            }
        }

        protected override BTresult MyRun(TickData p_data)
        {
            return BTresult.Success;
        }
    }

    class PlayEventSFX : IBTnode
    {
        string m_sfx;

        public PlayEventSFX(string p_sfx_name)
        {
            m_sfx = p_sfx_name;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            // The name is looked up in event_music on every run, so the entry must exist when the
            // node runs, not only when it is built.
            JKContentManager.Audio.Music.event_music[m_sfx].Play();
            return BTresult.Success;
        }
    }

    class StopSFX : IBTnode
    {
        IJKSound m_music;

        public StopSFX(IJKSound p_music)
        {
            m_music = p_music;
        }

        protected override void OnNewRun()
        {
            // Stops on each fresh run; MyRun then succeeds at once.
            m_music.Stop();
        }

        protected override BTresult MyRun(TickData p_data)
        {
            return BTresult.Success;
        }
    }
}
