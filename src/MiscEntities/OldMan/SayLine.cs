/*
 * Behavior-tree action that reveals a line one character at a time. Each new or resumed run reads
 * the target line from the blackboard under BB_LINE_KEY and restarts from an empty string. Each
 * time the timer finishes, it appends the next character and plays the talking sound for any
 * non-space character while the camera is on the configured screen. It returns Running until the
 * whole line is shown, and the partial and full text can be read meanwhile.
 */
using BehaviorTree;
using EntityComponent.BT;

namespace JumpKing.MiscEntities.OldMan
{
    class SayLine : EntityBTNode
    {
        public const string BB_LINE_KEY = "BB_LINE_KEY";

        private float m_wait_timer;
        private int m_screen;

        private string m_sample_line;

        private Timer m_char_timer;
        private string m_current_line;

        public SayLine(EntityComponent.Entity p_entity, float p_wait_timer, int screen)
            : base(p_entity)
        {
            m_wait_timer = p_wait_timer;
            m_screen = screen;
        }

        protected override void OnNewRun()
        {
            Reset();
        }

        protected override void ResumeRun()
        {
            Reset();
        }

        private void Reset()
        {
            base.OnNewRun();

            m_sample_line = GetComponent<EntityComponent.BlackBoardComp>().Get<string>(BB_LINE_KEY);

            m_current_line = "";
            m_char_timer = new Timer(m_wait_timer);
        }

        protected override BTresult MyRun(TickData p_data)
        {
            // An empty target line succeeds at once.
            if (m_current_line.Length == m_sample_line.Length)
                return BTresult.Success;

            if (m_char_timer.Update(p_data.delta_time) == Timer.Result.Done)
            {
                char next_char = m_sample_line[m_current_line.Length];
                m_current_line += next_char.ToString();

                if (next_char != ' ' && Camera.CurrentScreenIndex1 == m_screen)
                    JKContentManager.Audio.Talking.PlayOneShot();
            }
            

            return BTresult.Running;
        }

        public string GetLine()
        {
            return m_current_line;
        }

        public string GetFullLine()
        {
            return m_sample_line;
        }
    }
}
