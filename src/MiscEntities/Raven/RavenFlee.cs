/*
 * Behavior-tree action that moves a raven until it leaves the visible game area, then reports the
 * flight to RavenComp and succeeds. Each new run sets a starting velocity from the raven's fly
 * direction: straight vertical when flying up, otherwise diagonal, down and sideways. It also
 * flips the sprite to face the flight direction. Each tick moves the raven by half the velocity,
 * and every HERTZ ticks the velocity grows sideways and speeds up vertically.
 */
using BehaviorTree;
using JumpKing.Util;
using JumpKing.Util.DrawBT;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace JumpKing.MiscEntities.Raven
{
    class RavenFlee : ISpriteBTnode
    {
        private Vector2 m_velocity;
        private int m_buffer_tick;

        private const int HERTZ = 2;

        public RavenFlee(ISpriteEntity p_entity)
            : base(p_entity)
        {

        }

        private RavenComp raven { get { return GetComponent<RavenComp>(); } }

        protected override void OnNewRun()
        {
            base.OnNewRun();
            m_buffer_tick = 0;
            // Vertical speed is HERTZ times the fly direction; a negative direction means flying
            // up.
            m_velocity = new Vector2(0, HERTZ * raven.GetFlyDirection());

            if (!IsFlyingUp)
            {
                m_velocity.X = fly_dir * 3.5f;
                m_velocity.Y = 6;
            }

            SpriteEntity.SetSpriteEffects(raven.CurrentPosition.fly_direction == RavenPosition.Direction.Right ? SpriteEffects.None : SpriteEffects.FlipHorizontally);
        }

        protected override BTresult MyRun(TickData p_data)
        {
            var screen_pos = Camera.TransformVector2(SpriteEntity.Position);
            // Checked before moving, so the run ends on the first tick the raven's screen position
            // is outside the game rectangle.
            if (!JumpGame.GAME_RECT.Contains(screen_pos))
            {
                raven.OnFlee();
                return BTresult.Success;
            }

            UpdateMove();
            
            return BTresult.Running;
        }

        private void UpdateMove()
        {
            m_buffer_tick++;

            if (m_buffer_tick >= HERTZ)
            {
                m_buffer_tick = 0;
                ScratchUpdate();
            }

            SpriteEntity.Position += m_velocity / 2;
        }

        private bool IsFlyingUp { get { return raven.GetFlyDirection() < 0; } }

        private int fly_dir { get { return raven.CurrentPosition.fly_direction == RavenPosition.Direction.Right ? 1 : -1; } }

        private void ScratchUpdate()
        {
            if (IsFlyingUp)
            {
                m_velocity.X += .5f * fly_dir;
                // Multiplying keeps the sign while growing speed 15% per update: a start of -2
                // becomes -2.3, then about -2.65.
                m_velocity.Y *= 1.15f;
            }
            else
            {
                m_velocity.X += .3f * fly_dir;
                m_velocity.Y *= 1.10f;
            }
        }
    }
}
