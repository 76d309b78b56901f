/*
 * Whether a stat shows the current figure or the total.
 */
namespace JumpKing.PauseMenu.BT.Stats
{
	public enum StatType
	{
		Current,
		Total,
	};
}
