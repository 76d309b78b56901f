/*
 * Counts down while it runs and shows the seconds left in its text; at zero it runs its child and
 * returns the child's result. The count starts over on every new or resumed run.
 */
using BehaviorTree;
using Microsoft.Xna.Framework;

namespace JumpKing.PauseMenu.BT.Actions
{
    class TimerAction : IBTdecorator, IMenuItem, UnSelectable
    {
        string m_text;
        float m_seconds;
        float m_timer;
        Color m_color;

        public TimerAction(string p_text, float p_seconds, Color p_color, IBTnode p_child) : base(p_child)
        {
            m_text = p_text;
            m_seconds = p_seconds;
            m_timer = p_seconds;
            m_color = p_color;
        }

        protected override void OnNewRun()
        {
            m_timer = m_seconds;
        }

        protected override void ResumeRun()
        {
            m_timer = m_seconds;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            if (m_timer > 0)
            {
                m_timer -= p_data.delta_time;
                return BTresult.Running;
            }
            return Child.Run(p_data);
        }

        string GetText(float p_seconds)
        {
            return LanguageJK.Util.ParseString(m_text, (int)System.Math.Ceiling(p_seconds));
        }

        public void Draw(int x, int y, bool selected)
        {
            MenuItemHelper.Draw(x, y, GetText(m_timer), m_color);
        }

        public Point GetSize()
        {
            return MenuItemHelper.GetSize(GetText(m_seconds));
        }
    }
}
