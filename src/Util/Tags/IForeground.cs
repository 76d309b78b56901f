/*
 * Marks objects that have a separate foreground draw pass.
 */
namespace JumpKing.Util.Tags
{
	public interface IForeground
	{
		void ForegroundDraw();
	}
}
