/*
 * Loads the title screen assets: the logo texture, a centred logo sprite, the opening theme, and
 * the menu music as two parts wrapped in one IntroLoopSFX.
 */
using JumpKing.XnaWrappers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace JumpKing.JKMemory
{
    class MenuContent : IJKContent
    {
        /// <summary>
        /// Shared folder prefix for every music path in this class.
        /// </summary>
        static string root = "audio/music/";
        public Texture2D TitleLogo;
        public Sprite GalleroLogo;
        public JKSound PressStart;
        JKSound _titleScreen_intro;
        JKSound _titleScreen_loop;
        public IntroLoopSFX TitleScreen;

        public JKSound Opening;


        protected override void MyLoad(ContentManager p_content)
        {
            TitleLogo = p_content.Load<Texture2D>("title_logo");

            GalleroLogo = Sprite.CreateSprite(p_content.Load<Texture2D>("JK_Gallero_Logo"));
            GalleroLogo.center = Vector2.One / 2;

            _titleScreen_intro = new JKSound(p_content.Load<SoundEffect>(root + "menu loop/menu_intro"), SoundType.Music);
            _titleScreen_loop = new JKSound(p_content.Load<SoundEffect>(root + "menu loop/menu_loop"), SoundType.Music);
            // The intro and loop tracks are held privately, so callers reach the menu music only
            // through this combined object.
            TitleScreen = new IntroLoopSFX(_titleScreen_intro, _titleScreen_loop);

            Opening = new JKSound(p_content.Load<SoundEffect>(root + "opening theme"), SoundType.Music);

        }
    }
}
