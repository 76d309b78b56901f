/*
 * Builds the king entity that plays the main part of the normal ending, from waiting for the
 * cherub to flying off with the babe, and then signals BROADCAST_NORMAL_ENDING_DONE. A behaviour
 * tree runs an animation selector next to one long sequence. The sequence writes BB_ANIM_KEY to
 * choose the walking, flying or upskirt loop, and writes None while it shows single sprites. It
 * syncs with the other ending entities through broadcasts: it waits for the cherub's play and
 * delivered signals, tells the cherub to leave, and tells the babe to remove itself when the
 * couple sprites take over. Camera pans come from EndingScroll nodes that run simultaneously with
 * matching MoveNode steps.
 */
using BehaviorTree;
using EntityComponent;
using EntityComponent.BT;
using JumpKing.GameManager.MultiEnding.NormalEnding.King;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.Player;
using JumpKing.SaveThread;
using JumpKing.Util;
using JumpKing.Util.BroadcastBT;
using JumpKing.Util.DrawBT;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace JumpKing.GameManager.MultiEnding.NormalEnding
{
    class EndingKing : ISpriteEntity
    {
        /// <summary>
        /// Also used by NormalEnding.CheckWin as the X threshold for winning. The point is 96 px
        /// right and 36 px up from the game centre, raised ENDING_SCREEN0 screen heights.
        /// </summary>
        public static Vector2 START_POSITION = JumpGame.GAME_RECT.Center.ToVector2()
                + new Vector2(96, -36)
                + new Vector2(0, -NormalEnding.ENDING_SCREEN0 * JumpGame.GAME_RECT.Height);

        private const string BB_ANIM_KEY = "couple animation 1982798213";

        public EndingKing()
        {
            Position = START_POSITION;

            SetSprite(JKContentManager.PlayerSprites.idle);

            AddComponents(
                new BlackBoardComp(),
                MakeBT()
            );

            // None matches no evaluator, so no loop animates until the sequence picks one. Until
            // then, the idle sprite set above stays.
            GetComponent<BlackBoardComp>().Set(BB_ANIM_KEY, AnimMode.None);

            // The babe may already exist, so it is raised to the front again after the king is
            // created.
            EndingBabe.RefreshLayer();
        }

        private BehaviorTreeComp MakeBT()
        {
            // CoupleAnim takes its sprites in the order walk one, walk two, smear. The _1 frame
            // therefore serves as the smear between the _0 and _2 poses. The right walk below
            // passes a speed of 2, so its cycle advances twice as fast.
            var t_walk_left = new BTevaluator(
                    new CheckBBKey<AnimMode>(this, BB_ANIM_KEY, AnimMode.walk_left),
                    new CoupleAnim(this,
                    JKContentManager.PlayerSprites._CurrentSprites.babe_couple.GetSprite(JumpKing.JKMemory.KingSpriteLayers.BabeCouple.SpriteKey.WalkLeft_0),
                    JKContentManager.PlayerSprites._CurrentSprites.babe_couple.GetSprite(JumpKing.JKMemory.KingSpriteLayers.BabeCouple.SpriteKey.WalkLeft_2),
                    JKContentManager.PlayerSprites._CurrentSprites.babe_couple.GetSprite(JumpKing.JKMemory.KingSpriteLayers.BabeCouple.SpriteKey.WalkLeft_1))
                );
            var t_walk_right = new BTevaluator(
                    new CheckBBKey<AnimMode>(this, BB_ANIM_KEY, AnimMode.walk_right),
                    new CoupleAnim(this,
                    JKContentManager.PlayerSprites._CurrentSprites.babe_couple.GetSprite(JumpKing.JKMemory.KingSpriteLayers.BabeCouple.SpriteKey.WalkRight_0),
                    JKContentManager.PlayerSprites._CurrentSprites.babe_couple.GetSprite(JumpKing.JKMemory.KingSpriteLayers.BabeCouple.SpriteKey.WalkRight_2),
                    JKContentManager.PlayerSprites._CurrentSprites.babe_couple.GetSprite(JumpKing.JKMemory.KingSpriteLayers.BabeCouple.SpriteKey.WalkRight_1),
                    2)
                );
            var t_flying = new BTevaluator(
                    new CheckBBKey<AnimMode>(this, BB_ANIM_KEY, AnimMode.flying),
                    new LoopingAnimNode(this, JKContentManager.PlayerSprites._CurrentSprites.Flying, 0.2f)
                );
            var t_upskirt = new BTevaluator(
                    new CheckBBKey<AnimMode>(this, BB_ANIM_KEY, AnimMode.upskirt),
                    new LoopingAnimNode(this, JKContentManager.PlayerSprites._CurrentSprites.FlyingUpskirt, 0.2f)
                );
            // Only the evaluator whose mode matches the blackboard value animates; with None, none
            // of them does.
            var t_animateSelector = new BTselector()
                .AddChild(t_walk_left)
                .AddChild(t_walk_right)
                .AddChild(t_flying)
                .AddChild(t_upskirt);

            var t_setanim_walk_left = new SetBBKeyNode<AnimMode>(this, BB_ANIM_KEY, AnimMode.walk_left);
            var t_setanim_walk_right = new SetBBKeyNode<AnimMode>(this, BB_ANIM_KEY, AnimMode.walk_right);
            var t_setanim_upskirt = new SetBBKeyNode<AnimMode>(this, BB_ANIM_KEY, AnimMode.upskirt);
            var t_setanim_flying = new SetBBKeyNode<AnimMode>(this, BB_ANIM_KEY, AnimMode.flying);
            var t_setanim_none = new SetBBKeyNode<AnimMode>(this, BB_ANIM_KEY, AnimMode.None);

            var t_sequence = new BTsequencor();
            // The king idles until the cherub's play signal, looks up, and after the delivery
            // jumps, takes the crown and tells the cherub to leave. After the snatch frames it
            // broadcasts BROADCAST_KILL, so the babe entity removes itself and the couple sprite
            // shows both characters.
            t_sequence
                .AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites.idle))
                .AddChild(new RecieverWaitNode(EndingCherub.BROADCAST_PLAY))
                .AddChild(new PauseNode(1f))
                .AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites.look_up))
                .AddChild(new RecieverWaitNode(EndingCherub.BROADCAST_DELIVERED))

                .AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites.jump_charge))
                .AddChild(new PauseNode(0.5f))
                .AddChild(new PlaySFX(JKContentManager.Audio.Player.Jump))
                .AddChild(new JumpUp(this))
                .AddChild(new PlaySFX(JKContentManager.Audio.Plink))
                .AddChild(new PutOnCrown())
                .AddChild(new PauseNode(1))
                .AddChild(new BroadcastNode(EndingCherub.BROADCAST_LEAVE_NOW))
                .AddChild(new FallDown(this))
                .AddChild(new PlaySFX(JKContentManager.Audio.Player.Land))
                .AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.KingSnatch[0]))
                .AddChild(new PauseNode(1))
                .AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.KingSnatch[1]))
                .AddChild(new PauseNode(1))
                .AddChild(new PlaySFX(JKContentManager.Audio.Player.EndingParasol))
                .AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.KingSnatch[2]))
                .AddChild(new BroadcastNode(EndingBabe.BROADCAST_KILL))
                .AddChild(new PauseNode(1f / 30f))
                .AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.babe_couple.GetSprite(JumpKing.JKMemory.KingSpriteLayers.BabeCouple.SpriteKey.IdleRight)))
                .AddChild(new PauseNode(1f))
                .AddChild(t_setanim_walk_left)
                .AddChild(MoveNode.CreateFrom30FPS(this, 60, new Vector2(-1.5f, 0)))
                .AddChild(t_setanim_none)
                .AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.babe_couple.GetSprite(JumpKing.JKMemory.KingSpriteLayers.BabeCouple.SpriteKey.IdleRight)))
                .AddChild(new PauseNode(2f));

            // run to the right
            t_sequence
                .AddChild(t_setanim_walk_right)
                .AddChild(new PlaySFX(JKContentManager.Audio.Babe.Surprised));
                
            {
                // Splits the scroll distance into 6 px steps: 96 / 6 = 16 repetitions, covering 96
                // px. Math.Abs keeps the count positive if SCROLL_LENGTH were negative.
                int t_run_reps = Math.Abs(EndingScroll.SCROLL_LENGTH) / 6;

                // The last stretch runs the 7-repetition move beside a 14-tick camera scroll of -2
                // × WALK_SPEED on X, so the view follows the king as he runs off.
                t_sequence
                    .AddChild(new PlaySFX(JKContentManager.Audio.Babe.Surprised))
                    .AddChild(
                        MoveNode.CreateFrom30FPS(this, t_run_reps, new Vector2(6, 0))
                    )
                    .AddChild(new BTsimultaneous()
                    .AddChild(MoveNode.CreateFrom30FPS(this, 7, new Vector2(6, 0)))
                    .AddChild(EndingScroll.CreateFromReps(new Vector2(-PlayerValues.WALK_SPEED * 2f, 0), 14))
                    );
            }

            // stop followed in place
            t_sequence
                .AddChild(t_setanim_none)
                .AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.babe_couple.GetSprite(JumpKing.JKMemory.KingSpriteLayers.BabeCouple.SpriteKey.Charge)))
                .AddChild(new PauseNode(PlayerValues.JUMP_TIME))
                .AddChild(new PlaySFX(JKContentManager.Audio.Player.Jump))
                .AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.babe_couple.GetSprite(JumpKing.JKMemory.KingSpriteLayers.BabeCouple.SpriteKey.JumpDunk)))
                .AddChild(new PlaySFX(JKContentManager.Audio.Babe.Scream));
                
            // jump upwards with babe into parasol
            {
                // TotalTicks sizes the other two branches so that all three end together.
                // EndingScroll's count is round(SPEED × TotalTicks / SPEED) = TotalTicks; with
                // SPEED 2 and 20 ticks, that is round(40 / 2) = 20.
                var t_jump = new JumpToTargetHeight(this, PlayerValues.JUMP, 0f);

                t_sequence
                    .AddChild(
                        new BTsimultaneous()
                            .AddChild(
                                new BTsequenceOnce()
                                    .AddChild(new EndingScroll(new Vector2(-PlayerValues.SPEED * t_jump.TotalTicks, 0), PlayerValues.SPEED))
                            )
                            .AddChild(
                                new BTsequenceOnce()
                                    .AddChild(
                                    new MoveNode(this, t_jump.TotalTicks, new Vector2(PlayerValues.SPEED, 0))
                            )
                            )
                            .AddChild(
                                new BTsequenceOnce()
                                    .AddChild(t_jump)
                            )
                    );
            }

            // play animation starting the flight
            t_sequence
                .AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.babe_couple.GetSprite(JumpKing.JKMemory.KingSpriteLayers.BabeCouple.SpriteKey.JumpParasol)))
                .AddChild(new PlaySFX(JKContentManager.Audio.Player.EndingParasol));

            // begin upwards flight
            {
                // The scroll and the move both use 10 repetitions, so the camera and king motion
                // stop on the same tick.
                float speed = 3.5f;

                var child = new BTsimultaneous()
                        .AddChild(EndingScroll.CreateFrom30FPS(new Vector2(-speed, -1), 10))
                        .AddChild(MoveNode.CreateFrom30FPS(this, 10, new Vector2(speed, -3)));

                t_sequence.AddChild(child);

                t_sequence.AddChild(t_setanim_flying);
                // The timed ending runs as a third branch next to a one-repetition scroll and
                // move. Its pauses total 3.55 + 2 + 3 = 8.55 s before
                // BROADCAST_NORMAL_ENDING_DONE, which NormalEnding's tree waits for.
                var loopLimbo = new BTsequencor();
                t_sequence.AddChild(
                        new BTsimultaneous()
                                .AddChild(
                                    EndingScroll.CreateFrom30FPS(new Vector2(-3.5f, -1), 1)
                                )
                                .AddChild(
                                    MoveNode.CreateFrom30FPS(this, 1, new Vector2(3.5f, 1))
                                 )
                                .AddChild(
                                    loopLimbo
                                )
                        );

                loopLimbo
                    .AddChild(new PauseNode(3.5500002f))
                    .AddChild(new PlaySFX(JKContentManager.Audio.Babe.Mou))
                    .AddChild(t_setanim_upskirt) // flying for sometime
                    .AddChild(new PauseNode(2))
                    .AddChild(t_setanim_flying)
                    .AddChild(new PauseNode(3))
                    .AddChild(new BroadcastNode(NormalEnding.BROADCAST_NORMAL_ENDING_DONE));
            }
            t_sequence
                .AddChild(new BehaviorTree.EndNode());


            // Running the selector beside the sequence keeps the walk and flight loops animating
            // while the sequence moves the king.
            var t_simul = new BTsimultaneous()
                .AddChild(t_animateSelector)
                .AddChild(t_sequence);

            return new BehaviorTreeComp(t_simul);
        }

        public override void Draw()
        {
            base.Draw();
            // Drawn through the camera transform, like the babe, so camera scrolls shift the king
            // on screen.
            sprite.Draw(Camera.TransformVector2(Position), SpriteEffects.None);
        }

        /// <summary>
        /// Fixes GiveWearableItemNode to Items.Crown so that the sequence can add it with no
        /// arguments.
        /// </summary>
        class PutOnCrown : GiveWearableItemNode
        {
            public PutOnCrown() : base(Items.Crown)
            {
            }
        }
        /// <summary>
        /// None comes last and matches none of the selector's evaluators.
        /// </summary>
        enum AnimMode
        {
            walk_left,
            walk_right,
            flying,
            upskirt,
            None
        }


    }
}
