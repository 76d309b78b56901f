/*
 * Loads the game's textures, sprites, sounds, fonts and XML-driven settings once at startup and
 * keeps them in static fields and dictionaries for the rest of the program to read. LoadAssets is
 * the single entry point and calls each nested class's loader in a fixed order, since some loaders
 * read values set earlier, such as SlopeTexture for the slope sprites. Most nested classes cut
 * sprite sheets into cells through the shared grid helpers in Util and set each cell's center
 * before storing it. Lookups by index or name then read the filled dictionaries, so they only
 * return content after LoadAssets has run.
 */
namespace JumpKing
{
    /// <summary>
    /// Static store for all loaded assets, grouped into nested static classes by kind (player,
    /// raven, old man, audio, fonts, GUI, particles, props, endings, shaders). Nothing is loaded
    /// until LoadAssets runs, so every field here stays null until then, except the few
    /// dictionaries and Pixel that have initializers.
    /// </summary>
    public class JKContentManager
    {
        public static Microsoft.Xna.Framework.Graphics.Texture2D LevelTexture;
        static Microsoft.Xna.Framework.Graphics.Texture2D PlayerTexture;
        public static Microsoft.Xna.Framework.Graphics.Texture2D TitleLogo;
        public static Sprite GalleroLogo;
        static Microsoft.Xna.Framework.Graphics.Texture2D SlopeTexture;

        /// <summary>
        /// Keyed by the names UltraContent.LoadContent returns for "screens/scrolling/textures";
        /// filled in LoadAssets and read directly by callers rather than through an index lookup.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, Microsoft.Xna.Framework.Graphics.Texture2D> ScrollingBackgrounds;

        /// <summary>
        /// These four screen-layer dictionaries are private and read only through GetForeground,
        /// GetBackground, GetBackbackground and GetMask, which build the key from a prefix and a
        /// one-based number.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, Microsoft.Xna.Framework.Graphics.Texture2D> m_foregrounds;
        static System.Collections.Generic.Dictionary<string, Microsoft.Xna.Framework.Graphics.Texture2D> m_backgrounds;
        static System.Collections.Generic.Dictionary<string, Microsoft.Xna.Framework.Graphics.Texture2D> m_backbackgrounds;
        static System.Collections.Generic.Dictionary<string, Microsoft.Xna.Framework.Graphics.Texture2D> m_weather_masks;

        /// <summary>
        /// Read only through GetScrollBG, which looks up keys of the form "scroll" plus a one-based
        /// number.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, JumpKing.Level.Data.ScrollingBGdata> m_scrolling_bg_data;

        /// <summary>
        /// Cuts one row of square cells, each p_res pixels wide and high, from the top of
        /// p_texture. The cell count is the texture width divided by p_res, with any leftover
        /// pixels on the right dropped. With p_mode set to RightToLeft the array is filled from the
        /// last cell backwards.
        /// </summary>
        internal static Sprite[] SpriteChopUtilX(Microsoft.Xna.Framework.Graphics.Texture2D p_texture, int p_res, ReadMode p_mode = ReadMode.LeftToRight)
        {
            // Integer division: a 70-pixel-wide texture with p_res 16 gives 4 sprites, and the
            // last 6 columns are never used.
            Sprite[] spr = new Sprite[p_texture.Width / p_res];

            for (int i, ii = 0; ii < spr.Length; ii++)
            {
                // i is the cell column and ii the array slot. With 4 cells in RightToLeft mode,
                // slot 0 gets column 3 (x = 48 for p_res 16), slot 1 gets column 2, and so on.
                i = p_mode == ReadMode.LeftToRight ? ii : spr.Length - 1 - ii;

                spr[ii] = Sprite.CreateSprite
                (
                    p_texture,
                    new Microsoft.Xna.Framework.Rectangle(p_res * i, 0, p_res, p_res)
                );
            }

            return spr;
        }

        /// <summary>
        /// Loads every asset group from the game's ContentManager. Several steps depend on earlier
        /// ones: SlopeSprites.LoadSprites reads SlopeTexture, so the texture must be loaded first.
        /// The XML loaders use Game1.instance, so that instance must already be set. Running this a
        /// second time would fail in the loaders that Add into static dictionaries that are not
        /// recreated, such as RavenSprites.raven_content and Particles.SnowSprites.
        /// </summary>
        public static void LoadAssets(Microsoft.Xna.Framework.Game p_game)
        {
            LevelTexture = p_game.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("level");
            // The old man and merchant data load this early. Nothing later in this method reads
            // it.
            JumpKing.JKContentManager.OldMan.Load(p_game.Content);

            TitleLogo = p_game.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("title_logo");
            JumpKing.JKContentManager.GalleroLogo = Sprite.CreateSprite(p_game.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("JK_Gallero_Logo"));
            // The logo gets a (0.5, 0.5) center. This uses the same center convention as the other
            // sprites here, which use values like (0.5, 1).
            JumpKing.JKContentManager.GalleroLogo.center = Microsoft.Xna.Framework.Vector2.One / 2;

            JKContentManager.PlayerSprites.LoadSprites(p_game.Content);
            JKContentManager.RavenSprites.Load(p_game.Content);
            // Must be assigned before SlopeSprites.LoadSprites on the next line, because that
            // method cuts its four sprites from this field.
            SlopeTexture = p_game.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("slopes");
            JumpKing.JKContentManager.SlopeSprites.LoadSprites();

            // Screens
            m_foregrounds = UltraContent.LoadContent<Microsoft.Xna.Framework.Graphics.Texture2D>(p_game.Content, "screens/foreground", ".*");
            // Foreground, midground, background and mask textures are loaded per folder with a
            // match-all pattern. The names in each dictionary are what the Get* lookups below must
            // match, for example "fg1" for the first foreground.
            m_backgrounds = UltraContent.LoadContent<Microsoft.Xna.Framework.Graphics.Texture2D>(p_game.Content, "screens/midground", ".*");
            m_backbackgrounds = UltraContent.LoadContent<Microsoft.Xna.Framework.Graphics.Texture2D>(p_game.Content, "screens/background", ".*");
            JumpKing.JKContentManager.ScrollingBackgrounds = UltraContent.LoadContent<Microsoft.Xna.Framework.Graphics.Texture2D>(p_game.Content, "screens/scrolling/textures", ".*");
            m_weather_masks = UltraContent.LoadContent<Microsoft.Xna.Framework.Graphics.Texture2D>(p_game.Content, "screens/masks", ".*");

            // Audio also creates the streamed ambience sounds through Program.contentThread, so
            // that thread must exist before this call.
            JKContentManager.Audio.Load(p_game.Content);
            JKContentManager.Particles.Load(p_game.Content);
            JKContentManager.Props.Load(p_game.Content);
            // The mask effect is wrapped in MaskShader and stored with a test texture in Shaders,
            // which is a plain holder filled only here.
            JKContentManager.Shaders.Mask = new MaskShader(p_game.Content.Load<Microsoft.Xna.Framework.Graphics.Effect>("shaders/Mask"));
            JKContentManager.Shaders.test_mask = p_game.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("shaders/test_mask");

            // Uses Game1.instance rather than p_game. The two are expected to be the same game,
            // but only the global instance is passed to LoadXmlFiles.
            m_scrolling_bg_data = UltraContent.LoadXmlFiles<JumpKing.Level.Data.ScrollingBGdata>(Game1.instance, "screens/scrolling", ".xml");

            JumpKing.JKContentManager.Font.Load(p_game.Content);
            JumpKing.JKContentManager.GUI.Load(p_game.Content);
            JKContentManager.MiscSettings.Load(p_game.Content);

            // The ending images load last. No other loader here reads them.
            JKContentManager.Ending.Load(p_game.Content);
        }

        /// <summary>
        /// Zero-based screen index to foreground texture: index 0 looks up "fg1". Returns null when
        /// no such foreground was loaded.
        /// </summary>
        public static Microsoft.Xna.Framework.Graphics.Texture2D GetForeground(int p_index)
        {
            return i_GetFromKey<Microsoft.Xna.Framework.Graphics.Texture2D>("fg", p_index, m_foregrounds);
        }

        /// <summary>
        /// The midground key is only the one-based number: GetBackground(4) looks up "5". Returns
        /// null if that texture was not loaded.
        /// </summary>
        public static Microsoft.Xna.Framework.Graphics.Texture2D GetBackground(int p_index)
        {
            return i_GetFromKey<Microsoft.Xna.Framework.Graphics.Texture2D>("", p_index, m_backgrounds);
        }

        /// <summary>
        /// Back-background lookup with prefix "bg": index 2 reads "bg3". Returns null when missing.
        /// </summary>
        public static Microsoft.Xna.Framework.Graphics.Texture2D GetBackbackground(int p_index)
        {
            return i_GetFromKey<Microsoft.Xna.Framework.Graphics.Texture2D>("bg", p_index, m_backbackgrounds);
        }

        /// <summary>
        /// The mask key is p_name, then "mask", then the one-based index, so GetMask("x", 2) looks
        /// up "xmask3". Returns null when no such mask exists.
        /// </summary>
        public static Microsoft.Xna.Framework.Graphics.Texture2D GetMask(string p_name, int p_index)
        {
            return i_GetFromKey<Microsoft.Xna.Framework.Graphics.Texture2D>(p_name + "mask", p_index, m_weather_masks);
        }

