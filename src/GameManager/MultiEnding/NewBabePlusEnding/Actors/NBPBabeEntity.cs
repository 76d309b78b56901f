/*
 * Drives an ending actor through a behavior tree that runs three branches side by side. The first
 * is a selector that loops whichever idle animation the blackboard names. The second bobs the
 * sprite while a flag is set. The third is a scripted sequence that jumps, kisses, laughs, hands
 * over a crown, calls the cherubs and finally removes the entity. The sequence steers the other
 * two branches only by writing the two blackboard keys. It advances on broadcasts from the scroll,
 * the cherubs and a kill message.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;





namespace JumpKing.GameManager.MultiEnding.NewBabePlusEnding.Actors
{
    using BehaviorTree;
    using EntityComponent;
    using EntityComponent.BT;

    using Util.DrawBT;
    using Util.BroadcastBT;
    using JumpKing.JKMemory.KingSpriteLayers;
    using JumpKing.MiscEntities.WorldItems;

    class NBPBabeEntity : ISpriteEntity
    {
        /// <summary>
        /// Blackboard key holding the current BabeAnimMode; the idle selector reads it and the
        /// scripted sequence writes it.
        /// </summary>
        public const string BB_DO_IDLE_KEY = "BB_DO_IDLE_KEY";
        /// <summary>
        /// Blackboard key for a bool; while it is true the float branch keeps bobbing the sprite up
        /// and down.
        /// </summary>
        public const string BB_DO_FLOAT_KEY = "BB_DO_FLOAT_KEY";
        /// <summary>
        /// Message the scripted sequence waits for as its last step, before it plays the pickup
        /// sound and removes the entity.
        /// </summary>
        public const string BROADCAST_KILL = "KILL";
        public NBPBabeEntity( int p_screen0 = NewBabePlusEnding.ENDING_SCREEN0)
        {
            var rect = JumpGame.GAME_RECT; 
            // World position is the screen centre plus a fixed offset, lifted by p_screen0 whole
            // screen heights so the babe sits on that screen; with p_screen0 = 2 the Y is centre.Y
            // - 36 - 2 * rect.Height.
            Position = 
                rect.Center.ToVector2() + 
                new Vector2(-156,-36) +
                new Vector2(0, (-p_screen0*rect.Height));
            SetSprite(JKContentManager.PlayerSprites._CurrentSprites.BabeIdle[0]);
            
            this.AddComponents(new Component[]
                {
                    new BlackBoardComp(),
                    MakeBT()
                }
            );

            // Both keys are seeded after AddComponents, since GetComponent needs the blackboard
            // added above; the tree then finds ground idle selected and floating off.
            this.GetComponent<BlackBoardComp>().Set(BB_DO_IDLE_KEY, BabeAnimMode.Idle);
            this.GetComponent<BlackBoardComp>().Set(BB_DO_FLOAT_KEY, false);
        }

        /// <summary>
        /// None matches no idle evaluator, so no looping animation runs and a frame set by
        /// SetSpriteNode stays on screen.
        /// </summary>
        enum BabeAnimMode
        {
            Idle,
            FloatIdleCrown,
            FloatIdle,
            FloatIdleImpressed,
            FloatIdleArm,
            FloatIdleArm2,
            None
        }

        /// <summary>
        /// Builds one tree whose branches share this entity's blackboard; the scripted sequence
        /// changes what the other two do only through BB_DO_IDLE_KEY and BB_DO_FLOAT_KEY.
        /// </summary>
        BehaviorTreeComp MakeBT()
        {
            #region IdleAnims
            // Each evaluator runs its looping animation only while the blackboard holds its own
            // mode, so at most one of the six can match at a time.
            BTevaluator groundIdleAnim = new BTevaluator(
                new CheckBBKey<BabeAnimMode>(this, BB_DO_IDLE_KEY, BabeAnimMode.Idle),
                new LoopingAnimNode(this, JKContentManager.PlayerSprites._CurrentSprites.nbp_babe.GetGroundIdle(), TIME_STEP)
                );

            BTevaluator floatIdleCrownAnim = new BTevaluator(
                new CheckBBKey<BabeAnimMode>(this, BB_DO_IDLE_KEY, BabeAnimMode.FloatIdleCrown),
                new LoopingAnimNode(this, JKContentManager.PlayerSprites._CurrentSprites.nbp_babe.GetFloatIdleCrown(), TIME_STEP)
                );

            BTevaluator floatIdleAnim = new BTevaluator(
                new CheckBBKey<BabeAnimMode>(this, BB_DO_IDLE_KEY, BabeAnimMode.FloatIdle),
                new LoopingAnimNode(this, JKContentManager.PlayerSprites._CurrentSprites.nbp_babe.GetFloatIdle(), TIME_STEP)
                );

            BTevaluator floatIdleImpressedAnim = new BTevaluator(
                new CheckBBKey<BabeAnimMode>(this, BB_DO_IDLE_KEY, BabeAnimMode.FloatIdleImpressed),
                new LoopingAnimNode(this, JKContentManager.PlayerSprites._CurrentSprites.nbp_babe.GetFloatIdleImpressed(), TIME_STEP)
                );

            BTevaluator floatIdleArmAnim = new BTevaluator(
                new CheckBBKey<BabeAnimMode>(this, BB_DO_IDLE_KEY, BabeAnimMode.FloatIdleArm),
                new LoopingAnimNode(this, JKContentManager.PlayerSprites._CurrentSprites.nbp_babe.GetFloatIdleArm(), TIME_STEP)
                );

            BTevaluator floatIdleArm2Anim = new BTevaluator(
                new CheckBBKey<BabeAnimMode>(this, BB_DO_IDLE_KEY, BabeAnimMode.FloatIdleArm2),
                new LoopingAnimNode(this, JKContentManager.PlayerSprites._CurrentSprites.nbp_babe.GetFloatIdleArm2(), TIME_STEP)
                );

            // The selector falls through to the evaluator whose mode matches; because the modes
            // exclude each other, the order of this list does not change which loop plays.
            BTselector idleAnimSelector = new BTselector(
                groundIdleAnim,
                floatIdleAnim,
                floatIdleCrownAnim,
                floatIdleImpressedAnim,
                floatIdleArmAnim,
                floatIdleArm2Anim
                );
            #endregion

            #region MainRoutine
            var StateIdle = new SetBBKeyNode<BabeAnimMode>(this, BB_DO_IDLE_KEY, BabeAnimMode.Idle);
            var StateFloatIdleCrown = new SetBBKeyNode<BabeAnimMode>(this, BB_DO_IDLE_KEY, BabeAnimMode.FloatIdleCrown);
            var StateFloatIdle = new SetBBKeyNode<BabeAnimMode>(this, BB_DO_IDLE_KEY, BabeAnimMode.FloatIdle);
            var StateFloatIdleImpressed = new SetBBKeyNode<BabeAnimMode>(this, BB_DO_IDLE_KEY, BabeAnimMode.FloatIdleImpressed);
            var StateFloatIdleArm = new SetBBKeyNode<BabeAnimMode>(this, BB_DO_IDLE_KEY, BabeAnimMode.FloatIdleArm);
            var StateFloatIdleArm2 = new SetBBKeyNode<BabeAnimMode>(this, BB_DO_IDLE_KEY, BabeAnimMode.FloatIdleArm2);

            // These setter nodes are added to the sequence more than once; each use just rewrites
            // the key to the same value.
            var StateClear = new SetBBKeyNode<BabeAnimMode>(this, BB_DO_IDLE_KEY, BabeAnimMode.None);
            var StateDoFloat = new SetBBKeyNode<bool>(this, BB_DO_FLOAT_KEY, true);
            var StateDontFloat = new SetBBKeyNode<bool>(this, BB_DO_FLOAT_KEY, false);

            #region Float
            ///////////////////////////
            var floatNodes = new BehaviorTree.BTevaluator(
                new CheckBBKey<bool>(this, BB_DO_FLOAT_KEY, true),
                new BehaviorTree.BTsequencor(
                    MoveNode.CreateFrom30FPS(this, 5, new Vector2(0, 0.5f)),
                    new Util.PauseNode(0.15f), 
                    MoveNode.CreateFrom30FPS(this, 5, new Vector2(0, -0.5f)),
                    new Util.PauseNode(0.15f) 
                    )
                );
            #endregion

            #region Joke
            // Scripted routine; each child must finish before the next starts, so the PauseNodes
            // set the timing of the whole scene.
            var jokeNodes = new BehaviorTree.BTsequencor();
            {
                jokeNodes.AddChild(StateIdle);
                // Holds in ground idle until the scroll reaches this screen.
                jokeNodes.AddChild(new RecieverWaitNode(NewBabePlusEnding.BROADCAST_SCROLL_OVER_NBP));
                jokeNodes.AddChild(new Util.PauseNode(1f));

                // Clearing the mode stops the idle loops so the hand-set frames below are not
                // overwritten.
                jokeNodes.AddChild(StateClear);
                var sprites = JKContentManager.PlayerSprites._CurrentSprites.nbp_babe;
                jokeNodes.AddChild(new SetSpriteNode(this, sprites.GetSprite(NBPBabe.SpriteKey.BabeJump_0)));
                jokeNodes.AddChild(new Util.PauseNode(0.5f));
                jokeNodes.AddChild(new Util.PlaySFX(JKContentManager.Audio.Babe.Jump));
                jokeNodes.AddChild(new BabeJump(this));
                // Starts the bob branch once the jump node finishes; later steps only set the flag
                // to true again, so the bob runs under every later pose.
                jokeNodes.AddChild(StateDoFloat);

                jokeNodes.AddChild(new Util.PauseNode(0.5f));
                jokeNodes.AddChild(StateFloatIdleCrown);

                jokeNodes.AddChild(new Util.PauseNode(1.5f));
                // Sideways move to the right while the crown float loop plays.
                jokeNodes.AddChild(
                    MoveNode.CreateFrom30FPS(this, 42, new Vector2(1, 0))
                );

                jokeNodes.AddChild(new Util.PauseNode(0.4f));
                jokeNodes.AddChild(StateClear);
                jokeNodes.AddChild(new SetSpriteNode(this, sprites.GetSprite(NBPBabe.SpriteKey.BabeKiss)));
                jokeNodes.AddChild(new Util.PlaySFX(JKContentManager.Audio.Babe.Kiss));
                jokeNodes.AddChild(new Util.PauseNode(0.5f));

                jokeNodes.AddChild(StateDoFloat);
                jokeNodes.AddChild(StateFloatIdleCrown);
                jokeNodes.AddChild(new Util.PauseNode(1f));

                // The mode is cleared so the laugh frames can be swapped by hand; the loop adds
                // two rounds of two 0.2 s frames, 0.8 s of laughing in all.
                jokeNodes.AddChild(StateClear);
                jokeNodes.AddChild(new Util.PlaySFX(JKContentManager.Audio.Babe.Mou));
                for (int i = 0; i < 2; i++)
                {
                    jokeNodes.AddChild(new SetSpriteNode(this, sprites.GetSprite(NBPBabe.SpriteKey.BabeLaugh_0)));
                    jokeNodes.AddChild(new Util.PauseNode(0.2f));
                    jokeNodes.AddChild(new SetSpriteNode(this, sprites.GetSprite(NBPBabe.SpriteKey.BabeLaugh_1)));
                    jokeNodes.AddChild(new Util.PauseNode(0.2f));
                }

                #region BabeFloatsAway
                // Both exits are built here: flyAway moves straight up next, and flyAway2, a
                // down-and-left move, is used after the crown is given.
                var flyAway = MoveNode.CreateFrom30FPS(this, 13, new Vector2(0, -1));
                var flyAway2 = MoveNode.CreateFrom30FPS(this, 13, new Vector2(-0.3f, 1));
                jokeNodes.AddChild(StateDoFloat);
                jokeNodes.AddChild(StateFloatIdleCrown);
                jokeNodes.AddChild(new Util.PauseNode(1f));
                jokeNodes.AddChild(flyAway);  
                #endregion

                jokeNodes.AddChild(new Util.PauseNode(0.5f));
                jokeNodes.AddChild(StateClear);
                jokeNodes.AddChild(new SetSpriteNode(this, sprites.GetSprite(NBPBabe.SpriteKey.BabeGiveCrown_0)));
                jokeNodes.AddChild(new Util.PauseNode(1f));
                jokeNodes.AddChild(new SetSpriteNode(this, sprites.GetSprite(NBPBabe.SpriteKey.BabeGiveCrown_1)));
                jokeNodes.AddChild(new Util.PauseNode(0.2f));
                jokeNodes.AddChild(new SetSpriteNode(this, sprites.GetSprite(NBPBabe.SpriteKey.BabeGiveCrown_2)));
                jokeNodes.AddChild(new Util.PauseNode(1f));
                jokeNodes.AddChild(new Util.PlaySFX(JKContentManager.Audio.Plink));
                // Gives the CrownNBP wearable after the three hand-over frames and the plink.
                jokeNodes.AddChild(new GiveCrownNBP());
                jokeNodes.AddChild(StateFloatIdle);
                jokeNodes.AddChild(new Util.PauseNode(1f));
                jokeNodes.AddChild(flyAway2);

                #region FloatsawayAndCalltheCherubs
                // Starts NBPCherubs, whose tree waits for this message before it shows and moves
                // them.
                jokeNodes.AddChild(new BroadcastNode(NBPCherubs.MSG_NBP_CHERUB_PLAY));
                jokeNodes.AddChild(new Util.PauseNode(0.5f));
                jokeNodes.AddChild(StateFloatIdleImpressed);
                // Blocks until the cherubs broadcast that their delivery has finished.
                jokeNodes.AddChild(new Util.BroadcastBT.RecieverWaitNode(NBPCherubs.MSG_NBP_CHERUB_DELIVERED));
                jokeNodes.AddChild(new Util.PauseNode(0.5f));
                jokeNodes.AddChild(StateFloatIdleArm);
                jokeNodes.AddChild(new Util.PauseNode(2f));
                jokeNodes.AddChild(StateFloatIdleArm2);

                #endregion
                // The last arm pose holds until something broadcasts KILL; then the pickup sound
                // plays and the entity removes itself.
                jokeNodes.AddChild(new RecieverWaitNode(BROADCAST_KILL));
                jokeNodes.AddChild(new Util.PlaySFX(JKContentManager.Audio.Babe.Pickup));
                jokeNodes.AddChild(new SuicideNode(this));
            }
            #endregion

            // All three branches tick together: the selector animates, jokeNodes runs the script
            // and floatNodes bobs.
            var animNodes = new BehaviorTree.BTsimultaneous(idleAnimSelector, jokeNodes, floatNodes);
            #endregion

            return new BehaviorTreeComp(animNodes);
        }

        public override void Draw()
        {
            // Position is in world space, so it goes through the camera before drawing.
            sprite.Draw(Camera.TransformVector2(Position));
        }

        /// <summary>
        /// Brings the existing babe entity to the front via GoToFront; with no babe found it does
        /// nothing.
        /// </summary>
        public static void RefreshLayer()
        {
            Actors.NBPBabeEntity instance = EntityComponent.EntityManager.instance.Find<Actors.NBPBabeEntity>();
            if (instance != null)
                instance.GoToFront();
        }

        /// <summary>
        /// Frame time given to every idle LoopingAnimNode.
        /// </summary>
        private const float TIME_STEP = 0.1f;

        /// <summary>
        /// Wraps GiveWearableItemNode, fixed to Items.CrownNBP, so the sequence can add it with no
        /// arguments.
        /// </summary>
        class GiveCrownNBP : GiveWearableItemNode
        {
            public GiveCrownNBP() : base(Items.CrownNBP)
            {
            }
        }
    }
}
