/*
 * A behavior-tree node that flies the cherub sprite leftward toward a fixed height. It runs a
 * coarse simulation step every fourth tick and draws interpolated positions in between. Reset is
 * called on both a new run and a resume. It clears the counters, sets the target height, and
 * starts both keyframes at the sprite's position. MyRun reports Success after 60 simulation steps,
 * which is 240 ticks.
 */
using BehaviorTree;
using JumpKing.Controller;
using JumpKing.Util;
using JumpKing.Util.DrawBT;
using Microsoft.Xna.Framework;

namespace JumpKing.GameManager.MultiEnding.NewBabePlusEnding.Actors.Cherubs
{
    class CherubsDeliver : ISpriteBTnode
    {
        private float m_target_y;

        private int m_tick;
        private int m_buffer_tick;
        /// <summary>
        /// The number of ticks per simulation step. GetLerpPos divides by it to get the blend
        /// fraction.
        /// </summary>
        private const int HERTZ = 4;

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
            // The target is 45 pixels above the vertical center of the game rectangle.
            m_target_y = (JumpGame.GAME_RECT.Center.ToVector2()).Y - 45;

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

            // Written every tick from the keyframes. The easing in ScratchUpdate reads this drawn
            // position, not _current.
            this.SpriteEntity.Position = GetLerpPos();



            if (m_tick >= 60)
            {
                return BTresult.Success;
            }
            return BTresult.Running;
        }


        private void ScratchUpdate()
        {
            m_tick++;

            _last = _current;

            float move_x = -5;
            

            // For steps 1 to 39, the cherub drifts 5 pixels left and closes 5% of its vertical gap
            // each step. After that, it homes in on X = 240.
            if (m_tick < 40)
            {
                _current.X += move_x;
            _current.Y += (m_target_y - SpriteEntity.Position.Y) * 0.05f;
            }
            else
            {
                // The step is a quarter of the distance to X = 240, with leftward steps capped at
                // 5. From X = 300 the target is -15, so -5 is used; from X = 250 it is -2.5, which
                // is used as is.
                float target_move_x = -(SpriteEntity.Position.X - 240) * 0.25f;
                
                if ((-move_x) < (-target_move_x))
                {
                    _current.X += move_x;
                }
                else
                {
                    _current.X += target_move_x;
                }
                _current.Y += (m_target_y - SpriteEntity.Position.Y) * 0.06f;
            }                

                      
        }

        private Vector2 GetLerpPos()
        {
            // Right after ScratchUpdate resets the buffer, the fraction is 0, so the sprite sits
            // on the previous keyframe. On the next three ticks it moves 1/4, 1/2 and then 3/4 of
            // the way to the new one.
            float amount = this.m_buffer_tick / (float)HERTZ;
           
            return Vector2.Lerp(_last, _current, amount);
        }
    }
}
