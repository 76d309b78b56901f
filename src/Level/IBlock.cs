/*
 * Level collider. It tests a hitbox for overlap and returns the overlap rectangle through the out
 * parameter.
 */
using Microsoft.Xna.Framework;

namespace JumpKing.Level
{
	public interface IBlock
	{
		bool Intersects(Rectangle p_hitbox, out Rectangle p_intersection);
		Rectangle GetRect();
	}
}
