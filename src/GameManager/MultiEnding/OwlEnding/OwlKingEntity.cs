/*
 * Plays the owl-ending cutscene for the king as one behaviour tree: idle, crown gift, walk to the
 * babe, pick her up, jump, then the flight with the camera scrolling. The script and an animation
 * selector run side by side. Script steps write an AnimMode into the blackboard, and the selector
 * loops whichever animation matches it. The script moves forward by waiting on messages from the
 * bird entity and broadcasting its own. The gargoyle listens for OWL_KING_ENTITY_GOT_CROWN and
 * OWL_KING_DESTROY_GARGOYLE, so the order of broadcasts here sets the order of the other actors'
 * reactions. A BlackBoardComp has to be added before the animation key can be seeded.
 */
using System;
using EntityComponent;
using EntityComponent.BT;
using JumpKing.Util.DrawBT;
using BehaviorTree;
using JumpKing.Util;
using JumpKing.Util.BroadcastBT;
using Microsoft.Xna.Framework;
using JumpKing.GameManager.MultiEnding.NormalEnding;
using static JumpKing.GameManager.MultiEnding.NormalEnding.EndingScroll;
using JumpKing.JKMemory.KingSpriteLayers;
using JumpKing.GameManager.MultiEnding.NormalEnding.King;

namespace JumpKing.GameManager.MultiEnding.OwlEnding
{
    class OwlKingEntity : ISpriteEntity
    {
        /// <summary>
        /// Message keys for BroadcastNode and RecieverWaitNode; other entities wait on these by
        /// constant, so their values must stay the same on both sides.
        /// </summary>
        public const String OWL_KING_ENTITY_PLAY = "OWL_KING_ENTITY_PLAY 39asdf8";
        public const String OWL_KING_ENTITY_GOT_CROWN = "OWL_KING_ENTITY_GOT_CROWN 392092893";
        public const String OWL_KING_DO_BIRD_CHECK = "OWL_KING_DO_BIRD_CHECK 7863490187";
        public const String OWL_KING_ENTITY_APPROACHED = "OWL_KING_ENTITY_APPROACHED 9319278";
        public const String OWL_KING_DESTROY_BABE = "OWL_KING_DESTROY_BABE 654923";
        public const String OWL_KING_DESTROY_GARGOYLE = "OWL_KING_DESTROY_GARGOYLE 92391298";
        public const String CUTSCENE_DONE = "CUTSCENE_DONE 39198812";

        /// <summary>
        /// Number of 1-px upward scroll repetitions made once the couple takes off, giving a total
        /// lift of 32 px.
        /// </summary>
        const int OFFSET = 32;

        /// <summary>
        /// Modes without an evaluator, such as none, leave the sprite from the last SetSpriteNode
        /// on show.
        /// </summary>
        private enum AnimMode
        {
            none,
            walk,
            walk_right_couple,
            run_right_couple,
            flying_holding,
            flying_sitting,
            flying_babe_look,
            flying_couple_look,
            flying_babe_blush
        }

        private const String BB_ANIM_KEY = "couple animation 8sdkjakjh";

        class Animations
        {
            public BTselector node;

            public SetBBKeyNode<AnimMode> stop;
            public SetBBKeyNode<AnimMode> walk;
            public SetBBKeyNode<AnimMode> run_right;
            public SetBBKeyNode<AnimMode> walk_right_couple;
            public SetBBKeyNode<AnimMode> flying_holding;
            public SetBBKeyNode<AnimMode> flying_sitting;
            public SetBBKeyNode<AnimMode> flying_babe_look;
            public SetBBKeyNode<AnimMode> flying_couple_look;
            public SetBBKeyNode<AnimMode> flying_babe_blush;

            private ISpriteEntity m_entity;

            /// <summary>
            /// Turns the keys into sprites and appends an evaluator that loops them, with p_time
            /// per frame, only while the blackboard key equals p_mode. The order of calls is the
            /// order of the selector's children.
            /// </summary>
            private void AddAnim(AnimMode p_mode, float p_time, params OwlKing.SpriteKey[] p_spritekeys)
            {
                Sprite[] arr = new Sprite[p_spritekeys.Length];
                for (int i = 0; i < arr.Length; ++i)
                {
                    arr[i] = JKContentManager.PlayerSprites._CurrentSprites.owl_king.GetSprite(p_spritekeys[i]);
                }

                BTevaluator eval = new BTevaluator(
                    new CheckBBKey<AnimMode>(m_entity, BB_ANIM_KEY, p_mode),
                    new LoopingAnimNode(m_entity, arr, p_time)
                    );

                node.AddChild(eval);
            }