        /// <summary>
        /// Shared lookup for the indexed getters. It builds the key from the prefix and p_index +
        /// 1, and returns null instead of throwing when the key is absent. That is why T must be a
        /// reference type. A null dictionary, meaning LoadAssets has not run, still throws.
        /// </summary>
        static T i_GetFromKey<T>(string p_prefix, int p_index, System.Collections.Generic.Dictionary<string, T> p_dic) where T : class
        {
            // Screen indices are zero-based in callers but one-based in the content names, hence
            // the +1. An index of -1 gives the bare prefix followed by "0".
            string key = p_prefix + (p_index + 1).ToString();

            if (!p_dic.ContainsKey(key))
            {
                return null;
            }

            return p_dic[key];
        }

        /// <summary>
        /// Scrolling background settings come from the XML files loaded in LoadAssets. Index 0
        /// reads "scroll1", and a missing entry gives null.
        /// </summary>
        public static JumpKing.Level.Data.ScrollingBGdata GetScrollBG(int p_index)
        {
            return i_GetFromKey<JumpKing.Level.Data.ScrollingBGdata>("scroll", p_index, m_scrolling_bg_data);
        }

        /// <summary>
        /// Drops the reference to the PixelTexture helper. Any code that reads Pixel after this
        /// gets null until something assigns it again.
        /// </summary>
        public static void UnloadNonMonoContent()
        {
            Pixel = null;
        }

        /// <summary>
        /// Created by the static initializer, so it exists before LoadAssets and is the only asset
        /// here that does not wait for it.
        /// </summary>
        public static PixelTexture Pixel = new PixelTexture();

        /// <summary>
        /// Holds the king's layered sprite set and exposes one getter per animation frame. Layers,
        /// such as skins, can be stacked on the base set at run time.
        /// </summary>
        public static class PlayerSprites
        {
            /// <summary>
            /// Created in LoadSprites from the "king/base" texture. AddLayer, RemoveLayer and every
            /// frame getter read it, so all of them need LoadSprites to have run.
            /// </summary>
            public static JumpKing.JKMemory.LayeredKingSprites _CurrentSprites;

            /// <summary>
            /// Uses the layer's idle sprite as a marker for the whole layer. If the current layered
            /// idle sprite already contains it, the layer is taken as present and nothing is added,
            /// so calling this twice with the same layer adds it once.
            /// </summary>
            public static void AddLayer(JKMemory.KingSprites p_layer)
            {
                // The `as` cast assumes the current idle sprite is a LayeredSprite. The
                // containment test compares the layer's own idle sprite object against the stacked
                // list.
                if ((PlayerSprites._CurrentSprites.regular._GetSprite(JKMemory.KingSpriteLayers.Regular.SpriteKey.idle) as XnaWrappers.LayeredSprite).Sprites.Contains(p_layer.regular._GetSprite(JKMemory.KingSpriteLayers.Regular.SpriteKey.idle)))
                {
                    return;
                }

                PlayerSprites._CurrentSprites.AddLayer(p_layer);
            }
            /// <summary>
            /// Mirror of AddLayer. It removes only when the layer's idle sprite is found in the
            /// current stack, so removing a layer that was never added does nothing.
            /// </summary>
            public static void RemoveLayer(JKMemory.KingSprites p_layer)
            {
                if (!(PlayerSprites._CurrentSprites.regular._GetSprite(JKMemory.KingSpriteLayers.Regular.SpriteKey.idle) as XnaWrappers.LayeredSprite).Sprites.Contains(p_layer.regular._GetSprite(JKMemory.KingSpriteLayers.Regular.SpriteKey.idle)))
                {
                    return;
                }
                PlayerSprites._CurrentSprites.RemoveLayer(p_layer);
            }

            /// <summary>
            /// Each frame getter looks the sprite up on every access instead of caching it. Callers
            /// therefore get whatever _CurrentSprites holds at that moment, including after layers
            /// change.
            /// </summary>
            public static Sprite idle { get { return PlayerSprites._CurrentSprites.regular._GetSprite(JKMemory.KingSpriteLayers.Regular.SpriteKey.idle); } }
            public static Sprite walk_one { get { return PlayerSprites._CurrentSprites.regular._GetSprite(JKMemory.KingSpriteLayers.Regular.SpriteKey.walk_one); } }
            public static Sprite walk_smear { get { return PlayerSprites._CurrentSprites.regular._GetSprite(JKMemory.KingSpriteLayers.Regular.SpriteKey.walk_smear); } }
            public static Sprite walk_two { get { return PlayerSprites._CurrentSprites.regular._GetSprite(JKMemory.KingSpriteLayers.Regular.SpriteKey.walk_two); } }
            public static Sprite jump_charge { get { return PlayerSprites._CurrentSprites.regular._GetSprite(JKMemory.KingSpriteLayers.Regular.SpriteKey.jump_charge); } }
            public static Sprite jump_up { get { return PlayerSprites._CurrentSprites.regular._GetSprite(JKMemory.KingSpriteLayers.Regular.SpriteKey.jump_up); } }
            public static Sprite jump_fall { get { return PlayerSprites._CurrentSprites.regular._GetSprite(JKMemory.KingSpriteLayers.Regular.SpriteKey.jump_fall); } }
            public static Sprite jump_bounce { get { return PlayerSprites._CurrentSprites.regular._GetSprite(JKMemory.KingSpriteLayers.Regular.SpriteKey.jump_bounce); } }
            public static Sprite splat { get { return PlayerSprites._CurrentSprites.regular._GetSprite(JKMemory.KingSpriteLayers.Regular.SpriteKey.splat); } }
            public static Sprite look_up { get { return PlayerSprites._CurrentSprites.regular._GetSprite(JKMemory.KingSpriteLayers.Regular.SpriteKey.look_up); } }

            public static Sprite stretch_one { get { return PlayerSprites._CurrentSprites.regular._GetSprite(JKMemory.KingSpriteLayers.Regular.SpriteKey.stretch_one); } }
            public static Sprite stretch_smear { get { return PlayerSprites._CurrentSprites.regular._GetSprite(JKMemory.KingSpriteLayers.Regular.SpriteKey.stretch_smear); } }
            public static Sprite stretch_two { get { return PlayerSprites._CurrentSprites.regular._GetSprite(JKMemory.KingSpriteLayers.Regular.SpriteKey.stretch_two); } }

            /// <summary>
            /// Builds the base king sprites, then reads the skin list from XML and registers one
            /// sprite set per skin with SkinManager. Each skin texture is loaded from "king/" plus
            /// the name given in the settings.
            /// </summary>
            internal static void LoadSprites(Microsoft.Xna.Framework.Content.ContentManager p_loader)
            {
                // Sets the outer PlayerTexture field, which is otherwise unused in this class
                // beyond building _CurrentSprites.
                PlayerTexture = p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("king/base");
                PlayerSprites._CurrentSprites = new JumpKing.JKMemory.LayeredKingSprites(PlayerTexture);

                // This path is written with a literal "Content/" prefix. Other loaders build their
                // paths from the loader's RootDirectory instead.
                JumpKing.Player.Skins.SkinSettings skin = JumpKing.XmlSerializerHelper.Deserialize<JumpKing.Player.Skins.SkinSettings>("Content/king/skin_settings.xml");
                JumpKing.Player.Skins.SkinManager.SetSettings(skin);

                // SkinManager receives the settings before any skin sprite is added. The sprites
                // are registered under each skin's item value, not its texture name.
                foreach (JumpKing.Player.Skins.Skin item in skin.skins)
                {
                    Microsoft.Xna.Framework.Graphics.Texture2D tex = p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("king/" + item.texture);

                    JumpKing.Player.Skins.SkinManager.AddSkinSprite(item.item, new JumpKing.JKMemory.KingSprites(tex));
                }
            }
        }

        /// <summary>
        /// Raven-related sprites: one RavenContent per raven settings file, plus shared pickups
        /// (gold ring, ruby), the ending flight frames, the crown-carrying frames and the flying
        /// gargoyle frames.
        /// </summary>
        public static class RavenSprites
        {
            public static Sprite[] CarryCrown;
            public static Sprite[] FlyEnding;
            public static Sprite GoldRing;
            public static Sprite Ruby;
            public static Sprite[] OwlFlyingGargoyle;

            /// <summary>
            /// Linear search: finds the first settings entry whose texture equals
            /// p_settings.texture and returns the content stored under the same key. Returns null
            /// when none matches. raven_content uses the keys of raven_settings, which is what
            /// makes the key-for-key lookup work.
            /// </summary>
            public static RavenContent GetRavenContent(JumpKing.MiscEntities.RavenSettings p_settings)
            {
                foreach (string key in JKContentManager.RavenSprites.raven_settings.Keys)
                {
                    if (JKContentManager.RavenSprites.raven_settings[key].texture == p_settings.texture)
                    {
                        return JKContentManager.RavenSprites.raven_content[key];
                    }
                }

                return null;
            }

            /// <summary>
            /// The frame sets cut from one raven texture. The constructor assumes a fixed sheet
            /// layout: a 128x64 idle block at the top and a 144x96 flight block starting at y = 64.
            /// </summary>
            public class RavenContent
            {
                internal Microsoft.Xna.Framework.Graphics.Texture2D texture;
                public Sprite[] IdleSprites;
                public Sprite[] IdleSpritesTreasure;
                public Sprite Blink;
                public Sprite BlinkTreasure;
                public Sprite[] Fly;
                public Sprite[] FlyTreasure;
                public Sprite[] FlyDownTreasure;

