/*
 * Keeps one QuoteIndexer for each dialogue situation (sale offer, already sold, not enough gold),
 * each built from the matching line array in the merchant settings, and returns the next quote
 * from the one asked for.
 */
using JumpKing.MiscEntities.OldMan;

namespace JumpKing.MiscEntities.Merchant
{
    class MerchantLineManager
    {
        /// <summary>
        /// Internal so that MerchantComp can read the sell quote from these settings.
        /// </summary>
        internal MerchantSettings m_settings;

        private QuoteIndexer m_sale;
        private QuoteIndexer m_sold;
        private QuoteIndexer m_no_gold;

        internal MerchantLineManager(MerchantSettings p_settings)
        {
            m_settings = p_settings;

            m_sale = new QuoteIndexer(m_settings.sale_lines);
            m_sold = new QuoteIndexer(m_settings.sold_lines);
            m_no_gold = new QuoteIndexer(m_settings.no_gold_lines);
        }

        public OldManQuote GetNextSale()
        {
            return m_sale.Next();
        }

        public OldManQuote GetNextSold()
        {
            return m_sold.Next();
        }

        public OldManQuote GetNextNoGold()
        {
            return m_no_gold.Next();
        }
    }
}
