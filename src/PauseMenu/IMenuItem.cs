/*
 * Menu entry that draws itself at a position, selected or not, and reports its size.
 */
using Microsoft.Xna.Framework;

namespace JumpKing.PauseMenu
{
	public interface IMenuItem
	{
		void Draw(int x, int y, bool selected);
		Point GetSize();
	}

	public enum PressResult
	{
		OpenMenu,
		Toggle,
	};
}
