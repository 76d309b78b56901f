/*
 * Checks, against the one game that GameFixture starts, that loaded content and level data fit
 * together. It checks that the names used by data files lead to loaded sounds, sprites, settings
 * and strings, and that 6x6 probe boxes on chosen blocks report the expected slopes and block
 * flags. It also checks that the mask shader repeats a weather texture and hides it where the mask
 * is transparent, and that a sprite strip is cut right to left. The level probes move the static
 * camera through Camera.UpdateCamera, so the level test puts it back on the first screen when it
 * ends and the mask test sets it before drawing.
 */
using System.Linq;
using JumpKing;
using JumpKing.JKMemory;
using JumpKing.Level;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.Player.Skins;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Tests
{
    [Collection("Game")]
    public class ContentTests
    {
        readonly GameFixture m_fixture;

        public ContentTests(GameFixture p_fixture)
        {
            m_fixture = p_fixture;
        }

        [Fact]
        public void LoadedDataNamesResolveToLoadedContent()
        {
            // The fixture's first frame ran JKContentManager.LoadAssets; the names the data files use
            // must lead to loaded sounds, textures, settings and strings.
            var music = JKContentManager.Audio.Music.event_music;
            // Each raven's flying sound and each jingle event must name a key of the event music
            // table.
            Assert.All(JKContentManager.RavenSprites.raven_settings.Values, r => Assert.Contains(r.fly_sfx, music.Keys));
            Assert.All(JKContentManager.Audio.Music.JINGLE_SETTINGS.events, e => Assert.Contains(e.song_name, music.Keys));
            Assert.Contains("lightning", music.Keys);
            Assert.Contains("owl_gargoyle_scared", music.Keys);
            Assert.Equal(new[] { "hermit" }, JKContentManager.OldMan.spawn_names);
            Assert.Equal(new[] { "shopkeeper" }, JKContentManager.OldMan.merchant_names);
            // Both items must be known to SkinManager as wearable skins.
            Assert.True(SkinManager.IsSkin(Items.GnomeHat) && SkinManager.IsSkin(Items.YellowShoes));
            Assert.Equal(4, JKContentManager.Props.PropSprites["torch"].Length);
            Assert.Contains("hidden_block", JKContentManager.Props.RaymanSprites.Keys);
            Assert.Equal(2, JKContentManager.Particles.WeatherSprites["rain"].Length);
            Assert.Contains("wind", JKContentManager.Audio.Ambience.Keys);
            // ResourceManager.GetString gives null for a name with no resource, so every location
            // text and every line of the hermit's intro quote needs a string in the language
            // resources.
            Assert.All(JumpKing.MiscSystems.LocationText.LocationTextManager.SETTINGS.locations,
                l => Assert.NotNull(LanguageJK.language.ResourceManager.GetString(l.name)));
            string[] lines = JKContentManager.OldMan.GetSetting("hermit").intro_quote.lines;
            Assert.All(lines, k => Assert.NotNull(LanguageJK.language.ResourceManager.GetString(k)));
        }

        [Fact]
        public void LevelGivesEveryBlockTypeAndTheWinLedges()
        {
            // Screens are reached by index below, from 0 up to 168 (13 * 13 = 169 screens), the
            // win ledges at 42, 99 and 153 among them.
            Assert.Equal(13 * 13, LevelManager.TotalScreens);
            try
            {
                // Screen 0, column 30, row 41: a box from (241, 329), 6 by 6.
                Assert.True(Block(0, 30, 41, out _));                                   // start floor
                Assert.Equal(SlopeType.TopLeft, Info(2, 24, 36).slope);
                Assert.Equal(SlopeType.TopRight, Info(2, 35, 36).slope);
                Assert.Equal(SlopeType.BottomLeft, Info(2, 15, 23).slope);
                Assert.Equal(SlopeType.BottomRight, Info(2, 44, 23).slope);
                // the ceiling slope "\" is solid in its top-right half only; the overlap stays inside the block
                Assert.True(LevelManager.CheckCollision(new Rectangle(15 * 8 + 5, (23 - 90) * 8 + 6, 2, 1), out Rectangle overlap, out _));
                // The box spans x 125 to 127 inside the block's columns 120 to 128, and it relies
                // on the camera left on screen 2 by the Info calls above, so the overlap must stay
                // within that column range.
                Assert.InRange(overlap.Left, 15 * 8, 16 * 8);
                Assert.InRange(overlap.Right, 15 * 8, 16 * 8);
                // This box sits at x 121 to 123 and y -531 to -529, the lower left of the block
                // that spans y -536 to -528, which is the empty half of the slope, so no
                // collision.
                Assert.False(LevelManager.CheckCollision(new Rectangle(15 * 8 + 1, (23 - 90) * 8 + 5, 2, 2), out _, out _));
                Assert.True(Info(3, 30, 41).ice);
                Assert.True(Info(4, 30, 41).snow);
                Assert.True(Info(5, 30, 35).sand);
                Assert.True(Info(6, 30, 30).water);
                Assert.True(Info(7, 30, 30).wind);
                Assert.False(Info(7, 5, 30).wind);                                      // no-wind zone
                Assert.True(Info(8, 30, 35).quark);
                // Called only to move the camera to screen 9; that screen's teleport must give
                // index 10.
                Info(9, 30, 30);
                Assert.Equal(10, LevelManager.CurrentScreen.teleport.GetIndex0());
                // The same three screens that FlowTests uses as win spots; row 18, column 30 must
                // be solid on each.
                Assert.All(new[] { 42, 99, 153 }, s => Assert.True(Block(s, 30, 18, out _)));
            }
            finally
            {
                // Runs even when an assert fails, so later tests find the camera back on the first
                // screen.
                Camera.UpdateCamera(new Point(240, 180));
            }
        }

        [Fact]
        public void MaskEffectTilesTheWeatherAndHidesItOutsideTheMask()
        {
            GraphicsDevice device = m_fixture.Game.GraphicsDevice;
            // Weather is 120 by 90, red where x is below 60 and lime from 60 on.
            var weather = new Texture2D(device, 120, 90);
            weather.SetData(Enumerable.Range(0, 120 * 90).Select(i => i % 120 < 60 ? Color.Red : Color.Lime).ToArray());
            var mask = new Texture2D(device, 480, 360);
            // The mask is white in rows 0 to 179 and transparent in rows 180 to 359.
            mask.SetData(Enumerable.Range(0, 480 * 360).Select(i => i / 480 < 180 ? Color.White : Color.Transparent).ToArray());
            var target = new RenderTarget2D(device, 480, 360);
            // no wind (screen 1) and no camera offset left over from other tests
            Camera.Offset = Vector2.Zero;
            Camera.UpdateCamera(new Point(240, 180));
            JKContentManager.Shaders.Mask.Update();

            device.SetRenderTarget(target);
            device.Clear(Color.Black);
            Game1.instance.StartBatch();
            JKContentManager.Shaders.Mask.Draw(weather, mask);
            Game1.instance.EndBatch();
            // Setting the target back to null sends later frames to the back buffer again.
            device.SetRenderTarget(null);

            var pixels = new Color[480 * 360];
            target.GetData(pixels);
            // Pixels are read back as row * 480 + column. At (10, 10) the weather's red half
            // shows, and at (70, 10) the lime half.
            Assert.Equal(Color.Red, pixels[10 * 480 + 10]);
            Assert.Equal(Color.Lime, pixels[10 * 480 + 70]);
            // Column 130 is 130 - 120 = 10 into the second copy of the weather, so it is red
            // again.
            Assert.Equal(Color.Red, pixels[10 * 480 + 130]);                            // second tile
            // Row 300 is under the transparent part of the mask, so the black clear colour stays.
            Assert.Equal(Color.Black, pixels[300 * 480 + 10]);                          // masked out
        }

        [Fact]
        public void StripReadsRightToLeftAndAPixelPivotIsMeasuredOnTheCell()
        {
            var strip = new Texture2D(m_fixture.Game.GraphicsDevice, 48, 16);
            // 48 pixels cut into 16-pixel cells gives 3 cells, listed from the rightmost one:
            // source X 32, 16, 0.
            Sprite[] cells = ContentUtil.SpriteChopUtilX(strip, 16, ContentUtil.ReadMode.RightToLeft);
            Assert.Equal(new[] { 32, 16, 0 }, cells.Select(c => c.source.X));

            // The pixel offset is measured on the 16-pixel cell: 0.5 + 4 / 16 = 0.75 across, and
            // the vertical 1 is kept.
            cells[0].SetPixelCenter(new Vector2(0.5f, 1), new Point(4, 0));
            Assert.Equal(new Vector2(0.75f, 1), cells[0].center);
        }

        // Collision with the 8x8 block at (x, y) of a screen (0-based), as the player's code asks it.
        static bool Block(int p_screen, int p_x, int p_y, out LevelScreen.CollisionInfo p_info)
        {
            // Screens are 360 pixels high and 45 rows of 8 pixels. The camera centre of screen s
            // is at y = -360 * s + 180, and row y of screen s starts at (y - 45 * s) * 8.
            Camera.UpdateCamera(new Point(240, -360 * p_screen + 180));
            // The box is inset 1 pixel and is 6 by 6, so it touches only that one block. For
            // example, screen 2, row 23 gives a box top of (23 - 90) * 8 + 1 = -535.
            var box = new Rectangle(p_x * 8 + 1, (p_y - 45 * p_screen) * 8 + 1, 6, 6);
            return LevelManager.CheckCollision(box, out _, out p_info);
        }

        /// <summary>
        /// Drops the hit result and keeps only the block flags and slope, for asserts about block
        /// types.
        /// </summary>
        static LevelScreen.CollisionInfo Info(int p_screen, int p_x, int p_y)
        {
            Block(p_screen, p_x, p_y, out var info);
            return info;
        }
    }
}
