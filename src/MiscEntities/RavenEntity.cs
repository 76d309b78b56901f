/*
 * Builds a bird entity whose sprites come from RavenSettings. It carries a RavenComp for its saved
 * position and a behavior tree for its actions. The tree tries the flee branch first: when
 * IsPlayerClose succeeds, it plays the fly sound and then runs a flight animation together with
 * RavenFlee. Otherwise it falls back to idle animations, choosing treasure or plain sprites
 * through HasTreasure. UnlockAchievement is a separate node that registers its achievement on its
 * first run and then only returns Success.
 */
using JumpKing.Util.DrawBT;
using static JumpKing.JKContentManager;
using JumpKing.Util;
using BehaviorTree;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JumpKing.MiscEntities.Raven;
using BehaviorTree.Util;
using EntityComponent.BT;
using JumpKing.Util.DrawBT.Util;
using JumpKing.MiscSystems.Achievements;

namespace JumpKing.MiscEntities
{
    class RavenEntity : ISpriteEntity
    {
        /// <summary>
        /// Distance given to IsPlayerClose; it decides when the flee branch starts.
        /// </summary>
        const float TRIGGER_DISTANCE = 40f;

        RavenSprites.RavenContent m_content;
        RavenSettings m_settings;

        public RavenEntity(RavenSettings p_settings)
        {
            {
                m_settings = p_settings;
                m_content = RavenSprites.GetRavenContent(p_settings);
                // Blink is the sprite shown until the tree sets another one.
                SetSprite(m_content.Blink);

                AddComponents(
                    new RavenComp(m_settings),
                    MakeBT()
                );
            }
        }

