/*
 * Window mode choices: fullscreen, windowed or borderless.
 */
namespace JumpKing.PlayerPreferences.Persocom
{
	public enum ScreenMode
	{
		Fullscreen,
		Windowed,
		Borderless
	}
}
