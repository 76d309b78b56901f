/*
 * Plays a fixed list of animation steps once. The constructor puts the required first step and any
 * extra steps into one array, and MakeBT turns each step into a SetSpriteNode followed by a
 * PauseNode for the step's time, all inside one sequence. That sequence runs in its own BTmanager,
 * which is reset on each fresh run so the animation starts over from the first step.
 */
using BehaviorTree;

namespace JumpKing.Util.DrawBT.Util
{
    class PlayAnimation : ISpriteBTnode
    {
        AnimationStep[] m_animation;
        BTmanager m_BT;

        public PlayAnimation(ISpriteEntity p_entity, AnimationStep animation, params AnimationStep[] p_steps)
            : base(p_entity)
        {
            // The separate first parameter guarantees at least one step.
            m_animation = new AnimationStep[p_steps.Length + 1];
            m_animation[0] = animation;
            for (int ii = 0; ii < p_steps.Length; ++ii)
            {
                m_animation[ii + 1] = p_steps[ii];
            }

            m_BT = MakeBT(m_animation);
        }

        private BTmanager MakeBT(AnimationStep[] p_steps)
        {
            BTsequencor sequencor = new BTsequencor();

            foreach(AnimationStep step in p_steps)
            {
                sequencor.AddChild(new SetSpriteNode(SpriteEntity, step.sprite));
                // Each pause holds the sprite just set for step.time before the next step's sprite
                // appears.
                sequencor.AddChild(new PauseNode(step.time));
            }

            return new BTmanager(sequencor);
        }

        protected override void OnNewRun()
        {
            base.OnNewRun();
            m_BT.Reset();
        }

        protected override BTresult MyRun(TickData p_data)
        {
            // Passes only the delta time on; the inner manager keeps its own tick count.
            return m_BT.Run(p_data.delta_time);
        }
    }
}
