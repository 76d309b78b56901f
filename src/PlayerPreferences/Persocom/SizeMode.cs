/*
 * Three window size choices: x1, x2 and x3.
 */
namespace JumpKing.PlayerPreferences.Persocom
{
	public enum SizeMode
	{
		x1, x2, x3
	}
}
