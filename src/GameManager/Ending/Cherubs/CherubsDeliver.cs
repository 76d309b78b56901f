/*
 * Flies the cherub sprite toward the king in coarse steps taken every four ticks. On the ticks in
 * between it interpolates from the previous step target to the new one, so the motion stays
 * smooth. Each run resets both targets to the sprite's current position. For the first 40 steps it
 * drifts left while easing toward a height 45 above the screen center, then it heads for x = 240,
 * and it succeeds after 60 steps, which is 240 ticks.
 */
using BehaviorTree;
using JumpKing.Player;
using JumpKing.Util;
using JumpKing.Util.DrawBT;
using Microsoft.Xna.Framework;

namespace JumpKing.GameManager.Ending.Cherubs
{
    /// <summary>
    /// cherub moves towards the king, at the end of the BT run sucecssfully <see cref="CherubsEscape"/> will start
    /// </summary>
    internal class CherubsDeliver : ISpriteBTnode
    {
        /// <summary>
        /// The height the cherub moves towards
        /// </summary>
        private float m_target_y;

        /// <summary>
        /// m_tick counts coarse steps this run; m_buffer_tick counts ticks within the current
        /// four-tick interval, from 0 to 3.
        /// </summary>
        private int m_tick, m_buffer_tick;

        private const int HERTZ = 4;

        private Vector2 _last, _current;

        public CherubsDeliver(ISpriteEntity p_entity) : base(p_entity)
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
            this.m_tick = 0;
            m_buffer_tick = 0;
            var center = JumpGame.GAME_RECT.Center.ToVector2();
            m_target_y = center.Y - 45f;

            // Both ends start at the sprite's position, so the first interval interpolates in
            // place.
            this._last = this.SpriteEntity.Position;
            this._current = this.SpriteEntity.Position;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            ++m_buffer_tick;
            if (m_buffer_tick >= HERTZ)
            {
                m_buffer_tick = 0;

                ScratchUpdate();
            }

            this.SpriteEntity.Position = this.GetLerpPos();

            if(m_tick >= 60)
            {
                return BTresult.Success;
            }
            return BTresult.Running;
        }

        private void ScratchUpdate()
        {
            ++m_tick;

            _last = _current;

            // HERTZ * 1.25 gives -5, a leftward move of 5 per coarse step.
            var scratch = -(float)HERTZ * 1.25f;

            // go straight for a bit
            if (m_tick < 40)
            {
                _current.X += scratch;

                // Closes 5% of the remaining vertical gap each step, so the approach slows near
                // the target height.
                _current.Y += (m_target_y - this.SpriteEntity.Position.Y) * 0.05f;
            }
            // then start slowly moving for the king
            else
            {
                float xdis = 0f - (this.SpriteEntity.Position.X - 240f);

                var newX =  xdis * 0.25f;

                // Caps the leftward step at 5. At X = 300, newX is -15, so the capped -5 is used;
                // at X = 250, newX is -2.5 and is taken as is. Rightward steps are not capped.
                if (-scratch < -newX)
                {
                    _current.X += scratch;
                }
                else
                {
                    _current.X += newX;
                }
                _current.Y += (m_target_y - this.SpriteEntity.Position.Y) * 0.06f;
            }
        }

        private Vector2 GetLerpPos()
        {
            // Gives 0, 0.25, 0.5 or 0.75. On a step tick it is 0, so the sprite sits at _last, the
            // previous target, and does not jump.
            float lerpAmount = (float)m_buffer_tick / (float)HERTZ;

            return Vector2.Lerp(_last, _current, lerpAmount);
        }
    }
}
