/*
 * Flies the cherubs sprite away. Every HERTZ ticks, the velocity gains 0.5 in X and its Y
 * component is multiplied by 1.2. Every tick, the entity moves by a quarter of that velocity.
 * Starting at (0, -0.1), the path curves up and to the right with growing speed. The node succeeds
 * on the first tick the position lies outside the game rect.
 */
using BehaviorTree;
using JumpKing.Util.DrawBT;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace JumpKing.GameManager.MultiEnding.NormalEnding.Cherubs
{
    internal class CherubsEscape : ISpriteBTnode
    {
        private const int HERTZ = 4;
        private const float YINCREASE_30FPS = 1.2f;
        private static float Yincrease => (float)Math.Pow(YINCREASE_30FPS, 1 / (float)HERTZ);

        private Vector2 m_velocity;
        private int m_buffer_tick;

        public CherubsEscape(ISpriteEntity p_entity) : base(p_entity)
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
            m_buffer_tick = 0;
            m_velocity = new Vector2(0, -0.1f);
        }

        protected override BTresult MyRun(TickData p_data)
        {
            m_buffer_tick++;
            if (m_buffer_tick >= HERTZ)
            {
                m_buffer_tick = 0;
                ScratchUpdate();
            }

            // Dividing by HERTZ spreads one step's velocity over the four ticks between updates.
            SpriteEntity.Position += m_velocity / HERTZ;

            if (JumpGame.GAME_RECT.Contains(SpriteEntity.Position))
            {
                return BTresult.Running;
            }

            return BTresult.Success;
        }

        private void ScratchUpdate()
        {
            m_velocity.X += 0.5f;
            m_velocity.Y *= YINCREASE_30FPS;
        }
    }
}
