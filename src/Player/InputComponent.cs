/*
 * Reads the controller into left, right and jump flags, and turns jump into a one-shot. A fresh
 * press arms _can_jump, releasing jump disarms it, and TryConsumeJump hands it out once and clears
 * it, so each press yields at most one jump.
 */
using EntityComponent;
using JumpKing.Controller;
using Microsoft.Xna.Framework;

namespace JumpKing.Player
{
	internal class InputComponent : Component
	{
		private bool _can_jump = true;

		protected override void Update(float p_delta)
		{
			if (this.GetPressedState().jump)
			{
				this._can_jump = true;
			}
			// Runs after the press check, so a press not reported as held in the same tick is
			// dropped.
			if (!this.GetState().jump)
			{
				this._can_jump = false;
			}
		}

		public bool TryConsumeJump()
		{
			bool can_jump = this._can_jump;
			this._can_jump = false;
			return can_jump;
		}

		public InputComponent.State GetState()
		{
			PadState padState = ControllerManager.instance.GetPadState();
			return new InputComponent.State
			{
				left = padState.left,
				right = padState.right,
				jump = padState.jump
			};
		}

		public InputComponent.State GetPressedState()
		{
			PadState pressedPadState = ControllerManager.instance.GetPressedPadState();
			return new InputComponent.State
			{
				left = pressedPadState.left,
				right = pressedPadState.right,
				jump = pressedPadState.jump
			};
		}

		public struct State
		{
			public bool left;

			public bool right;

			public bool jump;

			/// <summary>
			/// Horizontal direction as -1, 0 or 1; holding both left and right cancels to 0.
			/// </summary>
			public Point dpad
			{
				get
				{
					int x = 0;
					if (this.right)
					{
						x++;
					}
					if (this.left)
					{
						x--;
					}
					return new Point(x, 0);
				}
			}
		}
	}
}
