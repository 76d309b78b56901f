/*
 * Builds a merchant NPC whose dialogue tree runs alongside an animation selector. When the trigger
 * hitbox succeeds, a selector tries, in order, the after-sale talk, a one-time introduction and
 * the regular sale pitch. Each of these can lead into the on-sale branch, which sells if
 * CanSellShoes passes and otherwise plays the no-gold line. MerchantComp holds the sale state
 * these nodes read and change. The SayLine and pause nodes decide when Draw or ForegroundDraw show
 * the speech bubble.
 */
using BehaviorTree;
using EntityComponent;
using EntityComponent.BT;
using JumpKing.MiscEntities.DisplayTextEntity;
using JumpKing.MiscEntities.Merchant.Lines;
using JumpKing.MiscEntities.OldMan;
using JumpKing.SaveThread;
using JumpKing.Util;
using JumpKing.Util.DrawBT;
using JumpKing.Util.Tags;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.MiscEntities.Merchant
{
    class MerchantEntity : ISpriteEntity, IForeground
    {
        private MerchantSettings m_settings;

        private MerchantComp m_comp;

        private const int TRIGGER_DISTANCE = 40;

        public MerchantEntity(MerchantSettings p_settings)
        {
            m_settings = p_settings;

            Position = m_settings.settings.GetRealPosition().ToVector2();

            // m_comp is assigned before AddComponents so that MakeBT, evaluated as its last
            // argument, can read the gold price from its state.
            m_comp = new MerchantComp(m_settings);

            AddComponents(
                new BlackBoardComp(),
                m_comp,
                new OldManComp(m_settings.settings),
                MakeBT());

            SetSprite(JKContentManager.OldMan.GetRandomSprites(m_settings.settings.name)[0]);
        }

        private SayLine m_say;
        private PauseNode m_say_pause;

        private TouchHitbox m_hitbox;

        private BehaviorTreeComp MakeBT()
        {
            m_hitbox = new TouchHitbox(this, m_settings.settings.trigger_box);

            OldManEntity.PlayAnimationNodes animation_nodes = OldManEntity.MakePlayAnimationNodes(this);

            IBTnode idle_animation = animation_nodes.play_idle_anim;
            IBTnode talk_animation = animation_nodes.play_talk_anim;
            IBTnode busy_animation = animation_nodes.play_busy_anim;

            float talking_speed = m_settings.settings.talking_speed;
            // A talking speed of 0 is replaced by OldManEntity.CHAR_TIMER.
            if (talking_speed == 0f) talking_speed = OldManEntity.CHAR_TIMER;

            m_say = new SayLine(this, talking_speed, m_settings.settings.home_screen);
            m_say_pause = new PauseNode(OldManEntity.PAUSE_TIME);

            BTselector build_up = new BTselector();

            IBTnode always_check_achievements;
            {
                BTsequencor check_achievements = new BTsequencor();
                if (m_settings.settings.achievements != null)
                {
                    foreach (var achievement in m_settings.settings.achievements)
                    {
                        check_achievements.AddChild(new TalkAchievementCheck(this, achievement.talk_times, achievement.code));
                    }
                }
                always_check_achievements = check_achievements;
            }

            IBTnode talk_once;
            {
                BTsequencor talk_format = new BTsequencor();
                // The index key is reset to 0 first, so each use of talk_once starts from the
                // first line.
                talk_format.AddChild(new SetBBKeyNode<int>(this, TargetLine.BBKEY_INDEX, 0));

                BTsequencor speech = new BTsequencor();
                speech.AddChild(talk_animation);
                speech.AddChild(
                    new TargetLine(this));

                {
                    // The price text is read from MerchantComp's state once, when the tree is
                    // built. Later changes to required_gold do not change what replaces
                    // [gold_count].
                    var gold_format =
                        new FormatLine(this,
                        "[gold_count]",
                        m_comp.GetState().required_gold.ToString());

                    speech.AddChild(
                        gold_format);
                }

                speech.AddChild(m_say);
                speech.AddChild(idle_animation);
                speech.AddChild(m_say_pause);

                // The speech sequence is wrapped in a BTrepeator given BTresult.Failure and is
                // followed by the idle animation.
                talk_format.AddChild(
                    new BTrepeator(speech,
                        BTresult.Failure));
                talk_format.AddChild(idle_animation);

                // talk_once is a single node instance added under several branches below, so those
                // branches share its state.
                talk_once = talk_format;
            }

            IBTnode quote_if_any;
            {
                BTsequencor just_quote = new BTsequencor();
                just_quote.AddChild(new FetchQuote(this));
                just_quote.AddChild(
                    talk_once);

                // The selector first tries fetching and saying a quote. If that fails, it tries a
                // StaticNode given BTresult.Success.
                BTselector quote_or_skip = new BTselector();
                quote_or_skip.AddChild(just_quote);
                quote_or_skip.AddChild(new StaticNode(just_quote, BTresult.Success));

                quote_if_any = quote_or_skip;
            }

            IBTnode on_sale;
            {
                BTsequencor selling = new BTsequencor();
                selling.AddChild(new CanSellShoes(this, m_settings.currency_type));
                selling.AddChild(
                    new TargetMerchLine(this, LineType.OnSale));

                selling.AddChild(talk_once);
                selling.AddChild(new SellNode(this));

                BTsequencor not_enough_gold = new BTsequencor();
                not_enough_gold.AddChild(new TargetMerchLine(this, LineType.NoGold));

                not_enough_gold.AddChild(talk_once);
                not_enough_gold.AddChild(quote_if_any);

                // BTselectorRunning tries its children in order. When m_hitbox fails, its
                // inversion succeeds and that branch is taken. Otherwise the merchant sells if
                // CanSellShoes passes, or else plays the no-gold line and an optional quote.
                var front_check =
                    new BTselectorRunning(
                        new BTinvertor(m_hitbox),
                        selling, not_enough_gold);

                on_sale = front_check;
            }

            IBTnode introduction;
            {
                BTsequencor introduce = new BTsequencor();
                // The introduction runs only while DidIntroduction fails, and IntroduceNode runs
                // after the optional quote.
                introduce.AddChild(new BTinvertor(new DidIntroduction(this)));
                introduce.AddChild(quote_if_any);
                introduce.AddChild(
                    new IntroduceNode(this));

                introduce.AddChild(on_sale);
                introduce.AddChild(always_check_achievements);

                introduction = introduce;
            }

            IBTnode sale;
            {
                BTsequencor is_on_sale_check = new BTsequencor();
                is_on_sale_check.AddChild(
                    new TargetMerchLine(this, LineType.Sale));

                is_on_sale_check.AddChild(talk_once);
                is_on_sale_check.AddChild(on_sale);

                is_on_sale_check.AddChild(always_check_achievements);

                sale = is_on_sale_check;
            }

            IBTnode sold;
            {
                BTsequencor sold_shoes = new BTsequencor();
                sold_shoes.AddChild(
                    new SoldShoes(this));
                sold_shoes.AddChild(
                    new TargetMerchLine(this, LineType.Sold));
                sold_shoes.AddChild(talk_once);

                sold_shoes.AddChild(quote_if_any);

                sold_shoes.AddChild(always_check_achievements);

                sold = sold_shoes;
            }


            // Each pass idles, requires m_hitbox to succeed before build_up runs, then plays the
            // busy animation and pauses for BUSY_TIME.
            BTsequencor hand_out_quote = new BTsequencor();
            hand_out_quote.AddChild(idle_animation);
            hand_out_quote.AddChild(m_hitbox);
            hand_out_quote.AddChild(build_up);
            hand_out_quote.AddChild(busy_animation);
            hand_out_quote.AddChild(new PauseNode(OldManEntity.BUSY_TIME));

            // Child order sets priority: the sold talk is tried first, then the introduction, then
            // the sale pitch.
            build_up.AddChild(sold);
            build_up.AddChild(introduction);
            build_up.AddChild(sale);

            BTsimultaneous root = new BTsimultaneous();
            root.AddChild(hand_out_quote);
            root.AddChild(OldManEntity.MakeAnimationSelector(m_settings.settings, this));

            return new BehaviorTreeComp(root);
        }

        public override void Draw()
        {
            // Nothing is drawn unless the home screen equals Camera.CurrentScreenIndex1.
            if (m_settings.settings.home_screen != Camera.CurrentScreenIndex1) return;

            Vector2 draw_pos = Camera.TransformVector2(this.Position);

            // The sprite is flipped horizontally when the bubble points left.
            sprite.Draw(draw_pos, m_settings.settings.bubble_format.direction == SpeechBubbleFormat.DirectionX.Left ? SpriteEffects.FlipHorizontally : SpriteEffects.None);

            // With text_layer set to Foreground, ForegroundDraw draws the text instead, so it
            // appears in one layer only.
            if (m_settings.settings.text_layer != OldManRenderingLayer.Foreground) DrawText();
        }


        private void DrawHitbox()
        {
            var rects = Camera.TransformRect(m_hitbox.GetRect());
            var t = JKContentManager.Pixel.texture;

            Game1.spriteBatch.Draw(t, rects, Color.Yellow);
        }

        public void DrawText()
        {
            if (m_settings.settings.home_screen != Camera.CurrentScreenIndex1) return;
            
            // The bubble shows while the line is being said and during the pause after it. It
            // receives both the full line and the part said so far.
            if (m_say_pause.IsRunning() || m_say.IsRunning())
            {
                m_settings.settings.bubble_format.DrawText(Position, m_settings.settings.bubble_format, m_say.GetFullLine(),
                    m_say.GetLine(), Font);
            }
        }

        public void ForegroundDraw()
        {
            if (m_settings.settings.text_layer == OldManRenderingLayer.Foreground) DrawText();
        }

        SpriteFont Font => JKContentManager.Font.StyleFont;
    }
}
