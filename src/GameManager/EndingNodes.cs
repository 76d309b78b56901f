/*
 * Builds the pieces of the ending sequence on the behaviour-tree library. There are three of them:
 * a full-screen ending picture that waits for input, a node that spawns fading text and waits for
 * it to vanish, and the fading text entity itself. EndingPictureScreen picks its image from the
 * ending type and the worn skin each time a run starts. It then runs a private tree that pauses,
 * waits for any input and stops the ending music. SpawnTextNode creates a new FadeTextEntity on
 * every run and reports Running while that entity is alive. The entity's own tree fades in, holds,
 * fades out and removes itself, and its Draw reads which of those phases is running to set the
 * text alpha.
 */
using BehaviorTree;
using EntityComponent;
using EntityComponent.BT;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using JumpKing.GameManager.MultiEnding;

using JumpKing.Util;
using JumpKing.Util.Tags;
using JumpKing.Player.Skins;
using JumpKing.MiscEntities.WorldItems;

namespace JumpKing.GameManager
{
    /// <summary>
    /// Acts both as a tree node that is ticked and as something drawn each frame; Draw shows
    /// whatever sprite the last OnNewRun chose.
    /// </summary>
    class EndingPictureScreen : IBTnode, JumpKing.Util.IDrawable
    {
        /// <summary>
        /// Private tree that decides when the picture screen is done; it is built once in the
        /// constructor and reset at the start of every run so it can play again.
        /// </summary>
        BTmanager m_BT;
        /// <summary>
        /// Assigned only in OnNewRun, so it stays null until the node's first run and Draw depends
        /// on a run having started.
        /// </summary>
        Sprite m_sprite;

        public EndingPictureScreen() : base()
        {
            m_BT = MakeBT();
        }
        
        /// <summary>
        /// Chooses one of six images: the ending type selects a pair and one worn skin item selects
        /// within it, e.g. a Ghost ending with CapeOwl worn gives OwlEndingImageBird, without it
        /// OwlEndingImageCrown.
        /// </summary>
        private Sprite GetSprite()
        {
            switch (GameEnding.GetEnding())
            {
                case EndingType.Ghost:
                {
                    if(SkinManager.IsWearingSkin(Items.CapeOwl))
                        return JKContentManager.Ending.OwlEndingImageBird;
                    else
                        return JKContentManager.Ending.OwlEndingImageCrown;
                }
                case EndingType.NewBabePlus:
                {
                    if(SkinManager.IsWearingSkin(Items.GiantBoots))
                        return JKContentManager.Ending.EndingImageShoesNBP;
                    else
                        return JKContentManager.Ending.EndingImageCrownNBP;
                }
                // Every ending other than Ghost and NewBabePlus lands here and checks the Shoes
                // item instead.
                default:
                {
                    if(SkinManager.IsWearingSkin(Items.Shoes))
                        return JKContentManager.Ending.EndingImageShoes;
                    else
                        return JKContentManager.Ending.EndingImageCrown;
                }
            }
        }

        /// <summary>
        /// The sprite is read again on every run, so an ending or skin change between runs shows
        /// up. Resetting the tree restarts its pause instead of carrying over the previous run's
        /// result.
        /// </summary>
        protected override void OnNewRun()
        {
            m_sprite = GetSprite();
            m_BT.Reset();
        }

        /// <summary>
        /// Order matters in the sequence: input is only watched after the 2-unit pause succeeds, so
        /// presses during the pause do not skip the picture, and the ending music is stopped only
        /// after input arrives.
        /// </summary>
        private BTmanager MakeBT()
        {
            var root = new BTsequencor();
            root.AddChild(new PauseNode(2));
            root.AddChild(new BTWaitForSuccess(new AnyInputNode()));
            root.AddChild(new StopSFX(JKContentManager.Audio.Music.Ending));
            return new BTmanager(root);
        }

        /// <summary>
        /// Passes the frame's delta time to the inner tree and returns its result, so this node
        /// finishes only when the whole pause, input and stop sequence does.
        /// </summary>
        protected override BTresult MyRun(TickData p_data)
        {
            return m_BT.Run(p_data.delta_time);
        }

        public void Draw()
        {
            DrawBG();
        }

        private void DrawBG()
        {
            // Drawn at the zero position with no flip.
            m_sprite.Draw(new Vector2(), SpriteEffects.None);
        }
    }

    /// <summary>
    /// Tree step that shows one piece of fading text and holds its parent sequence until that text
    /// is gone.
    /// </summary>
    class SpawnTextNode : IBTnode
    {
        private FadeTextEntity m_entity;
        private string m_text;
        private Vector2 m_position;
        private Vector2 m_center;
        private FadeTextEntity.TimeSections m_timing;
        private SpriteFont m_font;
        private TextStyle m_style;

        /// <summary>
        /// Shortest form: menu font and a style whose only set value is the colour.
        /// </summary>
        public SpawnTextNode(string p_text, Vector2 p_position, Vector2 p_center, FadeTextEntity.TimeSections p_timing, Color p_color) : this(p_text, p_position, p_center, p_timing, JKContentManager.Font.MenuFont, new TextStyle { color = p_color }) { }

        public SpawnTextNode(string p_text, Vector2 p_position, Vector2 p_center, FadeTextEntity.TimeSections p_timing, Color p_color, SpriteFont p_font) : this(p_text, p_position, p_center, p_timing, p_font, new TextStyle { color = p_color }) { }

