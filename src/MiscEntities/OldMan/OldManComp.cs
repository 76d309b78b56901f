/*
 * Owns an old man's dialogue state and decides which quote comes next. Construction loads the
 * saved state by name. It copies the configured flag quotes in only while the intro is still
 * pending, always takes the intro quote from settings, and builds a looping source only when
 * looping lines exist. Each update watches the camera screen, and when the player first reaches a
 * configured screen beyond the best one recorded, that screen's quotes are queued in the state.
 * Quotes held in the state are served before looping ones.
 */
using EntityComponent;
using JumpKing.SaveThread;
using System.Collections.Generic;

namespace JumpKing.MiscEntities.OldMan
{
    class OldManComp : Component
    {
        private OldManState m_state;
        private OldManSettings m_settings;

        private QuoteIndexer m_looping_quotes;

        private int current_screen;

        public OldManComp(OldManSettings p_settings)
        {
            if (p_settings.looping_lines != null && p_settings.looping_lines.Length > 0)
            {
                m_looping_quotes = new QuoteIndexer(p_settings.looping_lines);
            }
            else
                m_looping_quotes = null;
            
            m_state = SaveLube.LoadOldMan(p_settings.name);

            if (m_state.say_intro)
            {
                // Flag quotes are reset from settings only while the intro is unsaid; once it has
                // been said, the saved state keeps whichever flag quotes remain.
                if (p_settings.flag_quotes != null)
                {
                    m_state.flag_quotes = new List<OldManFlagQuote>();
                    foreach (var fq in p_settings.flag_quotes)
                    {
                        // CreateCopy gives the state its own lists, so consuming quotes does not
                        // empty the lists in settings.
                        m_state.flag_quotes.Add(fq.CreateCopy());
                    }
                }
            }

            m_state.intro_quote = p_settings.intro_quote;
            // With no intro lines the intro is skipped, so even a fresh save goes straight to the
            // other quotes.
            if (p_settings.intro_quote.lines == null)
            {
                m_state.say_intro = false;
            }

            m_settings = p_settings;
        }

        protected override void Init()
        {
            
        }

        protected override void Update(float p_delta)
        {
            // Shifts the camera screen by one to match the screen numbers used in the settings.
            int screen = Camera.CurrentScreen + 1;

            // Acts only when the screen changes, so each screen is checked once per visit rather
            // than every frame.
            if (current_screen == screen)
                return;

            current_screen = screen;

            // best_screen only grows, so going back to a lower screen never queues its quotes
            // again.
            if (screen > m_state.best_screen && m_settings.ContainsScreen(screen))
                m_state.AddNewScreen(m_settings.GetFromScreenNumber(screen));
        }

        public OldManState GetState ()
        {
            return m_state;
        }

        public bool HasQuotes()
        {
            return !m_state.IsEmpty() || m_looping_quotes != null;
        }

        public bool SaidFirstLine() { return !m_state.say_intro; }

        public OldManQuote GetAndConsumeQuote ()
        {
            // Without looping lines m_looping_quotes is null here; FetchQuote checks HasQuotes
            // before calling.
            if (m_state.IsEmpty())
                return m_looping_quotes.Next();
            return m_state.GetAndConsumeQuote();
        }
    }
}
