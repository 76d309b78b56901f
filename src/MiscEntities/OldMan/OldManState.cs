/*
 * Saved per-old-man dialogue progress, written through SaveLube after every change. A quote comes
 * from three places in priority order. First is the first flag-gated list whose story flag is set
 * and which still has entries. Next is the intro quote while say_intro holds. Last is quote_pool,
 * used as a stack. IsEmpty applies the same checks, so callers can tell whether GetAndConsumeQuote
 * will find anything.
 */
using JumpKing.SaveThread;
using System;
using System.Collections.Generic;

namespace JumpKing.MiscEntities.OldMan
{
    [Serializable]
    public struct OldManState : ISaveable<OldManState>
    {
        public string name;
        public int best_screen;

        public List<OldManQuote> quote_pool;

        public bool say_intro;
        public OldManQuote intro_quote;

        public int times_talked;

        public List<OldManFlagQuote> flag_quotes;

        public OldManState GetDefault()
        {
            return new OldManState()
            {
                best_screen = 0,
                quote_pool = new List<OldManQuote>(),
                say_intro = true,
                times_talked = 0
            };
        }

        public void AddNewScreen (OldManScreen p_screen)
        {
            best_screen = p_screen.screen;

            // Pushed in reverse because quotes are taken from the end: A, B, C are added as C, B,
            // A, and A is served first.
            for (int i = p_screen.quotes.Length - 1; i >= 0; i--)
            {
                quote_pool.Add(p_screen.quotes[i]);
            }

            Save();
        }

        private void Save()
        {
            SaveLube.SaveOldMan(name, this);
        }

        public bool IsEmpty ()
        {
            return quote_pool.Count == 0 && !say_intro &&
                (flag_quotes == null || !flag_quotes.Exists(fq => EventFlagsSave.ContainsFlag(fq.flag) && fq.quotes.Count > 0));
        }

        public OldManQuote GetAndConsumeQuote()
        {
            // Counts every call, including those that return a flag or intro quote.
            times_talked++;

            if (flag_quotes != null)
            {
                foreach (var fq in flag_quotes)
                {
                    if (EventFlagsSave.ContainsFlag(fq.flag) && fq.quotes.Count > 0)
                    {
                        OldManQuote res = fq.quotes[0];
                        fq.quotes.RemoveAt(0);

                        // A flag quote also counts as the first line, so the intro is not said
                        // after it.
                        say_intro = false;
                        Save();

                        return res;
                    }
                }
            }

            if (say_intro)
            {
                say_intro = false;
                Save();
                return intro_quote;
            }
            if (quote_pool.Count == 0)
                throw new Exception("not enough quotes");

            OldManQuote ret = quote_pool[quote_pool.Count - 1];
            quote_pool.RemoveAt(quote_pool.Count - 1);

            Save();

            return ret;
        }
    }
}