                /// <summary>
                /// Slices both blocks and sorts the cells into named frame sets. All cells get the
                /// same (0.5, 0.5) center before they are assigned, so every set shares it.
                /// </summary>
                internal RavenContent(Microsoft.Xna.Framework.Graphics.Texture2D p_texture)
                {
                    this.texture = p_texture;

                    Microsoft.Xna.Framework.Vector2 center = Microsoft.Xna.Framework.Vector2.One / 2;

                    // A 4x2 grid over 128x64 gives 32x32 cells. The grid helper numbers cells x +
                    // y * 4, so the top row is 0 to 3 and the bottom row is 4 to 7.
                    Sprite[] spr_idle = JumpKing.JKContentManager.Util.SpriteChopUtilGrid(
                        this.texture,
                        new Microsoft.Xna.Framework.Point(4, 2),
                        new Microsoft.Xna.Framework.Rectangle(0, 0, 128, 64));

                    foreach (Sprite spr in spr_idle)
                    {
                        spr.center = center;
                    }

                    // The idle loop skips cell 1, which becomes Blink. The treasure row uses cells
                    // 4, 6 and 7 in the same way, with cell 5 as BlinkTreasure.
                    IdleSprites = new Sprite[3]
                    {
                        spr_idle[0],
                        spr_idle[2],
                        spr_idle[3]
                    };

                    IdleSpritesTreasure = new Sprite[3]
                    {
                        spr_idle[4],
                        spr_idle[6],
                        spr_idle[7]
                    };

                    Blink = spr_idle[1];
                    BlinkTreasure = spr_idle[5];

                    // A 3x3 grid over the 144x96 block at y = 64 gives 48x32 cells, numbered 0 to
                    // 8 row by row.
                    Sprite[] spr_fly = JumpKing.JKContentManager.Util.SpriteChopUtilGrid(
                        this.texture,
                        new Microsoft.Xna.Framework.Point(3, 3),
                        new Microsoft.Xna.Framework.Rectangle(0, 64, 144, 96));

                    foreach (Sprite spr in spr_fly)
                    {
                        spr.center = center;
                    }

                    // Each row of the flight grid is one animation: row 0 (cells 0 to 2) is Fly,
                    // row 1 (3 to 5) is FlyTreasure, row 2 (6 to 8) is FlyDownTreasure.
                    Fly = new Sprite[3];
                    Fly[0] = spr_fly[0];
                    Fly[1] = spr_fly[1];
                    Fly[2] = spr_fly[2];

                    FlyTreasure = new Sprite[3];
                    FlyTreasure[0] = spr_fly[3];
                    FlyTreasure[1] = spr_fly[4];
                    FlyTreasure[2] = spr_fly[5];

                    FlyDownTreasure = new Sprite[3];
                    FlyDownTreasure[0] = spr_fly[6];
                    FlyDownTreasure[1] = spr_fly[7];
                    FlyDownTreasure[2] = spr_fly[8];
                }
            }

            /// <summary>
            /// Keyed by the settings file names from LoadXmlFiles. Load replaces this dictionary
            /// and writes each key into its entry's name.
            /// </summary>
            public static System.Collections.Generic.Dictionary<string, JumpKing.MiscEntities.RavenSettings> raven_settings = new System.Collections.Generic.Dictionary<string, JumpKing.MiscEntities.RavenSettings>();
            /// <summary>
            /// Uses the same keys as raven_settings. It is never recreated, so its Add calls in
            /// Load would throw on a second Load.
            /// </summary>
            public static System.Collections.Generic.Dictionary<string, RavenContent> raven_content = new System.Collections.Generic.Dictionary<string, RavenContent>();

            /// <summary>
            /// Loads the pickups, then one RavenContent per ".ravset" file, then the ending, crown
            /// and gargoyle frame sets. The settings must load before the content loop because each
            /// content texture name comes from its settings.
            /// </summary>
            public static void Load(Microsoft.Xna.Framework.Content.ContentManager p_loader)
            {
                string root = "props/textures/raven/";

                GoldRing = Sprite.CreateSprite(p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(root + "gold_ring"));
                // (0.5, 1) is the center used for items resting on the ground throughout this
                // file. Ruby copies the value rather than restating it.
                GoldRing.center = new Microsoft.Xna.Framework.Vector2(0.5f, 1f);

                Ruby = Sprite.CreateSprite(p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(root + "ruby"));
                Ruby.center = GoldRing.center;

                JKContentManager.RavenSprites.raven_settings = UltraContent.LoadXmlFiles<JumpKing.MiscEntities.RavenSettings>(Game1.instance, root, ".ravset");

                // The keys are copied to a list so the loop can write back into raven_settings
                // without enumerating that same dictionary.
                System.Collections.Generic.List<string> keys = System.Linq.Enumerable.ToList(JKContentManager.RavenSprites.raven_settings.Keys);

                for (int i = 0; i < keys.Count; i++)
                {
                    string key = keys[i];
                    JumpKing.MiscEntities.RavenSettings setting = JKContentManager.RavenSprites.raven_settings[key];
                    // The entry is changed through a local, then stored back under its key, so the
                    // name change is kept even if RavenSettings is copied by value.
                    setting.name = key;
                    JKContentManager.RavenSprites.raven_settings[key] = setting;

                    // The content texture is found by the settings' texture field under the raven
                    // folder. Two settings that name the same texture each get their own
                    // RavenContent.
                    JKContentManager.RavenSprites.raven_content.Add(key, new RavenContent(p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(
                        "props/textures/raven/" + JKContentManager.RavenSprites.raven_settings[key].texture)));
                }

                // Only the first row of this 3x2 grid over (0, 64, 144, 64) is used: cells 0 to 2,
                // each 48x32.
                Sprite[] raven_end = JumpKing.JKContentManager.Util.SpriteChopUtilGrid(
                        p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("props/textures/raven/raven"),
                        new Microsoft.Xna.Framework.Point(3, 2),
                        new Microsoft.Xna.Framework.Rectangle(0, 64, 144, 64));

                // New sprites are made from the same texture and source rectangles, so the (0.5,
                // 1) center set below applies only to FlyEnding.
                FlyEnding = new Sprite[3];
                FlyEnding[0] = Sprite.CreateSprite(raven_end[0].texture, raven_end[0].source);
                FlyEnding[1] = Sprite.CreateSprite(raven_end[1].texture, raven_end[1].source);
                FlyEnding[2] = Sprite.CreateSprite(raven_end[2].texture, raven_end[2].source);

                foreach (Sprite item in FlyEnding)
                {
                    item.center = new Microsoft.Xna.Framework.Vector2(0.5f, 1f);
                }

                // Three equal-width frames across the whole crown texture.
                CarryCrown = JKContentManager.Util.SpriteChopUtilGrid(
                    p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("props/textures/raven/raven_crown"),
                    new Microsoft.Xna.Framework.Point(3, 1));

                // MakePixelCenter receives the (0.5, 1) anchor, a pixel offset of (0, -16) and the
                // cell size. All three crown frames then share the one center it returns.
                Microsoft.Xna.Framework.Vector2 crownCenter = Sprite.MakePixelCenter(new Microsoft.Xna.Framework.Vector2(0.5f, 1), new Microsoft.Xna.Framework.Point(0, -16), CarryCrown[0].source.Size);

                foreach (Sprite item in CarryCrown)
                {
                    item.center = crownCenter;
                }

                // One column, three rows, so the frames run top to bottom as indices 0, 1, 2, each
                // with a (0.5, 0) center.
                OwlFlyingGargoyle = JKContentManager.Util.SpriteChopUtilGrid(
                    p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("ending/flying_gargoyle"),
                    new Microsoft.Xna.Framework.Point(1, 3), new Microsoft.Xna.Framework.Vector2(0.5f, 0));
            }
        }

        /// <summary>
        /// Loads old man and merchant NPC data and sprite sheets into a single name-keyed table.
        /// spawn_names lists only the old men, and merchant_names only the merchants.
        /// </summary>
        public static class OldMan
        {
            /// <summary>
            /// Per-NPC bundle: its settings, every cell of its sprite sheet, and the leading cells
            /// used as the random set.
            /// </summary>
            struct OldManData
            {
                public string name;
                public JumpKing.MiscEntities.OldMan.OldManSettings settings;
                public Sprite[] all_sprites;
                public Sprite[] random;
            }

            public static string[] spawn_names;
            public static string[] merchant_names;
            /// <summary>
            /// Holds both old men and merchants, keyed by each settings' name field. A duplicate
            /// name across either group makes Add throw during loading.
            /// </summary>
            static System.Collections.Generic.Dictionary<string, OldManData> _settings;
            static System.Collections.Generic.Dictionary<string, JumpKing.MiscEntities.Merchant.MerchantSettings> merchantSettings;

            /// <summary>
            /// Throws KeyNotFoundException for a name that is not a loaded merchant. The name must
            /// match the merchant settings' inner name, not its file name.
            /// </summary>
            public static JumpKing.MiscEntities.Merchant.MerchantSettings GetMerchantSetting(string p_name)
            {
                return merchantSettings[p_name];
            }
            public static JumpKing.MiscEntities.OldMan.OldManSettings GetSetting(string p_name)
            {
                return _settings[p_name].settings;
            }

            public static Sprite[] GetRandomSprites(string p_name)
            {
                return _settings[p_name].random;
            }

            public static Sprite[] GetAllSprites(string p_name)
            {
                return _settings[p_name].all_sprites;
            }

