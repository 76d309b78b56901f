/*
 * A scripted king actor for this ending, built as a behavior tree with two branches that run side
 * by side. One is a selector that plays the walking or flapping couple animation according to a
 * blackboard value. The other is a long sequence that drives sprites, sounds, movement and camera
 * scrolling. The sequence is paced by messages: it waits for the cherubs to play and to deliver,
 * and broadcasts to send the cherubs away, remove the babe entity, start and stop the crow, start
 * the hanging babe, and finally signal that the ending is done. Draw renders the current sprite at
 * the camera-transformed position.
 */
using EntityComponent;
using EntityComponent.BT;
using JumpKing.GameManager.MultiEnding.NormalEnding;
using JumpKing.GameManager.MultiEnding.NormalEnding.King;
using JumpKing.JKMemory;
using KingSpriteLayers = JumpKing.JKMemory.KingSpriteLayers;
using JumpKing.Util;
using JumpKing.Util.BroadcastBT;
using JumpKing.Util.DrawBT;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;


namespace JumpKing.GameManager.MultiEnding.NewBabePlusEnding.Actors
{
    /// <summary>
    /// dw about this, just scripted animations.
    /// </summary>
    class NBPKingEntity : ISpriteEntity
    {
        /// <summary>
        /// Computed once when the type initializes. It is 96 left and 36 up from the game
        /// rectangle's center, then shifted up by ENDING_SCREEN0 screen heights.
        /// </summary>
        public static Vector2 START_POSITION = JumpGame.GAME_RECT.Center.ToVector2() + new Vector2(-96, -36) + new Vector2(0, -NewBabePlusEnding.ENDING_SCREEN0 * JumpGame.GAME_RECT.Height);

        /// <summary>
        /// The blackboard key shared by the SetBBKeyNode writers and the CheckBBKey gates below.
        /// </summary>
        private const string BB_ANIM_KEY = "couple animation 1982798213";
        private enum AnimMode
        {
            walk_right,
            flying,
            None
        }

        public NBPKingEntity()
            : base()
        {
            Position = START_POSITION;

            this.SetSprite(JKContentManager.PlayerSprites.idle);
            this.SetSpriteEffects(SpriteEffects.FlipHorizontally);

            this.AddComponents(new Component[] { new BlackBoardComp(), this.MakeBT() });

            // Starts with neither looping animation selected, so the SetSpriteNode steps in the
            // main script decide the sprite.
            this.GetComponent<BlackBoardComp>().Set(BB_ANIM_KEY, AnimMode.None);

            NBPBabeEntity.RefreshLayer();
        }