            public Animations(ISpriteEntity p_entity)
            {
                m_entity = p_entity;

                node = new BTselector();
                
                // The walk mode uses the shared player walk sprites with CoupleAnim, not the
                // owl_king sheet.
                var walk_anim = new BTevaluator(
                        new CheckBBKey<AnimMode>(p_entity, BB_ANIM_KEY, OwlKingEntity.AnimMode.walk),
                        new CoupleAnim(
                            p_entity,
                            JKContentManager.PlayerSprites.walk_one,
                            JKContentManager.PlayerSprites.walk_two,
                            JKContentManager.PlayerSprites.walk_smear,
                            1

                        )
                    );
                node.AddChild(walk_anim);

                // Same sprites as walk_right_couple below, differing only in the final CoupleAnim
                // argument, 2 instead of 1.
                node.AddChild(
                        new BTevaluator(
                        new CheckBBKey<AnimMode>(p_entity, BB_ANIM_KEY, OwlKingEntity.AnimMode.run_right_couple),
                        new CoupleAnim(
                            p_entity,
                            JKContentManager.PlayerSprites._CurrentSprites.owl_king.GetSprite(OwlKing.SpriteKey.CoupleWalkOne),
                            JKContentManager.PlayerSprites._CurrentSprites.owl_king.GetSprite(OwlKing.SpriteKey.CoupleWalkTwo),
                            JKContentManager.PlayerSprites._CurrentSprites.owl_king.GetSprite(OwlKing.SpriteKey.CoupleWalkSmear),
                            2

                        )
                    ));

                node.AddChild(
                        new BTevaluator(
                        new CheckBBKey<AnimMode>(p_entity, BB_ANIM_KEY, OwlKingEntity.AnimMode.walk_right_couple),
                        new CoupleAnim(
                            p_entity,
                            JKContentManager.PlayerSprites._CurrentSprites.owl_king.GetSprite(OwlKing.SpriteKey.CoupleWalkOne),
                            JKContentManager.PlayerSprites._CurrentSprites.owl_king.GetSprite(OwlKing.SpriteKey.CoupleWalkTwo),
                            JKContentManager.PlayerSprites._CurrentSprites.owl_king.GetSprite(OwlKing.SpriteKey.CoupleWalkSmear),
                            1

                        )
                    ));

                // Every flying mode loops a two-frame pair at 0.2 per frame through AddAnim.
                AddAnim(OwlKingEntity.AnimMode.flying_holding, 0.2f, OwlKing.SpriteKey.FlyingHolding_0, OwlKing.SpriteKey.FlyingHolding_1);
                AddAnim(OwlKingEntity.AnimMode.flying_sitting, 0.2f, OwlKing.SpriteKey.FlyingSitting_0, OwlKing.SpriteKey.FlyingSitting_1);
                AddAnim(OwlKingEntity.AnimMode.flying_babe_look, 0.2f, OwlKing.SpriteKey.FlyingSittingBabeLook_0, OwlKing.SpriteKey.FlyingSittingBabeLook_1);
                AddAnim(OwlKingEntity.AnimMode.flying_couple_look, 0.2f, OwlKing.SpriteKey.FlyingSittingCoupleLook_0, OwlKing.SpriteKey.FlyingSittingCoupleLook_1);
                AddAnim(OwlKingEntity.AnimMode.flying_babe_blush, 0.2f, OwlKing.SpriteKey.FlyingSittingBabeBlush_0, OwlKing.SpriteKey.FlyingSittingBabeBlush_1);

                stop = new SetBBKeyNode<AnimMode>(p_entity, BB_ANIM_KEY, AnimMode.none);
                walk = new SetBBKeyNode<AnimMode>(p_entity, BB_ANIM_KEY, AnimMode.walk);
                walk_right_couple = new SetBBKeyNode<AnimMode>(p_entity, BB_ANIM_KEY, AnimMode.walk_right_couple);
                run_right = new SetBBKeyNode<AnimMode>(p_entity, BB_ANIM_KEY, AnimMode.run_right_couple);
                flying_holding = new SetBBKeyNode<AnimMode>(p_entity, BB_ANIM_KEY, AnimMode.flying_holding);
                flying_sitting = new SetBBKeyNode<AnimMode>(p_entity, BB_ANIM_KEY, AnimMode.flying_sitting);
                flying_babe_look = new SetBBKeyNode<AnimMode>(p_entity, BB_ANIM_KEY, AnimMode.flying_babe_look);
                flying_couple_look = new SetBBKeyNode<AnimMode>(p_entity, BB_ANIM_KEY, AnimMode.flying_couple_look);
                flying_babe_blush = new SetBBKeyNode<AnimMode>(p_entity, BB_ANIM_KEY, AnimMode.flying_babe_blush);
            }
        }

