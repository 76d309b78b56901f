/*
 * Behavior tree node that replaces every occurrence of a search string in the line stored under
 * SayLine.BB_LINE_KEY and writes the result back. For example, "Costs [gold_count]" with
 * [gold_count] replaced by 50 becomes "Costs 50". It always succeeds.
 */
using BehaviorTree;
using EntityComponent;
using EntityComponent.BT;
using JumpKing.MiscEntities.OldMan;
using System;

namespace JumpKing.MiscEntities.Merchant.Lines
{
    class FormatLine : EntityBTNode
    {
        string m_search;
        string m_replace;

        public FormatLine(Entity p_entity, string p_search_for, string p_replace_with) : base(p_entity)
        {
            m_search = p_search_for;
            m_replace = p_replace_with;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            var quote_comp = GetComponent<BlackBoardComp>();
            string quote = quote_comp.Get<string>(SayLine.BB_LINE_KEY);

            quote_comp.Set<string>(SayLine.BB_LINE_KEY, Format(quote));

            return BTresult.Success;
        }

        string Format(string p_quote)
        {
            return p_quote.Replace(m_search, m_replace);
        }
    }
}
