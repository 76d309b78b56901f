/*
 * Behaviour-tree node that cycles the idle stretch animation with a tick counter, which is reset
 * whenever the node resumes.
 */
using JumpKing.MiscEntities.WorldItems;
using JumpKing.MiscEntities.WorldItems.Inventory;
using JumpKing.Player.Skins;

namespace JumpKing.Player.nodes
{
    class IdleAnim : PlayerNode
    {
        const int ANIM_STILL = 16 * 2;
        const int ANIM_SMEAR = 6 * 2;

        private int tick;
        public IdleAnim(EntityComponent.Entity p_entity) : base(p_entity) { }

        protected override void ResumeRun()
        {
            base.ResumeRun();
            Reset();
        }

        void Reset()
        {
            tick = 0;
        }

        protected override BehaviorTree.BTresult MyRun(BehaviorTree.TickData p_data)
        {
            // idle animations -------------------------------------------------------
            tick++;

            SetGroundSprite();

            // The counter is zero here only when SetGroundSprite has just wrapped it, so the node
            // succeeds once per full cycle and reports Running otherwise.
            if (tick == 0) return BehaviorTree.BTresult.Success;
            return BehaviorTree.BTresult.Running;
        }


        private void SetGroundSprite()
        {
            // With ANIM_STILL 32 and ANIM_SMEAR 12, ticks up to 32 show stretch_one, 33 to 44
            // smear, 45 to 76 stretch_two and 77 to 88 smear. Tick 89 resets the counter to 0.
            if (tick > ANIM_STILL * 2 + ANIM_SMEAR * 2)
            {
                Reset();
                // With tick now 0 the recursive call falls to the last branch, so the wrap frame
                // still shows stretch_one.
                SetGroundSprite();
                return;
            }

            else if (tick > ANIM_STILL * 2 + ANIM_SMEAR)
            {
                player.SetSprite(JKContentManager.PlayerSprites.stretch_smear);
                return;
            }


            else if (tick > ANIM_STILL + ANIM_SMEAR)
            {
                player.SetSprite(JKContentManager.PlayerSprites.stretch_two);
                return;
            }

            else if (tick > ANIM_STILL)
            {
                player.SetSprite(JKContentManager.PlayerSprites.stretch_smear);
                return;
            }

            // 0 -> 32
            else
            {
                player.SetSprite(JKContentManager.PlayerSprites.stretch_one);
            }
        }
    }
}
