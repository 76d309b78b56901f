/*
 * Walks an array of quotes through a WrappedIndex. Next returns the current quote and then
 * advances the index; Observe returns the same quote without moving it.
 */
using JumpKing.MiscEntities.OldMan;
using JumpKing.Util;
using System;

namespace JumpKing.MiscEntities
{
    class QuoteIndexer
    {
        private WrappedIndex m_index;
        private OldManQuote[] m_quotes;

        internal QuoteIndexer(OldManQuote[] p_quotes)
        {
            m_quotes = p_quotes;
            m_index = new WrappedIndex(m_quotes.Length);
        }

        public OldManQuote Next()
        {
            OldManQuote quote = m_quotes[m_index.Index];
            m_index.Index++;
            return quote;
        }

        public OldManQuote Observe()
        {
            return m_quotes[m_index.Index];
        }

    }
}
