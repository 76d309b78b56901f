/*
 * Describes a drawable region of a texture with a tint and a pivot, and draws it through the
 * shared sprite batch. The constructor is protected, so sprites come from the CreateSprite methods
 * or from subclasses. Every Draw overload ends in the rectangle or Vector2 form; both skip a null
 * texture and subtract the pivot.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing
{
    public class Sprite
    {
        public Texture2D texture;
        public Rectangle source;
        /// <summary>
        /// The pivot is a fraction of the source size: (0.5, 0.5) is the middle, and the default
        /// (0, 0) is the top-left corner.
        /// </summary>
        public Vector2 center;
        Color m_color = Color.White;

        protected Sprite()
        {
        }

        public static Sprite CreateSprite(Texture2D p_texture)
        {
            var size = new Rectangle() { X = 0, Y = 0, Width = p_texture.Width, Height = p_texture.Height };
            return CreateSprite(p_texture, size);
        }

        public static Sprite CreateSprite(Texture2D p_texture, Rectangle p_src)
        {
            return new Sprite() { texture = p_texture, source = p_src };
        }

        public static Sprite CreateCenteredSprite(Texture2D p_texture, Rectangle p_src)
        {
            var ans = CreateSprite(p_texture, p_src);
            ans.center = Vector2.One / 2;
            return ans;
        }

        public static Sprite CreateSpriteWithCenter(Texture2D p_texture, Rectangle p_src, Vector2 p_center)
        {
            var ans = CreateSprite(p_texture, p_src);
            ans.center = p_center;
            return ans;
        }

        public void SetColor(Color p_color)
        {
            m_color = p_color;
        }

        public Color GetColor()
        {
            return m_color;
        }

        public void SetAlpha(float p_alpha)
        {
            // All four channels take the alpha value, so the white tint is scaled evenly, for
            // example to half at 0.5.
            m_color = new Color(p_alpha, p_alpha, p_alpha, p_alpha);
        }

        public virtual void Draw(Rectangle p_dst, SpriteEffects p_effect = SpriteEffects.None)
        {
            if (texture == null) return;
            p_dst.Location = p_dst.Location - (source.Size.ToVector2() * center).ToPoint();
            Game1.spriteBatch.Draw(texture, p_dst, source, m_color, 0, Vector2.Zero, p_effect, 0);
        }

        public virtual void Draw(float x, float y, SpriteEffects p_effect = SpriteEffects.None)
        {
            Draw(new Vector2(x, y), p_effect);
        }

        public virtual void Draw(Point p_pos, SpriteEffects p_effect = SpriteEffects.None)
        {
            Draw(p_pos.ToVector2(), p_effect);
        }

        public virtual void Draw(Vector2 p_pos, SpriteEffects p_effect = SpriteEffects.None)
        {
            if (texture == null) return;
            // With a 20 by 10 source and center (0.5, 0.5), the sprite is drawn 10 pixels left and
            // 5 up; the position then snaps to whole pixels.
            p_pos -= source.Size.ToVector2() * center;
            p_pos = p_pos.ToPoint().ToVector2();
            Game1.spriteBatch.Draw(texture, p_pos, source, m_color, 0, Vector2.Zero, 1, p_effect, 0);
        }

        public static Vector2 MakePixelCenter(Vector2 p_anchor, Point p_pixel_offset, Point p_source_size)
        {
            // Adds a pixel nudge expressed as a fraction of the size: anchor (0.5, 1), offset (2,
            // 0) and size (20, 10) give (0.6, 1).
            var add = p_pixel_offset.ToVector2() / p_source_size.ToVector2();
            return p_anchor + add;
        }

        public void SetPixelCenter(Vector2 p_anchor, Point p_pixel_offset)
        {
            // The offset is measured against the source size, as Draw applies the center to it.
            center = MakePixelCenter(p_anchor, p_pixel_offset, source.Size);
        }
    }
}
