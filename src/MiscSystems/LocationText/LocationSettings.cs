/*
 * List of locations used by the location text system.
 */
namespace JumpKing.MiscSystems.LocationText
{
	public struct LocationSettings
	{
		public Location[] locations;
	}
}