        private BehaviorTreeComp MakeBT()
        {
            BTselectorRunning topSelector = new BTselectorRunning();
            {
                // This single BTrandom instance is a child of both blink sequences, so the plain
                // and the treasure blink are gated by the same node.
                BTrandom rand = new BTrandom(0.25f);

                BTsequencor playBlink = new BTsequencor();
                {
                    playBlink.AddChild(rand);
                    // The first animation step is passed separately. It is followed by the blink
                    // frame for 0.1 and the first idle frame for 0.2.
                    playBlink.AddChild(new PlayAnimation(this, new AnimationStep()
                    {
                        sprite = m_content.IdleSprites[0],
                        time = 0.1f
                    }, new AnimationStep[] {
                        new AnimationStep()
                        {
                            sprite = m_content.Blink,
                            time = 0.1f
                        },
                        new AnimationStep()
                        {
                            sprite = m_content.IdleSprites[0],
                            time = 0.2f
                        }
                    }));
                }


                BTsequencor playBlinkTreasure = new BTsequencor();
                {
                    playBlinkTreasure.AddChild(rand);
                    playBlinkTreasure.AddChild(new PlayAnimation(this, new AnimationStep()
                    {
                        sprite = m_content.IdleSpritesTreasure[0],
                        time = 0.1f
                    }, new AnimationStep[] {
                        new AnimationStep()
                        {
                            sprite = m_content.BlinkTreasure,
                            time = 0.1f
                        },
                        new AnimationStep()
                        {
                            sprite = m_content.IdleSpritesTreasure[0],
                            time = 0.2f
                        }
                    }));
                }


                // Both idle sequences share this single pause node.
                PauseRandom idlePause = new PauseRandom(0.1f, 2f);


                BTsequencor idleAnimNormal = new BTsequencor();
                {
                    idleAnimNormal.AddChild(new SetRandomSprite(this, m_content.IdleSprites));
                    idleAnimNormal.AddChild(idlePause);
                }

                BTsequencor idleAnimTreasure = new BTsequencor();
                {
                    idleAnimTreasure.AddChild(new SetRandomSprite(this, m_content.IdleSpritesTreasure));
                    idleAnimTreasure.AddChild(idlePause);
                }


                // First tries the treasure blink; if that does not go ahead, it sets a random
                // treasure idle sprite and pauses.
                BTselectorRunning blinkSelector = new BTselectorRunning();
                {
                    blinkSelector.AddChild(playBlinkTreasure);
                    blinkSelector.AddChild(idleAnimTreasure);
                }


                // The treasure animations run only when the current perch has treasure. When
                // HasTreasure fails, topSelector moves on to the plain idle selector.
                BTsequencor normalStuff = new BTsequencor();
                {
                    normalStuff.AddChild(new HasTreasure(this));
                    normalStuff.AddChild(blinkSelector);
                }

                BTselectorRunning idleAnimSelector = new BTselectorRunning();
                {
                    idleAnimSelector.AddChild(playBlink);
                    idleAnimSelector.AddChild(idleAnimNormal);
                }


                topSelector.AddChild(normalStuff);
                topSelector.AddChild(idleAnimSelector);
            }


            LoopingAnimNode flyAnim = new LoopingAnimNode(this, m_content.Fly, 0.05f);
            LoopingAnimNode flyAnimtreasure = new LoopingAnimNode(this, m_content.FlyTreasure, 0.05f);
            LoopingAnimNode flyDownTreasure = new LoopingAnimNode(this, m_content.FlyDownTreasure, 0.05f);


            // Flee branch. IsPlayerClose has to succeed before the sound plays, and its failure
            // lets everything fall through to the idle tree.
            BTsequencor roots = new BTsequencor();
            roots.AddChild(new IsPlayerClose(this, TRIGGER_DISTANCE));
            roots.AddChild(new JumpKing.Util.PlayEventSFX(m_settings.fly_sfx));

            BTsequencor flyDown = new BTsequencor();
            flyDown.AddChild(new IsFlyingDown(this));
            flyDown.AddChild(flyDownTreasure);

            BTsequencor flyTreasure = new BTsequencor();
            flyTreasure.AddChild(new HasTreasure(this));
            flyTreasure.AddChild(flyAnimtreasure);

            // Checked in order: downward flight, then treasure flight, then plain flight. The
            // flyDown branch plays the treasure descent frames whenever the fly direction is
            // positive, without checking HasTreasure.
            BTselector flySelector = new BTselector();
            flySelector.AddChild(flyDown);
            flySelector.AddChild(flyTreasure);
            flySelector.AddChild(flyAnim);

            // The animation selector is wrapped in a StaticNode given Success, and it runs
            // alongside RavenFlee.
            BTsimultaneous flee = new BTsimultaneous();
            flee.AddChild(new StaticNode(flySelector, BTresult.Success));
            flee.AddChild(new RavenFlee(this));

            roots.AddChild(flee);


            // The flee branch comes first, with the idle tree as the fallback.
            BTselector everything = new BTselector();
            everything.AddChild(roots);
            everything.AddChild(topSelector);

            return new BehaviorTreeComp(everything);
        }

        public override void Draw()
        {
            // Converts the world position to screen space through Camera, then draws with the
            // current flip.
            sprite.Draw(Camera.TransformVector2(Position), spriteEffects);
        }

        private class IsFlyingDown : EntityBTNode
        {
            public IsFlyingDown(EntityComponent.Entity p_entity) : base(p_entity) { }

            /// <summary>
            /// Succeeds only when GetFlyDirection is positive, that is, when the next perch is on a
            /// lower screen number.
            /// </summary>
            protected override BTresult MyRun(TickData p_data)
            {
                if (GetComponent<RavenComp>().GetFlyDirection() > 0)
                    return BTresult.Success;

                return BTresult.Failure;
            }
        }
    }

    class UnlockAchievement : IBTnode
    {
        AchievementCode m_code;
        /// <summary>
        /// Cleared after the first registration, so later ticks return Success without registering
        /// again.
        /// </summary>
        bool perform = true;
        public UnlockAchievement(AchievementCode p_code)
        {
            m_code = p_code;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            if (perform)
            {
                AchievementRegister.RegisterAchievement(m_code);
                perform = false;
            }

            return BTresult.Success;
        }
    }

}
