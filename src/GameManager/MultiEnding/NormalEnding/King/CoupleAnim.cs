/*
 * A behaviour tree node that cycles a sprite entity through a four-phase walk: first pose, smear,
 * second pose, smear, then repeat. A counter grows by m_speed each tick and picks the phase from
 * PlayerValues thresholds. The node only ever returns Running, so an enclosing evaluator must stop
 * it.
 */
using BehaviorTree;
using EntityComponent.BT;
using JumpKing.Player;
using JumpKing.Util.DrawBT;

namespace JumpKing.GameManager.MultiEnding.NormalEnding.King
{
    class CoupleAnim : ISpriteBTnode
    {
        private float tick;

        private Sprite m_walk_one;
        private Sprite m_walk_two;
        private Sprite m_smear;
        private int m_speed;

        public CoupleAnim(ISpriteEntity p_entity, Sprite p_walk_one, Sprite p_walk_two, Sprite p_smear, int p_speed = 1)
            : base(p_entity)
        {
            m_walk_one = p_walk_one;
            m_walk_two = p_walk_two;
            m_smear = p_smear;
            m_speed = p_speed;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            tick += m_speed;

            // The phases last ANIM_STILL, ANIM_SMEAR, ANIM_STILL and ANIM_SMEAR ticks in turn. On
            // wrap, Reset zeroes the counter and the recursive call adds m_speed again, so the new
            // cycle starts at m_speed rather than 0.
            if (tick > PlayerValues.ANIM_STILL * 2.0f + PlayerValues.ANIM_SMEAR * 2.0f)
            {
                Reset();
                return MyRun(p_data);
            }
            else if (tick > PlayerValues.ANIM_STILL * 2.0f + PlayerValues.ANIM_SMEAR)
            {
                SpriteEntity.SetSprite(m_smear);
                return BTresult.Running;
            }
            else if (tick > PlayerValues.ANIM_STILL + PlayerValues.ANIM_SMEAR)
            {
                SpriteEntity.SetSprite(m_walk_two);
                return BTresult.Running;
            }
            else if (tick > PlayerValues.ANIM_STILL)
            {
                SpriteEntity.SetSprite(m_smear);
                return BTresult.Running;
            }
            else
            {
                SpriteEntity.SetSprite(m_walk_one);
                return BTresult.Running;
            }
        }
        private void Reset()
        {
            tick = 0;
        }
    }
}
