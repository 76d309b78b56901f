/*
 * The owl babe on the owl ending screen acts out its part of the cutscene as a scripted sequence
 * driven by broadcasts. It hops in place until `OWL_BABE_ON_PLAY`. It then notices, panics and
 * starts the king, and waits for the crown. After that it shows love with a kiss sound,
 * anticipates, jumps, and waits for the king to destroy it. A looping-animation selector runs next
 * to the script. The script only sets a blackboard key, and the selector picks the matching
 * animation.
 */
using Microsoft.Xna.Framework;
using EntityComponent;
using EntityComponent.BT;
using BehaviorTree;

using JumpKing.MiscEntities;

using JumpKing.Util;
using JumpKing.Util.DrawBT;

using JKMEM_Babe = JumpKing.JKMemory.KingSpriteLayers.OwlBabe;

namespace JumpKing.GameManager.MultiEnding.OwlEnding
{
    class OwlBabeEntity : ISpriteEntity
    {
        /// <summary>
        /// `OwlEnding` broadcasts `ON_PLAY` to start this script. This entity broadcasts `PANIC`
        /// itself.
        /// </summary>
        public const string OWL_BABE_ON_PLAY    = "OWL_BABE_ON_PLAY 902981298";
        public const string OWL_BABE_PANIC      = "OWL_BABE_PANIC 9210";

        public OwlBabeEntity()
        {
            int owl_screen = OwlEnding.ENDING_SCREEN0;
            Rectangle screen = JumpGame.GAME_RECT;

            // Screen N sits N screen heights above screen 0. This is the game-area centre offset
            // by (108, -44), moved up by 153 screen heights.
            Position =  screen.Center.ToVector2() + new Vector2(108, -44) + new Vector2(0, -owl_screen*screen.Height);
            SetSprite(JKContentManager.PlayerSprites._CurrentSprites.owl_babe.GetSprite(JKMEM_Babe.SpriteKey.Step_0));

            AddComponents(new BlackBoardComp(), MakeBT());
            // Starts in `Step` so the hop loops from the first tick, before the script reaches its
            // first node.
            GetComponent<BlackBoardComp>().Set<AnimMode>(BBKEY_ANIMATION, AnimMode.Step);
        }

        public const string BBKEY_ANIMATION = "BB_DO_IDLE_KEY";
        /// <summary>
        /// `None` matches no animation evaluator, so no loop runs and the last sprite set by a
        /// `SetSpriteNode` stays visible.
        /// </summary>
        enum AnimMode
        {
            None,
            Panic,
            Step
        }

