/*
 * On the first landing on a screen, plays every configured event whose screen matches, so several
 * events on one screen all play. Sounds of type Music go through MusicManager. Any other sound is
 * played directly.
 */
using JumpKing.XnaWrappers;

namespace JumpKing.MiscSystems.ScreenEvents
{
    class JingleEventManager : IScreenEventManager
    {
        JingleEventSettings m_settings;

        public JingleEventManager(JingleEventSettings p_settings)
        {
            m_settings = p_settings;
        }

        public void OnNewScreen(int p_screen1)
        {
            foreach(var t_event in m_settings.events)
            {
                if(t_event.screen == p_screen1)
                {
                    // The sound is looked up by the event's song name in the event music
                    // collection.
                    var t_sound = JKContentManager.Audio.Music.event_music[t_event.song_name];

                    if (t_sound.soundType == SoundType.Music)
                    {
                        MusicManager.Play(t_sound);
                    }
                    else
                    {
                        t_sound.Play();
                    }
                }
            }
        }

        /// <summary>
        /// Repeat visits are ignored; only first visits play jingles.
        /// </summary>
        public void OnScreen(int p_screen1){}
    }
}
