/*
 * Slope orientation by corner, with None meaning no slope.
 */
namespace JumpKing.Level
{
	enum SlopeType
	{
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
		None,
	};
}
