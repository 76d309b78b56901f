/*
 * Settings for one raven: its name, texture, flight sound, the item tied to it and its positions.
 */
using Microsoft.Xna.Framework;
using JumpKing.MiscEntities.WorldItems;

namespace JumpKing.MiscEntities
{
	public struct RavenSettings
	{
		public string name;
		public string texture;
		public string fly_sfx;
		public Items item;
		public RavenPosition[] positions;
	}
}
