/*
 * Full-screen white flash with a sound, built as a behavior tree. After the start pause the sound
 * plays, the screen is lit at half alpha for 0.1, left dark for 0.1, then faded over 0.2 before
 * the entity destroys itself. A parallel branch ends the flash early if the camera leaves the
 * screen it was created on. Drawing reads the running state of two stored nodes to decide what to
 * draw.
 */
using JumpKing.SaveThread;
using JumpKing.Util.Tags;
using JumpKing.Util;
using EntityComponent;
using Microsoft.Xna.Framework;
using EntityComponent.BT;
using BehaviorTree;
using Microsoft.Xna.Framework.Graphics;
using JumpKing.Util.DrawBT;

namespace JumpKing.MiscSystems.ScreenEvents
{
    class Lightning : Entity, IForeground
    {
        public Lightning(float p_start_pause, string p_event_sound = "lightning")
        {
            AddComponents(MakeBT(p_start_pause, p_event_sound));
            m_draw_rect = JumpGame.GAME_RECT;
        }

        BehaviorTreeComp MakeBT(float p_start_pause, string p_event_sound)
        {
            m_draw_pause = new PauseNode(0.1f);
            m_fade_out = new FadeNode(0.2f, FadeNode.Mode.FadeOut, 256);

            var b = new BTsequencor();
            b.AddChild(new PauseNode(p_start_pause));
            b.AddChild(new PlayEventSFX(p_event_sound));

            b.AddChild(m_draw_pause);
            b.AddChild(new PauseNode(0.1f));
            b.AddChild(m_fade_out);

            b.AddChild(new SuicideNode(this)); // suicide on finish.

            var bsim = new BTsimultaneous();

            BTsequencor screen_ending = new BTsequencor();
            // The screen index is captured now; the inverted check fails while the camera stays,
            // and succeeds into the suicide node once it moves.
            screen_ending.AddChild(new BTinvertor(new CheckIfScreen(Camera.CurrentScreenIndex1)));
            screen_ending.AddChild(new SuicideNode(this));

            bsim.AddChild(screen_ending);
            bsim.AddChild(b);
            return new BehaviorTreeComp(bsim);
        }

        void DrawLightning()
        {
            // Drawing happens only during the lit pause and the fade; the pause between them is
            // the dark gap.
            if (!m_draw_pause.IsRunning() && !m_fade_out.IsRunning())
                return;

            Color LIGHTNING_COLOR = Color.White;

            JKContentManager.Pixel.sprite.SetColor(LIGHTNING_COLOR);
            JKContentManager.Pixel.sprite.SetAlpha(ALPHA);

            if (m_fade_out.IsRunning())
            {
                JKContentManager.Pixel.sprite.SetAlpha(ALPHA * m_fade_out.Alpha);
            }

            JKContentManager.Pixel.sprite.Draw(m_draw_rect, SpriteEffects.None);
            // Alpha is reset on the shared pixel sprite so later draws are unaffected.
            JKContentManager.Pixel.sprite.SetAlpha(1f);
        }

        public void ForegroundDraw()
        {
            DrawLightning();
        }

        class CheckIfScreen : IBTnode
        {
            int m_screen1;

            public CheckIfScreen(int p_screen1)
            {
                m_screen1 = p_screen1;
            }

            protected override BTresult MyRun(TickData p_data) 
            {
                if (Camera.CurrentScreenIndex1 != m_screen1)
                {
                    return BTresult.Failure;
                }

                return BTresult.Success;
            }
        }

        Rectangle m_draw_rect;
        PauseNode m_draw_pause;
        FadeNode m_fade_out;

        const float ALPHA = 0.5f;
    }
}
