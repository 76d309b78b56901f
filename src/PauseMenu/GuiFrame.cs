/*
 * Draws a nine-slice frame: a 3 by 3 grid of sprites where the corners keep their edge size and
 * the middle row and column stretch to fill the stored rectangle. The constructor or SetBounds
 * sets that rectangle, and each Draw call reads it.
 */
using Microsoft.Xna.Framework;

namespace JumpKing.PauseMenu
{
    class GuiFrame
    {
        Rectangle m_bounds;
        public GuiFrame(Rectangle p_bounds)
        {
            SetBounds(p_bounds);
        }

        public void SetBounds(Rectangle p_bounds)
        {
            m_bounds = p_bounds;
        }

        public Rectangle GetBounds()
        {
            return m_bounds;
        }

        public void Draw()
        {
            Sprite[,] sprites = JKContentManager.GUI.FrameSprites;
            // Corner cells use this one value for both width and height, taken from the top-left
            // sprite's source width.
            int edgesize = sprites[0, 0].source.Width;

            Sprite sprite;
            // This is the space left for the stretched middle: bounds of 100 by 60 with edgesize 8
            // give width 84 and height 44, so the columns start at 0, 8 and 92.
            int width = m_bounds.Width - (edgesize * 2);
            int height = m_bounds.Height - (edgesize * 2);

            for(int x = 0; x < 3; x++)
            {
                for(int y = 0; y < 3; y++)
                {
                    sprite = sprites[x, y];
                    Rectangle bounds = new Rectangle(0, 0, edgesize, edgesize);
                    if(x == 1)
                    {
                        bounds.X = edgesize;
                        bounds.Width = width;
                    }
                    else if(x == 2)
                    {
                        bounds.X = width + edgesize;
                    }

                    if(y == 1)
                    {
                        bounds.Y = edgesize;
                        bounds.Height = height;
                    }
                    else if(y == 2)
                    {
                        bounds.Y = height + edgesize;
                    }
                    bounds.X += m_bounds.X;
                    bounds.Y += m_bounds.Y;
                    Game1.spriteBatch.Draw(sprite.texture, bounds, sprite.source, Microsoft.Xna.Framework.Color.White);
                }
            }

        }
    }
}
