/*
 * Drives a stepped fade over a set duration. m_percent falls from 1 toward 0 as ticks pass, and
 * Alpha rounds it to one of m_steps levels, so the fade moves in visible jumps rather than
 * smoothly. FadeOut maps percent straight to alpha (1 down to 0); FadeIn inverts it (0 up to 1).
 */
using System;

namespace JumpKing.Util
{
    class FadeNode : BehaviorTree.IBTnode
    {
        public enum Mode
        {
            FadeIn,
            FadeOut,
        }

        public const int DEFAULT_STEPS = 4;

        readonly float m_duration;
        Mode m_mode;
        int m_steps;
        /// <summary>
        /// Set only in OnNewRun; before the first run it is 0, so Alpha reads 0 for FadeOut and 1
        /// for FadeIn.
        /// </summary>
        float m_percent;

        public FadeNode(float p_duration, Mode p_mode, int p_steps = DEFAULT_STEPS)
        {
            m_steps = p_steps;
            m_duration = p_duration;
            m_mode = p_mode;
        }

        protected override void OnNewRun()
        {
            m_percent = 1.0f;
        }

        public float Alpha
        {
            get
            {
                // With 4 steps and percent 0.8: Math.Round(3.2) = 3, so x is 0.75; FadeOut returns
                // 0.75 and FadeIn returns 0.25. Math.Round rounds halves to even, so 2.5 becomes
                // 2.
                float x = (float)Math.Round(m_percent * m_steps) / m_steps;
                if (m_mode == Mode.FadeOut)
                {
                    return x;
                }
                else
                {
                    return 1.0f - x;
                }
            }
        }

        public byte AlphaByte
        {
            get
            {
                return (byte) (Math.Round(Alpha * 255.0f));
            }
        }

        protected override BehaviorTree.BTresult MyRun(BehaviorTree.TickData p_data)
        {
            // Example: a 1-second fade at 60 ticks per second loses about 0.0167 each tick.
            m_percent -= p_data.delta_time / m_duration;

            // Exactly 0 still counts as Running for one more tick; a percent slightly below 0
            // still rounds to level 0.
            if (m_percent < 0.0f)
	        {
                return BehaviorTree.BTresult.Success;
	        }

            return BehaviorTree.BTresult.Running;
        }
    }
}
