/*
 * Cycles a walking sprite through four phases: first frame, smear, second frame, smear again. It
 * never finishes on its own. Each run adds the speed to a counter, and ANIM_STILL and ANIM_SMEAR
 * set the phase bounds. Past the full cycle the counter resets and the run repeats.
 */
using JumpKing.Util.DrawBT;
using BehaviorTree;
using JumpKing.Util;

namespace JumpKing.GameManager.Ending.King
{
    internal class CoupleAnim : ISpriteBTnode
    {
        private float tick = 0f;

        private Sprite m_walk_one, m_walk_two, m_smear;

        private int m_speed;

        public CoupleAnim(ISpriteEntity p_entity, Sprite p_walk_one, Sprite p_walk_two, Sprite p_smear, int p_speed = 1) : base(p_entity)
        {
            this.m_walk_one = p_walk_one;
            this.m_walk_two = p_walk_two;
            this.m_smear = p_smear;
            this.m_speed = p_speed;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            this.tick += m_speed;

            // resets the tick
            if (tick > PlayerValues.ANIM_STILL * 2 + PlayerValues.ANIM_SMEAR * 2)
            {
                Reset();
                return this.MyRun(p_data);
            }

            // smear 2
            else if (tick > PlayerValues.ANIM_STILL * 2 + PlayerValues.ANIM_SMEAR)
            {
                this.SpriteEntity.SetSprite(m_smear);
                return BTresult.Running;
            }

            // left foot forward 2
            else if (tick > PlayerValues.ANIM_STILL + PlayerValues.ANIM_SMEAR)
            {
                this.SpriteEntity.SetSprite(m_walk_two);
                return BTresult.Running;
            }

            // smear 1
            else if (tick > PlayerValues.ANIM_STILL)
            {
                this.SpriteEntity.SetSprite(m_smear);
                return BTresult.Running;
            }

            // right foot forward 1
            else
            {
                this.SpriteEntity.SetSprite(m_walk_one);
                return BTresult.Running;
            }
        }

        private void Reset()
        {
            this.tick = 0;
        }
    }
}