        public SpawnTextNode(string p_text, Vector2 p_position, Vector2 p_center, FadeTextEntity.TimeSections p_timing, SpriteFont p_font, TextStyle p_style)
        {
            m_text = p_text;
            m_position = p_position;
            m_center = p_center;
            m_timing = p_timing;
            m_font = p_font;
            m_style = p_style;
        }

        /// <summary>
        /// A fresh entity is built on every run, so running the node again shows the text again
        /// rather than checking an entity that already died.
        /// </summary>
        protected override void OnNewRun()
        {
            m_entity = new FadeTextEntity(m_text, m_position, m_center, m_timing, m_font, m_style);
        }

        /// <summary>
        /// Succeeds once the entity is no longer alive, which follows its own tree reaching
        /// SuicideNode, so the step lasts about TotalTime of its timing. A null entity also counts
        /// as finished.
        /// </summary>
        protected override BTresult MyRun(TickData p_data)
        {
            if (m_entity != null && m_entity.IsAlive)
            {
                return BTresult.Running;
            }
            return BTresult.Success;
        }
    }

    /// <summary>
    /// Text entity that animates its own alpha through a behaviour tree component and removes
    /// itself at the end.
    /// </summary>
    class FadeTextEntity : Entity, IForeground
    {
        private string m_text;
        private TimeSections m_timing;
        private Vector2 m_position;
        private Vector2 m_center;
        private SpriteFont m_font;
        private TextStyle m_style;

        private FadeNode m_fade_in;
        private PauseNode m_pause;
        private FadeNode m_fade_out;

        public FadeTextEntity(string p_text, Vector2 p_position, Vector2 p_center, TimeSections p_timing, Color p_color) : this(p_text, p_position, p_center, p_timing, JKContentManager.Font.MenuFont, new TextStyle { color = p_color }) {}

        public FadeTextEntity(string p_text, Vector2 p_position, Vector2 p_center, TimeSections p_timing, SpriteFont p_font, TextStyle p_style)
        {
            m_font = p_font;
            m_position = p_position;
            m_center = p_center;
            m_text = p_text;
            m_timing = p_timing;
            m_style = p_style;
            Init();
        }

        /// <summary>
        /// The three phase lengths, passed to the fade and pause nodes in the same units; e.g. 0.5,
        /// 2 and 0.5 give a TotalTime of 3.
        /// </summary>
        public struct TimeSections
        {
            public float fade_in_time;
            public float stay_time;
            public float fade_out_time;
            public float TotalTime { get { return fade_in_time + stay_time + fade_out_time; } }
        }

        /// <summary>
        /// Runs from the constructor after every field is assigned, because MakeBT reads m_timing.
        /// </summary>
        private void Init()
        {
            AddComponents(MakeBT());
        }

        /// <summary>
        /// Keeps the three timed nodes in fields so Draw can ask which phase is running.
        /// SuicideNode comes last, so removal only happens after the fade-out completes.
        /// </summary>
        private BehaviorTreeComp MakeBT()
        {
            m_fade_in = new FadeNode(m_timing.fade_in_time, FadeNode.Mode.FadeIn, 4);
            m_pause = new PauseNode(m_timing.stay_time);
            m_fade_out = new FadeNode(m_timing.fade_out_time, FadeNode.Mode.FadeOut, 4);
            var root = new BTsequencor();
            root.AddChild(m_fade_in);
            root.AddChild(m_pause);
            root.AddChild(m_fade_out);
            root.AddChild(new SuicideNode(this));
            return new BehaviorTreeComp(root);
        }

        /// <summary>
        /// Picks the alpha from whichever phase node is running: the fade's own alpha while fading
        /// in or out, 255 while holding.
        /// </summary>
        public override void Draw()
        {
            var style = m_style;
            if (m_fade_in.IsRunning())
            {
                style.color.A = m_fade_in.AlphaByte;
            } else if (m_pause.IsRunning())
            {
                style.color.A = 255;
            } else if (m_fade_out.IsRunning())
            {
                style.color.A = m_fade_out.AlphaByte;
            } else
            {
                // Before the fade-in starts or once the fade-out has ended, nothing is drawn.
                return;
            }
            // Scales the phase alpha by the style's own alpha so a translucent base colour keeps
            // its translucency. The product is computed as an int, e.g. phase 51 with base 128
            // gives 51*128/255 = 25, and 255 with base 255 stays 255.
            style.color.A = (byte)(style.color.A * m_style.color.A / 255);
            TextHelper.DrawStyleString(m_font, m_text, m_position, m_center, style);
        }

        /// <summary>
        /// Off by default; while it is off, ForegroundDraw draws nothing.
        /// </summary>
        private bool m_use_foreground = false;

        public void EnableForeground(bool p_enable)
        {
            m_use_foreground = p_enable;
        }

        public void ForegroundDraw()
        {
            if (!m_use_foreground)
                return;
            // Hidden while the pause menu is open; when no pause manager instance exists the text
            // still draws.
            if (JumpKing.PauseMenu.PauseManager.instance != null && JumpKing.PauseMenu.PauseManager.instance.IsPaused)
            {
                return;
            }
            Draw();
        }
    }
}
