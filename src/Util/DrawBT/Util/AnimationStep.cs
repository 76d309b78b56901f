/*
 * One animation frame: the sprite shown and how long it lasts.
 */
namespace JumpKing.Util.DrawBT.Util
{
	public struct AnimationStep
	{
		public Sprite sprite;
		public float time;
	}
}
