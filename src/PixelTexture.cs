/*
 * Creates a 1 by 1 white texture and a sprite over it. The pixel can be tinted and stretched to
 * fill any rectangle.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace JumpKing
{
    public class PixelTexture
    {
        private Texture2D _texture;
        private Sprite _sprite;
        public Texture2D texture
        {
            get { return _texture; }
        }

        public Sprite sprite
        {
            get { return _sprite; }
        }

        public PixelTexture()
        {
            CreatePixel();
        }

        /// <summary>
        /// Disposal is left to the finalizer, so the texture stays alive until this object is
        /// collected.
        /// </summary>
        ~PixelTexture()
        {
            UnloadPixel();
        }

        private void CreatePixel()
        {
            // Game1.graphics must already have a device when this object is constructed.
            _texture = new Texture2D(Game1.graphics.GraphicsDevice, 1, 1);
            _texture.SetData<Color>(new Color[] { Color.White });
            _sprite = Sprite.CreateSprite(_texture);
        }

        private void UnloadPixel()
        {
            _texture.Dispose();
        }
    }
}
