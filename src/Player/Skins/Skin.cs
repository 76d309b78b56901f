/*
 * Serializable skin: its item, its texture and the layers it covers.
 */
using System;
using JumpKing.MiscEntities.WorldItems;

namespace JumpKing.Player.Skins
{
	[Serializable]
	public struct Skin
	{
		public Items item;
		public string texture;

		public SkinLayer[] layers;
	}
}
