/*
 * The bird on the owl ending screen either hands over the owl cape or reports that it has none,
 * depending on the done flag `OwlEnding` reads from the save. The first branch waits for the
 * king's bird-check broadcast in both cases, and only then tests the flag. When the flag is true,
 * the bird announces the crown, plays the crown sequence, announces that it is done and destroys
 * itself. When the flag is false, the first branch fails and the second branch broadcasts
 * `NO_CROWN` and destroys the bird. So `NO_CROWN` is never sent before the check broadcast.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EntityComponent;
using EntityComponent.BT;
using BehaviorTree;

using JumpKing.Util;
using JumpKing.Util.DrawBT;

using JumpKing.JKMemory;
using JumpKing.MiscEntities.WorldItems;
using JKMEM_Raven = JumpKing.JKMemory.KingSpriteLayers.OwlBird;

namespace JumpKing.GameManager.MultiEnding.OwlEnding
{
    class OwlBirdEntity : ISpriteEntity
    {
        /// <summary>
        /// Key for both the bird's sprite content in `RavenSprites` and its entry in the saved
        /// raven states.
        /// </summary>
        public static string BIRDNAME = "tsuchinoko";
        private const string BBKEY_ANIMATION = "BB_DO_IDLE_KEY";
        public const string TSUCHINOKO_GIVING_CROWN         = "TSUCHINOKO_GIVING_CROWN 3980198";
        public const string TSUCHINOKO_GIVING_CROWN_DONE    = "TSUCHINOKO_GIVING_CROWN_DONE 7840198";
        public const string TSUCHINOKO_NO_CROWN             = "TSUCHINOKO_NO_CROWN 93910";
        /// <summary>
        /// Added only when drawing, so moves change `Position` without the sprite offset building
        /// up.
        /// </summary>
        private static Vector2 DRAW_OFFSET = new Vector2(-1, 9);

        /// <summary>
        /// Fixed at construction from the save. It is only read when the tree is built.
        /// </summary>
        bool m_is_done;

        enum AnimMode
        {
            GivingCrown,
            Fly
        }

        public OwlBirdEntity(bool p_bird_done)
        {
            m_is_done = p_bird_done;

            int owl_screen = OwlEnding.ENDING_SCREEN0;
            Rectangle screen = JumpGame.GAME_RECT;

            // Horizontally centred and 128 units up, then moved up by 153 screen heights to the
            // owl screen, as the babe is.
            Position = new Vector2(screen.Width/2, -128) + new Vector2(0, -owl_screen*screen.Height);
            SetSprite(content.IdleSprites[0]);

            AddComponents(new BlackBoardComp(), MakeBT());
            // Starts as `GivingCrown`, so the crown frames loop as soon as the crown sequence
            // begins, until `anims.fly` switches the mode.
            GetComponent<BlackBoardComp>().Set<AnimMode>(BBKEY_ANIMATION, AnimMode.GivingCrown);
        }

        private BehaviorTreeComp MakeBT()
        {
            BTselector root = new BTselector();

            BTsequencor if_done = new BTsequencor();
            if_done.AddChild(new BroadcastBT.RecieverWaitNode(OwlKingEntity.OWL_KING_DO_BIRD_CHECK));
            if_done.AddChild(new IsBirdDone(m_is_done));
            if_done.AddChild(new BroadcastBT.BroadcastNode(TSUCHINOKO_GIVING_CROWN));
            if_done.AddChild(MakeCrownSequence());
            if_done.AddChild(new BroadcastBT.BroadcastNode(TSUCHINOKO_GIVING_CROWN_DONE));
            if_done.AddChild(new SuicideNode(this));

            BTsequencor if_not_done = new BTsequencor();
            if_not_done.AddChild(new BroadcastBT.BroadcastNode(TSUCHINOKO_NO_CROWN));
            if_not_done.AddChild(new SuicideNode(this));

            root.AddChild(if_done);
            root.AddChild(if_not_done);
            
            return new BehaviorTreeComp(root);
        }

        private IBTnode MakeCrownSequence()
        {
            // The bird moves by +230 in y over 3 s and waits 1 s. It then gives the cape, plays
            // the plink, switches to the fly animation and moves back by -230 over 3 s, ending
            // where it began.
            int FLY_DISTANCE = 128+102;
            Animations anims = new Animations(this);

            int FLY_TIME_SEC = 3;
            int RETURN_TIME_SEC = 3;
            BTsequencor hop_up = new BTsequencor();
            hop_up.AddChild(new PauseNode(2));
            hop_up.AddChild(new MoveNode(this, new Vector2(0, FLY_DISTANCE), FLY_TIME_SEC));
            hop_up.AddChild(new PauseNode(1));
            hop_up.AddChild(new GiveWearableItemNode(Items.CapeOwl));
            hop_up.AddChild(new PlaySFX(JKContentManager.Audio.Plink));
            hop_up.AddChild(anims.fly);
            hop_up.AddChild(new MoveNode(this, new Vector2(0, -FLY_DISTANCE), RETURN_TIME_SEC));

            BTsimultaneous node = new BTsimultaneous();
            // Wraps the looping animations with a fixed Success result, so the `hop_up` moves
            // decide when the crown sequence is over.
            node.AddChild(new StaticNode(anims.node, BTresult.Success));
            node.AddChild(hop_up);
            return node;
        }

        class Animations
        {
            public BTselector node;
            public EntityComponent.BT.SetBBKeyNode<AnimMode> fly;
            public EntityComponent.BT.SetBBKeyNode<AnimMode> giving_crown;

            ISpriteEntity m_entity;
            /// <summary>
            /// Takes ready-made sprites (used for `content.Fly`). The overload below looks up
            /// sprite keys in the owl bird sprite set instead.
            /// </summary>
            private void AddAnim(AnimMode p_mode, float p_time, params Sprite[] sprites)
            {
                node.AddChild(new BTevaluator(new CheckBBKey<AnimMode>(m_entity, BBKEY_ANIMATION, p_mode),
                        new LoopingAnimNode(m_entity, sprites, p_time)));
            }
            private void AddAnim(AnimMode p_mode, float p_time, params JKMEM_Raven.SpriteKey[] p_spritekeys)
            {
                Sprite[] sprites = new Sprite[p_spritekeys.Length];
                for (int i = 0; i < sprites.Length; i++)
                {
                    sprites[i] = JKContentManager.PlayerSprites._CurrentSprites.owl_bird.GetSprite(p_spritekeys[i]);
                }

                node.AddChild(new BTevaluator(new CheckBBKey<AnimMode>(m_entity, BBKEY_ANIMATION, p_mode),
                        new LoopingAnimNode(m_entity, sprites, p_time)));
            }
            public Animations(ISpriteEntity p_entity)
            {
                m_entity = p_entity;

                node = new BTselector();
                // Fly is added first, so its guard is checked before `GivingCrown`. Each frame is
                // shown for 0.1 s.
                AddAnim(AnimMode.Fly, 0.1f, content.Fly);
                AddAnim(AnimMode.GivingCrown, 0.1f, JKMEM_Raven.SpriteKey.GivingCrown_0, JKMEM_Raven.SpriteKey.GivingCrown_1, JKMEM_Raven.SpriteKey.GivingCrown_2);
                fly             = new EntityComponent.BT.SetBBKeyNode<AnimMode>(p_entity, BBKEY_ANIMATION, AnimMode.Fly);
                giving_crown    = new EntityComponent.BT.SetBBKeyNode<AnimMode>(p_entity, BBKEY_ANIMATION, AnimMode.GivingCrown);
            }
        }

        /// <summary>
        /// Turns the flag from the save into a condition: Success lets the crown branch continue,
        /// and Failure drops the selector to the no-crown branch.
        /// </summary>
        private class IsBirdDone : IBTnode
        {
            bool m_is_done;
            public IsBirdDone(bool p_is_done)
            {
                m_is_done = p_is_done;
            }

            protected override BTresult MyRun(TickData p_data)
            {
                return m_is_done ? BTresult.Success : BTresult.Failure;
            }
        }

        /// <summary>
        /// Looked up in `raven_content` by `BIRDNAME` on every access.
        /// </summary>
        private static JKContentManager.RavenSprites.RavenContent content { get { return JKContentManager.RavenSprites.raven_content[BIRDNAME]; } }
        public override void Draw()
        {
            sprite.Draw(Camera.TransformVector2(Position + DRAW_OFFSET));
        }
    }

    
}
