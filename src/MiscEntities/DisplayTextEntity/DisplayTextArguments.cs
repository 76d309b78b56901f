/*
 * Holds the settings for one piece of on-screen text and builds a DisplayTextEntity from them. The
 * entity runs a behavior tree that fades the text in and holds it until StartFadeOut sets a
 * blackboard flag. It then fades the text out and ends with a SuicideNode. Draw checks which phase
 * node is running and writes the matching alpha into the text style before drawing.
 */
using EntityComponent;
using JumpKing.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.MiscEntities.DisplayTextEntity
{
    class DisplayTextArguments
    {
        public SpriteFont font;

        public string text;

        public Vector2 position;
        public Vector2 center;

        public JumpKing.Util.TextStyle style;

        public float fade_in_time;
        public float fade_out_time;

        public DisplayTextEntity CreateEntity()
        {
            return new DisplayTextEntity(this);
        }
    }

    class DisplayTextEntity : Entity
    {
        const string BBKEY_START_FADE_OUT = "BBKEY_START_FADE_OUT";

        BlackBoardComp m_blackboard;

        DisplayTextArguments m_arguments;

        FadeNode m_fade_in;
        BehaviorTree.BTWaitForSuccess m_pause;
        FadeNode m_fade_out;

        public DisplayTextEntity(DisplayTextArguments p_args)
        {
            m_arguments = p_args;

            m_blackboard = new BlackBoardComp();
            // The flag starts false, so after fading in the text stays fully visible until
            // StartFadeOut is called.
            m_blackboard.Set<bool>(BBKEY_START_FADE_OUT, false);

            AddComponents(m_blackboard, MakeBT());
        }

        public void StartFadeOut()
        {
            m_blackboard.Set<bool>(BBKEY_START_FADE_OUT, true);
        }

        protected override void Update(float p_delta)
        {
            base.Update(p_delta);
        }

        private EntityComponent.BT.BehaviorTreeComp MakeBT()
        {
            m_fade_in = new FadeNode(m_arguments.fade_in_time, FadeNode.Mode.FadeIn, 4);

            // Holds the sequence until the blackboard key equals true.
            m_pause = new BehaviorTree.BTWaitForSuccess(
                new EntityComponent.BT.CheckBBKey<bool>(this, BBKEY_START_FADE_OUT, true)
                );

            m_fade_out = new FadeNode(m_arguments.fade_out_time, FadeNode.Mode.FadeOut, 4);

            BehaviorTree.BTsequencor sequence = new BehaviorTree.BTsequencor();

            sequence.AddChild(m_fade_in);
            sequence.AddChild(m_pause);
            sequence.AddChild(m_fade_out);
            sequence.AddChild(new EntityComponent.BT.SuicideNode(this));

            return new EntityComponent.BT.BehaviorTreeComp(sequence);
        }


        public override void Draw()
        {
            if (m_fade_in.IsRunning())
            {
                // The alpha is written into m_arguments.style, the arguments object passed to the
                // constructor, not into a copy.
                m_arguments.style.color.A = m_fade_in.AlphaByte;
            }
            else if (m_pause.IsRunning())
            {
                m_arguments.style.color.A = 255;
            }
            else if (m_fade_out.IsRunning())
            {
                // After the fade-out ends, no branch runs and the last alpha written is kept.
                m_arguments.style.color.A = m_fade_out.AlphaByte;
            }

            JumpKing.Util.TextHelper.DrawStyleString(m_arguments.font, m_arguments.text,
                m_arguments.position,
                m_arguments.center, m_arguments.style);
        }
    }
}
