using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.JKMemory
{
    static class ContentUtil
    {
        public enum ReadMode {LeftToRight, RightToLeft}

        //returns a rectangle in the given texture with the given x and y
        internal static Rectangle GetRect(float x, float y, int p_res)
        {
            return GetRect(x, y, p_res, new Point(0, 0));
        }

        //returns a rectangle in the given texture with the given x and y while also adding an offset to it
        internal static Rectangle GetRect(float x, float y, int p_res, Point p_offset)
        {
            return new Rectangle(p_offset.X + (int)(x * p_res), p_offset.Y + (int)(y * p_res), p_res, p_res);
        }

        internal static Rectangle GetRect(float x, float y, Point p_tile)
        {
            return GetRect(x, y, p_tile, new Point(0, 0));
        }

        internal static Rectangle GetRect(float x, float y, Point p_tile, Point p_offset)
        {
            return new Rectangle(p_offset.X + (int)(x * p_tile.X), p_offset.Y + (int)(y * p_tile.Y), p_tile.X, p_tile.Y);
        }

        internal static Sprite[] SpriteChopUtilGrid(Texture2D p_texture, Point p_cells)
        {
            return SpriteChopUtilGrid(p_texture, p_cells, Vector2.Zero);
        }

        /* Takes a texture with multiple sprites of same size and enumerates them (row by row) in an array of sprites*/
        internal static Sprite[] SpriteChopUtilGrid(Texture2D p_texture, Point p_cells, Vector2 p_center)
        {
            int width = p_texture.Width / p_cells.X;
            int height = p_texture.Height / p_cells.Y;
            Sprite[] ret = new Sprite[p_cells.X * p_cells.Y];

            for (int x = 0; x < p_cells.X; x++)
            {
                for (int y = 0; y < p_cells.Y; y++)
                {
                    ret[x + y * p_cells.X] = Sprite.CreateSpriteWithCenter(p_texture, new Rectangle(width * x, height * y, width, height), p_center);
                }
            }

            return ret;
        }

        public static Sprite[] SpriteChopUtilX(Texture2D p_texture, int p_res, ReadMode p_mode = ReadMode.LeftToRight)
        {
            Sprite[] ret = new Sprite[p_texture.Width / p_res];

            for(int i=0; i < ret.Length; i++)
            {

                int index = p_mode == ReadMode.LeftToRight ? i : ret.Length - 1 - i;

                ret[i] = Sprite.CreateSprite(
                    p_texture,
                    new Rectangle(p_res * index, 0, p_res, p_res)
                    );
            }

            return ret;
        }
    }
}
