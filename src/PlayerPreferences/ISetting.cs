/*
 * Setting of a value type that gives its default and compares itself with another value.
 */
namespace JumpKing.PlayerPreferences
{
	public interface ISetting<T> where T : struct
	{
		T GetDefault();

		bool IsSame(T p_other);
	}
}
