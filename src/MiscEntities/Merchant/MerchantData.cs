/*
 * Serializable merchant data: the item sold and the item paid with, the base price and its
 * increase, achievements tied to sale counts, and the lines he speaks.
 */
using System;
using JumpKing.MiscSystems.Achievements;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.MiscEntities.OldMan;

namespace JumpKing.MiscEntities.Merchant
{
	[Serializable]
	public struct MerchantSettings
	{
		public Items sale_item;

		public Items currency_type;

		public int base_price;
		public int price_increase;

		public SaleAchievement[] sale_achievements;

		/// <summary>
		/// Each array holds quotes for one situation: the sales pitch, after a sale, and when the
		/// player lacks currency.
		/// </summary>
		public OldManQuote[] sale_lines;
		public OldManQuote[] sold_lines;
		public OldManQuote[] no_gold_lines;
		public OldManQuote sell_quote;

		public OldManSettings settings;
	}

	[Serializable]
	public struct SaleAchievement
	{
		public AchievementCode code;
		public int sell_amount;
	}
}
