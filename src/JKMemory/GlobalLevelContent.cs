/*
 * Loads level-wide art: the level and slope textures, a mask shader, and scrolling background XML
 * data. It also loads per-screen foreground, midground, background, scrolling and weather-mask
 * images, keyed by name. The getters turn a zero-based screen index into a key made of a prefix
 * plus index+1. They return null when no asset has that key, so callers must handle screens that
 * lack a given layer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using JumpKing.Level.Data;

namespace JumpKing.JKMemory
{
    class GlobalLevelContent : IJKContent
    {
        public Texture2D LevelTexture;
        public Texture2D SlopeTexture;
        /// <summary>
        /// Slope tile size; for example, GetRect(1, 1) gives the 8-by-8 region at (8, 8).
        /// </summary>
        const int RES = 8;
        Dictionary<string, Texture2D> m_foregrounds;
        Dictionary<string, Texture2D> m_backgrounds;
        Dictionary<string, Texture2D> m_backbackgrounds;
        Dictionary<string, Texture2D> m_weather_masks;
        Dictionary<string, ScrollingBGdata> m_scrolling_bg_data;
        public Dictionary<string, Texture2D> ScrollingBackgrounds;
        
        public Sprite slope_top_left;
        public Sprite slope_top_right;
        public Sprite slope_bottom_left;
        public Sprite slope_bottom_right;

        public MaskShader shader_mask;
        public Texture2D test_mask;

        void LoadSlope(ContentManager p_loader)
        {
            SlopeTexture = p_loader.Load<Texture2D>("slopes");

            slope_top_left = Sprite.CreateSprite(SlopeTexture, GetRect(0, 0));
            slope_top_right = Sprite.CreateSprite(SlopeTexture, GetRect(1, 0));
            slope_bottom_left = Sprite.CreateSprite(SlopeTexture, GetRect(0, 1));
            slope_bottom_right = Sprite.CreateSprite(SlopeTexture, GetRect(1, 1));
        }

        private static Rectangle GetRect(int x, int y)
        {
            return new Rectangle(x * RES, y * RES, RES, RES);
        }

        protected override void MyLoad(ContentManager p_loader)
        {
            // Scrolling data is read from XML through Game1.instance rather than through the
            // p_loader passed in.
            m_scrolling_bg_data = UltraContent.LoadXmlFiles<ScrollingBGdata>(Game1.instance, "screens/scrolling", ".xml");

            LevelTexture = p_loader.Load<Texture2D>("level");
            LoadSlope(p_loader);
            m_foregrounds = UltraContent.LoadContent<Texture2D>(p_loader, "screens/foreground");
            m_backgrounds = UltraContent.LoadContent<Texture2D>(p_loader, "screens/midground");
            m_backbackgrounds = UltraContent.LoadContent<Texture2D>(p_loader, "screens/background");
            ScrollingBackgrounds =  UltraContent.LoadContent<Texture2D>(p_loader, "screens/scrolling/textures");
            m_weather_masks = UltraContent.LoadContent<Texture2D>(p_loader, "screens/masks");

            shader_mask = new MaskShader(p_loader.Load<Effect>("shaders/Mask"));

            test_mask = p_loader.Load<Texture2D>("shaders/test_mask");
        }

        /// <summary>
        /// Foreground keys have the form "fg" plus index+1, so index 0 looks up "fg1".
        /// </summary>
        public Texture2D GetForeground(int p_index)
        {
            return i_GetFromKey("fg", p_index, m_foregrounds);
        }

        /// <summary>
        /// Midground images use an empty prefix, so index 4 looks up the bare key "5".
        /// </summary>
        public Texture2D GetBackground(int p_index)
        {
            return i_GetFromKey("", p_index, m_backgrounds);
        }

        public Texture2D GetBackbackground(int p_index)
        {
            return i_GetFromKey("bg", p_index, m_backbackgrounds);
        }

        /// <summary>
        /// Mask keys are the name, then "mask", then index+1; for example, index 2 becomes p_name +
        /// "mask3".
        /// </summary>
        public Texture2D GetMask(string p_name, int p_index)
        {
            return i_GetFromKey(p_name + "mask", p_index, m_weather_masks);
        }

        /// <summary>
        /// The class constraint lets a missing key return null instead of throwing
        /// KeyNotFoundException from the indexer.
        /// </summary>
        static T i_GetFromKey<T>(string p_prefix, int p_index, Dictionary<string, T> p_dic) where T : class
        {
            string key = p_prefix + (p_index + 1).ToString();

            if (!p_dic.ContainsKey(key))
                return null;

            return p_dic[key];
        }

        public ScrollingBGdata GetScrollBG(int p_index)
        {
            return i_GetFromKey("scroll", p_index, m_scrolling_bg_data);
        }
    }
}
