/*
 * Carries one frame's eight action flags. ToArray and FromArray use the same index order (up,
 * down, left, right, jump, confirm, cancel, pause), so a round trip keeps every flag. FromArray
 * needs at least eight entries.
 */
namespace JumpKing.Controller
{
	internal struct PadState
	{
		public bool up;
		public bool down;
		public bool left;
		public bool right;
		public bool jump;
		public bool confirm;
		public bool cancel;
		public bool pause;

		public bool[] ToArray()
		{
			return new bool[]{
				this.up,
				this.down,
				this.left,
				this.right,
				this.jump,
				this.confirm,
				this.cancel,
				this.pause
			};
		}

		public static PadState FromArray(bool[] p_buttons)
		{
			return new PadState
			{
				up = p_buttons[0],
				down =  p_buttons[1],
				left =  p_buttons[2],
				right = p_buttons[3],
				jump =  p_buttons[4],
				confirm = p_buttons[5],
				cancel = p_buttons[6],
				pause = p_buttons[7]
			};
		}
	}
}
