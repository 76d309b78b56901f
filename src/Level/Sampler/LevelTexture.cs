/*
 * Holds level art as a colour array laid out as a grid of screens, each the size of TILE, filled
 * column by column. Screen s sits in column s / square and row s % square, where square is the
 * number of screen rows. FromLongSrc repacks a tall strip of screens into a near-square grid.
 * GetColor and GetCoord turn a screen index and an in-screen pixel into a position in that grid.
 */
using Microsoft.Xna.Framework.Graphics;
using System;
using System.IO;

namespace JumpKing.Level.Sampler
{
    class LevelTexture
    {
        private static readonly Microsoft.Xna.Framework.Point TILE = new Microsoft.Xna.Framework.Point(LevelManager.BLOCKS_WIDTH, LevelManager.BLOCKS_HEIGHT);

        private Microsoft.Xna.Framework.Color[] m_data;
        private int m_width;
        private int m_height;

        private LevelTexture(Microsoft.Xna.Framework.Color[] p_data, int p_width, int p_height)
        {
            m_data = p_data;
            m_width = p_width;
            m_height = p_height;
        }

        public int GetTotalScreensPotential()
        {
            // Counts grid cells, not copied screens: a 4x4 grid reports 16 even if only 10 screens
            // were filled.
            return m_width / TILE.X * (m_height / TILE.Y);
        }

        public Microsoft.Xna.Framework.Color GetColor(int p_screen, int p_x, int p_y)
        {
            // Passes the row count as square, which matches FromLongSrc because its output is
            // square tiles on both sides.
            var coord = GetCoord(p_screen, m_height / TILE.Y, p_x, p_y);
            return m_data[coord.X + coord.Y * m_width];
        }

        public static LevelTexture FromTexture(Texture2D p_texture)
        {
            Microsoft.Xna.Framework.Color[] data = new Microsoft.Xna.Framework.Color[p_texture.Width * p_texture.Height];
            p_texture.GetData(data);
            return new LevelTexture(data, p_texture.Width, p_texture.Height);
        }

        public static LevelTexture FromDimensions(int p_width, int p_height)
        {
            Microsoft.Xna.Framework.Color[] data = new Microsoft.Xna.Framework.Color[p_width * p_height];
            for(int i=0; i < data.Length; i++)
            {
                data[i] = Microsoft.Xna.Framework.Color.Transparent;
            }
            return new LevelTexture(data, p_width, p_height);
        }

        public static LevelTexture FromLongSrc(Texture2D p_texture)
        {
            Sampler sampler = new Sampler(p_texture, TILE);

            Microsoft.Xna.Framework.Point grid = sampler.Grid;

            // Smallest square grid that holds every screen: 10 screens give ceil(sqrt 10) = 4, so
            // a 4x4 grid with 6 cells left transparent.
            int square = (int)Math.Ceiling(Math.Sqrt(grid.X * grid.Y));

            ExportTexture exported = new ExportTexture(square * sampler.Tile.X, square * sampler.Tile.Y);

            // Only one tile width of the source is read, so the source counts as one column;
            // screen y comes from source rows starting at y*TILE.Y.
            for (int y = 0; y < grid.Y; y++)
            {
                for (int i = 0; i < TILE.Y; i++)
                {
                    for (int j = 0; j < TILE.X; j++)
                    {
                        //dest computation
                        var dest = GetCoord(y, square, j, i);

                        //source computation
                        var source = new Microsoft.Xna.Framework.Point(j, y * sampler.Tile.Y + i);

                        exported.SetColor(dest.X, dest.Y, sampler.GetColor(source.X, source.Y));
                    }
                }
            }
            // Width and height are both square tiles, so the row count later taken from m_height
            // equals square.
            return new LevelTexture(exported.Data, square * TILE.X, square * TILE.Y);
        }

        public Microsoft.Xna.Framework.Point GetCoord(int p_screen, int x, int y)
        {
            return GetCoord(p_screen, m_height / TILE.Y, x, y);
        }

        public static Microsoft.Xna.Framework.Point GetCoord(int p_screen, int square, int x, int y)
        {
            // A y outside the tile moves to a neighbouring screen: a negative y goes to the next
            // index and a y past the tile to the previous one. With a tile height of 10, (screen
            // 3, y -2) becomes (screen 4, y 8).
            while (y < 0)
            {
                y += TILE.Y;
                p_screen += 1;
            }
            while (y >= TILE.Y)
            {
                y -= TILE.Y;
                p_screen -= 1;
            }

            // Column-major placement: with square 4, screen 6 lands in column 1, row 2, at (TILE.X
            // + x, 2*TILE.Y + y).
            int m = p_screen / square;
            var n = p_screen - m * square;

            return new Microsoft.Xna.Framework.Point(m * TILE.X + x, n * TILE.Y + y);
        }

        //method used to debug LevelTexture
        public void SaveTexture(string p_path)
        {
            //generating the texture
            Texture2D texture = new Texture2D(Game1.instance.GraphicsDevice, m_width, m_height);
            texture.SetData<Microsoft.Xna.Framework.Color>(m_data);

            //saving it
            Stream stream = File.Create(p_path);
            texture.SaveAsPng(stream, texture.Width, texture.Height);
            stream.Dispose();
            texture.Dispose();
        }
    }
}
