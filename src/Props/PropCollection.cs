/*
 * Props placed on one screen, grouped by that screen's number.
 */
namespace JumpKing.Props
{
	public struct PropCollection
	{
		public int screen;
		public PropData[] Props;
	}
}
