/*
 * Behavior-tree action that picks the next line of the current quote and posts its display text
 * for SayLine. Each new run reads a line index from the blackboard and writes back index + 1, so
 * repeated runs walk through the quote that FetchQuote stored. The line is localized through the
 * language resources when a resource with that name exists, and the result is normalized by
 * FormatString.
 */
using BehaviorTree;
using EntityComponent;
using System;
using System.Linq;
using System.Text;

namespace JumpKing.MiscEntities.OldMan
{
    class TargetLine : EntityComponent.BT.EntityBTNode
    {
        public const string BBKEY_INDEX = "BKKEY_INDEX";

        private int m_index;

        public TargetLine(EntityComponent.Entity p_entity)
            : base(p_entity)
        {
            
        }

        protected override void OnNewRun()
        {
            base.OnNewRun();
             
            m_index = GetComponent<BlackBoardComp>().Get<int>(BBKEY_INDEX);
            GetComponent<BlackBoardComp>().Set<int>(BBKEY_INDEX, m_index + 1);
        }

        protected override BTresult MyRun(TickData p_data)
        {
            BlackBoardComp black_board = GetComponent<BlackBoardComp>();

            OldManQuote quote = black_board.Get<OldManQuote>(OldManEntity.BB_QUOTE_KEY);

            // Fails once the index passes the last line, which ends the walk through the quote.
            if (quote.lines.Length <= m_index)
                return BTresult.Failure;

            string line = quote.lines[m_index];

            if (line != null && line.Length > 0 && line.Contains("\n"))
            {
                // Newlines are removed before the resource lookup, so the key contains none.
                line = line.Replace("\n", "");
            }

            var localized = LanguageJK.language.ResourceManager.GetString(line);
            if (localized == null)
                localized = line;
            else
                localized =  LanguageJK.Util.ParseString(localized);

            black_board.Set<string>(SayLine.BB_LINE_KEY, SpeechBubbleFormat.FormatString(localized));

            return BTresult.Success;
        }
    }
}
