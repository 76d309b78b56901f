/*
 * Plays the end of the game as one behaviour tree node: first the chosen ending's cutscene, then
 * the credits section by section, then a black fade and a final pause. `SetEnding` must be called
 * before the first run, because `MakeBT` adds the stored ending as the first child. A new run
 * stops saving, queues the game-complete task, builds the tree and destroys the ambience manager.
 * The credits tree runs next to a node that watches for a held pause button. Once the tree stops
 * running, `OnEnd` lets the ending remove its entities. `Draw` covers the game area with black
 * whose alpha follows the fade.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using JumpKing.Controller;

using BehaviorTree;
using BehaviorTree.Util;
using EntityComponent;

using JumpKing.Util;
using JumpKing.SaveThread;
using JumpKing.MiscEntities.WorldItems.Inventory;

namespace JumpKing.GameManager.MultiEnding
{
    class GameEnding: IBTnode
    {
        /// <summary>
        /// Static, so it is set before any `GameEnding` runs. `GetEnding` reports `Normal` while it
        /// is still null.
        /// </summary>
        static IEnding m_ending;

        BTmanager m_BT;
        JumpKing.Util.FadeNode    m_fade;
        JumpKing.Util.PauseNode   m_end_pause;

        public GameEnding()
        {

        }

        public static void SetEnding(IEnding p_ending)
        {
            m_ending = p_ending;
            // Hands the combined save to the ending now, so its cutscene can read save state when
            // it starts.
            m_ending.OnPick();
        }

        public static EndingType GetEnding()
        {
            if (m_ending == null)
                return EndingType.Normal;

            return m_ending.GetBabeType();
        }

        protected override void OnNewRun()
        {
            base.OnNewRun();
            SaveManager.instance.StopSaving();
            SaveManager.instance.AddTaskOnGameComplete();

            m_BT = MakeBT();
            EntityManager.instance.Find<AmbienceManager>().Destroy();
        }

        private BTmanager MakeBT()
        {
            m_fade = new JumpKing.Util.FadeNode(3, JumpKing.Util.FadeNode.Mode.FadeIn, 4);
            m_end_pause = new JumpKing.Util.PauseNode(2);
            
            var root = new BehaviorTree.BTsequencor();
            root.AddChild(m_ending);
            
            //credits roll
            int credit_count = LanguageManager.CREDITS_ROLL.Length;
            // The stay time spreads about ten seconds of credits over the sections. With 5
            // sections it is 3*2 + 2*2 - 2 = 8 s, plus 1 s to fade in and 1 s to fade out.
            FadeTextEntity.TimeSections credit_times = new FadeTextEntity.TimeSections
            {
                fade_in_time = 1,
                stay_time = (3.0f*(10.0f/credit_count)) + (2.0f*(10.0f/credit_count)) - 2,//ScreenManager manages 10s of credits. subtract by 2 to smooth timings w/out the m_end_pause impacting this
                fade_out_time = 1
            };

            // Every section uses the same start position. The sections run one after another in
            // the sequencer, so each section appears in the spot the previous one used.
            Vector2 begin_pos = new Vector2(240,255);

            foreach(var credit in LanguageManager.CREDITS_ROLL)
            {
                BTsimultaneous section = new BTsimultaneous();

                section.AddChild(new SpawnTextNode(credit.header.ToUpper(), begin_pos, Vector2.One/2f, credit_times, Color.White, JKContentManager.Font.OptimusUnderline));

                // Names start below the header's measured height plus 4. Each further name moves
                // down by the height of the first name, so every section needs at least one entry
                // in `people`, or indexing `people[0]` throws.
                float offset = JKContentManager.Font.MenuFont.MeasureString(credit.header).Y;
                offset += 4;//extra shift for the underlined font

                float delta_y = JKContentManager.Font.MenuFont.MeasureString(credit.people[0]).Y;
                for(int i=0; i<credit.people.Length; i++)
                {
                    section.AddChild(new SpawnTextNode(credit.people[i], begin_pos + new Vector2(0, offset + i * delta_y), Vector2.One/2f, credit_times, Color.White));
                }

                root.AddChild(section);
            }
            
            root.AddChild(m_fade);
            root.AddChild(m_end_pause);

            // Pairs the credits tree with the hold-to-skip node, so holding pause can cut the
            // credits short.
            RunAllAnySuccess skippable = new RunAllAnySuccess();
            skippable.AddChild(root);
            skippable.AddChild(new SkipCredits());

            return new BTmanager(skippable);
        }

        private void OnEnd()
        {
            m_ending.OnEndingQuit();
        }

        /// <summary>
        /// Any result other than `Running`, whether success or failure, calls `OnEnd`, so the
        /// ending's entities are cleaned up both when the credits finish and when they are skipped.
        /// </summary>
        protected override BTresult MyRun(TickData p_data)
        {
            var result = m_BT.Run(p_data.delta_time);
            if (result != BTresult.Running)
            {
                OnEnd();
            }

            return result;
        }

        public void Draw()
        {
            DrawBG();
        }

        private void DrawBG()
        {
            // The alpha is the fade's alpha only on ticks while the fade node is running. During
            // the final pause it is forced to 1 (full black). At all other times it is 0, so the
            // overlay is invisible while the cutscene and credits play.
            float alpha = m_fade.IsRunningAccurate(m_BT.GetTick()) ? m_fade.Alpha : 0;
            if(m_end_pause.IsRunningAccurate(m_BT.GetTick()))
                alpha = 1;

            Color draw_color = new Color(0,0,0, alpha);
            Game1.spriteBatch.Draw(JKContentManager.Pixel.texture, JumpGame.GAME_RECT, draw_color);
        }

        /// <summary>
        /// Counts consecutive ticks with pause held. On the 61st held tick (more than 60) it
        /// returns Success. Any tick without pause resets the count and returns Failure; holding
        /// returns Running.
        /// </summary>
        private class SkipCredits : IBTnode
        {
            int m_tick;
            const int HOLD_TICKS = 60;

            protected override void OnNewRun()
            {
                base.OnNewRun();
                m_tick = 0;
            }

            protected override BTresult MyRun(TickData p_data)
            {
                var pad_state = ControllerManager.instance.GetPadState();
                if(pad_state.pause)
                {
                    m_tick++;
                    if (m_tick > HOLD_TICKS)
                        return BTresult.Success;
                }
                else
                {
                    m_tick = 0;
                    return BTresult.Failure;
                }

                return BTresult.Running;
            }
        }
    }
}
