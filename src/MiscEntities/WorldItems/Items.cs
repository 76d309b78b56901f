/*
 * Every world item kind. NULL is the last value, not 0, so an unset Items field holds Crown.
 */
namespace JumpKing.MiscEntities.WorldItems
{
	public enum Items
	{
		Crown,
		Shoes,
		GoldRing,

		CrownNBP,
		Ruby,
		SnakeRing,
		GiantBoots,
		Silver, 

		Cap,
		GnomeHat,
		Tunic,
		YellowShoes,

		CrownOwl,
		CapeOwl,

		BabeGhostItem,
		GhostFragment,

		Shroom,
		BugNote,
		
		NULL,
	};
}
