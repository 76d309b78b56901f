/*
 * A talking character that shows quotes in a speech bubble when the player stands in its trigger
 * box on its home screen. Its behavior tree runs two branches side by side. One is a talk loop
 * that waits for a sustained touch, fetches a quote, says its lines and then stays busy. The other
 * is an animation selector that plays idle, talking or busy sprites. The two branches share a
 * blackboard key holding the AnimState: the play-animation nodes write it and the CheckBBKey
 * evaluators read it.
 */
using BehaviorTree;
using EntityComponent.BT;
using JumpKing.MiscEntities.OldMan;
using JumpKing.Util;
using JumpKing.Util.DrawBT;
using JumpKing.Util.DrawBT.Util;
using JumpKing.Util.Tags;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace JumpKing.MiscEntities
{
    class OldManEntity : ISpriteEntity, IForeground
    {
        public enum AnimState
        {
            Idle,
            Talking,
            Busy
        }

        /// <summary>
        /// Fallback talking speed, used when the settings give zero.
        /// </summary>
        public const float CHAR_TIMER = 0.05f;
        /// <summary>
        /// Seconds a finished line stays shown; DrawText keeps drawing while this pause runs.
        /// </summary>
        public const float PAUSE_TIME = 2.2f;
        public const string BB_QUOTE_KEY = "BB_QUOTE_KEY";
        /// <summary>
        /// Blackboard key for the current AnimState, shared by the nodes from
        /// MakePlayAnimationNodes and MakeAnimationSelector.
        /// </summary>
        private const string BBKEY_ANIM_STATE = "BBKEY_ANIM_STATE 9q0u9eu0";
        
        private OldManComp m_old_man_comp;
        private string m_name;
        private OldManSettings m_settings;
        
        /// <summary>
        /// Seconds the player must keep touching the trigger box before the touch is checked again.
        /// </summary>
        public const float WAIT_CHECK = 0.5f;
        public const float BUSY_TIME = 30f;

        private SayLine m_say;
        private PauseNode m_say_pause;
        private TouchHitbox m_hitbox;

        /// <summary>
        /// Throws for any OldManFont value without a case here.
        /// </summary>
        public static SpriteFont GetOldManFont(OldManFont p_font)
        {
            switch (p_font)
            {
                case OldManFont.Default:
                    return JKContentManager.Font.StyleFont;
                case OldManFont.Gargoyle:
                    return JKContentManager.Font.GargoyleFont;
                default:
                    throw new Exception("missing option");
            }
        }

        private SpriteFont Font
        {
            get
            {
                return GetOldManFont(m_settings.font);
            }
        }

        public OldManEntity(OldManSettings p_settings)
        {
            m_settings = p_settings;
            m_name = p_settings.name;
            Position = p_settings.GetRealPosition().ToVector2();

            m_old_man_comp = new OldManComp(p_settings);
            AddComponents(new EntityComponent.BlackBoardComp(), m_old_man_comp, MakeBT());
            // Starts with the first sprite of the name's random set.
            SetSprite(JKContentManager.OldMan.GetRandomSprites(p_settings.name)[0]);
        }

        private EntityComponent.BT.BehaviorTreeComp MakeBT()
        {
            var play_nodes = MakePlayAnimationNodes(this);
            IBTnode play_idle_anim = play_nodes.play_idle_anim;
            IBTnode play_talk_anim = play_nodes.play_talk_anim;
            IBTnode play_busy_anim = play_nodes.play_busy_anim;

            BTsequencor key = new BTsequencor();

            float talking_speed = m_settings.talking_speed;

            if (talking_speed == 0)
            {
                //prevent possible divides by zero.
                talking_speed = CHAR_TIMER;
            }

            m_say = new SayLine(this, talking_speed, m_settings.home_screen);
            m_say_pause = new PauseNode(PAUSE_TIME);
            m_hitbox = new TouchHitbox(this, m_settings.trigger_box);
            // home_screen is 1-based, matching CurrentScreenIndex1 in Draw; IsMyScreen is given it
            // minus one.
            IsMyScreen my_screen = new IsMyScreen(m_settings.home_screen - 1);

            // If SaidFirstLine succeeds the state becomes idle; otherwise the selector falls back
            // to busy. This runs at the start of each pass of the key sequence.
            BTselector touch_behavior = new BTselector(
                new BTsequencor
                (
                    new SaidFirstLine(this),
                    play_idle_anim
                ),
                play_busy_anim
            );

            key.AddChild(touch_behavior);
            key.AddChild(my_screen);
            key.AddChild(m_hitbox);

            // The hitbox is checked again after WAIT_CHECK, so a brief touch does not start
            // talking. With talk_delay 2 the wait is 0.5 s, a recheck, then 1.5 s more; any delay
            // of 0.5 or less still waits the full 0.5 s.
            if (m_settings.talk_delay > WAIT_CHECK)
            {
                key.AddChild(new PauseNode(WAIT_CHECK));
                key.AddChild(m_hitbox);
                key.AddChild(new PauseNode(m_settings.talk_delay - WAIT_CHECK));
            }
            else
            {
                key.AddChild(new PauseNode(WAIT_CHECK));
                key.AddChild(m_hitbox);
            }

            // FetchQuote is this selector's only child, so the selector's result is FetchQuote's.
            BTselector reset_behavior = new BTselector(
                new FetchQuote(this)
            );
            BTsequencor say_behavior = new BTsequencor();
            say_behavior.AddChild(reset_behavior);
            say_behavior.AddChild(new SetBBKeyNode<int>(this, TargetLine.BBKEY_INDEX, 0)); //reset to the first sequence

            // One pass per line: talking animation, pick the line, say it, return to idle, then
            // hold it for PAUSE_TIME.
            BTsequencor sentence = new BTsequencor();
            sentence.AddChild(play_talk_anim);
            sentence.AddChild(new TargetLine(this));
            sentence.AddChild(m_say);
            sentence.AddChild(play_idle_anim);
            sentence.AddChild(m_say_pause);

            say_behavior.AddChild(new BTrepeator(sentence, BTresult.Failure)); //select the line, animation to say line

            say_behavior.AddChild(play_idle_anim); //go back to idle when finished
            
            //talk achievements
            foreach (var achievement in m_settings.achievements)
            {
                // Checked after each finished quote, once for each configured achievement, using
                // its talk count and code.
                say_behavior.AddChild(new TalkAchievementCheck(this, achievement.talk_times, achievement.code));
            }
                 

            key.AddChild(say_behavior);

            key.AddChild(play_busy_anim);
            key.AddChild(new PauseNode(BUSY_TIME)); //busy time before I give you any other quotes. (so I don't just spam answers).


            // When HasQuotes fails, the character stays in the busy animation instead of entering
            // the talk loop.
            BTsequencor i_finished_talking = new BTsequencor();
            i_finished_talking.AddChild(
                new BTinvertor(new HasQuotes(this))
            ); //no quotes left
            i_finished_talking.AddChild(play_busy_anim);

            // The finished-talking branch is tried first, so the talk loop runs only while quotes
            // remain.
            BTselectorRunning busy_behavior = new BTselectorRunning();
            busy_behavior.AddChild(i_finished_talking); //seen all the quotes
            busy_behavior.AddChild(key); //talking loop

            // Sprites change only through this second child; the talk loop only writes the state
            // it reads.
            BTsimultaneous simultaneous = new BTsimultaneous();
            simultaneous.AddChild(busy_behavior);
            simultaneous.AddChild(MakeAnimationSelector(m_settings, this));

            return new BehaviorTreeComp(simultaneous);
        }

        public struct PlayAnimationNodes
        {
            public SetBBKeyNode<AnimState> play_idle_anim;
            public SetBBKeyNode<AnimState> play_talk_anim;
            public SetBBKeyNode<AnimState> play_busy_anim;
        }

        /// <summary>
        /// Static and keyed only on the entity, so any ISpriteEntity with a blackboard can use it;
        /// each node writes one AnimState into the shared key.
        /// </summary>
        public static PlayAnimationNodes MakePlayAnimationNodes(ISpriteEntity p_entity)
        {
            PlayAnimationNodes nodes = new PlayAnimationNodes();
            nodes.play_idle_anim = new SetBBKeyNode<AnimState>(p_entity, BBKEY_ANIM_STATE, AnimState.Idle);
            nodes.play_talk_anim = new SetBBKeyNode<AnimState>(p_entity, BBKEY_ANIM_STATE, AnimState.Talking);
            nodes.play_busy_anim = new SetBBKeyNode<AnimState>(p_entity, BBKEY_ANIM_STATE, AnimState.Busy);

            return nodes;
        }

        /// <summary>
        /// Each evaluator runs its animation only while the key holds its state. Idle waits 0.5 to
        /// 2 seconds, then swaps to a random sprite; talking and busy play sequences built from the
        /// settings over all of the name's sprites.
        /// </summary>
        public static BTselector MakeAnimationSelector(OldManSettings p_settings, ISpriteEntity p_entity)
        {
            var idle_sequence = new BTsequencor();
            idle_sequence.AddChild(new PauseRandom(0.5f, 2f));
            idle_sequence.AddChild(new SetRandomSprite(p_entity, JKContentManager.OldMan.GetRandomSprites(p_settings.name)));

            Sprite[] sprites = JKContentManager.OldMan.GetAllSprites(p_settings.name);
            BTsequencor talking = OldManAnimationUtil.CreateAnimationSequence(p_entity, sprites, p_settings.talk_animation);
            BTsequencor busy = OldManAnimationUtil.CreateAnimationSequence(p_entity, sprites, p_settings.busy_animation);

            var animation_selector = new BTselector();

            var idle = new BTevaluator(new CheckBBKey<AnimState>(p_entity, BBKEY_ANIM_STATE, AnimState.Idle), idle_sequence);
            var talk = new BTevaluator(new CheckBBKey<AnimState>(p_entity, BBKEY_ANIM_STATE, AnimState.Talking), talking);
            var do_busy = new BTevaluator(new CheckBBKey<AnimState>(p_entity, BBKEY_ANIM_STATE, AnimState.Busy), busy);

            animation_selector.AddChild(idle);
            animation_selector.AddChild(talk);
            animation_selector.AddChild(do_busy);

            return animation_selector;
        }

        public override void Draw()
        {
            if(m_settings.home_screen != Camera.CurrentScreenIndex1)
            {
                return;
            }

            Vector2 pos = Camera.TransformVector2(Position);
            // A bubble pointing left flips the sprite horizontally.
            SpriteEffects effect = m_settings.bubble_format.direction == SpeechBubbleFormat.DirectionX.Left ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            sprite.Draw(pos, effect);

            // Foreground text is drawn by ForegroundDraw instead, so it appears only once.
            if(m_settings.text_layer != OldManRenderingLayer.Foreground)
            {
                DrawText();
            }
        }

        /// <summary>
        /// Fills the trigger box, moved to screen space, in yellow.
        /// </summary>
        private void DrawHitbox()
        {
            Rectangle hitbox = Camera.TransformRect(m_hitbox.GetRect());
            Game1.spriteBatch.Draw(JKContentManager.Pixel.texture, hitbox, Color.Yellow);
        }

        private void DrawText()
        {
            if(m_settings.home_screen != Camera.CurrentScreenIndex1)
            {
                return;
            }

            // The bubble shows only while a line is being said or held for PAUSE_TIME.
            if(!m_say_pause.IsRunning() && !m_say.IsRunning())
            {
                return;
            }
            
            // Passes both the full line and the current GetLine text.
            m_settings.bubble_format.DrawText(Position, m_settings.bubble_format, m_say.GetFullLine(), m_say.GetLine(), Font);
        }

        public void ForegroundDraw()
        {
            if(m_settings.text_layer == OldManRenderingLayer.Foreground)
            {
                DrawText();
            }

            // When the character is on the foreground layer, Draw runs from here and also draws
            // text that is not on the foreground layer.
            if(m_settings.oldman_layer == PersonRenderingLayer.Foreground)
            {
                Draw();
            }
        }

    }
}
