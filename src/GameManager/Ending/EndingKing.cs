/*
 * Drives the king through the scripted ending with a behavior tree that runs two branches side by
 * side. One branch picks a walking or flying animation from a mode value stored on the entity's
 * blackboard. The other branch is a long sequence of sprite changes, pauses, sounds, moves and
 * camera scrolls, and it sets that mode as it goes. The sequence waits for the cherub's broadcasts
 * before jumping for the crown, broadcasts its own cues back, and at the end broadcasts the
 * credits cue.
 */
using BehaviorTree;
using EntityComponent;
using EntityComponent.BT;
using JumpKing.GameManager.Ending.King;
using JumpKing.Level;
using JumpKing.Player.Possessions;
using JumpKing.SaveThread;
using JumpKing.Util;
using JumpKing.Util.BroadcastBT;
using JumpKing.Util.DrawBT;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using MoveNode = JumpKing.Util.DrawBT.MoveNode;

namespace JumpKing.GameManager.Ending
{
    internal class EndingKing : ISpriteEntity
    {
        /// <summary>
        /// Screen center offset by (96, -36), then moved up by WinScreen0 whole screen heights, so
        /// the king starts on that screen of the level.
        /// </summary>
        public static Vector2 START_POSITION = JumpGame.GAME_RECT.Center.ToVector2() + new Vector2(96f,-36f)
            + new Vector2(0f, -LevelManager.WinScreen0 * JumpGame.GAME_RECT.Height);

        /// <summary>
        /// Modes that the animation selector matches on. None matches none of its branches, which
        /// leaves the sprite to the SetSpriteNode steps.
        /// </summary>
        private enum AnimMode
        {
            walk_left,
            walk_right,
            flying,
            upskirt,

            None,
        }

        /// <summary>
        /// Blackboard key holding the current AnimMode; every check and set node in the tree uses
        /// this same key.
        /// </summary>
        private const string BB_ANIM_KEY = "couple animation 1982798213";

        public EndingKing()
        {
            var levelDesign = JumpGame.GAME_RECT;

            Position = START_POSITION;
            SetSprite(JKContentManager.PlayerSprites.idle);

            // The blackboard component must be added before the Set below, which looks it up
            // through GetComponent.
            AddComponents(new Component[]
            {
                new BlackBoardComp(),
                MakeBT()
            });

            // Starting at None keeps the selector from animating until the routine first sets a
            // mode.
            GetComponent<BlackBoardComp>().Set(BB_ANIM_KEY, AnimMode.None);

            EndingBabe.RefreshLayer();
        }

