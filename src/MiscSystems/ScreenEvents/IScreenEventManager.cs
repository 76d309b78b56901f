/*
 * Receives a screen number both on entering a new screen and while on a screen.
 */
using JumpKing.PlayerPreferences;

namespace JumpKing.MiscSystems.ScreenEvents
{
	public interface IScreenEventManager
	{
		void OnNewScreen(int p_screen1);
		void OnScreen(int p_screen1);
	}
}
