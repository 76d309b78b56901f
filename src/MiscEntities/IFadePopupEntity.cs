/*
 * Base class for popups that fade in, stay, fade out and then remove themselves. The constructor
 * builds a behavior-tree component that runs the fade-in, pause and fade-out nodes in order, then
 * a SuicideNode. Draw checks which of those nodes is running to pick the current alpha, and passes
 * it to the subclass's DrawAlpha.
 */
using BehaviorTree;
using EntityComponent;
using EntityComponent.BT;
using JumpKing.Util;
using Microsoft.Xna.Framework;
using System;

namespace JumpKing.MiscEntities
{
    abstract class IFadePopupEntity : Entity
    {
        protected struct AlphaObj
        {
            internal float alpha;

            public Color color
            {
                // All four channels equal alpha, so at 0.5 white becomes half-grey at half
                // opacity.
                get { return new Color(alpha, alpha, alpha, alpha); }
            }

            public Color ModifyColor(Color p_color)
            {
                // Only the alpha byte changes; the RGB channels keep their values.
                p_color.A = AlphaByte;
                return p_color;
            }
            
            public float Alpha
            {
                get { return alpha; }
            }

            public byte AlphaByte
            {
                // Maps 0..1 to 0..255 with rounding; 0.5 gives Math.Round(127.5) = 128.
                get { return (byte)Math.Round(alpha * 255f); }
            }
        }

        public struct TimeSections
        {
            public float fade_in_time;
            public float stay_time;
            public float fade_out_time;

            public float TotalTime
            {
                // For example, 0.5 s in, 2 s stay and 0.5 s out lasts 3 s.
                get { return fade_in_time + stay_time + fade_out_time; }
            }
        }

        private AlphaObj m_alpha;
        private TimeSections m_timing;
        private Vector2 m_position;
        private FadeNode m_fade_in;
        private PauseNode m_pause;
        private FadeNode m_fade_out;

        public Vector2 Position
        {
            get { return m_position; }
        }

        public IFadePopupEntity(Vector2 p_position, TimeSections p_timing)
        {
            m_alpha = new AlphaObj();
            m_position = p_position;
            m_timing = p_timing;
            Init();
        }
        
        private void Init()
        {
            AddComponents(MakeBT());
        }

        private BehaviorTreeComp MakeBT()
        {
            m_fade_in = new FadeNode(m_timing.fade_in_time, FadeNode.Mode.FadeIn, 4);
            m_pause = new PauseNode(m_timing.stay_time);
            m_fade_out = new FadeNode(m_timing.fade_out_time, FadeNode.Mode.FadeOut, 4);

            var sequence = new BTsequencor();

            sequence.AddChild(m_fade_in);
            sequence.AddChild(m_pause);
            sequence.AddChild(m_fade_out);
            sequence.AddChild(new SuicideNode(this));

            return new BehaviorTreeComp(sequence);
        }

        
        public override void Draw()
        {
            if(m_fade_in.IsRunning())
            {
                m_alpha.alpha = m_fade_in.Alpha;
            }
            else if(m_pause.IsRunning())
            {
                m_alpha.alpha = 1f;
            }
            else if(m_fade_out.IsRunning())
            {
                m_alpha.alpha = m_fade_out.Alpha;
            }else
            {
                // No node running means the popup has not started or has finished its fade-out, so
                // nothing is drawn.
                return;
            }

            // Passes a copy of the struct, so subclasses cannot change the stored alpha.
            DrawAlpha(m_alpha);
        }

        protected abstract void DrawAlpha(AlphaObj p_alpha);
        
    }
}
