/*
 * Gives the default value for a saved data type T.
 */
namespace JumpKing.SaveThread
{
	public interface ISaveable<T>
	{
		T GetDefault();
	}
}
