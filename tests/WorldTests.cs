/*
 * Plays the game without its title and menu tree to check movement, terrain, camera, entities and
 * props on the placeholder level. Hold presses keys by writing MonoGame's private held-key list,
 * and Step advances frames by calling the managers JumpGame.Update runs, in the same order. Spawn
 * places the king by setting the saved player position before building a PlayerEntity. StepUntil
 * repeats Step until a condition holds or its frame budget runs out. Dispose destroys the entities
 * a test added by comparing against the set taken in the constructor, while Lose clears inventory
 * items because they survive a new game.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using EntityComponent;
using JumpKing;
using JumpKing.Controller;
using JumpKing.Level;
using JumpKing.MiscEntities;
using JumpKing.MiscEntities.Merchant;
using JumpKing.MiscEntities.OldMan;
using JumpKing.MiscEntities.Raven;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.MiscEntities.WorldItems.Entities;
using JumpKing.MiscEntities.WorldItems.Inventory;
using JumpKing.MiscSystems.Achievements;
using JumpKing.MiscSystems.LocationText;
using JumpKing.Particles;
using JumpKing.Player;
using JumpKing.Player.Skins;
using JumpKing.Props;
using JumpKing.Props.Achievements;
using JumpKing.Props.RaymanWall;
using JumpKing.Props.RattmanText;
using JumpKing.SaveThread;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The play itself on the placeholder level (Content/level.png): screen 1 start, 2 ledge over a
    /// drop, 3 slopes, 4 ice, 5 snow, 6 sand, 7 water, 8 wind with a no-wind zone, 9 quark zone,
    /// 10 teleport to 11, 40 earthquake; the old man on 1, merchant and raven on 2.
    /// </summary>
    [Collection("Game")]
    public class WorldTests : IDisposable
    {
        /// <summary>
        /// Fixed frame time of 60 updates per second; every frame count below is in these steps, so
        /// 40 frames is about 0.67 s.
        /// </summary>
        const float DT = 1f / 60f;

        /// <summary>
        /// Entities alive when the test starts, so that Dispose destroys only the ones the test
        /// added.
        /// </summary>
        readonly HashSet<Entity> m_before;

        public WorldTests(GameFixture p_fixture)
        {
            m_before = new HashSet<Entity>(EntityManager.instance.Entities);
            // Each test starts from a cleared save in memory.
            SaveLube.DeleteSaves();
        }

        // Each test removes what it made.
        public void Dispose()
        {
            // Releases every key so nothing stays held into the next test.
            Hold();
            foreach (Entity e in EntityManager.instance.Entities.Where(e => !m_before.Contains(e)))
            {
                e.Destroy();
            }
        }

        // MonoGame keeps the held keys in this list; the game's keyboard pad reads it.
        static void Hold(params Keys[] p_keys)
        {
            var keys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Clearing before adding makes each call replace the whole held set, and Hold() with
            // no keys releases all of them.
            keys.Clear();
            keys.AddRange(p_keys);
        }

        // One frame of play as JumpGame.Update runs it, without the title/menu tree.
        static void Step(int p_frames = 1, params Keys[] p_keys)
        {
            // The keys stay held for every frame of this call and afterwards, until the next Hold.
            Hold(p_keys);
            for (int i = 0; i < p_frames; i++)
            {
                // The controller updates first, so input read this frame reaches the level and the
                // entities in the same frame.
                ControllerManager.instance.Update();
                LevelManager.Update(DT);
                EntityManager.instance.Update(DT);
                WeatherManager.instance.Update(DT);
                JumpGame.screenShakeManager.Update(DT);
            }
        }

        // Places the king as a loaded save would: p_y is screen-relative on 1-based p_screen.
        static BodyComp Spawn(int p_screen, float p_x, float p_y)
        {
            foreach (PlayerEntity old in EntityManager.instance.FindAll<PlayerEntity>())
            {
                old.Destroy();
            }
            // Old kings are destroyed first so only one is in play. Example: screen 3 at y 200
            // gives a world y of 200 - 2 * 360 = -520, so higher screens have more negative y.
            SaveLube.PlayerPosition = new SaveState { position = new Vector2(p_x, p_y - (p_screen - 1) * 360), direction = 1 };
            return new PlayerEntity().GetComponent<BodyComp>();
        }

        // Stands the king with his feet at a world point (how the data places people and things).
        static BodyComp SpawnOn(Point p_feet)
        {
            // Feet at (100, 300) give a top-left of (91, 274); the quark test also uses 26 as the
            // king's height.
            return Spawn(1, p_feet.X - 9, p_feet.Y - 26);
        }

        static bool StepUntil(Func<bool> p_done, int p_max = 600, params Keys[] p_keys)
        {
            for (int i = 0; i < p_max; i++)
            {
                Step(1, p_keys);
                // The condition is checked after each frame, so it sees the state at the end of
                // that frame. A result of false means the budget ran out.
                if (p_done()) return true;
            }
            return false;
        }

        static int Count<T>() where T : Entity => EntityManager.instance.FindAll<T>().Length;

        // The inventory outlives a new game: drop what a test is to get.
        static void Lose(Items p_item)
        {
            // Removing the full count clears any stack, and disabling the skin stops a worn item
            // from carrying over.
            InventoryManager.RemoveItems(p_item, InventoryManager.GetItemCount(p_item));
            SkinManager.DisableSkin(p_item);
        }

        [Fact]
        public void KingWalksChargesJumpsAndBouncesOffWalls()
        {
            BodyComp body = Spawn(1, 231, 302);
            // Two idle frames let the new king settle onto the floor before any input.
            Step(2);
            // Five warm-up frames come before the measurement, so the next 20 frames are all at
            // walk speed and x grows by exactly 20 * WALK_SPEED.
            Step(5, Keys.Right);
            float x = body.position.X;
            Step(20, Keys.Right);
            Assert.Equal(x + 20 * PlayerValues.WALK_SPEED, body.position.X, 0.01);

            // full charge (0.6 s) jumps on its own: 153 px high, with dust
            int dust = Count<JumpParticleEntity>();
            float ground = body.position.Y, top = ground;
            // Holding for 40 frames (about 0.67 s) passes the 0.6 s full charge, so the jump
            // starts without Space being released.
            Step(40, Keys.Space);
            Assert.Equal(dust + 1, Count<JumpParticleEntity>());
            // top tracks the lowest y, which is the highest point of the flight. The loop ends
            // once the king is back on the ground, not rising, after having left it.
            Assert.True(StepUntil(() => { top = Math.Min(top, body.position.Y); return body.IsOnGround && body.velocity.Y >= 0 && top < ground; }));
            Assert.InRange(ground - top, 152, 154);

            // jumping left into the wall bounces back at half speed
            body = Spawn(1, 20, 302);
            Step(2);
            bool bounced = false;
            // Left and Space together charge a jump aimed at the wall, and 36 frames are the 0.6 s
            // full charge.
            Step(36, Keys.Left, Keys.Space);
            // bounced is or-ed, so a single frame at the rebound speed SPEED * BOUNCE within 60
            // frames is enough.
            StepUntil(() => bounced |= body.IsKnocked && body.velocity.X == PlayerValues.SPEED * PlayerValues.BOUNCE, 60);
            Assert.True(bounced);
        }

        [Fact]
        public void CameraFollowsUpAndDownAndALongFallSplats()
        {
            // straight up from the top step of screen 1 into screen 2 and back
            BodyComp body = Spawn(1, 280, 86);
            Step(2);
            int highest = 0;
            Step(40, Keys.Space);
            // Camera.CurrentScreen is 0-based: 1 means screen 2 was reached, and 0 is screen 1.
            StepUntil(() => { highest = Math.Max(highest, Camera.CurrentScreen); return body.IsOnGround; });
            Assert.Equal(1, highest);
            Assert.Equal(0, Camera.CurrentScreen);

            // off screen 2 beside its ledge down to the floor of screen 1
            body = Spawn(2, 450, 40);
            // The camera follows the spawn at once, before any frame is stepped.
            Assert.Equal(1, Camera.CurrentScreen);
            Assert.True(StepUntil(() => body.IsOnGround));
            // One more frame after touching down, before the camera and the splat state are read.
            Step(1);
            Assert.Equal(0, Camera.CurrentScreen);
            Assert.Equal(SaveState.PlayerState.Splat, SaveLube.PlayerPosition.state);

            // After 40 still frames and two frames of walking, the king has left Splat for Idle.
            Step(40);
            Step(2, Keys.Right);
            Assert.Equal(SaveState.PlayerState.Idle, SaveLube.PlayerPosition.state);
        }

        [Fact]
        public void SlopeKnocksTheKingDownItsSide()
        {
            // "/" ramp on screen 3 at columns 20-24, rows 36-40
            BodyComp body = Spawn(3, 180, 200);
            bool slid = false;
            Assert.True(StepUntil(() => { slid |= body.IsKnocked && body.velocity.X < 0; return body.IsOnGround; }));
            Assert.True(slid);
            // Columns are 8 px wide, so 160 is the left edge of column 20 and the king ends wholly
            // left of the ramp.
            Assert.True(body.GetHitbox().Right <= 160);
        }

        [Fact]
        public void IceKeepsTheKingSlidingAndSnowStopsHisWalk()
        {
            BodyComp body = Spawn(4, 231, 302);
            Step(2);
            Step(30, Keys.Right);
            Step(3);
            Assert.True(body.IsOnIce);
            // After the key is released, each of the three frames takes ICE_FRICTION off the walk
            // speed instead of stopping the king.
            Assert.Equal(PlayerValues.WALK_SPEED - 3 * PlayerValues.ICE_FRICTION, body.velocity.X, 0.01);

            body = Spawn(5, 231, 250);
            int puffs = Count<SnowParticleEntity>();
            Assert.True(StepUntil(() => body.IsOnGround));
            Step(1);
            Assert.True(body.IsOnSnow);
            // Landing on snow adds exactly one puff.
            Assert.Equal(puffs + 1, Count<SnowParticleEntity>());
            float x = body.position.X;
            Step(30, Keys.Right);
            // On snow, 30 frames of holding Right leave x exactly unchanged.
            Assert.Equal(x, body.position.X);
        }

        [Fact]
        public void KingSinksSlowlyThroughSand()
        {
            // sand on screen 6 at rows 33-40, columns 20-40, over the floor
            BodyComp body = Spawn(6, 240, 150);
            Assert.True(StepUntil(() => body.IsOnSand));
            float y = body.position.Y;
            Step(10);
            // Ten frames sink at least 1 px and at most 7.5 px, that is, no more than 0.75 px a
            // frame.
            Assert.InRange(body.position.Y - y, 1, 10 * 0.75f);
            Assert.True(StepUntil(() => body.IsOnGround));
            // The king ends up standing while still in the sand.
            Assert.True(body.IsOnSand);
        }

        [Fact]
        public void WaterSplashesAndHalvesTheCharge()
        {
            BodyComp body = Spawn(7, 240, 200);
            int splashes = Count<JumpParticleEntity>();
            Assert.True(StepUntil(() => body.IsInWater));
            // Entering the water adds exactly one JumpParticleEntity, the splash.
            Assert.Equal(splashes + 1, Count<JumpParticleEntity>());
            Assert.True(StepUntil(() => body.IsOnGround));

            // a full charge takes 0.6 s on land, twice that in water
            Step(40, Keys.Space);
            // 40 frames pass the 0.6 s land charge, yet the king is still on the ground; 80 frames
            // in all pass the doubled 1.2 s and he jumps.
            Assert.True(body.IsOnGround);
            Step(40, Keys.Space);
            Assert.False(body.IsOnGround);
        }

        [Fact]
        public void WindPushesTheKingOutsideTheNoWindZone()
        {
            BodyComp body = Spawn(8, 240, 302);
            Step(60);
            // Outside the zone, 60 frames of wind move the king off x 240 without any key.
            Assert.NotEqual(240, body.position.X);

            // no-wind zone on screen 8 at columns 1-10
            body = Spawn(8, 40, 302);
            Step(60);
            // Inside the no-wind zone, x stays exactly 40.
            Assert.Equal(40, body.position.X);
        }

        [Fact]
        public void QuarkZoneSnapsAFullSpeedFallToTheGridAndThroughTheFloor()
        {
            // quark on screen 9 at rows 30-40 (y 240-328) over the floor
            BodyComp body = Spawn(9, 240, 0);
            int snapped = 0;
            StepUntil(() =>
            {
                // Adding 8 * 360 turns world y into y relative to screen 9, whose top sits at -(9
                // - 1) * 360.
                float y = body.position.Y + 8 * 360;
                // The check runs only while the king's bottom edge (y + 26) lies in the zone from
                // 240 to 328 and he falls at MAX_FALL.
                if (y > 240 - 26 && y + 26 <= 328 && body.velocity.Y == PlayerValues.MAX_FALL)
                {
                    // A snapped position is a whole multiple of 8.
                    Assert.Equal(0, body.position.Y % 8);
                    snapped++;
                }
                // The loop stops once the king's top passes 328, the bottom of the zone.
                return y > 328;
            }, 120);
            Assert.True(snapped > 0);
            // snapped 2 px into the floor, the king passes through it to screen 8
            Assert.True(StepUntil(() => body.IsOnGround));
            // 7 is 0-based, that is screen 8, the screen below screen 9.
            Assert.Equal(7, Camera.CurrentScreen);
        }

        [Fact]
        public void TeleportLinkWrapsTheSideOntoTheLinkedScreen()
        {
            // screen 10 links to screen 11
            BodyComp body = Spawn(10, 455, 302);
            Step(2);
            Step(20, Keys.Right);
            // 10 is screen 11 in 0-based terms. The y of 302 - 10 * 360 = -3298 shows the king
            // kept his screen-relative height on screen 11, and the x range shows he came in at
            // the left side after walking off the right.
            Assert.Equal(10, Camera.CurrentScreen);
            Assert.Equal(302 - 10 * 360, body.position.Y);
            Assert.InRange(body.position.X, -9, 40);
        }

        [Fact]
        public void WeatherIsDrawnThroughItsMask()
        {
            // rain on screen 2, masked to its upper two thirds
            Spawn(2, 40, 302);
            Step(1);
            GraphicsDevice device = Game1.instance.GraphicsDevice;
            // Drawing goes into an offscreen 480 x 360 target cleared to transparent, so any pixel
            // with alpha above 0 came from the foreground draw.
            var target = new RenderTarget2D(device, 480, 360);
            device.SetRenderTarget(target);
            device.Clear(Color.Transparent);
            Game1.instance.StartBatch();
            LevelManager.CurrentScreen.DrawForeground();
            Game1.instance.EndBatch();
            device.SetRenderTarget(null);
            var pixels = new Color[480 * 360];
            target.GetData(pixels);
            target.Dispose();

            // The first 480 * 240 pixels are the top 240 rows, two thirds of 360: rain must appear
            // there and nowhere below.
            Assert.Contains(pixels.Take(480 * 240), p => p.A > 0);
            Assert.DoesNotContain(pixels.Skip(480 * 240), p => p.A > 0);
        }

        [Fact]
        public void OldManTalksWhenTheKingStandsByHim()
        {
            OldManSettings settings = JKContentManager.OldMan.GetSetting(JKContentManager.OldMan.spawn_names.First());
            var old_man = new OldManEntity(settings);
            SpawnOn(settings.GetRealPosition());
            var board = old_man.GetComponent<BlackBoardComp>();
            // The blackboard's line key becomes non-null once the old man says a line, within 120
            // frames.
            Assert.True(StepUntil(() => board.Get<string>(SayLine.BB_LINE_KEY) != null, 120));
            Assert.True(old_man.GetComponent<OldManComp>().SaidFirstLine());

            // a story flag set after the intro gives its quote before the looping lines
            settings.name = "flag_test";
            var flag_quote = new OldManQuote { lines = new[] { "FLAG_LINE" } };
            settings.flag_quotes = new[] { new OldManFlagQuote { flag = StoryEventFlags.CompletedGhost, quotes = new List<OldManQuote> { flag_quote } } };
            EventFlagsSave.RemoveFlag(StoryEventFlags.CompletedGhost);
            var comp = new OldManComp(settings);
            comp.GetAndConsumeQuote();
            EventFlagsSave.AddFlag(StoryEventFlags.CompletedGhost);
            try
            {
                Assert.Equal(flag_quote.lines, comp.GetAndConsumeQuote().lines);
            }
            finally
            {
                EventFlagsSave.RemoveFlag(StoryEventFlags.CompletedGhost);
            }
        }

        [Fact]
        public void MerchantSellsHisStockForSilver()
        {
            MerchantSettings settings = JKContentManager.OldMan.GetMerchantSetting(JKContentManager.OldMan.merchant_names.First());
            Lose(settings.sale_item);
            // The display is the saved world item matching the merchant's sale item.
            var display = WorldItemFactory.SpawnBasicItem(SaveLube.GetWorldItems().First(i => i.item == settings.sale_item));
            var merchant = new MerchantEntity(settings);
            int money = InventoryManager.GetItemCount(settings.currency_type);
            // Exactly the required amount is added, so after the sale the currency count must be
            // back to money.
            InventoryManager.AddItems(settings.currency_type, merchant.GetComponent<MerchantComp>().GetState().required_gold);
            SpawnOn(settings.settings.GetRealPosition());

            // A budget of 1800 frames, that is 30 s.
            Assert.True(StepUntil(() => InventoryManager.HasItem(settings.sale_item), 1800));
            Assert.Equal(money, InventoryManager.GetItemCount(settings.currency_type));
            Assert.False(display.IsAlive);
            Assert.True(SkinManager.IsWearingSkin(settings.sale_item));
        }

        [Fact]
        public void RavenFleesWithItsTreasureAndDropsIt()
        {
            // Picks the first raven that has a treasure position.
            RavenSettings settings = JKContentManager.RavenSprites.raven_settings.Values.First(r => r.positions.Any(p => p.treasure));
            Lose(settings.item);
            var raven = new RavenEntity(settings);
            RavenComp comp = raven.GetComponent<RavenComp>();

            // the king comes close: it flies off to its next spot, the last one, where it drops its treasure
            SpawnOn(comp.CurrentPosition.RealPosition);
            Assert.True(StepUntil(() => comp.CurrentPosition.Equals(settings.positions.Last()), 300));
            // Single fails unless exactly one basic world item is on the level, which is the
            // dropped treasure.
            var ring = EntityManager.instance.FindAll<BasicWorldItemEntity>().Single();

            // and once more from there, gone for good; the dropped treasure is picked up
            SpawnOn(comp.CurrentPosition.RealPosition);
            Assert.True(StepUntil(() => !raven.IsAlive, 300));
            // Holding Left walks the king to the dropped item.
            Assert.True(StepUntil(() => !ring.IsAlive, 300, Keys.Left));
            Assert.True(InventoryManager.HasItem(settings.item));
        }

        [Fact]
        public void WorldItemIsPickedUpIntoTheInventoryAndWorn()
        {
            Lose(Items.GnomeHat);
            WorldItemState state = SaveLube.GetWorldItems().Single(i => i.item == Items.GnomeHat);
            var hat = WorldItemFactory.SpawnBasicItem(state);
            SpawnOn(state.position);
            Step(2);
            // Two frames are enough for the pickup, the skin and the removal from the saved world
            // items.
            Assert.False(hat.IsAlive);
            Assert.True(InventoryManager.HasItem(Items.GnomeHat));
            Assert.True(SkinManager.IsWearingSkin(Items.GnomeHat));
            Assert.DoesNotContain(SaveLube.GetWorldItems(), i => i.item == Items.GnomeHat);
        }

        [Fact]
        public void PropsHideWallsShowMessagesAndTriggerAchievements()
        {
            PropManager.Load();
            // Clearing achievements lets the zone trigger again.
            AchievementRegister.CLEAR_ACHIEVEMENT_DEBUG();
            AchievementHitbox zone = JKContentManager.Props.AchievementHitboxes.Values.First();
            zone.CorrectHitbox();
            TextWriter stdout = Console.Out;
            var output = new StringWriter();
            // The triggered achievement's code is expected in console output, which is captured
            // here. Restoring it in finally keeps later output intact if a step throws.
            Console.SetOut(output);
            try
            {
                SpawnOn(new Point(zone.hitbox.Center.X, zone.hitbox.Bottom));
                Step(2);
            }
            finally
            {
                Console.SetOut(stdout);
            }
            Assert.Contains(zone.code.ToString(), output.ToString());

            // a wall message starts after standing still in it
            var message = EntityManager.instance.Find<RattmanEntity>();
            RattmanSettings text = JKContentManager.Props.RattmanSettings.First();
            // The text hitbox y is turned into world y by subtracting (screen - 1) * 360. SpawnOn
            // then uses screen 1, so no further offset is added.
            SpawnOn(new Point(text.hitbox.X, text.hitbox.Y - (text.screen - 1) * 360));
            Assert.True(StepUntil(() => message.GetComponent<BlackBoardComp>().Get<string>(SayLine.BB_LINE_KEY) != null, 120));

            // a hidden wall shows, and fades while the king is inside it
            var wall = EntityManager.instance.Find<RaymanWallEntity>();
            // The wall's data and fade state are private and are read through reflection; alpha
            // reads Alpha anew on each call.
            var data = (RaymanData)typeof(RaymanWallEntity).GetField("m_data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wall);
            object fade = typeof(RaymanWallEntity).GetField("m_fade", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wall);
            Func<float> alpha = () => (float)fade.GetType().GetProperty("Alpha").GetValue(fade);
            Step(15);
            // Away from the wall, 15 frames leave it fully shown; inside its first hitbox, 15
            // frames fade it to 0.
            Assert.Equal(1f, alpha());
            SpawnOn(new Point(data.hitboxes[0].Center.X, data.hitboxes[0].Bottom));
            Step(15);
            Assert.Equal(0f, alpha());
        }

        [Fact]
        public void LocationNameShowsOnEnteringANewLocation()
        {
            // A new location state, so the locations reached below are treated as new.
            SaveLube.locationState = new LocationState();
            Spawn(1, 231, 302);
            new LocationTextManager();
            Step(2);
            // Texts already shown are kept, so only the text raised by moving to screen 3 is
            // counted.
            var shown = EntityManager.instance.FindAll<LocationFadeText>();
            Spawn(3, 100, 302);
            Step(2);
            Assert.Single(EntityManager.instance.FindAll<LocationFadeText>().Except(shown));
        }

        [Fact]
        public void EarthquakeShakesItsScreensOnly()
        {
            new EarthquakeEntity();
            Spawn(40, 231, 302);
            // Within 30 frames on screen 40, the shake offset becomes non-zero.
            Assert.True(StepUntil(() => JumpGame.screenShakeManager.GetOffset() != Point.Zero, 30));

            Spawn(1, 231, 302);
            Step(2);
            // Back on screen 1, the offset is zero two frames later, although the earthquake
            // entity still exists.
            Assert.Equal(Point.Zero, JumpGame.screenShakeManager.GetOffset());
        }
    }
}
