/*
 * The three endings the game can reach: Normal, NewBabePlus and Ghost.
 */
namespace JumpKing.GameManager.MultiEnding
{
	public enum EndingType
	{
		Normal,
		NewBabePlus,
		Ghost,
	};
}
