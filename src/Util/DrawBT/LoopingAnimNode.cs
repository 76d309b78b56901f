/*
 * Cycles a sprite entity through a list of sprites, moving to the next frame each time the timer
 * reports Done. The WrappedIndex takes it back to the first frame after the last. It never
 * finishes, and it restarts from frame 0 both on a fresh run and on resuming after skipped ticks.
 */
using System;
using BehaviorTree;
using JumpKing.Util;

namespace JumpKing.Util.DrawBT
{
    class LoopingAnimNode : ISpriteBTnode
    {
        Sprite[] m_sprites;
        Timer m_timer;
        WrappedIndex m_index;

        public LoopingAnimNode(ISpriteEntity p_entity, Sprite[] p_sprites, float p_step)
            : base(p_entity)
        {
            m_sprites = p_sprites;
            m_timer = new Timer(p_step);
            // The index wraps at the sprite count, so incrementing past the last frame lands on
            // frame 0.
            m_index = new WrappedIndex(p_sprites.Length);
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
            m_timer.Reset();
            m_index.Index = 0;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            if (m_timer.Update(p_data.delta_time) == Timer.Result.Done)
            {
                m_index.Index++;
            }

            // The sprite is set on every tick, not only when the frame changes, so it overrides
            // anything else that set the sprite earlier in the tick.
            SpriteEntity.SetSprite(m_sprites[m_index.Index]);
            // Always Running; a parent has to end this node, for example by stopping it from
            // running.
            return BTresult.Running;
        }
    }
}