        public OwlKingEntity()
        {
            this.Position = START_POSITION;
            SetSprite(JKContentManager.PlayerSprites.idle);
            SetSpriteEffects(Microsoft.Xna.Framework.Graphics.SpriteEffects.None);
            AddComponents(new Component[]
                {
                    new BlackBoardComp(),
                    MakeBT()
                }
            );

            // Seeded after AddComponents because GetComponent needs the blackboard to be attached
            // first.
            GetComponent<BlackBoardComp>().Set<AnimMode>(BB_ANIM_KEY, AnimMode.none);
        }

        private BehaviorTreeComp MakeBT()
        {
            Animations anims = new Animations(this);

            // One SetSpriteNode instance is reused at several points in the sequence to reset to
            // the idle sprite.
            SetSpriteNode idle = new SetSpriteNode(this, JKContentManager.PlayerSprites.idle);

            BehaviorTree.BTsequencor seq = new BTsequencor();
            seq.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites.idle));
            seq.AddChild(new RecieverWaitNode(OWL_KING_ENTITY_PLAY));
            seq.AddChild(anims.stop);
            seq.AddChild(idle);
            seq.AddChild(new PauseNode(2));
            seq.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.owl_king.GetSprite(OwlKing.SpriteKey.SpiritBomb)));
            seq.AddChild(new PauseNode(2));
            seq.AddChild(new SpawnLightning());
            // The crown item is given and the plink played before the bird check is broadcast, so
            // the bird entity reacts after the king already holds the crown.
            seq.AddChild(new GiveWearableItemNode(MiscEntities.WorldItems.Items.CrownOwl));
            seq.AddChild(new PlaySFX(JKContentManager.Audio.Plink));
            seq.AddChild(new BroadcastNode(OWL_KING_DO_BIRD_CHECK));

            // Runs two branches, one waiting on TSUCHINOKO_GIVING_CROWN and one on
            // TSUCHINOKO_NO_CROWN; which branch the bird triggers decides the timing before
            // OWL_KING_ENTITY_GOT_CROWN is sent.
            BTsimSelector sel = new BTsimSelector();
            BTsequencor crown_seq = new BTsequencor();
            BTsequencor no_crown_seq = new BTsequencor();
            sel.AddChild(crown_seq);
            sel.AddChild(no_crown_seq);

            // In the crown path the king goes back to idle one pause after the giving starts, then
            // holds until the bird reports the giving is done.
            crown_seq.AddChild(new RecieverWaitNode(OwlBirdEntity.TSUCHINOKO_GIVING_CROWN));
            crown_seq.AddChild(new PauseNode(1.0f));
            crown_seq.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites.idle));
            crown_seq.AddChild(new RecieverWaitNode(OwlBirdEntity.TSUCHINOKO_GIVING_CROWN_DONE));

            no_crown_seq.AddChild(new RecieverWaitNode(OwlBirdEntity.TSUCHINOKO_NO_CROWN));
            no_crown_seq.AddChild(new PauseNode(2.0f));

            seq.AddChild(sel);
            // The gargoyle's panic branch waits on this broadcast before it jumps and runs off.
            seq.AddChild(new BroadcastNode(OWL_KING_ENTITY_GOT_CROWN));

            seq.AddChild(idle);

            seq.AddChild(new PauseNode(3));
            seq.AddChild(anims.walk);
            // 30 × 2 = 60 counts at 30 / 60 × 3 = 1.5 px each, which is 90 px to the right if
            // every count applies the vector once.
            seq.AddChild(MoveNode.CreateFrom30FPS(this, 30 * 2, new Vector2(30.0f / 60.0f * 3.0f, 0)));
            seq.AddChild(anims.stop);

            seq.AddChild(idle);

            seq.AddChild(new BroadcastNode(OWL_KING_ENTITY_APPROACHED));
            seq.AddChild(new PauseNode(1.5f));
            seq.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.owl_king.GetSprite(OwlKing.SpriteKey.Hands)));
            seq.AddChild(new PauseNode(0.5f));
            seq.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.owl_king.GetSprite(OwlKing.SpriteKey.GrabSmear)));
            seq.AddChild(new PauseNode(0.1f));
            // Broadcast straight after the grab smear so the separate babe sprite goes away as the
            // CoupleIdle sprite replaces it.
            seq.AddChild(new BroadcastNode(OWL_KING_DESTROY_BABE));
            seq.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.owl_king.GetSprite(OwlKing.SpriteKey.CoupleIdle)));
            seq.AddChild(new PlaySFX(JKContentManager.Audio.Babe.Pickup));
            seq.AddChild(anims.walk_right_couple);
            // The same 60 counts of 1.5 px, but along negative x, which takes the couple 90 px
            // back.
            seq.AddChild(MoveNode.CreateFrom30FPS(this, 30 * 2, new Vector2(-30.0f / 60.0f * 3.0f, 0)));
            seq.AddChild(anims.stop);
            seq.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.owl_king.GetSprite(OwlKing.SpriteKey.CoupleIdle)));
            seq.AddChild(new PauseNode(1.5f));
            seq.AddChild(new PlaySFX(JKContentManager.Audio.Babe.Surprised));

            // Halves both the charge pause and the jump height relative to the player's values.
            float jumptimeMultiplier = 0.5f;

            BehaviorTree.BTsequencor jump_seq = new BTsequencor();
            seq.AddChild(jump_seq);
            jump_seq.AddChild(anims.stop);
            jump_seq.AddChild(GetSpriteNode(OwlKing.SpriteKey.CoupleCharge));
            jump_seq.AddChild(new PauseNode(PlayerValues.JUMP_TIME * jumptimeMultiplier));
            jump_seq.AddChild(GetSpriteNode(OwlKing.SpriteKey.CoupleJump));
            jump_seq.AddChild(new PlaySFX(JKContentManager.Audio.Player.Jump));

            BTsimultaneous jump_sim = new BTsimultaneous();
            jump_seq.AddChild(jump_sim);
            // Ticks for the jump come from velocity over gravity, truncated by the int cast. For
            // example, JUMP 10 and GRAVITY 0.5 give 10 × 0.5 / 0.5 = 10.
            jump_sim.AddChild(new JumpInPlace(this, (int)(PlayerValues.JUMP * jumptimeMultiplier / PlayerValues.GRAVITY)));

            // StaticNode pins the long move and the opposite camera scroll to Failure, so
            // JumpInPlace is the only child here whose result can vary. The move and the scroll
            // use equal and opposite SPEED vectors.
            jump_sim.AddChild(new StaticNode(new MoveNode(this, 1000, new Vector2(PlayerValues.SPEED, 0)), BTresult.Failure));
            jump_sim.AddChild(new StaticNode(EndingScroll.CreateFromReps(new Vector2(-PlayerValues.SPEED, 0), 1), BTresult.Failure));
            // Added to seq after jump_seq, so the gargoyle is destroyed only once the jump stage
            // finishes.
            seq.AddChild(new BroadcastNode(OWL_KING_DESTROY_GARGOYLE));

            var flight_seq = new BTsequencor();

            // A one-count scroll and move run beside flight_seq, which carries the rest of the
            // cutscene.
            BTsimultaneous flight_sim = new BTsimultaneous();
            flight_sim.AddChild(EndingScroll.CreateFrom30FPS(new Vector2(-3.5f, 0), 1));
            flight_sim.AddChild(MoveNode.CreateFrom30FPS(this, 1, new Vector2(3.5f, 0)));
            
            flight_sim.AddChild(flight_seq);

            seq.AddChild(flight_sim);

            flight_seq.AddChild(GetSpriteNode(OwlKing.SpriteKey.CoupleSquash));
            flight_seq.AddChild(new PlaySFX(JKContentManager.Audio.Player.Splat));
            flight_seq.AddChild(new PlaySFX(JKContentManager.Audio.Babe.Scream));
            flight_seq.AddChild(new PauseNode(0.1f));
            flight_seq.AddChild(anims.flying_holding);

            float flyspeed = 3.5f;
            // Integer division gives 6 repetitions, so the king moves 6 × 3.5 = 21 px right while
            // the view scrolls 21 px left.
            int fly_reps = 30 / 5;
            BTsimultaneous fly = new BTsimultaneous();
            flight_seq.AddChild(fly);
            fly.AddChild(EndingScroll.CreateFrom30FPS(new Vector2(-flyspeed, 0), fly_reps));
            fly.AddChild(MoveNode.CreateFrom30FPS(this, fly_reps, new Vector2(flyspeed, 0)));

            // Scrolls the view 1 px up for each of OFFSET's 32 repetitions after the horizontal
            // flight.
            flight_seq.AddChild(EndingScroll.CreateFromReps(new Vector2(0, -1), OFFSET));
            
            flight_seq.AddChild(new PauseNode(4));
            flight_seq.AddChild(anims.stop);
            flight_seq.AddChild(GetSpriteNode(OwlKing.SpriteKey.FlyingReposition_0));
            
            flight_seq.AddChild(new PauseNode(0.5f));
            flight_seq.AddChild(GetSpriteNode(OwlKing.SpriteKey.FlyingReposition_1));
            
            flight_seq.AddChild(new PauseNode(0.2f));

            flight_seq.AddChild(anims.flying_sitting);

            flight_seq.AddChild(new PauseNode(3));

            flight_seq.AddChild(anims.flying_babe_look);

            flight_seq.AddChild(new PauseNode(3f / 2));

            flight_seq.AddChild(anims.flying_couple_look);

            // 1.5 - 0.3 = 1.2, so the couple look is held 0.3 shorter than the babe look before
            // the blush and kiss.
            flight_seq.AddChild(new PauseNode(3f / 2 - 0.3f));

            flight_seq.AddChild(anims.flying_babe_blush);
            flight_seq.AddChild(new PlaySFX(JKContentManager.Audio.Babe.Kiss));
            
            // CUTSCENE_DONE is broadcast before EndNode, so listeners receive it before this tree
            // is ended.
            flight_seq.AddChild(new BroadcastNode(CUTSCENE_DONE));
            flight_seq.AddChild(new BehaviorTree.EndNode());
            
            // The animation selector runs beside the script for the whole cutscene, so each
            // SetBBKeyNode in seq switches the looping animation on the next tick.
            BTsimultaneous sim = new BTsimultaneous();
            sim.AddChild(anims.node);
            sim.AddChild(seq);

            return new BehaviorTreeComp(sim);
        }

        private BehaviorTree.IBTnode GetSpriteNode(OwlKing.SpriteKey p_key)
        {
            return new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.owl_king.GetSprite(p_key));
        }

        public override void Draw()
        {
            // Unlike the gargoyle, this calls base.Draw first and then draws the sprite with the
            // stored sprite effects at the camera-transformed position.
            base.Draw();
            sprite.Draw(Camera.TransformVector2(Position), this.spriteEffects);
        }

        /// <summary>
        /// Constructs a Lightning screen event without keeping a reference and reports Success on
        /// the same tick, so the sequence goes straight on to the crown gift.
        /// </summary>
        class SpawnLightning : IBTnode
        {
            protected override BTresult MyRun(TickData p_data)
            {
                new MiscSystems.ScreenEvents.Lightning(0, "owl_lightning");
                return BTresult.Success;
            }
        }

        /// <summary>
        /// Screen centre, 36 px up, then ENDING_SCREEN0 screen heights higher; the gargoyle uses
        /// the same base point shifted 96 px right.
        /// </summary>
        public static Vector2 START_POSITION = JumpGame.GAME_RECT.Center.ToVector2() + new Vector2(0, -36) + new Vector2(0, -OwlEnding.ENDING_SCREEN0 * JumpGame.GAME_RECT.Height);
    }
}
