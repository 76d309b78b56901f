/*
 * Shows the player frozen in the pose stored in a save. ApplySave maps the saved position through
 * the camera to a screen point and picks a sprite and facing, and Draw reuses them every frame.
 * ForegroundDraw draws only when the save manager reports a new game.
 */
using JumpKing.SaveThread;
using JumpKing.Util.Tags;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.GameManager.TitleScreen
{
    class FollyPlayer : EntityComponent.Entity, IForeground
    {
        Point m_center;
        Sprite m_sprite;
        SpriteEffects m_effect;

        SaveState m_save;

        public FollyPlayer(SaveState p_save)
        {
            ApplySave(p_save);
        }

        public void ApplySave(SaveState p_save)
        {
            m_save = p_save;

            Point center = m_save.position.ToPoint();

            center.X += 9;
            center.Y += 26;

            // Clears the camera offset and recentres the camera on this point before transforming
            // it, so this call also moves the shared static camera.
            Camera.Offset = Vector2.Zero;
            Camera.UpdateCamera(center);

            m_center = Camera.TransformVector2(center.ToVector2()).ToPoint();

            m_effect = m_save.direction == 1 ? SpriteEffects.None : SpriteEffects.FlipHorizontally;

            // Grounded or Splat saves show splat; otherwise a positive Y velocity picks jump_fall,
            // and a zero or negative one picks jump_up.
            m_sprite = p_save.is_on_ground || 
                p_save.state == SaveState.PlayerState.Splat ? 
                JKContentManager.PlayerSprites.splat :
                m_save.velocity.Y > 0 ? 
                JKContentManager.PlayerSprites.jump_fall : 
                JKContentManager.PlayerSprites.jump_up;
        }

        protected override void Update(float p_delta)
        {
            GoToFront();
        }

        public override void Draw()
        {
            m_sprite.Draw(m_center.ToVector2(), m_effect);
        }

        public void ForegroundDraw()
        {
            if(SaveManager.instance.IsNewGame)
            {
                Draw();
            }
        }
    }
}