            /// <summary>
            /// Builds _settings from the "lines/" XML files, records their names as spawn_names,
            /// and then adds merchants. Merchants go into _settings after spawn_names is built,
            /// which keeps them out of that list while GetSetting and the sprite getters still find
            /// them.
            /// </summary>
            public static void Load(Microsoft.Xna.Framework.Content.ContentManager p_loader)
            {
                string root = "props/textures/old_man/";

                System.Collections.Generic.Dictionary<string, JumpKing.MiscEntities.OldMan.OldManSettings> oldmanSettings =
                UltraContent.LoadXmlFiles<JumpKing.MiscEntities.OldMan.OldManSettings>(Game1.instance, root + "lines/", ".xml");

                // Recreated on every Load, so a repeated Load starts from an empty table instead
                // of hitting duplicate keys.
                _settings = new System.Collections.Generic.Dictionary<string, OldManData>();
                foreach (string key in oldmanSettings.Keys)
                {
                    AddSetting(p_loader, oldmanSettings[key]);
                }

                // At this point _settings holds only the old men, so the array is sized and filled
                // from them alone.
                spawn_names = new string[_settings.Count];
                int index = 0;
                foreach (string key in _settings.Keys)
                {
                    spawn_names[index++] = key;
                }

                LoadMerchants(p_loader);
            }

            /// <summary>
            /// Reads merchant XML files and registers each merchant's inner old-man settings
            /// through AddSetting, so merchants get sprites the same way. The full merchant record
            /// is kept separately under the same inner name.
            /// </summary>
            static void LoadMerchants(Microsoft.Xna.Framework.Content.ContentManager p_loader)
            {
                merchantSettings = new System.Collections.Generic.Dictionary<string, JumpKing.MiscEntities.Merchant.MerchantSettings>();

                string root = "props/textures/old_man/";

                System.Collections.Generic.Dictionary<string, JumpKing.MiscEntities.Merchant.MerchantSettings> merSettings =
                UltraContent.LoadXmlFiles<JumpKing.MiscEntities.Merchant.MerchantSettings>(Game1.instance, root + "merchant/", ".xml");

                // Sized from the file count, with one slot per merchant filled in enumeration
                // order.
                merchant_names = new string[merSettings.Count];

                int count = 0;
                foreach (string key in merSettings.Keys)
                {
                    // This goes through the same AddSetting as the old men. A merchant whose inner
                    // name equals an old man's makes Add throw.
                    AddSetting(p_loader, merSettings[key].settings);
                    merchant_names[count++] = merSettings[key].settings.name;

                    merchantSettings.Add(merSettings[key].settings.name, merSettings[key]);
                }
            }

            /// <summary>
            /// Cuts the texture named after p_setting.name into the p_setting.sprite_cells grid and
            /// gives every cell a (0.5, 1) center. The first random_count cells, in the grid
            /// helper's row-by-row order, are also kept as the random set.
            /// </summary>
            static void AddSetting(Microsoft.Xna.Framework.Content.ContentManager p_loader, JumpKing.MiscEntities.OldMan.OldManSettings p_setting)
            {
                Sprite[] spr_chop = JumpKing.JKContentManager.Util.SpriteChopUtilGrid(
                        p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("props/textures/old_man/"
                            + p_setting.name),
                        p_setting.sprite_cells);

                // If random_count is larger than the cell count, the extra slots stay null. If it
                // is smaller, only the leading cells are copied.
                Sprite[] random = new Sprite[p_setting.random_count];
                for (int i = 0; i < spr_chop.Length; i++)
                {
                    if (i < random.Length)
                    {
                        random[i] = spr_chop[i];
                    }

                    // The random array holds the same sprite objects, so this center applies to
                    // both arrays.
                    spr_chop[i].center = new Microsoft.Xna.Framework.Vector2(0.5f, 1);
                }

                _settings.Add(p_setting.name, new OldManData() { name = p_setting.name, settings = p_setting, all_sprites = spr_chop, random = random });
            }
        }

        /// <summary>
        /// Four 8-pixel tiles cut from SlopeTexture in a 2x2 layout, one per slope corner.
        /// </summary>
        public static class SlopeSprites
        {
            public static Sprite top_left;
            public static Sprite top_right;
            public static Sprite bottom_left;
            public static Sprite bottom_right;

            const int RES = 8;

            /// <summary>
            /// Reads the outer SlopeTexture field, so LoadAssets must load that texture first or
            /// every sprite here gets a null texture.
            /// </summary>
            internal static void LoadSprites()
            {
                top_left = Sprite.CreateSprite
                (
                    SlopeTexture,
                    GetRect(0, 0)
                );

                top_right = Sprite.CreateSprite
                (
                    SlopeTexture,
                    GetRect(1, 0)
                );

                bottom_left = Sprite.CreateSprite
                (
                    SlopeTexture,
                    GetRect(0, 1)
                );

                bottom_right = Sprite.CreateSprite
                (
                    SlopeTexture,
                    GetRect(1, 1)
                );
            }

            /// <summary>
            /// Maps tile coordinates to pixels: GetRect(1, 1) is (8, 8, 8, 8), the bottom-right
            /// tile.
            /// </summary>
            static Microsoft.Xna.Framework.Rectangle GetRect(int x, int y)
            {
                return new Microsoft.Xna.Framework.Rectangle(x * RES, y * RES, RES, RES);
            }
        }

        /// <summary>
        /// Sound effects, music and looping ambience, grouped by use. Load fills the top-level
        /// sounds and then calls each nested loader and LoadAmbience.
        /// </summary>
        public static class Audio
        {
            /// <summary>
            /// Ambience by file name, with the extension cut at the first dot. Filled only by
            /// LoadAmbience, and Add there throws if two files reduce to the same name.
            /// </summary>
            public static System.Collections.Generic.Dictionary<string, AmbienceSound> Ambience = new System.Collections.Generic.Dictionary<string, AmbienceSound>();

            /// <summary>
            /// Pairs a streamed sound with the fade wrapper built around that same sound, so the
            /// fade controls the sound it was created for.
            /// </summary>
            public class AmbienceSound
            {
                public JumpKing.JKMemory.ManagedAssets.ThreadLube.LubedSound lube;
                public JumpKing.XnaWrappers.IJKSound volume_fade;
            }

            /// <summary>
            /// Player movement sounds per surface. Surfaces without their own jump file reuse the
            /// normal king_jump effect.
            /// </summary>
            public static class Player
            {
                const float JUMP_VOLUME = 0.5f;
                const float LAND_VOLUME = 0.5f;

                public static JumpKing.XnaWrappers.OneShotSound Jump;
                public static JumpKing.XnaWrappers.OneShotSound Land;
                public static JumpKing.XnaWrappers.OneShotSound Bump;
                public static JumpKing.XnaWrappers.OneShotSound Splat;

                public static JumpKing.XnaWrappers.OneShotSound IceJump;
                public static JumpKing.XnaWrappers.OneShotSound IceLand;

                public static JumpKing.XnaWrappers.OneShotSound SnowJump;
                public static JumpKing.XnaWrappers.OneShotSound SnowLand;
                public static JumpKing.XnaWrappers.OneShotSound SnowSplat;

                public static JumpKing.XnaWrappers.OneShotSound IronLand;
                public static JumpKing.XnaWrappers.OneShotSound IronSplat;

                public static JumpKing.XnaWrappers.OneShotSound WaterJump;
                public static JumpKing.XnaWrappers.OneShotSound WaterLand;
                public static JumpKing.XnaWrappers.OneShotSound WaterBump;
                public static JumpKing.XnaWrappers.OneShotSound WaterSplat;

                public static JumpKing.XnaWrappers.OneShotSound SandLand;

                public static JumpKing.XnaWrappers.JKSound EndingParasol;

                /// <summary>
                /// Loads king_jump once and shares it across EndingParasol, Jump, SnowJump and
                /// IceJump. Every OneShotSound here is built with the same SFX type and argument 3.
                /// Volumes are set only at the end, after every object exists.
                /// </summary>
                public static void Load(Microsoft.Xna.Framework.Content.ContentManager p_loader)
                {
                    // NORMAL FEET
                    string root = "audio/jump_king/";
                    Microsoft.Xna.Framework.Audio.SoundEffect jump = p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "king_jump");

                    // EndingParasol wraps the same jump effect as a plain JKSound instead of a
                    // OneShotSound.
                    EndingParasol = new XnaWrappers.JKSound(jump, XnaWrappers.SoundType.SFX);

