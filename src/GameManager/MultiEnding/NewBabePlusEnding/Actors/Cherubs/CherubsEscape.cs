/*
 * A behavior-tree node that sends the cherub off screen with accelerating flight. Every fourth
 * tick, the velocity gains 0.5 to the right and its vertical part grows 1.2 times; on each tick,
 * the sprite moves by a quarter of that velocity. It succeeds once the position leaves the game
 * rectangle. Reset, on a new run or a resume, restarts the flight from a slow upward drift.
 */
using BehaviorTree;
using JumpKing.Controller;
using JumpKing.Util;
using JumpKing.Util.DrawBT;
using Microsoft.Xna.Framework;
using System;
using System.Linq;

namespace JumpKing.GameManager.MultiEnding.NewBabePlusEnding.Actors.Cherubs
{
    class CherubsEscape : ISpriteBTnode
    {
        private Vector2 m_velocity;

        private const int HERTZ = 4;
        private int m_buffer_tick;

        private const float YINCREASE_30FPS = 1.2f;
        /// <summary>
        /// Prefers to grow slowly.
        /// </summary>
        static private float Yincrease
        {
            get
            {
                return (float)Math.Pow(YINCREASE_30FPS, 0.25);
            }
        }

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

            // Starts almost still, drifting up 0.1 per step. After 10 steps (40 ticks), the
            // velocity is about (5, -0.62).
            m_velocity = new Vector2(0, -0.1f);
            
        }

        protected override BTresult MyRun(TickData p_data)
        {

            this.m_buffer_tick++;
            if (this.m_buffer_tick >= CherubsEscape.HERTZ)
            {
                this.m_buffer_tick = 0;
                ScratchUpdate();
            }
            

            // Dividing by HERTZ spreads one step's velocity over the four ticks between updates.
            this.SpriteEntity.Position += m_velocity / CherubsEscape.HERTZ;            

            // Success comes on the first tick the sprite's position point lies outside the game
            // rectangle.
            if (JumpGame.GAME_RECT.Contains(this.SpriteEntity.Position))
            {
                return BTresult.Running;
            }
            else
            {
                return BTresult.Success;
            }
            
        }

        private void ScratchUpdate()
        {
            this.m_velocity.X += 0.50f;
            this.m_velocity.Y *= CherubsEscape.YINCREASE_30FPS;
        }
    }
}
