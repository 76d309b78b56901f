/*
 * Moves the cherubs sprite along a delivery path. The path is simulated at a coarse step, and the
 * sprite is interpolated between steps every tick. Every HERTZ ticks, ScratchUpdate counts a step
 * and moves the target point; every tick, the entity is placed on a lerp between the previous and
 * current points. For the first 39 steps the cherubs fly left at 5 units while easing toward a
 * height 45 above the game rect's center. After that, X eases toward 240. Success comes after 60
 * steps, which is 240 ticks.
 */
using BehaviorTree;
using JumpKing.PauseMenu;
using JumpKing.SaveThread;
using JumpKing.Util.DrawBT;
using LanguageJK;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.GameManager.MultiEnding.NormalEnding.Cherubs
{
    internal class CherubsDeliver : ISpriteBTnode
    {
        private float m_target_y;
        private int m_tick;
        private int m_buffer_tick;
        private const int HERTZ = 4; // doues not need to be a power of 2
        private Vector2 _last;
        private Vector2 _current;

        public CherubsDeliver(ISpriteEntity p_entity) : base(p_entity)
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
            m_tick = 0;
            m_buffer_tick = 0;
            // The target Y is 45 units above the vertical center of the game rect.
            m_target_y = JumpGame.GAME_RECT.Center.ToVector2().Y - 45;

            _last = SpriteEntity.Position;
            _current = SpriteEntity.Position;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            m_buffer_tick++;
            if (m_buffer_tick >= HERTZ)
            {
                m_buffer_tick = 0;
                ScratchUpdate();
            }

            SpriteEntity.Position = GetLerpPos();

            if (m_tick >= 60) // 60 w/ 60 fps
            {
                return BTresult.Success;
            }
            return BTresult.Running;
        }

        private void ScratchUpdate()
        {
            m_tick++;
            _last = _current;

            float velocity = -5;
            if (m_tick < 40) // 40 w/ 60 fps
            {
                _current.X += velocity;
                // The vertical easing is 5% of the gap, measured from the entity's actual
                // position, which trails _current because of the interpolation.
                _current.Y += (m_target_y - SpriteEntity.Position.Y) * 0.05f;
            }
            else
            {
                // Leftward speed toward X 240 is a quarter of the remaining distance, capped at 5.
                // For example, at X 300 the target is -15, so the step is -5; at X 250 it is -2.5
                // and is used as is.
                float target_velocity = -(SpriteEntity.Position.X - 240) * 0.25f;

                if (-velocity < -target_velocity)
                {
                    _current.X += velocity;
                }
                else
                {
                    _current.X += target_velocity;
                }

                _current.Y += (m_target_y - SpriteEntity.Position.Y) * 0.06f;
            }
        }

        private Vector2 GetLerpPos()
        {
             // After MyRun, m_buffer_tick is 1, 2, 3, then 0 on a step tick, so the weight is
             // 0.25, 0.5, 0.75, 0. A weight of 0 puts the entity on _last, which is the point it
             // was approaching, so the motion stays continuous.
             float value = m_buffer_tick / (float)HERTZ;
            return Vector2.Lerp(_last, _current, value);
        }
    }
}
