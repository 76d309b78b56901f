/*
 * Builds an image in a row-major colour buffer that starts fully transparent, then writes it as a
 * PNG through a temporary Texture2D on the game's graphics device. LevelTexture.FromLongSrc fills
 * one and keeps its buffer through Data.
 */
using System.IO;

namespace JumpKing.Level.Sampler
{
    class ExportTexture
    {
        private Microsoft.Xna.Framework.Color[] m_data;

        public int Width { get; set; }
        public int Height { get; set; }

        public ExportTexture(int width, int height)
        {
            this.Width = width;
            this.Height = height;
            m_data = new Microsoft.Xna.Framework.Color[width * height];
            for (int i = 0; i < m_data.Length; i++)
            {
                m_data[i] = Microsoft.Xna.Framework.Color.Transparent;
            }
        }

        public void SetColor(int x, int y, Microsoft.Xna.Framework.Color color )
        {
            // Index x + y*Width; x must stay below Width, because a larger x spills into the next
            // row.
            m_data[x + y * this.Width] = color;
        }

        public void SaveTexture(string p_path)
        {
            //generating the texture
            Microsoft.Xna.Framework.Graphics.Texture2D texture = new Microsoft.Xna.Framework.Graphics.Texture2D(Game1.instance.GraphicsDevice, this.Width, this.Height);
            // The buffer length matches Width*Height, as SetData requires.
            texture.SetData<Microsoft.Xna.Framework.Color>(m_data);

            //saving it
            Stream stream = File.Create(p_path);
            texture.SaveAsPng(stream, texture.Width, texture.Height);
            stream.Dispose();
            texture.Dispose();
        }

        /// <summary>
        /// Returns the buffer itself, so later SetColor calls show through in it.
        /// </summary>
        public Microsoft.Xna.Framework.Color[] Data { get { return m_data; } }
    }
}
