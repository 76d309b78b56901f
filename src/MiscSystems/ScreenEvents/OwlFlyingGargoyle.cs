/*
 * Screen event that releases a flock of gargoyles flying upward when the new screen is 148.
 * SpawnGargoyles builds them from the six SpawnInfo entries. It makes a front row of six along the
 * bottom, two more per entry in a second row pulled toward the middle, and one extra from ODD,
 * nineteen in all. Each FlyingGargoyle waits a random delay, then climbs with growing speed while
 * its animation loops. It destroys itself once it is above the top of the view.
 */
using Microsoft.Xna.Framework;
using EntityComponent;
using Microsoft.Xna.Framework.Graphics;
using EntityComponent.BT;
using BehaviorTree;
using JumpKing.SaveThread;
using JumpKing.Util;
using JumpKing.Util.DrawBT;
using JumpKing.Util.Tags;

namespace JumpKing.MiscSystems.ScreenEvents
{
    class OwlFlyingGargoyle : IScreenEventManager
    {
        struct SpawnInfo
        {
            public float x;
            public float y;
            public float delay;
            public bool flip;
        }

        public const int FIRST_TOWER_SCREEN1 = 148;

        const int WIDTH = 480;
        const int BOTTOM = 360;
        const float DELAY = 1.0f;

        /// <summary>
        /// Fractions of WIDTH; each SpawnInfo takes the value at one index.
        /// </summary>
        static readonly float[] _xpositions = {
            0.00f,
            0.05f,

            0.10f,
            0.20f,
            0.30f,

            0.45f,
            0.50f,
            0.60f,

            0.75f,
            0.80f,

            0.90f,
            0.95f,

            1.00f 
        };

        static readonly float[] _ypositions = {
            0.00f,
            0.05f,

            0.10f,
            0.20f,
            0.30f,

            0.45f,
            0.50f,
            0.60f,

            0.75f,
            0.80f,

            0.90f,
            0.95f,

            1.00f
        };

        /// <summary>
        /// Upper bound of each gargoyle's wait; the actual wait is this times a random number in
        /// [0, 1).
        /// </summary>
        static readonly float[] _delay = {
            0.05f,

            0.20f,
            0.45f,

            0.60f,
            0.80f,

            0.95f,
            1.00f,

            0.90f,
            0.75f,

            0.50f,
            0.30f,

            0.10f,
            0.00f
        };

        /// <summary>
        /// Six entries using indices 0, 2, 5, 8, 10 and 12, alternating the flip flag.
        /// </summary>
        static readonly SpawnInfo[] SPAWN_INFO =
        {
            new SpawnInfo
            {
                x = _xpositions[0],
                y = _ypositions[0],
                delay = _delay[0],
                flip = false,
            },

            
            new SpawnInfo
            {
                x = _xpositions[2],
                y = _ypositions[2],
                delay = _delay[2],
                flip = true,
            },

            new SpawnInfo
            {
                x = _xpositions[5],
                y = _ypositions[5],
                delay = _delay[5],
                flip = false,
            },

            new SpawnInfo
            {
                x = _xpositions[8],
                y = _ypositions[8],
                delay = _delay[8],
                flip = true,
            },

            new SpawnInfo
            {
                x = _xpositions[10],
                y = _ypositions[10],
                delay = _delay[10],
                flip = false,
            },

            new SpawnInfo
            {
                x = _xpositions[12],
                y = _ypositions[12],
                delay = _delay[12],
                flip = true,
            }
        };

        /// <summary>
        /// Extra second-row gargoyle from index 6 (x 0.50), flipped.
        /// </summary>
        SpawnInfo ODD = new SpawnInfo
            {
                x = _xpositions[6],
                y = _ypositions[6],
                delay = _delay[6],
                flip = true,
            };

        public void OnNewScreen(int p_screen1)
        {
            if (p_screen1 != FIRST_TOWER_SCREEN1)
                return;

            SpawnGargoyles();
        }

        public void OnScreen(int p_screen1)
        {
            
        }

        

