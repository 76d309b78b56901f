/*
 * Draws a weather texture through a mask effect whose wind value drifts over time. Update adds
 * WindManager's wind to a running value each frame, or resets it to zero when the screen has no
 * wind or the game is not playing. Draw must run while the shared sprite batch is open: it ends
 * that batch, draws in its own immediate batch with the effect, then restarts the shared one.
 */
using Microsoft.Xna.Framework.Graphics;
using JumpKing.Level;
using JumpKing.Player;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace JumpKing
{
    public class MaskShader
    {
        private Effect m_effect;
        float m_wind;
        public MaskShader(Effect p_effect)
        {
            m_effect = p_effect;
        }

        public void Update()
        {
            if(!LevelManager.CurrentScreen.WindEnabled || (JumpGame.instance != null && !JumpGame.instance.IsPlaying()))
            {
                m_wind = 0;
                return;
            }
            // Accumulates rather than assigns, so the shader gets a running offset; because
            // SHADER_SPEED is negative, positive wind makes the value decrease.
            m_wind += WindManager.CurrentVelocityRaw * WindManager.SHADER_SPEED;
        }

        public void Draw(Texture2D texture, Texture2D mask)
        {
            m_effect.Parameters["MaskTexture"].SetValue(mask);
            m_effect.Parameters["wind"].SetValue(m_wind);
            // Integer division: a 120-pixel-wide texture over the 480-pixel target tiles 4 times,
            // and a 100-pixel one also gives 4, truncated.
            m_effect.Parameters["tiling"].SetValue(new Vector2(dst.Width / texture.Width, dst.Height / texture.Height));
            Begin();
            Game1.spriteBatch.Draw(texture, Camera.OnlyOffsetRect(dst), Color.White);
            End();
        }

        void Begin()
        {
            Game1.instance.EndBatch();

            // PointWrap lets the texture repeat for the tiling set above without filtering, and
            // Immediate applies the effect to this draw at once.
            Game1.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.PointWrap, null, null, m_effect);
        }

        void End()
        {
            Game1.spriteBatch.End();
            Game1.instance.StartBatch();
        }

        /// <summary>
        /// Fixed 480 by 360 target, shifted only by the camera offset when drawn.
        /// </summary>
        static Rectangle dst = new Rectangle(0, 0, Game1.WIDTH, Game1.HEIGHT);
    }
}
