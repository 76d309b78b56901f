/*
 * Draw layer of level data. NULL is value 0, so an unset field holds NULL.
 */
namespace JumpKing.Level.Data
{
	public enum LayerMode
	{
		NULL,
		Background,
		Foreground,
	};
}
