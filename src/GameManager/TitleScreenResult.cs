/*
 * Choice returned by the title screen: continue a save or start one of three games.
 */
namespace JumpKing.GameManager
{
	public enum TitleScreenResult
	{
		Continue,
		StartNormalGame,
		StartNewBabePlus,
		StartOwlGame,
	};
}