        private BehaviorTreeComp MakeBT()
        {
            Animations anims = new Animations(this);

            BTsequencor seqs = new BTsequencor();
            seqs.AddChild(anims.step);//hop
            seqs.AddChild(new BroadcastBT.RecieverWaitNode(OWL_BABE_ON_PLAY));

            seqs.AddChild(new PauseNode(1));
            seqs.AddChild(anims.stop);
            seqs.AddChild(GetSpriteNode(JKMEM_Babe.SpriteKey.Notice));

            seqs.AddChild(new PauseNode(1));
            seqs.AddChild(new BroadcastBT.BroadcastNode(OWL_BABE_PANIC));
            seqs.AddChild(anims.panic);


            seqs.AddChild(new BroadcastBT.BroadcastNode(OwlKingEntity.OWL_KING_ENTITY_PLAY));
            seqs.AddChild(new BroadcastBT.RecieverWaitNode(OwlKingEntity.OWL_KING_ENTITY_GOT_CROWN));

            // The 1.5 s in-love pause is split around the kiss sound: 1.1 s before it and 0.4 s
            // after, so the sound plays 0.4 s before the anticipating sprite.
            const float KISS_TIME = 0.4f;
            seqs.AddChild(anims.stop);
            seqs.AddChild(GetSpriteNode(JKMEM_Babe.SpriteKey.Notice));
            seqs.AddChild(new PauseNode(2));

            seqs.AddChild(GetSpriteNode(JKMEM_Babe.SpriteKey.InLove));
            seqs.AddChild(new PauseNode(1.5f - KISS_TIME));
            seqs.AddChild(new PlaySFX(JKContentManager.Audio.Babe.Kiss));
            seqs.AddChild(new PauseNode(KISS_TIME));

            seqs.AddChild(GetSpriteNode(JKMEM_Babe.SpriteKey.Anticipating_0));
            seqs.AddChild(new BroadcastBT.RecieverWaitNode(OwlKingEntity.OWL_KING_ENTITY_APPROACHED));

            seqs.AddChild(GetSpriteNode(JKMEM_Babe.SpriteKey.Anticipating_1));
            seqs.AddChild(new PauseNode(.4f));
            seqs.AddChild(new PlaySFX(JKContentManager.Audio.Babe.Jump));

            // The babe removes itself only after the king broadcasts `DESTROY_BABE`, playing the
            // pickup sound first.
            seqs.AddChild(new BroadcastBT.RecieverWaitNode(OwlKingEntity.OWL_KING_DESTROY_BABE));
            seqs.AddChild(new PlaySFX(JKContentManager.Audio.Babe.Pickup));
            seqs.AddChild(new SuicideNode(this));


            // Runs the animation selector every tick next to the script, so a mode change by the
            // script shows on the same tick.
            BTsimultaneous root = new BTsimultaneous();
            root.AddChild(anims.node);
            root.AddChild(seqs);

            return new BehaviorTreeComp(root);
        }
        private IBTnode GetSpriteNode(JKMEM_Babe.SpriteKey p_key)
        {
            return new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.owl_babe.GetSprite(p_key));
        }

        public override void Draw()
        {
            sprite.Draw(Camera.TransformVector2(Position));
        }

        /// <summary>
        /// Builds a selector of looping animations, each guarded by a check on the animation
        /// blackboard key, plus the nodes the script uses to switch that key.
        /// </summary>
        class Animations
        {
            public BTselector node;
            public EntityComponent.BT.SetBBKeyNode<AnimMode> stop;
            public EntityComponent.BT.SetBBKeyNode<AnimMode> panic;
            public EntityComponent.BT.SetBBKeyNode<AnimMode> step;

            ISpriteEntity m_entity;
            private void AddAnim(AnimMode p_mode, float p_time, params JKMEM_Babe.SpriteKey[] p_spritekeys)
            {
                Sprite[] sprites = new Sprite[p_spritekeys.Length];
                for (int i = 0; i < sprites.Length; i++)
                {
                    sprites[i] = JKContentManager.PlayerSprites._CurrentSprites.owl_babe.GetSprite(p_spritekeys[i]);
                }

                // Each animation runs only while the blackboard key equals its mode. The children
                // are tried in the order they are added.
                node.AddChild(new BTevaluator(new EntityComponent.BT.CheckBBKey<AnimMode>(m_entity, BBKEY_ANIMATION, p_mode),
                        new LoopingAnimNode(m_entity, sprites, p_time)));
            }
            public Animations(ISpriteEntity p_entity)
            {
                m_entity = p_entity;

                node = new BTselector();
                // Panic alternates two frames every 0.1 s. Step alternates two frames every 0.4 s.
                AddAnim(AnimMode.Panic,     0.1f, JKMEM_Babe.SpriteKey.Panic_0, JKMEM_Babe.SpriteKey.Panic_1);
                AddAnim(AnimMode.Step,      0.4f,JKMEM_Babe.SpriteKey.Step_0, JKMEM_Babe.SpriteKey.Step_1);
                panic   = new EntityComponent.BT.SetBBKeyNode<AnimMode>(p_entity, BBKEY_ANIMATION, AnimMode.Panic);
                step    = new EntityComponent.BT.SetBBKeyNode<AnimMode>(p_entity, BBKEY_ANIMATION, AnimMode.Step);
                stop    = new EntityComponent.BT.SetBBKeyNode<AnimMode>(p_entity, BBKEY_ANIMATION, AnimMode.None);
            }
        }
    }
}
