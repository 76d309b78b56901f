using Microsoft.Xna.Framework;

namespace JumpKing.Util
{
	/// <summary>
	/// Text color plus a flag for layered drawing.
	/// </summary>
	public struct TextStyle
	{
		public Color color;
		public bool layered;
	}
}