        private BehaviorTreeComp MakeBT()
        {
            // While the mode is walk_left, plays the left-walk frames, using frame 1 as the smear
            // between frames 0 and 2.
            var coupleAnim_down = new BTevaluator(
                new CheckBBKey<AnimMode>(this, BB_ANIM_KEY, AnimMode.walk_left),
                new CoupleAnim(
                    this, 
                    JKContentManager.PlayerSprites._CurrentSprites.WalkLeft[0], 
                    JKContentManager.PlayerSprites._CurrentSprites.WalkLeft[2], 
                    JKContentManager.PlayerSprites._CurrentSprites.WalkLeft[1],
                    1)
                );

            // The same pattern for walk_right, but with speed 2, so the cycle counter advances
            // twice as fast.
            var coupleAnim_up = new BTevaluator(
                new CheckBBKey<AnimMode>(this, BB_ANIM_KEY, AnimMode.walk_right),
                new CoupleAnim(
                    this,
                    JKContentManager.PlayerSprites._CurrentSprites.WalkRight[0],
                    JKContentManager.PlayerSprites._CurrentSprites.WalkRight[2],
                    JKContentManager.PlayerSprites._CurrentSprites.WalkRight[1],
                    2)
                );

            var flyingAnim_up = new BTevaluator(
                new CheckBBKey<AnimMode>(this, BB_ANIM_KEY, AnimMode.flying),
                new LoopingAnimNode(this, JKContentManager.PlayerSprites._CurrentSprites.Flying, 0.2f)
                );

            var flyingUpSkirtAnim_up = new BTevaluator(
                new CheckBBKey<AnimMode>(this, BB_ANIM_KEY, AnimMode.upskirt),
                new LoopingAnimNode(this, JKContentManager.PlayerSprites._CurrentSprites.FlyingUpskirt, 0.2f)
                );

            // Each evaluator checks a different AnimMode value, so at most one branch's condition
            // holds at a time.
            var animationSelector = new BTselector(
                coupleAnim_down,
                coupleAnim_up,
                flyingAnim_up,
                flyingUpSkirtAnim_up
                );

            // Mode setters. The same setNone instance is added to the routine twice, and setFlying
            // is added at two points in the tree.
            SetBBKeyNode<AnimMode> setWalkLeft = new SetBBKeyNode<AnimMode>(this, BB_ANIM_KEY, AnimMode.walk_left);
            SetBBKeyNode<AnimMode> setWalkRight = new SetBBKeyNode<AnimMode>(this, BB_ANIM_KEY, AnimMode.walk_right);
            SetBBKeyNode<AnimMode> setUpskirt = new SetBBKeyNode<AnimMode>(this, BB_ANIM_KEY, AnimMode.upskirt);
            SetBBKeyNode<AnimMode> setFlying = new SetBBKeyNode<AnimMode>(this, BB_ANIM_KEY, AnimMode.flying);

            SetBBKeyNode<AnimMode> setNone = new SetBBKeyNode<AnimMode>(this, BB_ANIM_KEY, AnimMode.None);

            BTsequencor mainRoutine = new BTsequencor();

            // waits for the cherub to play
            mainRoutine.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites.idle));
            // Blocks until a "cherub play" broadcast arrives; a "cherub delivered" broadcast later
            // releases the jump.
            mainRoutine.AddChild(new RecieverWaitNode("cherub play"));
            mainRoutine.AddChild(new PauseNode(1f));
            mainRoutine.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites.look_up));
            mainRoutine.AddChild(new RecieverWaitNode("cherub delivered"));
            mainRoutine.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites.jump_charge));
            mainRoutine.AddChild(new PauseNode(0.5f));
            mainRoutine.AddChild(new PlaySFX(JKContentManager.Audio.Player.Jump));

            // king jump up
            mainRoutine.AddChild(new JumpUp(this));

            // king gets the crown
            mainRoutine.AddChild(new PlaySFX(JKContentManager.Audio.Plink));
            // Puts the crown on in a single tick; the cherub is then told to leave.
            mainRoutine.AddChild(new PutOnCrown());
            mainRoutine.AddChild(new PauseNode(1f));
            mainRoutine.AddChild(new BroadcastNode("cherub leave now"));

            // FallDown lasts JumpUp.TICKS ticks, the same count as the jump, so the king comes
            // back down after taking the crown.
            mainRoutine.AddChild(new FallDown(this));
            mainRoutine.AddChild(new PlaySFX(JKContentManager.Audio.Player.Land));
            mainRoutine.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.KingSnatch[0]));
            mainRoutine.AddChild(new PauseNode(1f));
            mainRoutine.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.KingSnatch[1]));
            mainRoutine.AddChild(new PauseNode(1f));
            mainRoutine.AddChild(new PlaySFX(JKContentManager.Audio.Player.EndingParasol));
            mainRoutine.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.KingSnatch[2]));
            mainRoutine.AddChild(new BroadcastNode("KILL"));

            // kill the cherub and get ready to walk!
            mainRoutine.AddChild(new PauseNode(1f / 30f));
            mainRoutine.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.IdleRight));
            mainRoutine.AddChild(new PauseNode(1f));

            // moves the king left, then right
            mainRoutine.AddChild(setWalkLeft);
            // Walks left for 60 steps of -1.5 in 30FPS terms while the mode shows the left-walk
            // cycle.
            mainRoutine.AddChild(MoveNode.CreateFrom30FPS(this, 60, new Vector2(-1.5f, 0f)));

            // Clearing the mode stops the walk cycle, so the idle-left sprite set next is not
            // replaced.
            mainRoutine.AddChild(setNone);
            mainRoutine.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.IdleLeft));
            mainRoutine.AddChild(new PauseNode(2f));

            mainRoutine.AddChild(setWalkRight);
            mainRoutine.AddChild(new PlaySFX(JKContentManager.Audio.Babe.Surprised));
            // 96 / 6 gives 16 steps, and 16 × 6 = 96 pixels, the same as
            // EndingScroll.SCROLL_LENGTH.
            int moveTime = (Math.Abs(96) / 6);

            mainRoutine.AddChild(new PlaySFX(JKContentManager.Audio.Babe.Surprised));
            mainRoutine.AddChild(MoveNode.CreateFrom30FPS(this, moveTime, new Vector2(6f, 0f)));

            // move the king and pan the camera together
            var scrollKingToBabeFromRight = MoveNode.CreateFrom30FPS(this, 7, new Vector2(6f, 0f));
            // Scrolls the camera left by twice WALK_SPEED per tick for 14 ticks, running in
            // parallel with the king's move through BTsimultaneous.
            var scrollCameraToBabeFromRight = EndingScroll.CreateFromReps(new Vector2(-PlayerValues.WALK_SPEED * 2f, 0f), 14);

            var panAndMove_scroll = new BTsimultaneous(scrollKingToBabeFromRight, scrollCameraToBabeFromRight);

            mainRoutine.AddChild(panAndMove_scroll);

            mainRoutine.AddChild(setNone);
            mainRoutine.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.Charge));
            mainRoutine.AddChild(new PauseNode(PlayerValues.JUMP_TIME));
            mainRoutine.AddChild(new PlaySFX(JKContentManager.Audio.Player.Jump));
            mainRoutine.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.JumpDunk));
            mainRoutine.AddChild(new PlaySFX(JKContentManager.Audio.Babe.Scream));

            // A target move of 0 makes the constructor count ticks until the jump returns to its
            // start height. That TotalTicks then sets the length of the scroll and of the sideways
            // move.
            var plainJump = new PlainJump(this, PlayerValues.JUMP, 0f);

            // EndingScroll normalizes this vector, scales it to SPEED and runs round(length /
            // SPEED) steps. That count equals TotalTicks, so the camera pans for exactly the
            // jump's duration.
            var scroll = new EndingScroll(new Vector2((-PlayerValues.SPEED) * plainJump.TotalTicks, 0f), PlayerValues.SPEED);

            var move30 = new BTsequenceOnce(scroll);

            var move = new BTsequenceOnce(new MoveNode(this, plainJump.TotalTicks, new Vector2(PlayerValues.SPEED, 0f)));

            var jump30 = new BTsequenceOnce(plainJump);
            // Runs the camera pan, the sideways move and the jump arc together.
            var bigParasolPanJump = new BTsimultaneous(move30, move, jump30);

            mainRoutine.AddChild(bigParasolPanJump);

            // go for the parasol
            mainRoutine.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.JumpParasol));

            mainRoutine.AddChild(new PlaySFX(JKContentManager.Audio.Player.EndingParasol));
            var parasolTravel = new BTsimultaneous();
            float travel = 3.5f;
            // CreateFrom30FPS doubles the count and halves the step, giving 20 ticks of (-1.75,
            // -0.5) against the king's own 10 steps rightward and upward.
            parasolTravel.AddChild(EndingScroll.CreateFrom30FPS(new Vector2(-travel, -1f), 10));
            parasolTravel.AddChild(MoveNode.CreateFrom30FPS(this, 10, new Vector2(travel, -3f)));
            mainRoutine.AddChild(parasolTravel);
            mainRoutine.AddChild(setFlying);

            var letGoOfParasolBehavior = new BTsequencor();
            var oppositeParasolScroll = new BTsimultaneous();
            oppositeParasolScroll.AddChild(EndingScroll.CreateFrom30FPS(new Vector2(-(travel), -1f), 1));
            oppositeParasolScroll.AddChild(MoveNode.CreateFrom30FPS(this, 1, new Vector2(travel, 1f)));
            // The parasol timing sequence is a child of this parallel node, so its pauses and cues
            // run alongside the short scroll.
            oppositeParasolScroll.AddChild(letGoOfParasolBehavior);
            mainRoutine.AddChild(oppositeParasolScroll);


            letGoOfParasolBehavior.AddChild(new PauseNode(3.5500002f));
            letGoOfParasolBehavior.AddChild(new PlaySFX(JKContentManager.Audio.Babe.Mou));
            // Switches to the upskirt loop for two seconds, then back to flying.
            letGoOfParasolBehavior.AddChild(setUpskirt);
            letGoOfParasolBehavior.AddChild(new PauseNode(2f));

            // Tell the end screen to start rolling the credits!
            letGoOfParasolBehavior.AddChild(setFlying);
            letGoOfParasolBehavior.AddChild(new PauseNode(3));
            letGoOfParasolBehavior.AddChild(new BroadcastNode("BROADCAST_START_CREDITS"));

            mainRoutine.AddChild(new EndNode());

            // Both branches run together, so a mode set by the routine drives the animation while
            // the routine keeps moving the king.
            var animSimBT = new BTsimultaneous(animationSelector, mainRoutine);

            var comp = new BehaviorTreeComp(animSimBT);

            return comp;
        }
        public override void Draw()
        {
            base.Draw();
            // Draws the sprite at the camera-transformed position rather than the raw position.
            this.sprite.Draw(Camera.TransformVector2(this.Position), SpriteEffects.None);
        }

        /// <summary>
        /// Adds the crown sprite layer, sets use_crown on the saved costume options and assigns
        /// them back to SaveLube, succeeding in one run.
        /// </summary>
        private class PutOnCrown : IBTnode
        {
            protected override BTresult MyRun(TickData p_data)
            {
                JKContentManager.PlayerSprites.AddLayer(JKContentManager.PlayerSprites.Crown);
                CostumeOptions costumeOptions = SaveLube.costumeOptions;
                costumeOptions.use_crown = true;
                SaveLube.costumeOptions = costumeOptions;
                return BTresult.Success;
            }
        }
    }
}