        void SpawnGargoyles()
        {
            foreach (var pos in SPAWN_INFO)
            {
                SpawnGargoyle1(pos);
            }

            foreach (var pos in SPAWN_INFO)
            {
                SpawnGargoyle2(pos);
                // Same formula as SpawnGargoyle2, so each entry gets two second-row gargoyles with
                // separately drawn random delays.
                new FlyingGargoyle(
                    new Vector2(
                        (((pos.x - 0.5f) * 0.8f) + 0.5f) * WIDTH,
                        BOTTOM + 18 * 2.0f  // Bottom, plus offset by image height
                    ),
                    !pos.flip,
                    pos.delay * 0.5f * DELAY * (float)Game1.random.NextDouble()
                );
            }

            SpawnGargoyle2(ODD);
            
        }

        void SpawnGargoyle1(SpawnInfo info)
        {
            // Front row: x is the fraction times 480 and y is BOTTOM; for example, the entry using
            // index 5 gives x 216 and a delay below 0.95.
            new FlyingGargoyle(
                new Vector2(info.x * WIDTH, BOTTOM),
                info.flip,
                info.delay * DELAY * (float)Game1.random.NextDouble());
        }

        void SpawnGargoyle2(SpawnInfo info)
        {
            // Second row: x is pulled 20% toward the middle and placed 36 lower, facing the other
            // way with half the delay range; x 0 maps to 48, x 1 to 432 and x 0.45 to 220.8.
            new FlyingGargoyle(
                new Vector2(
                    (((info.x - 0.5f) * 0.8f) + 0.5f) * WIDTH, 
                    BOTTOM + 18 * 2.0f  // Bottom, plus offset by image height
                ), 
                !info.flip, 
                info.delay * 0.5f* DELAY * (float)Game1.random.NextDouble()
            );
        }
    }

    class FlyingGargoyle : ISpriteEntity, IForeground
    {        
        public FlyingGargoyle(Vector2 p_position, bool p_flipped, float delay)
        {
            
            m_flipped = p_flipped;

            Position = p_position;
            // Raises the spawn point by 147 game-screen heights before drawing maps it through
            // Camera.TransformVector2.
            Position.Y -= 147 * JumpGame.GAME_RECT.Height;
            SetSprite(JKContentManager.RavenSprites.OwlFlyingGargoyle[0]);

            AddComponents(MakeBT(delay));
        }

        BehaviorTreeComp MakeBT(float p_delay)
        {
            var anim = new LoopingAnimNode(this, JKContentManager.RavenSprites.OwlFlyingGargoyle, 0.1f);

            // The flight waits out the delay, climbs, then destroys the entity, while the looping
            // animation runs alongside from the start.
            var fly = new BTsequencor();
            fly.AddChild(new PauseNode(p_delay));
            fly.AddChild(new FlyUp(this));            
            fly.AddChild(new SuicideNode(this));

            BTsimultaneous b = new BTsimultaneous();
            b.AddChild(fly);
            b.AddChild(anim);
            return new BehaviorTreeComp(b);
        }

        class FlyUp : ISpriteBTnode
        {
            private const float SPEED_BASE = 2.0f;
            private const float SPEED_INCREASE = 3.0f;
            /// <summary>
            /// Speed starts at 0 and belongs to this node instance, so it keeps growing across
            /// ticks.
            /// </summary>
            float speed;

            public FlyUp(ISpriteEntity p_entity) : base(p_entity)
            {
            }

            protected override BTresult MyRun(TickData p_data)
            {
                // Each tick moves up by speed plus 2, and speed grows 3 per unit of delta_time;
                // after 1 unit the step is 5 pixels per tick.
                speed += p_data.delta_time * SPEED_INCREASE;

                Vector2 pos = SpriteEntity.Position;
                pos.Y -= speed + SPEED_BASE;
                SpriteEntity.Position = pos;

                // Succeeds once the view-space y is less than minus the sprite's source height.
                if (Camera.TransformVector2(SpriteEntity.Position).Y < -SpriteEntity.sprite.source.Height)
                {
                    return BTresult.Success;
                }

                return BTresult.Running;
            }
        }

        #region foreground skip
        public void ForegroundDraw()
        {
            sprite.Draw(
                        Camera.TransformVector2(Position),
                        m_flipped ? SpriteEffects.FlipHorizontally : SpriteEffects.None
                    );
        }
        #endregion

        bool m_flipped;
    }






}
