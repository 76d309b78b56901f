/*
 * Achievement area given by screen number plus a rectangle measured on that screen.
 */
using JumpKing.MiscSystems.Achievements;
using Microsoft.Xna.Framework;

namespace JumpKing.Props.Achievements
{
	public struct AchievementHitbox
	{
		public AchievementCode code;

		public Rectangle hitbox;

		public int screen;

		/// <summary>
		/// Moves the rectangle into level coordinates by shifting it up one game height per screen
		/// above screen 1. For example, with a height of 360, screen 3 moves up by 720 and screen 1
		/// is unchanged.
		/// </summary>
		public void CorrectHitbox()
		{
			int screen_offset = (screen - 1) * JumpGame.GAME_RECT.Height;
			Point location = this.hitbox.Location;
			location.Y -= screen_offset;
			this.hitbox.Location = location;
		}
	}
}
