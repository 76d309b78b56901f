/*
 * Raises the king with the jump-up sprite, starting from a velocity given by a jump strength of
 * 78. TICKS is the truncated number of gravity additions needed to bring that velocity to zero,
 * and FallDown reuses it. Each tick adds gravity before moving, and the final tick only returns
 * Success. The king therefore moves TICKS - 1 times, each time with a velocity already reduced by
 * gravity.
 */
using BehaviorTree;
using JumpKing.Util.DrawBT;
using System;

namespace JumpKing.GameManager.MultiEnding.NormalEnding.King
{
    internal class JumpUp : ISpriteBTnode
    {
        public static float JUMP = -PlayerValues.FPS30_Values.CalculateJumpStrength(78, PlayerValues.GRAVITY);
        /// <summary>
        /// JUMP is negative, so the absolute value gives a positive count. For example, JUMP -10.5
        /// with gravity 1 would give TICKS 10.
        /// </summary>
        public static int TICKS = (int)Math.Abs(JUMP / PlayerValues.GRAVITY);
        private float m_velocity;
        private int m_ticks;

        public JumpUp(ISpriteEntity p_entity) : base(p_entity)
        {
        }

        protected override void OnNewRun()
        {
            base.OnNewRun();
            Reset();
        }

        protected override void ResumeRun()
        {
            base.ResumeRun();
            Reset();
        }

        private void Reset()
        {
            m_ticks = JumpUp.TICKS;
            m_velocity = JumpUp.JUMP;

            SpriteEntity.SetSprite(JKContentManager.PlayerSprites.jump_up);
        }

        protected override BTresult MyRun(TickData p_data)
        {
            m_velocity += PlayerValues.GRAVITY;

            --m_ticks;
            if (m_ticks <= 0)
            {
                return BTresult.Success;
            }

            SpriteEntity.Position.Y += m_velocity;
            return BTresult.Running;
        }
    }
}
