/*
 * Behavior-tree node for the babe's hop in the normal ending. It starts upward with a jump
 * strength of 15 and shows jump frame 1. It switches to frame 2 while falling and to frame 3 on
 * landing. It tracks total displacement and succeeds once that returns to zero or below, so the
 * babe lands about where it started.
 */
using BehaviorTree;
using JumpKing.Util.DrawBT;

namespace JumpKing.GameManager.MultiEnding.NormalEnding.Babe
{
    internal class Jump : ISpriteBTnode
    {
        private float m_moved;
        private float m_velocity;

        public Jump(ISpriteEntity p_entity) : base(p_entity)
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
            m_velocity = -PlayerValues.FPS30_Values.CalculateJumpStrength(15, PlayerValues.GRAVITY);

            m_moved = 0;
            SpriteEntity.SetSprite(JKContentManager.PlayerSprites._CurrentSprites.BabeJump[1]);
        }

        private void OnSuccess()
        {
            SpriteEntity.SetSprite(JKContentManager.PlayerSprites._CurrentSprites.BabeJump[3]);
        }

        protected override BTresult MyRun(TickData p_data)
        {
            m_moved += m_velocity;

            if (m_velocity > 0)
            {
                SpriteEntity.SetSprite(JKContentManager.PlayerSprites._CurrentSprites.BabeJump[2]);
            }

            // m_moved goes negative on the way up. The check runs before the Y update, so the
            // landing tick does not move the entity and only sets the landing frame.
            if (m_moved >= 0)
            {
                OnSuccess();
                return BTresult.Success;
            }

            SpriteEntity.Position.Y += m_velocity;
            m_velocity += PlayerValues.GRAVITY;

            return BTresult.Running;
        }
    }
}
