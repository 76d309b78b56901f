/*
 * Body layers a skin can cover, from hat to cape.
 */
namespace JumpKing.Player.Skins
{
	public enum SkinLayer
	{
		Hat,
		Boots,
		SnakeRing,
		Shirt,
		Cape,
	};
}