        private BehaviorTreeComp MakeBT()
        {
            var sprites = JKContentManager.PlayerSprites._CurrentSprites.nbp_king;

            CoupleAnim walk_couple_anim = new CoupleAnim(this, 
                sprites.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.CoupleWalkOne),
                sprites.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.CoupleWalkTwo),
                sprites.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.CoupleWalkSmear),
                2);
            var walk_condition = new CheckBBKey<AnimMode>(this, BB_ANIM_KEY, AnimMode.walk_right);
            var walk_anim = new BehaviorTree.BTevaluator(walk_condition, walk_couple_anim);

            List<Sprite> sprite_list = new List<Sprite>();

            // Twelve idle frames come before the three flap frames, so the wings rest for most of
            // each 15-frame loop, which runs with 0.2 as its frame timing.
            for (int i = 0; i < 12; i++)
            {
                sprite_list.Add(sprites.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.CoupleFlying_idle));
            }

            sprite_list.Add(sprites.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.CoupleFlyingFlap_0));
            sprite_list.Add(sprites.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.CoupleFlyingFlap_1));
            sprite_list.Add(sprites.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.CoupleFlyingFlap_2));


            LoopingAnimNode flap_loop_anim = new LoopingAnimNode(this, sprite_list.ToArray(), 0.2f);
            var flap_condition = new CheckBBKey<AnimMode>(this, BB_ANIM_KEY, AnimMode.flying);
            var flap_anim = new BehaviorTree.BTevaluator(flap_condition, flap_loop_anim);

            // Both gated animations sit under one selector. Each gate checks a different value of
            // the same blackboard key, so the script switches animations just by setting that key.
            var selector = new BehaviorTree.BTselector();
            selector.AddChild(walk_anim);
            selector.AddChild(flap_anim);


            var setAnimWalk = new SetBBKeyNode<AnimMode>(this, BB_ANIM_KEY, AnimMode.walk_right);
            var setAnimFlying = new SetBBKeyNode<AnimMode>(this, BB_ANIM_KEY, AnimMode.flying);
            var setAnimNone = new SetBBKeyNode<AnimMode>(this, BB_ANIM_KEY, AnimMode.None);

            var main_script = new BehaviorTree.BTsequencor();

            main_script.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites.idle));

            // The script holds here until the cherubs broadcast that they have started. It then
            // waits again for delivery before the king reacts.
            main_script.AddChild(new RecieverWaitNode(NBPCherubs.MSG_NBP_CHERUB_PLAY));
            main_script.AddChild(new PauseNode(1));

            main_script.AddChild(new SetSpriteEffectNode(this, SpriteEffects.None));
            main_script.AddChild(new RecieverWaitNode(NBPCherubs.MSG_NBP_CHERUB_DELIVERED));
            main_script.AddChild(new PauseNode(1));

            main_script.AddChild(new SetSpriteNode(this, sprites.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.LookDown)));
            main_script.AddChild(new PauseNode(1));
            main_script.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.regular.GetSprite(KingSpriteLayers.Regular.SpriteKey.idle)));
            main_script.AddChild(new PauseNode(1));
            main_script.AddChild(new SetSpriteEffectNode(this, SpriteEffects.FlipHorizontally));
            main_script.AddChild(new BroadcastNode(NBPCherubs.MSG_NBP_CHERUB_LEAVE_NOW));
            main_script.AddChild(new PauseNode(1));

            main_script.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.regular.GetSprite(KingSpriteLayers.Regular.SpriteKey.look_up)));
            main_script.AddChild(new PauseNode(1));
            main_script.AddChild(new SetSpriteEffectNode(this, SpriteEffects.None));
            main_script.AddChild(new SetSpriteNode(this, sprites.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.LookUpGrab_0)));
            main_script.AddChild(new PauseNode(1));
            main_script.AddChild(new PlaySFX(JKContentManager.Audio.Player.EndingParasol));
            main_script.AddChild(new SetSpriteNode(this, sprites.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.LookUpGrab_1)));
            // Sent right after the second grab frame and its sound, just before the sprite
            // switches to the couple.
            main_script.AddChild(new BroadcastNode(NBPBabeEntity.BROADCAST_KILL));
            main_script.AddChild(new PauseNode(0.1f));
            main_script.AddChild(new SetSpriteNode(this, sprites.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.CoupleIdleLeft)));
            main_script.AddChild(new PauseNode(1));
            main_script.AddChild(new SetSpriteNode(this, sprites.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.CoupleIdleRight)));
            main_script.AddChild(new PauseNode(1));
            main_script.AddChild(new SetSpriteNode(this, sprites.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.CouplePantyLook_0)));
            main_script.AddChild(new PauseNode(1));
            main_script.AddChild(new PlaySFX(JKContentManager.Audio.Babe.Jump));
            main_script.AddChild(new SetSpriteNode(this, sprites.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.CouplePantyLook_1)));
            main_script.AddChild(new PauseNode(0.5f));
            main_script.AddChild(new SetSpriteNode(this, sprites.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.CoupleIdleRight)));
            main_script.AddChild(new PauseNode(0.5f));

            // From here on, the selector plays the walking couple animation until setAnimNone
            // further down.
            main_script.AddChild(setAnimWalk);

            main_script.AddChild(new PlaySFX(JKContentManager.Audio.Babe.Surprised));


            // The walk and the camera scroll run together, and the scroll uses twice the player
            // walk speed.
            BehaviorTree.BTsimultaneous move_with_camera = new BehaviorTree.BTsimultaneous();

            move_with_camera.AddChild(MoveNode.CreateFrom30FPS(this, 7, new Vector2(6, 0)));

            move_with_camera.AddChild(EndingScroll.CreateFromReps(new Vector2(-PlayerValues.WALK_SPEED * 2, 0), 10));

            main_script.AddChild(move_with_camera);


            main_script.AddChild(setAnimNone);

            //jump stuff
            main_script.AddChild(new SetSpriteNode(this, sprites.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.CoupleCharge)));
            main_script.AddChild(new PauseNode(PlayerValues.JUMP_TIME));
            main_script.AddChild(new PlaySFX(JKContentManager.Audio.Player.Jump));
            main_script.AddChild(new SetSpriteNode(this, sprites.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.CoupleJump_0)));
            main_script.AddChild(new PlaySFX(JKContentManager.Audio.Babe.Scream));
            // The jump is created first so that its TotalTicks can size the scroll and the
            // horizontal move. Both then last exactly as long as the jump, at SPEED per tick.
            JumpToTargetHeight jump = new JumpToTargetHeight(this, PlayerValues.JUMP, 0);
            //layer the scrolling, horizontal movement, and speed together. 
            BehaviorTree.BTsimultaneous layered = new BehaviorTree.BTsimultaneous();
            layered.AddChild(new BehaviorTree.BTsequenceOnce(
                new EndingScroll(new Vector2(-PlayerValues.SPEED * jump.TotalTicks, 0), PlayerValues.SPEED)));
            layered.AddChild(new BehaviorTree.BTsequenceOnce(
                new MoveNode(this, jump.TotalTicks, new Vector2(PlayerValues.SPEED, 0))));
            layered.AddChild(new BehaviorTree.BTsequenceOnce(jump));

            // Runs alongside the jump. After the 0.7 pause, the crow is told to play, and then the
            // jump sprite steps through two more frames.
            var wait = new BehaviorTree.BTsequencor();
            wait.AddChild(new PauseNode(0.7f));
            wait.AddChild(new BroadcastNode(NBPCrow.MSG_NBP_CROW_PLAY));
            wait.AddChild(new PauseNode(0.3f));
            wait.AddChild(new SetSpriteNode(this, sprites.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.CoupleJump_1)));
            wait.AddChild(new PauseNode(0.2f));
            wait.AddChild(new SetSpriteNode(this, sprites.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.CoupleJump_2)));
            layered.AddChild(wait);
            main_script.AddChild(layered);

            // Once the layered jump branch finishes, the crow is removed and the hanging babe
            // starts.
            main_script.AddChild(new BroadcastNode(NBPCrow.MSG_NBP_CROW_KILL));
            main_script.AddChild(new BroadcastNode(HangingBabe.MSG_NBP_HANGING_BABE_PLAY));
            //continue on to fly to top


            
            main_script.AddChild(setAnimFlying);

            //move up the screen. 
            BehaviorTree.BTsimultaneous move = new BehaviorTree.BTsimultaneous();
            // The camera and the king share the same horizontal speed of 3.5, while the king
            // climbs 3 per step against the camera's 1.
            float speed = 3.5f;
            move.AddChild(EndingScroll.CreateFrom30FPS(new Vector2(-speed, -1), 10));
            move.AddChild(MoveNode.CreateFrom30FPS(this, 10, new Vector2(speed, -3)));
            main_script.AddChild(move);

            // Runs in parallel with the last short move. After a pause of 3, it broadcasts that
            // the ending is finished.
            var end_wait = new BehaviorTree.BTsequencor();
            BehaviorTree.BTsimultaneous end_portion = new BehaviorTree.BTsimultaneous();
            end_portion.AddChild(EndingScroll.CreateFrom30FPS(new Vector2(-3.5f, -1), 1));
            end_portion.AddChild(MoveNode.CreateFrom30FPS(this, 1, new Vector2(3.5f, 1)));
            end_portion.AddChild(end_wait);
            main_script.AddChild(end_portion);
            end_wait.AddChild(new PauseNode(3));
            end_wait.AddChild(new BroadcastNode(NewBabePlusEnding.BROADCAST_ENDING_DONE_NBP));

            //end script 
            main_script.AddChild(new BehaviorTree.EndNode());




            // The animation selector and the script run at the same level, so blackboard changes
            // made by the script take effect while the script keeps running.
            BehaviorTree.BTsimultaneous total = new BehaviorTree.BTsimultaneous();

            total.AddChild(selector);
            total.AddChild(main_script);

            return new BehaviorTreeComp(total);
        }



        public override void Draw()
        {
            base.Draw();

            

            // Position is in world space. Camera.TransformVector2 converts it to screen space, so
            // the scroll nodes move what is shown.
            this.sprite.Draw(Camera.TransformVector2(Position), this.spriteEffects);
        }

    }
}
