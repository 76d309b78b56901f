/*
 * Input device that reports pressed buttons as integers, plus the fixed set of game actions those
 * buttons bind to.
 */
namespace JumpKing.Controller
{
	public interface IPad
	{
		int[] GetPressedButtons();

		string ButtonToString(int p_button);
		PadBinding GetDefaultBind();

		string GetSaveIdentifier();
		string GetPrintName();

		bool IsConnected();
	}

	public enum JKpadButtons
	{
		Up,
		Down,
		Left,
		Right,
		Jump,
		Confirm,
		Cancel,
		Pause,
	};
}
