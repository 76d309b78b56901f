/*
 * Reads all of a texture's pixels once, then serves single pixels by (x, y) and reports how many
 * whole tiles fit in each direction. LevelTexture.FromLongSrc uses it to walk a strip of screens.
 */
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.Level.Sampler
{
    class Sampler
    {
        private Texture2D m_texture;
        private Microsoft.Xna.Framework.Point m_tile;
        private Microsoft.Xna.Framework.Color[] m_colors;
        private Microsoft.Xna.Framework.Point m_grid;

        public Sampler(Texture2D texture, Microsoft.Xna.Framework.Point tile)
        {
            m_texture = texture;
            m_tile = tile;

            m_colors = new Microsoft.Xna.Framework.Color[texture.Width * texture.Height];
            m_texture.GetData(m_colors);

            // Integer division drops partial tiles: a 100-pixel-wide texture with 30-pixel tiles
            // gives 3 columns.
            m_grid = new Microsoft.Xna.Framework.Point(texture.Width / Tile.X, texture.Height / Tile.Y);
        }

        public Microsoft.Xna.Framework.Point Tile { get { return m_tile; } }

        public Texture2D texture { get { return m_texture; } }

        public Microsoft.Xna.Framework.Color GetColor(int x, int y)
        {
            // Row-major lookup in the cached pixels, with the texture width as the row stride.
            return m_colors[x + y * m_texture.Width];
        }

        public Microsoft.Xna.Framework.Point Grid { get { return m_grid; } }
    }
}