                    Jump = new XnaWrappers.OneShotSound(jump, XnaWrappers.SoundType.SFX, 3);
                    Land = new XnaWrappers.OneShotSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "king_land"), XnaWrappers.SoundType.SFX, 3);
                    Bump = new XnaWrappers.OneShotSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "king_bump"), XnaWrappers.SoundType.SFX, 3);
                    Splat = new XnaWrappers.OneShotSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "king_splat"), XnaWrappers.SoundType.SFX, 3);

                    // SNOW FEET
                    root = "audio/jump_king/snow/";
                    // Snow, ice and sand each change root before loading, so "king_land" in each
                    // section reads that surface's folder, not the base folder.
                    SnowJump = new XnaWrappers.OneShotSound(jump, XnaWrappers.SoundType.SFX, 3);
                    SnowLand = new XnaWrappers.OneShotSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "king_land"), XnaWrappers.SoundType.SFX, 3);
                    SnowSplat = new XnaWrappers.OneShotSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "king_splat"), XnaWrappers.SoundType.SFX, 3);

                    // IRON FEET
                    root = "audio/jump_king/shoes_iron/";
                    IronLand = new XnaWrappers.OneShotSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "iron_land"), XnaWrappers.SoundType.SFX, 3);
                    IronSplat = new XnaWrappers.OneShotSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "iron_splat"), XnaWrappers.SoundType.SFX, 3);

                    // WATER
                    root = "audio/jump_king/water/";
                    WaterJump = new XnaWrappers.OneShotSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "water_jump"), XnaWrappers.SoundType.SFX, 3);
                    WaterLand = new XnaWrappers.OneShotSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "water_land"), XnaWrappers.SoundType.SFX, 3);
                    WaterBump = new XnaWrappers.OneShotSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "water_bump"), XnaWrappers.SoundType.SFX, 3);
                    WaterSplat = new XnaWrappers.OneShotSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "water_splat"), XnaWrappers.SoundType.SFX, 3);

                    root = "audio/jump_king/sand/";
                    SandLand = new XnaWrappers.OneShotSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "sand_land"), XnaWrappers.SoundType.SFX, 3);

                    // ICE FEET
                    root = "audio/jump_king/ice/";
                    IceJump = new XnaWrappers.OneShotSound(jump, XnaWrappers.SoundType.SFX, 3);
                    IceLand = new XnaWrappers.OneShotSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "king_land"), XnaWrappers.SoundType.SFX, 3);

                    // Only the normal, snow and ice jump and land sounds, plus sand landing, get
                    // the 0.5 volume here. The water, iron, bump and splat sounds keep their
                    // default volume.
                    Jump.Volume = JUMP_VOLUME;
                    Land.Volume = LAND_VOLUME;

                    SnowJump.Volume = JUMP_VOLUME;
                    SnowLand.Volume = LAND_VOLUME;

                    IceJump.Volume = JUMP_VOLUME;
                    IceLand.Volume = LAND_VOLUME;

                    SandLand.Volume = LAND_VOLUME;
                }
            }

            public static class Babe
            {
                public static JumpKing.XnaWrappers.JKSound Jump;
                public static JumpKing.XnaWrappers.JKSound Kiss;
                public static JumpKing.XnaWrappers.JKSound Mou;
                public static JumpKing.XnaWrappers.JKSound Pickup;
                public static JumpKing.XnaWrappers.JKSound Scream;
                public static JumpKing.XnaWrappers.JKSound Surprised;

                public static void Load(Microsoft.Xna.Framework.Content.ContentManager p_loader)
                {
                    string root = "audio/babe/";
                    Jump = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "babe jump"), XnaWrappers.SoundType.SFX);
                    Kiss = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "babe kiss"), XnaWrappers.SoundType.SFX);
                    Mou = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "babe mou"), XnaWrappers.SoundType.SFX);
                    Pickup = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "babe pickup"), XnaWrappers.SoundType.SFX);
                    Scream = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "babe scream"), XnaWrappers.SoundType.SFX);
                    Surprised = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "babe surprised2"), XnaWrappers.SoundType.SFX);
                }
            }

            /// <summary>
            /// Music tracks and event audio. event_music mixes music and SFX event sounds in one
            /// name-keyed table.
            /// </summary>
            public static class Music
            {
                public static JumpKing.XnaWrappers.JKSound TitleScreen;
                public static JumpKing.XnaWrappers.JKSound Opening;

                public static JumpKing.XnaWrappers.JKSound Ending;
                public static JumpKing.XnaWrappers.JKSound Ending2;
                public static JumpKing.XnaWrappers.JKSound Ending3;

                /// <summary>
                /// Filled in Load from two folders. A name present in both folders makes the second
                /// Add throw.
                /// </summary>
                public static System.Collections.Generic.Dictionary<string, JumpKing.XnaWrappers.JKSound> event_music;

                public static JumpKing.MiscSystems.ScreenEvents.JingleEventSettings JINGLE_SETTINGS;

                public static void Load(Microsoft.Xna.Framework.Content.ContentManager p_loader)
                {
                    string root = "audio/music/";

                    TitleScreen = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "menu loop/menu_intro"), XnaWrappers.SoundType.Music);
                    // Only the title track is set to loop. The other tracks keep the default.
                    TitleScreen.IsLooped = true;
                    Opening = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "opening theme"), XnaWrappers.SoundType.Music);
                    Ending = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "ending"), XnaWrappers.SoundType.Music);
                    Ending2 = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "ending2"), XnaWrappers.SoundType.Music);
                    Ending3 = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "ending3"), XnaWrappers.SoundType.Music);

                    // Entries from "event_music" are typed as Music, and entries from
                    // "audio/event_sfx" as SFX, so the sound type follows the folder, not the key.
                    event_music = new System.Collections.Generic.Dictionary<string, XnaWrappers.JKSound>();
                    System.Collections.Generic.Dictionary<string, Microsoft.Xna.Framework.Audio.SoundEffect> dic =
                    JumpKing.UltraContent.LoadContent<Microsoft.Xna.Framework.Audio.SoundEffect>(p_loader, root + "event_music", ".xnb");

                    foreach (string key in dic.Keys)
                    {
                        event_music.Add(key, new XnaWrappers.JKSound(dic[key], XnaWrappers.SoundType.Music));
                    }

                    System.Collections.Generic.Dictionary<string, Microsoft.Xna.Framework.Audio.SoundEffect> event_sound = UltraContent.LoadContent<Microsoft.Xna.Framework.Audio.SoundEffect>(p_loader, "audio/event_sfx", ".xnb");
                    foreach (string key in event_sound.Keys)
                    {
                        event_music.Add(key, new XnaWrappers.JKSound(event_sound[key], XnaWrappers.SoundType.SFX));
                    }

                    // The event settings file sits beside the event music files, and its path is
                    // built with a literal "Content/" prefix.
                    JINGLE_SETTINGS = JumpKing.XmlSerializerHelper.Deserialize<JumpKing.MiscSystems.ScreenEvents.JingleEventSettings>("Content/" + root + "event_music/" + "events.xml");
                }
            }

            public static class Menu
            {
                const float JUMP_VOLUME = 0.5f;
                const float LAND_VOLUME = 0.5f;

                public static JumpKing.XnaWrappers.JKSound CursorMove;
                public static JumpKing.XnaWrappers.JKSound Select;
                public static JumpKing.XnaWrappers.JKSound MenuOpen;
                public static JumpKing.XnaWrappers.JKSound MenuFail;

                public static JumpKing.XnaWrappers.JKSound TitleHit;

                public static void OnMoveCursor()
                {
                }

                public static void OnSelect()
                {
                    CursorMove.Play();
                }

                public static void OnBack()
                {
                }

                public static void OnOpenMenu()
                {
                    MenuOpen.Play();
                }

                /// <summary>
                /// Builds the five menu sounds from the "audio/gui_sfx/" folder. The open and
                /// select hooks above play from these fields, so those hooks need Load to have run.
                /// </summary>
                public static void Load(Microsoft.Xna.Framework.Content.ContentManager p_loader)
                {
                    string root = "audio/gui_sfx/";
                    CursorMove = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "selectA"), XnaWrappers.SoundType.SFX);
                    Select = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "selectC"), XnaWrappers.SoundType.SFX);
                    MenuOpen = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "menu_open"), XnaWrappers.SoundType.SFX);
                    MenuFail = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "menu_fail"), XnaWrappers.SoundType.SFX);

                    TitleHit = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(root + "title_hit"), XnaWrappers.SoundType.SFX);
                }
            }

            public static JumpKing.XnaWrappers.JKSound WaterSplashEnter;
            public static JumpKing.XnaWrappers.JKSound WaterSplashExit;

            public static JumpKing.XnaWrappers.JKSound Plink;
            public static JumpKing.XnaWrappers.JKSound PressStart;
            public static JumpKing.XnaWrappers.JKSound NewLocation;
            public static JumpKing.XnaWrappers.JKSound Talking;

            public static JumpKing.XnaWrappers.JKSound RaymanSFX;

            public static AmbienceManager.AmbienceSaveValues AmbienceSaveValues;

            /// <summary>
            /// Loads the standalone sounds first, then the nested groups, then ambience.
            /// LoadAmbience relies on Program.contentThread to create streamed sounds.
            /// </summary>
            public static void Load(Microsoft.Xna.Framework.Content.ContentManager p_loader)
            {
                WaterSplashEnter = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("audio/water_splash_enter"), XnaWrappers.SoundType.SFX);
                WaterSplashExit = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("audio/water_splash_exit"), XnaWrappers.SoundType.SFX);

                Plink = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("audio/plink"), XnaWrappers.SoundType.SFX);
                PressStart = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("audio/press_start"), XnaWrappers.SoundType.SFX);
                NewLocation = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("audio/new_location"), XnaWrappers.SoundType.SFX);
                Talking = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("audio/talking"), XnaWrappers.SoundType.SFX);

                RaymanSFX = new XnaWrappers.JKSound(p_loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("audio/illusion"), XnaWrappers.SoundType.SFX);

                JumpKing.JKContentManager.Audio.Player.Load(p_loader);
                JumpKing.JKContentManager.Audio.Menu.Load(p_loader);
                JumpKing.JKContentManager.Audio.Babe.Load(p_loader);
                JumpKing.JKContentManager.Audio.Music.Load(p_loader);

                LoadAmbience(p_loader);
            }

            /// <summary>
            /// Reads per-name ambience options from values.xml, then creates one streamed sound for
            /// each file in "audio/background". Files without an entry get the Ambience type and
            /// zero fade lengths.
            /// </summary>
            private static void LoadAmbience(Microsoft.Xna.Framework.Content.ContentManager p_loader)
            {
                // Built from Game1.instance.Content.RootDirectory, not from p_loader, so both are
                // expected to point at the same content root.
                AmbienceSaveValues = JumpKing.XmlSerializerHelper.Deserialize<AmbienceManager.AmbienceSaveValues>
                (
                    Game1.instance.Content.RootDirectory + "/audio/background/data/values.xml"
                );

                // A missing list in the XML becomes an empty array, so the lookup loop below
                // simply finds nothing.
                if (AmbienceSaveValues.special_info == null) { AmbienceSaveValues.special_info = new AmbienceManager.AmbienceInfo[0]; }

                string root = "audio/background";

                foreach (System.IO.FileInfo file in UltraContent.GetFilesInFolder(p_loader, root))
                {
                    // Get file name
                    string name = file.Name;
                    // The name is cut at the first dot: "wind.xnb" becomes "wind", and "a.b.xnb"
                    // becomes "a".
                    if (System.Linq.Enumerable.Contains(name, '.'))
                    {
                        name = name.Substring(0, name.IndexOf('.'));
                    }

                    // These defaults are kept when no special_info entry matches the name.
                    XnaWrappers.SoundType sound_type = XnaWrappers.SoundType.Ambience;
                    float fade_out = 0;
                    float fade_in = 0;

                    // Loop through special bg.data info if any
                    foreach (AmbienceManager.AmbienceInfo info in AmbienceSaveValues.special_info)
                    {
                        // The loop does not break, so when two entries share a name, the later
                        // one's type and fades win.
                        if (info.name == name)
                        {
                            sound_type = info.type;
                            fade_out = info.fade_out_length;
                            fade_in = info.fade_in_length;
                        }
                    }

                    // The sound is requested by folder and extension-free name through the content
                    // thread.
                    JumpKing.JKMemory.ManagedAssets.ThreadLube.LubedSound lsound = Program.contentThread.CreateSound(new JumpKing.JKMemory.ManagedAssets.ManagedSound(root + "/" + name, sound_type));
                    // The fade wrapper gets the same LubedSound and the fade-out and fade-in
                    // lengths found above.
                    AmbienceSound bgs = new AmbienceSound
                    {
                        lube = lsound,
                        volume_fade = new MiscSystems.FadeAmbience(lsound, fade_out, fade_in)
                    };

                    Ambience.Add(name, bgs);
                }
            }
        }

        /// <summary>
        /// Sprite fonts loaded by asset name. MenuFont and OptimusUnderline use the same asset.
        /// </summary>
        public static class Font
        {
            public static Microsoft.Xna.Framework.Graphics.SpriteFont MenuFont;
            public static Microsoft.Xna.Framework.Graphics.SpriteFont MenuFontSmall;
            public static Microsoft.Xna.Framework.Graphics.SpriteFont StyleFont;
            public static Microsoft.Xna.Framework.Graphics.SpriteFont OptimusUnderline;
            public static Microsoft.Xna.Framework.Graphics.SpriteFont Tangerine;
            public static Microsoft.Xna.Framework.Graphics.SpriteFont LocationFont;
            public static Microsoft.Xna.Framework.Graphics.SpriteFont GargoyleFont;

            public static class MenuConfig
            {
                /// <summary>
                /// Shared text style: white and not layered.
                /// </summary>
                public static JumpKing.Util.TextStyle easy_on_the_eyes = new JumpKing.Util.TextStyle { color = Microsoft.Xna.Framework.Color.White, layered = false };
            }

            internal static void Load(Microsoft.Xna.Framework.Content.ContentManager p_loader)
            {
                MenuFont = p_loader.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("font/sf_litter_lover2_bold");
                MenuFontSmall = p_loader.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("font/sf_small");
                StyleFont = p_loader.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("font/sf_pixolde");
                // Same asset name as MenuFont. ContentManager returns its cached asset for a
                // repeated name, so both fields hold the same font.
                OptimusUnderline = p_loader.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("font/sf_litter_lover2_bold");
                Tangerine = p_loader.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("font/sf_tangerine");
                LocationFont = p_loader.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("font/sf_pixolde_bold");
                GargoyleFont = p_loader.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("font/sf_double_homicide");
            }
        }

        /// <summary>
        /// GUI textures: cursor, a nine-slice frame, checkbox, arrows, slider parts, back button
        /// and the owl mission info panel.
        /// </summary>
        public static class GUI
        {
            static Microsoft.Xna.Framework.Graphics.Texture2D _frame_texture;
            public static Microsoft.Xna.Framework.Graphics.Texture2D Cursor;
            public static Sprite[,] FrameSprites;

            public static Sprite CheckBoxFalse;
            public static Sprite CheckBoxTrue;

            public static Sprite ArrowLeft;
            public static Sprite ArrowRight;

            public static Sprite SliderLeft;
            public static Sprite SliderRight;
            public static Sprite SliderLine;
            public static Sprite SliderCursor;

            public static Sprite BackButton;

            public static Sprite OwlMissionInfo;

            internal static void Load(Microsoft.Xna.Framework.Content.ContentManager p_loader)
            {
                Cursor = p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gui/cursor");

                _frame_texture = p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gui/frame");

                // The frame texture is treated as a 3x3 grid of square tiles of width/3. A
                // 24-pixel-wide frame gives RES 8. The rows use the same RES, so the texture is
                // expected to be square.
                int RES = _frame_texture.Width / 3;

                BackButton = Sprite.CreateSprite(p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gui/back"));

                // Indexed [column, row]: FrameSprites[2, 1] with RES 8 covers (16, 8, 8, 8), the
                // right edge tile.
                FrameSprites = new Sprite[3, 3];

                for (int i = 0; i < 3; i++)
                {
                    // vertical
                    for (int j = 0; j < 3; j++)
                    {
                        FrameSprites[i, j] = Sprite.CreateSprite(_frame_texture, GetRect(i, j, RES));
                    }
                }

                // Two cells side by side. Cell 0 is the unchecked box and cell 1 the checked box.
                // Both get a (0, 0.5) center.
                Sprite[] checkBox = JKContentManager.Util.SpriteChopUtilGrid(p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gui/checkbox"), new Microsoft.Xna.Framework.Point(2, 1));
                foreach (Sprite item in checkBox)
                {
                    item.center = new Microsoft.Xna.Framework.Vector2(0f, 0.5f);
                }

                CheckBoxFalse = checkBox[0];
                CheckBoxTrue = checkBox[1];

                Sprite[] arrows = JKContentManager.Util.SpriteChopUtilGrid(p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gui/arrows"), new Microsoft.Xna.Framework.Point(2, 1));
                foreach (Sprite item in arrows)
                {
                    item.center = new Microsoft.Xna.Framework.Vector2(0f, 0.5f);
                }

                ArrowLeft = arrows[0];
                ArrowRight = arrows[1];

                // Four cells in order: left end, line, right end, cursor. The field assignments
                // below follow that order, not the field declaration order.
                Sprite[] spr_slider = JKContentManager.Util.SpriteChopUtilGrid
                (
                    p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gui/slider"),
                    new Microsoft.Xna.Framework.Point(4, 1)
                );

                SliderLeft = spr_slider[0];
                SliderLine = spr_slider[1];
                SliderRight = spr_slider[2];

                SliderCursor = spr_slider[3];
                // Only the cursor gets a custom center. The other three slider parts keep the Zero
                // center from the grid helper.
                SliderCursor.center = new Microsoft.Xna.Framework.Vector2(0.5f, 0f);

                Microsoft.Xna.Framework.Graphics.Texture2D tex_info = p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("misc/owl_mission_info");
                // Uses the whole texture as its source, with a (0.5, 0) center set at creation.
                OwlMissionInfo = Sprite.CreateSpriteWithCenter(tex_info, tex_info.Bounds, new Microsoft.Xna.Framework.Vector2(0.5f, 0f));
            }

            /// <summary>
            /// Same tile mapping as SlopeSprites.GetRect, but with the tile size passed in.
            /// </summary>
            static Microsoft.Xna.Framework.Rectangle GetRect(int x, int y, int p_res)
            {
                return new Microsoft.Xna.Framework.Rectangle(x * p_res, y * p_res, p_res, p_res);
            }
        }

        /// <summary>
        /// Particle frames and settings: jump dust (normal and water), water splash, snow bands,
        /// and per-weather texture arrays handed to WeatherManager.
        /// </summary>
        public static class Particles
        {
            static Microsoft.Xna.Framework.Graphics.Texture2D _jump_particle;
            public static Sprite[] JumpParticleSprites;
            public static Sprite[] JumpParticleSpritesWater;

            public static Sprite[] WaterSplashSprites;

            public const int SNOW_PARTICLE_RES = 32;
            static Microsoft.Xna.Framework.Graphics.Texture2D _snow_particle;
            public static JumpKing.Particles.SnowParticleEntity.SnowSettings SnowSettings;

            /// <summary>
            /// Keyed by band index 0..n-1. It is never recreated, so a second Load would throw on
            /// Add.
            /// </summary>
            static System.Collections.Generic.Dictionary<int, Sprite[]> SnowSprites = new System.Collections.Generic.Dictionary<int, Sprite[]>();

            /// <summary>
            /// Throws KeyNotFoundException for an index past the last snow band.
            /// </summary>
            public static Sprite[] GetSnowParticleSprites(int p_sprite_index)
            {
                return JKContentManager.Particles.SnowSprites[p_sprite_index];
            }

            /// <summary>
            /// Weather name to texture array. Filled in Load before WeatherManager.Load receives
            /// the same data.
            /// </summary>
            public static System.Collections.Generic.Dictionary<string, Microsoft.Xna.Framework.Graphics.Texture2D[]> WeatherSprites = new System.Collections.Generic.Dictionary<string, Microsoft.Xna.Framework.Graphics.Texture2D[]>();

            /// <summary>
            /// The jump and splash strips are cut into square frames by using width/height as the
            /// column count. The snow sheet is cut into horizontal bands of 4x3 frames. The weather
            /// textures are loaded by the names in weather.xml.
            /// </summary>
            public static void Load(Microsoft.Xna.Framework.Content.ContentManager p_loader)
            {
                _jump_particle = p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("particles/jump_particle");
                // A 64x16 strip gives 4 frames of 16x16. Any width not divisible by the height
                // leaves a narrower remainder that is dropped.
                JumpParticleSprites = JKContentManager.Util.SpriteChopUtilGrid(
                    _jump_particle,
                    new Microsoft.Xna.Framework.Point(_jump_particle.Width / _jump_particle.Height, 1), new Microsoft.Xna.Framework.Vector2(0.5f, 1f));

                Microsoft.Xna.Framework.Graphics.Texture2D tex_jump_water = p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("particles/jump_particle_water");
                JumpParticleSpritesWater = JKContentManager.Util.SpriteChopUtilGrid(
                    tex_jump_water,
                    new Microsoft.Xna.Framework.Point(tex_jump_water.Width / tex_jump_water.Height, 1), new Microsoft.Xna.Framework.Vector2(0.5f, 1f));

                Microsoft.Xna.Framework.Graphics.Texture2D tex_splash = p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("particles/water_splash");
                WaterSplashSprites = JKContentManager.Util.SpriteChopUtilGrid(
                    tex_splash,
                    new Microsoft.Xna.Framework.Point(tex_splash.Width / tex_splash.Height, 1), new Microsoft.Xna.Framework.Vector2(0.5f, 0.5f));

                SnowSettings = JumpKing.XmlSerializerHelper.Deserialize<JumpKing.Particles.SnowParticleEntity.SnowSettings>("Content/particles/snow_settings.xml");

                _snow_particle = p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("particles/snow_jump_particle");

                // One snow band is 144x108. With a 4x3 grid, each frame is 36x36.
                Microsoft.Xna.Framework.Rectangle source = new Microsoft.Xna.Framework.Rectangle(
                    0,
                    0,
                    144,
                    108);

                // The band count is the texture height divided by 108, rounded down. A
                // 324-pixel-high sheet gives bands 0, 1 and 2, and any leftover rows are ignored.
                for (int i = 0; i < _snow_particle.Height / source.Height; i++)
                {
                    // The band moves down the sheet, and the grid helper offsets every cell by
                    // this source rectangle.
                    source.Y = source.Height * i;
                    JKContentManager.Particles.SnowSprites.Add(i,
                        JKContentManager.Util.SpriteChopUtilGrid(
                            _snow_particle,
                            new Microsoft.Xna.Framework.Point(4, 3),
                            new Microsoft.Xna.Framework.Vector2(0.5f, 1),
                            source));
                }

                WeatherManager.WeatherEffect data = JumpKing.XmlSerializerHelper.Deserialize<WeatherManager.WeatherEffect>(p_loader.RootDirectory + "/particles/weather.xml");
                foreach (WeatherManager.Weather weather in data.weathers)
                {
                    // Each weather's textures come from "particles/" plus its name. A duplicate
                    // weather name makes Add throw.
                    JKContentManager.Particles.WeatherSprites.Add(weather.name, UltraContent.LoadContentArr<Microsoft.Xna.Framework.Graphics.Texture2D>(p_loader, "particles/" + weather.name));
                }
                // Called after WeatherSprites is filled, so WeatherManager gets its data when the
                // textures for each weather are already available.
                WeatherManager.Load(data);
            }

            /// <summary>
            /// Copies the values of a dictionary into an array.
            /// </summary>
            private static void UtilParticleLoad(System.Collections.Generic.Dictionary<string, Microsoft.Xna.Framework.Graphics.Texture2D> p_dic, out Microsoft.Xna.Framework.Graphics.Texture2D[] p_arr)
            {
                p_arr = new Microsoft.Xna.Framework.Graphics.Texture2D[p_dic.Values.Count];
                int i = 0;
                foreach (string key in p_dic.Keys)
                {
                    p_arr[i++] = p_dic[key];
                }
            }
        }

        /// <summary>
        /// Prop data: world item sprites, prop placement collections per screen group, sprite
        /// sheets per prop setting, hidden-wall sprites, message settings and achievement hitboxes.
        /// </summary>
        public static class Props
        {
            public static System.Collections.Generic.Dictionary<string, JumpKing.Props.PropCollection> NBP_Only_Props;
            public static System.Collections.Generic.Dictionary<string, JumpKing.Props.PropCollection> OWL_Only_Props;
            public static System.Collections.Generic.Dictionary<string, JumpKing.Props.PropCollection> RaymanOverlayProps;

            /// <summary>
            /// Prop name to chopped sheet, filled from prop_settings.xml. It is never recreated, so
            /// duplicate names or a second Load throw.
            /// </summary>
            public static System.Collections.Generic.Dictionary<string, Sprite[]> PropSprites = new System.Collections.Generic.Dictionary<string, Sprite[]>();

            public static System.Collections.Generic.Dictionary<string, JumpKing.Props.PropCollection> PropScreens;
            public static System.Collections.Generic.Dictionary<string, JumpKing.Props.RaymanWall.RaymanCollection> RaymanScreens;
            public static System.Collections.Generic.Dictionary<string, Sprite> RaymanSprites = new System.Collections.Generic.Dictionary<string, Sprite>();
            public static System.Collections.Generic.Dictionary<string, JumpKing.Props.Achievements.AchievementHitbox> AchievementHitboxes;

            public static JumpKing.Props.RattmanText.RattmanSettings[] RattmanSettings;

            public static Sprite SilverCoin;
            public static Sprite GiantBootsWorldItem;
            public static Sprite GnomeHatWorldItem;
            public static Sprite TunicWorldItem;
            public static Sprite YellowShoesWorldItem;
            public static Sprite CapWorldItem;
            public static Sprite BabeGhostWorldItem;
            public static Sprite ShroomWorldItem;
            public static Sprite GhostFragmentItem;
            public static Sprite BugNoteItem;

            /// <summary>
            /// Loads a world item texture from "props/worlditems/" and gives it a (0.5, 1) center
            /// like the other ground items.
            /// </summary>
            private static Sprite LoadWorldItem(Microsoft.Xna.Framework.Content.ContentManager p_loader, string p_name)
            {
                Sprite spr = Sprite.CreateSprite(p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("props/worlditems/" + p_name));
                spr.center = new Microsoft.Xna.Framework.Vector2(0.5f, 1f);
                return spr;
            }

            /// <summary>
            /// Loads world items, then the placement XML sets, then prop sheets, hidden walls,
            /// messages and achievements. BabeGhostWorldItem is taken last because it reads the
            /// prop sheets filled in the middle.
            /// </summary>
            public static void Load(Microsoft.Xna.Framework.Content.ContentManager p_loader)
            {
                JumpKing.JKContentManager.Props.SilverCoin = LoadWorldItem(p_loader, "silver_coin");
                GiantBootsWorldItem = LoadWorldItem(p_loader, "shoes_iron");
                GnomeHatWorldItem = LoadWorldItem(p_loader, "gnome_hat");
                TunicWorldItem = LoadWorldItem(p_loader, "tunic");
                YellowShoesWorldItem = LoadWorldItem(p_loader, "yellow_shoes");
                CapWorldItem = LoadWorldItem(p_loader, "cap");
                ShroomWorldItem = LoadWorldItem(p_loader, "shroom");
                GhostFragmentItem = LoadWorldItem(p_loader, "ghost_fragment");
                BugNoteItem = LoadWorldItem(p_loader, "bug_note");

                // Interactive things
                // Textures
                string textureRoot = "props/textures/";

                // Four placement sets are read from separate folders into separate dictionaries,
                // and each one keeps its own file-name keys.
                PropScreens = JumpKing.UltraContent.LoadXmlFiles<JumpKing.Props.PropCollection>
                (
                    Game1.instance, "props", ".xml"
                );
                NBP_Only_Props = JumpKing.UltraContent.LoadXmlFiles<JumpKing.Props.PropCollection>
                (
                    Game1.instance, "props/new babe plus props", ".xml"
                );
                OWL_Only_Props = JumpKing.UltraContent.LoadXmlFiles<JumpKing.Props.PropCollection>
                (
                    Game1.instance, "props/owl props", ".xml"
                );
                RaymanOverlayProps = JumpKing.UltraContent.LoadXmlFiles<JumpKing.Props.PropCollection>
                (
                    Game1.instance, "props/hidden wall props", ".xml"
                );

                // PropManager receives the settings before any sheet is loaded. Each setting then
                // names a texture under "props/textures/" and its grid size.
                JumpKing.Props.PropSettings data = JumpKing.XmlSerializerHelper.Deserialize<JumpKing.Props.PropSettings>(p_loader.RootDirectory + "/props/textures/prop_settings.xml");
                JumpKing.Props.PropManager.SetContentData(data);

                foreach (JumpKing.Props.PropSetting setting in data.settings)
                {
                    Microsoft.Xna.Framework.Graphics.Texture2D tex = p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(textureRoot + setting.name);
                    // Sheets are cut with the default Zero center. Callers that need another
                    // anchor set it themselves.
                    JumpKing.JKContentManager.Props.PropSprites.Add(setting.name, JumpKing.JKContentManager.Util.SpriteChopUtilGrid(tex, setting.sheet_cells));
                }

                RaymanScreens = UltraContent.LoadXmlFiles<JumpKing.Props.RaymanWall.RaymanCollection>
                (
                    Game1.instance, "props/hidden_walls", ".xml"
                );
                System.Collections.Generic.Dictionary<string, Microsoft.Xna.Framework.Graphics.Texture2D> hiddenWallSprites = UltraContent.LoadContent<Microsoft.Xna.Framework.Graphics.Texture2D>(Game1.instance.Content, "props/hidden_walls/textures", ".*");
                // Replaced with a new dictionary before filling, so only textures from this load
                // remain.
                JumpKing.JKContentManager.Props.RaymanSprites = new System.Collections.Generic.Dictionary<string, Sprite>();
                foreach (System.Collections.Generic.KeyValuePair<string, Microsoft.Xna.Framework.Graphics.Texture2D> kvp in hiddenWallSprites)
                {
                    JumpKing.JKContentManager.Props.RaymanSprites.Add(kvp.Key, Sprite.CreateSprite(kvp.Value));
                }

                System.Collections.Generic.Dictionary<string, JumpKing.Props.RattmanText.RattmanSettings> rMessages =
                JumpKing.UltraContent.LoadXmlFiles<JumpKing.Props.RattmanText.RattmanSettings>
                (
                    Game1.instance, "props/messages", ".xml"
                );

                // The message settings are copied into an array in dictionary enumeration order,
                // so the array order is whatever LoadXmlFiles produced.
                JumpKing.Props.RattmanText.RattmanSettings[] rSetting = new JumpKing.Props.RattmanText.RattmanSettings[rMessages.Keys.Count];
                int index = 0;
                foreach (string key in rMessages.Keys)
                {
                    rSetting[index] = rMessages[key];
                    index++;
                }

                JumpKing.JKContentManager.Props.RattmanSettings = rSetting;

                AchievementHitboxes = JumpKing.UltraContent.LoadXmlFiles<JumpKing.Props.Achievements.AchievementHitbox>
               (
                   Game1.instance, "props/achievements", ".xml"
               );

                // Requires prop_settings.xml to define "babeghost" with at least four cells.
                // Otherwise this throws at load time.
                BabeGhostWorldItem = JumpKing.JKContentManager.Props.PropSprites["babeghost"][3];
            }
        }
        /// <summary>
        /// Loads the location text settings from the content root and hands them straight to
        /// LocationTextManager.
        /// </summary>
        public static class MiscSettings
        {
            public static void Load(Microsoft.Xna.Framework.Content.ContentManager p_loader)
            {
                JumpKing.MiscSystems.LocationText.LocationTextManager.SetSettingsData
                (
                    XmlSerializerHelper.Deserialize<JumpKing.MiscSystems.LocationText.LocationSettings>
                    (
                        p_loader.RootDirectory + "/gui/location_settings.xml"
                    )
                );
            }
        }
        /// <summary>
        /// Whole-texture images for the ending screens, with no center set.
        /// </summary>
        public static class Ending
        {
            public static Sprite EndingImageCrown;
            public static Sprite EndingImageShoes;
            public static Sprite EndingImageCrownNBP;
            public static Sprite EndingImageShoesNBP;

            public static Sprite OwlEndingImageCrown;
            public static Sprite OwlEndingImageBird;

            public static void Load(Microsoft.Xna.Framework.Content.ContentManager p_loader)
            {
                EndingImageCrown = Sprite.CreateSprite(p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("ending/imagecrown"));
                EndingImageShoes = Sprite.CreateSprite(p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("ending/imageshoes"));

                EndingImageCrownNBP = Sprite.CreateSprite(p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("ending/nbp_imagecrown"));
                EndingImageShoesNBP = Sprite.CreateSprite(p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("ending/nbp_imageshoes"));

                OwlEndingImageCrown = Sprite.CreateSprite(p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("ending/owl_imagecrown"));
                OwlEndingImageBird = Sprite.CreateSprite(p_loader.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("ending/owl_imagebird"));
            }
        }

        /// <summary>
        /// Rectangle and grid-cutting helpers used throughout this file.
        /// </summary>
        internal static class Util
        {
            /// <summary>
            /// Square-cell overload with no offset: GetRect(2, 1, 16) gives (32, 16, 16, 16).
            /// </summary>
            internal static Microsoft.Xna.Framework.Rectangle GetRect(float x, float y, int p_res)
            {
                return GetRect(x, y, p_res, new Microsoft.Xna.Framework.Point(0, 0));
            }

            /// <summary>
            /// The cell coordinates are multiplied by p_res and then truncated to int, so
            /// fractional cells work. GetRect(1.5f, 0, 16, new Point(4, 4)) gives (28, 4, 16, 16).
            /// </summary>
            internal static Microsoft.Xna.Framework.Rectangle GetRect(float x, float y, int p_res, Microsoft.Xna.Framework.Point p_offset)
            {
                return new Microsoft.Xna.Framework.Rectangle
                (
                    p_offset.X + (int)(x * p_res),
                    p_offset.Y + (int)(y * p_res),
                    p_res,
                    p_res
                );
            }

            /// <summary>
            /// Rectangular-cell overload: GetRect(2, 1, new Point(16, 8)) gives (32, 8, 16, 8).
            /// </summary>
            internal static Microsoft.Xna.Framework.Rectangle GetRect(float x, float y, Microsoft.Xna.Framework.Point p_tile)
            {
                return GetRect(x, y, p_tile, new Microsoft.Xna.Framework.Point(0, 0));
            }

            /// <summary>
            /// The offset is added after scaling, and the width and height always equal p_tile.
            /// </summary>
            internal static Microsoft.Xna.Framework.Rectangle GetRect(float x, float y, Microsoft.Xna.Framework.Point p_tile, Microsoft.Xna.Framework.Point p_offset)
            {
                return new Microsoft.Xna.Framework.Rectangle
                (
                    p_offset.X + (int)(x * p_tile.X),
                    p_offset.Y + (int)(y * p_tile.Y),
                    p_tile.X,
                    p_tile.Y
                );
            }

            /// <summary>
            /// Cuts the whole texture with a Zero center.
            /// </summary>
            internal static Sprite[] SpriteChopUtilGrid(Microsoft.Xna.Framework.Graphics.Texture2D p_texture, Microsoft.Xna.Framework.Point p_cells)
            {
                return SpriteChopUtilGrid(p_texture, p_cells, Microsoft.Xna.Framework.Vector2.Zero);
            }

            internal static Sprite[] SpriteChopUtilGrid(Microsoft.Xna.Framework.Graphics.Texture2D p_texture, Microsoft.Xna.Framework.Point p_cells, Microsoft.Xna.Framework.Rectangle p_source)
            {
                return SpriteChopUtilGrid(p_texture, p_cells, Microsoft.Xna.Framework.Vector2.Zero, p_source);
            }

            /// <summary>
            /// Cuts the whole texture, using its Bounds as the source, with the given center.
            /// </summary>
            internal static Sprite[] SpriteChopUtilGrid(Microsoft.Xna.Framework.Graphics.Texture2D p_texture, Microsoft.Xna.Framework.Point p_cells, Microsoft.Xna.Framework.Vector2 p_center)
            {
                return SpriteChopUtilGrid(p_texture, p_cells, p_center, p_texture.Bounds);
            }

            /// <summary>
            /// Splits p_source into p_cells.X by p_cells.Y equal cells and returns them row by row.
            /// Every cell gets p_center. A zero cell count divides by zero.
            /// </summary>
            internal static Sprite[] SpriteChopUtilGrid(Microsoft.Xna.Framework.Graphics.Texture2D p_texture, Microsoft.Xna.Framework.Point p_cells, Microsoft.Xna.Framework.Vector2 p_center, Microsoft.Xna.Framework.Rectangle p_source)
            {
                // Integer division drops leftover pixels. A 100-pixel source over 3 columns gives
                // 33-pixel cells, and the last pixel is never used.
                int w = p_source.Width / p_cells.X;
                int h = p_source.Height / p_cells.Y;

                // The array is row-major: cell (x, y) goes to x + y * p_cells.X. In a 4x2 grid,
                // (1, 1) is index 5.
                Sprite[] r = new Sprite[p_cells.X * p_cells.Y];

                for (int x = 0; x < p_cells.X; x++)
                {
                    for (int y = 0; y < p_cells.Y; y++)
                    {
                        // The cell position is relative to p_source, so a source starting at y =
                        // 64 shifts every cell down by 64 pixels.
                        r[x + y * p_cells.X] = Sprite.CreateSpriteWithCenter(p_texture, new Microsoft.Xna.Framework.Rectangle(p_source.X + w * x, p_source.Y + h * y, w, h), p_center);
                    }
                }

                return r;
            }
        }

        /// <summary>
        /// Column order for SpriteChopUtilX: LeftToRight keeps sheet order, and RightToLeft
        /// reverses it in the returned array.
        /// </summary>
        internal enum ReadMode
        {
            LeftToRight,
            RightToLeft,
        }

        /// <summary>
        /// Both fields are assigned only in LoadAssets.
        /// </summary>
        public static class Shaders
        {
            public static MaskShader Mask;
            public static Microsoft.Xna.Framework.Graphics.Texture2D test_mask;
        }
    }
}
