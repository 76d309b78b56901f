/*
 * Shows a character's lines in a speech bubble while the player stands in a trigger area. The
 * constructor moves the configured hitbox and text anchor into world coordinates and builds a
 * behaviour tree. Once the player is touching and has held still, the tree stores the quote, then
 * targets, types out and pauses on lines. It then waits for the player to leave before the tree
 * resets. ForegroundDraw draws the bubble only while the typing or pause nodes are running.
 */
using EntityComponent;
using EntityComponent.BT;
using BehaviorTree;
using JumpKing.MiscEntities;
using JumpKing.MiscEntities.OldMan;
using JumpKing.MiscEntities.Util;
using JumpKing.Player;
using JumpKing.SaveThread;
using JumpKing.Util;
using JumpKing.Util.Tags;
using Microsoft.Xna.Framework;
using JumpKing.PauseMenu;

namespace JumpKing.Props.RattmanText
{
    class RattmanEntity : Entity, IForeground
    {
        private RattmanSettings m_settings;
        private BehaviorTreeComp m_behavior_tree;
        private SayLine m_say;
        private PauseNode m_say_pause;
        private IBTnode m_end_pause;

        public RattmanEntity(RattmanSettings p_settings)
        {
            m_settings = p_settings;

            // Screens stack upward by the game height, so screen n shifts Y up by (n - 1) times
            // that height.
            int screen_offset = (m_settings.screen - 1) * JumpGame.GAME_RECT.Height;
            Point hitbox_location = m_settings.hitbox.Location;
            hitbox_location.Y -= screen_offset;
            m_settings.hitbox.Location = hitbox_location;

            // hitbox_center gives the anchor as a fraction of the size; for example, width 40 with
            // X = 0.5 moves the box 20 to the left so it is centred on the given point.
            m_settings.hitbox.X -= (int)(m_settings.hitbox.Width * m_settings.hitbox_center.X);
            m_settings.hitbox.Y -= (int)(m_settings.hitbox.Height * m_settings.hitbox_center.Y);
            m_settings.text_anchor.Y -= screen_offset;


            m_behavior_tree = MakeBT();
            AddComponents(
                new BlackBoardComp(),
                m_behavior_tree
            );
        }

        private BehaviorTreeComp MakeBT()
        {
            m_say = new SayLine(this, OldManEntity.CHAR_TIMER, m_settings.screen);
            m_say_pause = new PauseNode(OldManEntity.PAUSE_TIME);
            PlayerTouch is_touching = new PlayerTouch(m_settings.hitbox);

            BTsequencor main = new BTsequencor();
            {
                // The line index on the blackboard is set back to 0 each time the main sequence
                // runs, so every visit starts from the first line.
                main.AddChild(new SetBBKeyNode<int>(this, TargetLine.BBKEY_INDEX, 0));

                BTsequencor sequence = new BTsequencor();
                {
                    sequence.AddChild(new TargetLine(this));
                    sequence.AddChild(m_say);
                    sequence.AddChild(m_say_pause);
                }
                main.AddChild(new BTrepeator(sequence, BTresult.Failure));

                BTsequencor outro = new BTsequencor();
                {
                    // The player has to stay still for 30 ticks, as counted by StepRepeator,
                    // before the quote is stored and the lines begin.
                    outro.AddChild(new StepRepeator(new PlayerStandStill(), 30));
                    outro.AddChild(new SetBBKeyNode<OldManQuote>(this, OldManEntity.BB_QUOTE_KEY, m_settings.text));
                    outro.AddChild(main);
                    // After the lines, the outro holds here until the player no longer touches the
                    // hitbox.
                    BTWaitForSuccess wait = new BTWaitForSuccess(new BTinvertor(is_touching));
                    outro.AddChild(wait);
                    m_end_pause = wait;
                }


                BTsequencor intro = new BTsequencor();
                {
                    intro.AddChild(is_touching);
                }

                BehaviorTreeComp tree = new BehaviorTreeComp(new BTevaluator(intro, outro));
                // The reset node needs the finished tree, so it can be appended to intro only
                // after the tree exists.
                intro.AddChild(new BehaviorTree.Util.BTresetTree(tree.GetRaw()));
                return tree;
            }
        }

        public void ForegroundDraw()
        {
            int tick = m_behavior_tree.GetRaw().GetTick();

            // Outside the typing and pause phases there is nothing to show, for example while
            // waiting for the player to stand still or to leave.
            if (!m_say_pause.IsRunningAnyResult(tick) && !m_say.IsRunningAnyResult(tick))
            {
                return;
            }

            if (PauseManager.instance != null && PauseManager.instance.IsPaused)
            {
                return;
            }

            
            // Passes both the whole line and the part typed so far.
            m_settings.bubble_format.DrawText(m_settings.text_anchor.ToVector2(), m_settings.bubble_format, m_say.GetFullLine(), m_say.GetLine(), OldManEntity.GetOldManFont(m_settings.font));
        }

        private class PlayerStandStill : IBTnode
        {
            InputComponent m_input;
            protected override void OnNewRun()
            {
                PlayerEntity entity = EntityManager.instance.Find<PlayerEntity>();
                if (entity != null)
                {
                    // The input is cached once per run; if no player exists, the node keeps
                    // failing until the next run.
                    m_input = entity.GetComponent<InputComponent>();
                }
            }

            protected override BehaviorTree.BTresult MyRun(TickData p_data)
            {
                if (m_input == null)
                {
                    return BTresult.Failure;
                }

                var state = m_input.GetState();
                // Still means no horizontal input and jump not held; vertical input is ignored.
                if (state.dpad.X == 0 && !state.jump)
                {
                    return BTresult.Success;
                }
                
                return BTresult.Failure;
            }
        }

        private class StepRepeator : IBTdecorator
        {
            private int m_steps;
            private int tick;
            public StepRepeator(IBTnode p_child, int p_steps) : base(p_child)
            {
                m_steps = p_steps;
            }

            protected override BTresult MyRun(TickData p_data)
            {
                // tick counts every call since the last reset, including calls where the child
                // fails or is still running.
                tick++;
                BTresult result = Child.Run(p_data);
                if (result != BTresult.Success)
                {
                    return result;
                }

                // Success needs the child to succeed on the call where the count equals m_steps;
                // with 30 that is the 30th call since the reset, and earlier successes report
                // Running.
                if (tick == m_steps)
                {
                    return BTresult.Success;
                }

                return BTresult.Running;
            }

            protected override void OnNewRun()
            {
                Reset();
            }

            protected override void ResumeRun()
            {
                Reset();
            }

            private void Reset()
            {
                // Both a new run and a resumed run start counting from zero.
                tick = 0;
            }
        }
    }
}
