/*
 * Debug controls that move the player with the mouse. The scroll wheel moves the body whole
 * screens up or down, and a left click places it at the pointer on the current screen; both zero
 * its velocity.
 */
using SolvonoMaths;
using EntityComponent;
using JumpKing.Level;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace JumpKing.Player
{
	internal class DebugTeleport : Component
	{
		/// <summary>
		/// Static, so the last wheel reading is shared by every instance and survives recreation.
		/// </summary>
		private static int last_scroll;

		public DebugTeleport()
		{
			Game1.instance.IsMouseVisible = true;
		}

		protected override void Update(float p_delta)
		{
			MouseState mouseState = Mouse.GetState();
			this.Click(mouseState);
			this.Scroll(mouseState);
		}

		private void Scroll(MouseState mouse)
		{
			// Each 120 wheel units count as one screen. Only the change since the last reading
			// moves the body, and moves that would leave the range 0 to TotalScreens-1 are
			// dropped.
			int scroll = mouse.ScrollWheelValue / 120;
			int scrolled_screens = scroll - DebugTeleport.last_scroll;
			DebugTeleport.last_scroll = scroll;
			if (scrolled_screens == 0)
			{
				return;
			}
			int currentScreen = Camera.CurrentScreen;
			if (currentScreen + scrolled_screens >= LevelManager.TotalScreens)
			{
				return;
			}
			if (currentScreen + scrolled_screens < 0)
			{
				return;
			}
			BodyComp body = base.GetComponent<BodyComp>();
			// Higher screen numbers lie at smaller Y, so moving up subtracts.
			body.position.Y -= LevelManager.PIXEL_HEIGHT * scrolled_screens;
			body.velocity = Vector2.Zero;
			Camera.UpdateCamera(body.GetHitbox().Center);
		}

		private void Click(MouseState mouse)
		{
			if (mouse.LeftButton != ButtonState.Pressed)
			{
				return;
			}
			BodyComp body = base.GetComponent<BodyComp>();
			Point player_size = new Point(PlayerValues.PLAYER_WIDTH, PlayerValues.PLAYER_HEIGHT);
			Point mouse_position = mouse.Position;
			Rectangle gameRect = Game1.instance.GetGameRect();
			// The window position is made relative to the game rectangle and scaled to game
			// pixels. For example, a pointer 480 px into a 960-wide rectangle with WIDTH 480 maps
			// to x 240. It is then clamped so the body stays on screen.
			mouse_position.X -= gameRect.X;
			mouse_position.Y -= gameRect.Y;
			mouse_position.X = (int)((float)mouse_position.X / gameRect.Width * Game1.WIDTH);
			mouse_position.Y = (int)((float)mouse_position.Y / gameRect.Height * Game1.HEIGHT);
			mouse_position.X = SolvonoMath.Clamp<int>(mouse_position.X, 0, Game1.WIDTH - player_size.X / 2 - 1);
			mouse_position.Y = SolvonoMath.Clamp<int>(mouse_position.Y, 0, Game1.HEIGHT - player_size.Y / 2 - 1);
			body.position.Y = -Camera.CurrentScreen * LevelManager.PIXEL_HEIGHT + mouse_position.Y;
			body.position.X = mouse_position.X;
			body.velocity = Vector2.Zero;
		}
	}
}
