/*
 * Flies the cherub away. Every four ticks the velocity gains 0.5 in X and its upward Y component
 * is multiplied by 1.2; every tick the sprite moves by a quarter of that velocity. A run succeeds
 * on the first tick the position lies outside GAME_RECT. The second class loops the escape frames
 * at a 1/30 time step.
 */
using BehaviorTree;
using JumpKing.Util.DrawBT;
using Microsoft.Xna.Framework;
using System;

namespace JumpKing.GameManager.Ending.Cherubs
{
    /// <summary>
    /// Cherubs moves off-screen from left to right with some Y increase
    /// </summary>
    internal class CherubsEscape : ISpriteBTnode
    {
        private Vector2 m_velocity;

        private const int HERTZ = 4;

        private int m_buffer_tick;

        private const float YINCREASE_30FPS = 1.2f;

        private static float Yincrease
        {
            get { return (float)Math.Pow(YINCREASE_30FPS, 0.25); }
        }

        public CherubsEscape(ISpriteEntity p_entity) : base(p_entity)
        {
        }

        protected override void OnNewRun()
        {
            base.OnNewRun();

            this.Reset();
        }

        protected override void ResumeRun()
        {
            base.ResumeRun();

            this.Reset();
        }

        private void Reset()
        {
            m_buffer_tick = 0;
            // Starts with a small upward speed for the multiplication below to grow; with a Y of
            // zero the cherub would never rise.
            m_velocity = new Vector2(0f, -0.1f);
        }

        protected override BTresult MyRun(TickData p_data)
        {
            ++m_buffer_tick;
            if (m_buffer_tick >= CherubsEscape.HERTZ)
            {
                m_buffer_tick = 0;
                ScratchUpdate();
            }

            // Dividing by HERTZ spreads each interval's velocity over its four ticks.
            this.SpriteEntity.Position += m_velocity / CherubsEscape.HERTZ;

            if (JumpGame.GAME_RECT.Contains(this.SpriteEntity.Position))
            {
                return BTresult.Running;
            }
            return BTresult.Success;
        }

        private void ScratchUpdate()
        {
            m_velocity.X += 0.5f;
            // Example: after three updates Y is -0.1 × 1.2³ = -0.1728.
            m_velocity.Y *= YINCREASE_30FPS;
        }
    }

    internal class CherubsEscapeAnim : LoopingAnimNode
    {
        public CherubsEscapeAnim(ISpriteEntity p_entity) : base(p_entity, JKContentManager.PlayerSprites._CurrentSprites.CherubsEscape, 1/30f)
        {
        }
    }
}
