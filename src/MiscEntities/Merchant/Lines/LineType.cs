/*
 * Kinds of merchant line: sale, no gold, on sale and sold.
 */
namespace JumpKing.MiscEntities.Merchant.Lines
{
	enum LineType
	{
		Sale,
		NoGold,
		OnSale,
		Sold,
	}
}
