/*
 * Builds the babe entity for the normal ending and places it on the ending screen. A behaviour
 * tree drives it, running a looping idle animation next to a scripted sequence. The sequence waits
 * for the camera-pan broadcast, then plays a jump, a short walk and a kiss, and sends the cherub
 * start signal. It then waits for the king's kill broadcast before removing the entity. Both
 * branches share the BB_DO_IDLE_KEY blackboard value: the sequence sets it to Idle to let the idle
 * loop animate, and to None while it shows single sprites.
 */
using BehaviorTree;
using EntityComponent;
using EntityComponent.BT;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.Player;
using JumpKing.SaveThread.SaveComponents;
using JumpKing.Util;
using JumpKing.Util.BroadcastBT;
using JumpKing.Util.DrawBT;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.GameManager.MultiEnding.NormalEnding
{
    class EndingBabe : ISpriteEntity
    {
        public const string BB_DO_IDLE_KEY = "BB_DO_IDLE_KEY";
        public const string BROADCAST_KILL = "KILL";

        /// <summary>
        /// Starts from the game rectangle's centre, shifts 156 px right and 52 px up, then moves up
        /// p_screen0 whole screen heights. With the default of 42, that means 42 × GAME_RECT.Height
        /// above screen zero.
        /// </summary>
        public EndingBabe(int p_screen0 = NormalEnding.ENDING_SCREEN0)
        {
            Rectangle t_game = JumpGame.GAME_RECT;
            Position = t_game.Center.ToVector2() + new Vector2(156, -52) + new Vector2(0, -p_screen0 * t_game.Height);

            SetSprite(JKContentManager.PlayerSprites._CurrentSprites.BabeIdle[0]);

            AddComponents(
                new BlackBoardComp(),
                MakeBT()
            );
            // Starting at Idle lets the idle loop animate from the first tick. The sequence's
            // first step writes the same value.
            GetComponent<BlackBoardComp>().Set(BB_DO_IDLE_KEY, BabeAnimMode.Idle);
        }

        private BehaviorTreeComp MakeBT()
        {
            var t_animate_idle_node = new BTevaluator(
                    new CheckBBKey<BabeAnimMode>(this, BB_DO_IDLE_KEY, BabeAnimMode.Idle),
                    new Babe.IdleAnim(this)
                );
            // The only child animates only while the key reads Idle; otherwise the sprite last set
            // by the sequence stays on screen.
            var t_idle_selector = new BTselector().AddChild(t_animate_idle_node);

            var t_setKeyIdle = new SetBBKeyNode<BabeAnimMode>(this, BB_DO_IDLE_KEY, BabeAnimMode.Idle);
            var t_setKeyNone = new SetBBKeyNode<BabeAnimMode>(this, BB_DO_IDLE_KEY, BabeAnimMode.None);
            // Steps run in order, each after the previous one succeeds. The same t_setKeyIdle and
            // t_setKeyNone instances are added several times. Every single-sprite step is
            // bracketed by None before it and Idle after it, so the idle loop does not overwrite
            // that sprite.
            var t_kiss_sequence = new BTsequencor()
                .AddChild(t_setKeyIdle)
                .AddChild(new RecieverWaitNode(NormalEnding.BROADCAST_SCROLL_OVER))
                .AddChild(new PauseNode(1f))
                .AddChild(t_setKeyNone)
                .AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.BabeJump[0]))
                .AddChild(new PauseNode(0.5f))
                .AddChild(new PlaySFX(JKContentManager.Audio.Babe.Jump))
                .AddChild(new Babe.Jump(this))
                .AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.BabeJump[3]))
                .AddChild(new PlaySFX(JKContentManager.Audio.Player.Land))
                .AddChild(new PauseNode(0.1f))
                .AddChild(t_setKeyIdle)
                .AddChild(new PauseNode(0.5f))
                .AddChild(MoveNode.CreateFrom30FPS(this, 44, new Vector2(-1, 0)))
                .AddChild(new PauseNode(0.4f))
                .AddChild(t_setKeyNone)
                .AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.babe.GetSprite(JumpKing.JKMemory.KingSpriteLayers.Babe.SpriteKey.BabeKiss)))
                .AddChild(new PlaySFX(JKContentManager.Audio.Babe.Kiss))
                .AddChild(new PauseNode(0.5f))
                .AddChild(t_setKeyIdle)
                .AddChild(new BroadcastNode(EndingCherub.BROADCAST_PLAY))
                .AddChild(new PauseNode(1f))
                .AddChild(MoveNode.CreateFrom30FPS(this, 8, new Vector2(1, 0)))
                .AddChild(new RecieverWaitNode(BROADCAST_KILL))
                .AddChild(new PlaySFX(JKContentManager.Audio.Babe.Pickup))
                .AddChild(new SuicideNode(this));
            // Running both branches side by side keeps the idle animation going during the
            // sequence's broadcast waits and pauses.
            var t_simul = new BTsimultaneous()
                .AddChild(t_idle_selector)
                .AddChild(t_kiss_sequence);

            return new BehaviorTreeComp(t_simul);
        }

        public override void Draw()
        {
            // Position is mapped through the camera transform, so the babe shifts with
            // EndingScroll's changes to Camera.Offset.
            sprite.Draw(Camera.TransformVector2(Position), SpriteEffects.None);
        }

        /// <summary>
        /// Moves an existing EndingBabe to the front of the entity order and does nothing when none
        /// is found. EndingKing calls this from its constructor, after the babe may already exist.
        /// </summary>
        public static void RefreshLayer()
        {
            var t_babe = EntityManager.instance.Find<EndingBabe>();
            if (t_babe != null)
            {
                t_babe.GoToFront();
            }
        }

        /// <summary>
        /// Succeeds only when a player entity exists, the camera is on ENDING_SCREEN0, and the
        /// player's body is on the ground. Otherwise it fails.
        /// </summary>
        class IsPlayerStandingOnWinScreen : IBTnode
        {
            private PlayerEntity _player; 
            /// <summary>
            /// Looks up the player lazily and caches the first one found; while none exists, each
            /// access searches again.
            /// </summary>
            private PlayerEntity player
            {
                get
                {
                    if (_player == null)
                    {
                        _player = EntityManager.instance.Find<PlayerEntity>();
                    }
                    return _player;
                }
            }

            protected override BTresult MyRun(TickData p_data)
            {
                if (player == null) { return BTresult.Failure; }
                if (Camera.CurrentScreen != NormalEnding.ENDING_SCREEN0) { return BTresult.Failure; }
                if (player.GetComponent<BodyComp>().IsOnGround)
                {
                    return BTresult.Success;
                }
                return BTresult.Failure;
            }
        }

        /// <summary>
        /// Idle lets the looping idle animation run; None stops it so that a sprite set by the
        /// sequence stays.
        /// </summary>
        enum BabeAnimMode
        {
            Idle,
            None
        }
    }
}
