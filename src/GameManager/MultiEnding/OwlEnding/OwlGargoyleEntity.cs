/*
 * Stages the gargoyle in the owl ending as a sprite entity whose behaviour tree reacts to
 * broadcast messages from the owl babe and owl king. Two branches run side by side. One is an
 * animation selector that loops whichever sprite pair matches the blackboard animation key. The
 * other is a scripted sequence that swaps static sprites, waits on messages, sets that key, and
 * finally removes the entity. The blackboard component must exist before the key is seeded, and
 * the script only moves forward as the other entities broadcast in the expected order.
 */
using System;
using EntityComponent;
using EntityComponent.BT;
using JumpKing.Util.DrawBT;
using BehaviorTree;
using JumpKing.Util;
using JumpKing.Util.BroadcastBT;
using Microsoft.Xna.Framework;
using static JumpKing.GameManager.MultiEnding.NormalEnding.EndingScroll;
using JumpKing.JKMemory.KingSpriteLayers;
using JumpKing.GameManager.MultiEnding.NormalEnding.King;

namespace JumpKing.GameManager.MultiEnding.OwlEnding
{
    class OwlGargoyleEntity : ISpriteEntity
    {
        public const String BBKEY_ANIMATION = "BB_DO_IDLE_KEY";

        /// <summary>
        /// None has no animation registered in Animations, so setting it stops the looping
        /// animation and the sprite last set by a SetSpriteNode stays on screen.
        /// </summary>
        private enum AnimMode
        {
            None,
            Panic,
            Run
        }

        class Animations
        {
            public BTselector node;

            public SetBBKeyNode<AnimMode> stop;
            public SetBBKeyNode<AnimMode> panic;
            public SetBBKeyNode<AnimMode> run;

            private ISpriteEntity m_entity;

            /// <summary>
            /// Loads every key's sprite and appends one evaluator to the selector. The evaluator
            /// plays those frames in a loop, with p_time per frame, only while the blackboard key
            /// equals p_mode.
            /// </summary>
            private void AddAnim(AnimMode p_mode, float p_time, params OwlGargoyle.SpriteKey[] p_spritekeys)
            {
                Sprite[] arr = new Sprite[p_spritekeys.Length];
                for (int i = 0; i < arr.Length; ++i)
                {
                    arr[i] = JKContentManager.PlayerSprites._CurrentSprites.owl_gargoyle.GetSprite(p_spritekeys[i]);
                }

                BTevaluator eval = new BTevaluator(
                    new CheckBBKey<AnimMode>(m_entity, BBKEY_ANIMATION, p_mode),
                    new LoopingAnimNode(m_entity, arr, p_time)
                    );

                node.AddChild(eval);
            }

            public Animations(ISpriteEntity p_entity)
            {
                m_entity = p_entity;

                node = new BTselector();

                AddAnim(OwlGargoyleEntity.AnimMode.Panic, 0.1f, OwlGargoyle.SpriteKey.Panic_0, OwlGargoyle.SpriteKey.Panic_1);
                AddAnim(OwlGargoyleEntity.AnimMode.Run, 0.1f, OwlGargoyle.SpriteKey.Run_0, OwlGargoyle.SpriteKey.Run_1);

                panic = new SetBBKeyNode<AnimMode>(p_entity, BBKEY_ANIMATION, AnimMode.Panic);
                run = new SetBBKeyNode<AnimMode>(p_entity, BBKEY_ANIMATION, AnimMode.Run);
                stop = new SetBBKeyNode<AnimMode>(p_entity, BBKEY_ANIMATION, AnimMode.None);
            }
        }


        public OwlGargoyleEntity()
        {
            Rectangle game_rect = JumpGame.GAME_RECT;
            // Starts from the screen centre, moves 96 px right and 36 px up, then moves up by
            // ENDING_SCREEN0 whole screen heights; with ENDING_SCREEN0 = 2 the y offset is -2 ×
            // Height - 36.
            this.Position = game_rect.Center.ToVector2() + new Vector2(96, -36) + new Vector2(0, -OwlEnding.ENDING_SCREEN0 * game_rect.Height);

            SetSprite(JKContentManager.PlayerSprites._CurrentSprites.owl_gargoyle.GetSprite(OwlGargoyle.SpriteKey.StepOnMe));
            AddComponents(new Component[]
                {
                    new BlackBoardComp(),
                    MakeBT()
                }
            );

            // This has to come after AddComponents, because GetComponent finds the blackboard only
            // once it has been added.
            GetComponent<BlackBoardComp>().Set<OwlGargoyleEntity.AnimMode>(BBKEY_ANIMATION, OwlGargoyleEntity.AnimMode.None);
        }

        private BehaviorTreeComp MakeBT()
        {
            OwlGargoyleEntity.Animations anims = new OwlGargoyleEntity.Animations(this);

            BehaviorTree.BTsequencor tree = new BTsequencor();
            tree.AddChild(GetSpriteNode(OwlGargoyle.SpriteKey.StepOnMe));
            tree.AddChild(new RecieverWaitNode(OwlBabeEntity.OWL_BABE_ON_PLAY));
            tree.AddChild(GetSpriteNode(OwlGargoyle.SpriteKey.Notice));
            tree.AddChild(new RecieverWaitNode(OwlBabeEntity.OWL_BABE_PANIC));
            // Setting Panic here makes the parallel animation selector start looping the panic
            // frames from the next tick.
            tree.AddChild(anims.panic);
            tree.AddChild(new RecieverWaitNode(OwlKingEntity.OWL_KING_ENTITY_GOT_CROWN));
            tree.AddChild(new PauseNode(1));
            tree.AddChild(new PlayEventSFX("owl_gargoyle_scared"));
            tree.AddChild(new JumpInPlace(this, 10));
            tree.AddChild(anims.run);

            // Eight repetitions of a 4-px step to the right, which is 32 px if each repetition
            // applies the vector once, while the run animation plays.
            tree.AddChild(new MoveNode(this, 8, new Vector2(4, 0)));

            tree.AddChild(anims.stop);
            tree.AddChild(GetSpriteNode(OwlGargoyle.SpriteKey.Hide));
            tree.AddChild(new RecieverWaitNode(OwlKingEntity.OWL_KING_DESTROY_GARGOYLE));
            // Runs only after the king broadcasts OWL_KING_DESTROY_GARGOYLE, which happens after
            // the king's jump.
            tree.AddChild(new SuicideNode(this));

            // Runs the animation selector beside the script, so every SetBBKeyNode in the script
            // takes effect at once.
            BTsimultaneous sim = new BTsimultaneous();
            sim.AddChild(anims.node);
            sim.AddChild(tree);

            return new BehaviorTreeComp(sim);
        }
        private IBTnode GetSpriteNode(OwlGargoyle.SpriteKey p_key)
        {
             return new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.owl_gargoyle.GetSprite(p_key));
        }

        public override void Draw()
        {
            // Draws at the camera-transformed position with no sprite effects and no base.Draw
            // call.
            sprite.Draw(Camera.TransformVector2(Position));
        }
    }
}
