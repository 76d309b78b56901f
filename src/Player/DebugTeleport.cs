using SolvonoMaths;
using EntityComponent;
using JumpKing.Level;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace JumpKing.Player
{
	internal class DebugTeleport : Component
	{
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
			int num = mouse.ScrollWheelValue / 120;
			int num2 = num - DebugTeleport.last_scroll;
			DebugTeleport.last_scroll = num;
			if (num2 == 0)
			{
				return;
			}
			int currentScreen = Camera.CurrentScreen;
			int num3 = 360;
			if (currentScreen + num2 >= LevelManager.TotalScreens)
			{
				return;
			}
			if (currentScreen + num2 < 0)
			{
				return;
			}
			BodyComp component = base.GetComponent<BodyComp>();
			component.position.Y -= (float)(num3 * num2);
			component.velocity = Vector2.Zero;
			Camera.UpdateCamera(component.GetHitbox().Center);
		}

		private void Click(MouseState mouse)
		{
			if (mouse.LeftButton != ButtonState.Pressed)
			{
				return;
			}
			BodyComp component = base.GetComponent<BodyComp>();
			int num = -Camera.CurrentScreen;
			int num2 = 360;
			Point point = new Point(18, 26);
			Point point2 = mouse.Position;
			Rectangle gameRect = Game1.instance.GetGameRect();
			point2.X -= gameRect.X;
			point2.Y -= gameRect.Y;
			point2.X = (int)((float)point2.X / (float)gameRect.Width * 480f);
			point2.Y = (int)((float)point2.Y / (float)gameRect.Height * 360f);
			point2.X = SolvonoMath.Clamp<int>(point2.X, 0, 480 - point.X / 2 - 1);
			point2.Y = SolvonoMath.Clamp<int>(point2.Y, 0, 360 - point.Y / 2 - 1);
			component.position.Y = (float)(num * num2 + point2.Y);
			component.position.X = (float)point2.X;
			component.velocity = Vector2.Zero;
		}
	}
}
