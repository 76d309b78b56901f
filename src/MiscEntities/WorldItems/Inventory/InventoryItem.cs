/*
 * One inventory slot: an item kind and its count.
 */
using System;

namespace JumpKing.MiscEntities.WorldItems.Inventory
{
	[Serializable]
	public struct InventoryItem
	{
		public Items item;
		public int count;
	}
}
