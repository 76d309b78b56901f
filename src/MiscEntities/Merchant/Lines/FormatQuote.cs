/*
 * Replaces text in the quote stored on the entity's blackboard under BB_QUOTE_KEY by passing the
 * search and replacement strings to the quote's ReplaceAll. The result is written back under the
 * same key, so later nodes reading that key see the formatted quote. The node always reports
 * Success.
 */
using JumpKing.GameManager;
using JumpKing.MiscEntities.OldMan;
using EntityComponent;
using EntityComponent.BT;
using BehaviorTree;

namespace JumpKing.MiscEntities.Merchant.Lines
{
    class FormatQuote : EntityBTNode
    {
        private string m_search;
        private string m_replace;

        public FormatQuote(Entity p_entity, string p_search_for, string p_replace_with) : base(p_entity)
        {
            m_search = p_search_for;
            m_replace = p_replace_with;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            BlackBoardComp blackboard = GetComponent<BlackBoardComp>();
            OldManQuote quote = blackboard.Get<OldManQuote>("BB_QUOTE_KEY");

            blackboard.Set<OldManQuote>("BB_QUOTE_KEY", Format(quote));

            return BTresult.Success;
        }

        private OldManQuote Format(OldManQuote p_quote)
        {
            return p_quote.ReplaceAll(m_search, m_replace);
        }
    }
}
