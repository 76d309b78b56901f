/*
 * Keeps a single title-screen result in a static field. SetTitleScreenResultNode writes the
 * result, and CheckTitleScreenResult compares it with its own value. The last write wins, and
 * before any write the field holds the enum's zero value.
 */
using BehaviorTree;

namespace JumpKing.GameManager
{
    class TitleScreenResultUtil
    {
        private static TitleScreenResult title_screen_result;

        public static TitleScreenResult GetTitleScreenResult()
        {
            return title_screen_result;
        }

        public static void SetTitleScreenResult(TitleScreenResult p_result)
        {
            title_screen_result = p_result;
        }
    }

    class SetTitleScreenResultNode : IBTnode
    {
        TitleScreenResult m_result;

        public SetTitleScreenResultNode(TitleScreenResult p_result)
        {
            m_result = p_result;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            // The node always succeeds after storing its value.
            TitleScreenResultUtil.SetTitleScreenResult(m_result);

            return BTresult.Success;
        }
    }

    public class CheckTitleScreenResult : IBTnode
    {
        TitleScreenResult m_result;

        public CheckTitleScreenResult(TitleScreenResult p_result)
        {
            m_result = p_result;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            // The check returns Success on a match and Failure otherwise; it never returns
            // Running.
            if (m_result == TitleScreenResultUtil.GetTitleScreenResult())
            {
                return BTresult.Success;
            }

            return BTresult.Failure;
        }
    }
}
