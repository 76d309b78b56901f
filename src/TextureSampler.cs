/*
 * Copies a texture's pixels once into a row-major array, so single pixels can be read without
 * calling GetData each time. Later changes to the texture do not show up here.
 */
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing
{
    public class TextureSampler //Here XNA refuses to give straight answers
    {
        private Texture2D m_texture;
        private Microsoft.Xna.Framework.Color[] m_colors;

        public Texture2D texture { get { return m_texture; } }

        public TextureSampler(Texture2D p_tex)
        {
            m_texture = p_tex;
            m_colors = GetPixels(texture);
        }

        public Microsoft.Xna.Framework.Color GetColor(int x, int y)
        {
            // Row-major index: in a 10-pixel-wide texture, (3, 2) reads element 23.
            return m_colors[x + y * m_texture.Width];
        }

        private static Microsoft.Xna.Framework.Color[] GetPixels(Texture2D p_tex)
        {
            Microsoft.Xna.Framework.Color[] colors = new Microsoft.Xna.Framework.Color[p_tex.Width * p_tex.Height];
            p_tex.GetData<Microsoft.Xna.Framework.Color>(colors);
            return colors;
        }
    }
}
