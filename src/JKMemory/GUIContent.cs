/*
 * Loads the menu sound effects and GUI art and cuts the art into reusable sprites. MyLoad loads
 * the sounds first, then the cursor and frame textures. It slices the frame into a 3-by-3 grid,
 * then chops the checkbox, arrow and slider sheets into single sprites with chosen anchors.
 */
using JumpKing.XnaWrappers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.JKMemory
{
    class GUIContent : IJKContent
    {
        Texture2D _frame_texture;
        public Sprite[,] FrameSprites;
        public Texture2D Cursor;
        public Sprite CheckBoxFalse;
        public Sprite CheckBoxTrue;
        public Sprite ArrowLeft;
        public Sprite ArrowRight;
        public Sprite SliderLeft;
        public Sprite SliderRight;
        public Sprite SliderLine;
        public Sprite SliderCursor;
        public Sprite BackButton;

        public JKSound CursorMove;
        public JKSound Select;
        public JKSound MenuOpen;
        public JKSound MenuFail;

        void LoadSFX(ContentManager p_loader)
        {
            const string dir = "audio/gui_sfx/";
            CursorMove = new JKSound(p_loader.Load<SoundEffect>(dir + "selectA"), SoundType.SFX);
            Select = new JKSound(p_loader.Load<SoundEffect>(dir + "selectC"), SoundType.SFX);
            MenuOpen = new JKSound(p_loader.Load<SoundEffect>(dir + "menu_open"), SoundType.SFX);
            MenuFail = new JKSound(p_loader.Load<SoundEffect>(dir + "menu_fail"), SoundType.SFX);
        }

        /// <summary>
        /// Returns the square cell at column x, row y; for example, x 2, y 1 and res 8 give (16, 8,
        /// 8, 8).
        /// </summary>
        Rectangle GetRect(int x, int y, int p_res)
        {
            return new Rectangle(x * p_res, y * p_res, p_res, p_res);
        }

        protected override void MyLoad(ContentManager p_loader)
        {
            LoadSFX(p_loader);

            Cursor = p_loader.Load<Texture2D>("gui/cursor");
            _frame_texture = p_loader.Load<Texture2D>("gui/frame");

            // The cell size comes from the width alone, so a 24-pixel-wide frame gives 8. Integer
            // division drops any remainder, and the height is never read, so the cells are square.
            int res_chop = _frame_texture.Width / 3;

            BackButton = Sprite.CreateSprite(p_loader.Load<Texture2D>("gui/back"));

            #region Sprites

            // Indexed as [column, row]; each of the nine frame pieces is kept as its own sprite.
            FrameSprites = new Sprite[3,3];

            for (int x=0;x<3;x++)
            for (int y = 0; y < 3; y++)
            {
                FrameSprites[x, y] = Sprite.CreateSprite(_frame_texture, GetRect(x, y, res_chop));
            }

            #region Checkbox
            
            // SpriteChopUtilGrid is given a 2-by-1 grid. Index 0 becomes the unchecked box and
            // index 1 the checked box.
            var check_box_sheet = ContentUtil.SpriteChopUtilGrid(p_loader.Load<Texture2D>("gui/checkbox"), new Point(2, 1));
            foreach (var item in check_box_sheet)
            {
                // Anchors at the left edge and vertical middle, so the box is placed by its left
                // side and centred on the y coordinate.
                item.center = new Vector2(0, .5f);
            }
            CheckBoxFalse = check_box_sheet[0];
            CheckBoxTrue = check_box_sheet[1];
            
            #endregion

            #region Arrows
            var arrow_sheet = ContentUtil.SpriteChopUtilGrid(p_loader.Load<Texture2D>("gui/arrows"), new Point(2, 1));
            foreach (var item in arrow_sheet)
            {
                item.center = new Vector2(0, .5f);
            }
            ArrowLeft = arrow_sheet[0];
            ArrowRight = arrow_sheet[1];
            #endregion

            #region Slider
            // Chops the strip into four pieces. The field order differs from the sheet order:
            // index 1 is the line and index 2 is the right end.
            var slider_sheet = ContentUtil.SpriteChopUtilGrid(p_loader.Load<Texture2D>("gui/slider"), new Point(4, 1));
            SliderLeft = slider_sheet[0];
            SliderLine = slider_sheet[1];
            SliderRight = slider_sheet[2];
            SliderCursor = slider_sheet[3];
            // Only the cursor gets a custom anchor, at the horizontal middle of its top edge.
            SliderCursor.center = new Vector2(.5f, 0);
            #endregion

            #endregion
        }
    }
}
