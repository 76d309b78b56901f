/*
 * Marks objects drawn through a single parameterless Draw call.
 */
namespace JumpKing.Util
{
	public interface IDrawable
	{
		void Draw();
	}
}
