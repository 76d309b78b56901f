/*
 * Loads the game's eight sprite fonts into public fields in a single pass of MyLoad, each from a
 * font/ asset path, with nothing computed.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.JKMemory
{
    class FontContent : IJKContent
    {
        public SpriteFont MenuFont;
        public SpriteFont MenuFontSmall;
        public SpriteFont StyleFont;
        public SpriteFont OptimusUnderline;
        public SpriteFont Tangerine;
        public SpriteFont LocationFont;
		public SpriteFont Microserif;
		public SpriteFont GargoyleFont;

		protected override void MyLoad(ContentManager p_loader)
        {
            MenuFont = p_loader.Load<SpriteFont>("font/sf_litter_lover2_bold");
            MenuFontSmall = p_loader.Load<SpriteFont>("font/sf_small");
            StyleFont = p_loader.Load<SpriteFont>("font/sf_pixolde");
            // Uses the same asset path as MenuFont; XNA's ContentManager caches assets by name, so
            // both fields hold the same SpriteFont instance.
            OptimusUnderline = p_loader.Load<SpriteFont>("font/sf_litter_lover2_bold");
            Tangerine = p_loader.Load<SpriteFont>("font/sf_tangerine");
            LocationFont = p_loader.Load<SpriteFont>("font/sf_pixolde_bold");
            Microserif = p_loader.Load<SpriteFont>("font/tex_microserif");
            GargoyleFont = p_loader.Load<SpriteFont>("font/sf_double_homicide");
        }
    }
}
