/*
 * Captures one DirectInput joystick reading as plain lists: six axis values, one flag per button,
 * and one d-pad direction per point-of-view hat. Hat angles become X and Y steps of -1, 0 or 1,
 * with positive Y meaning up.
 */
using System.Collections.Generic;
using SlimDX.DirectInput;

namespace JumpKing.Controller.Slim
{
	internal struct SlimPadState
	{
		public readonly List<float> axises;
		public readonly List<bool> buttons;
		public readonly List<DpadState> dpads;

		public enum AxisType
		{
			X,
			Y,
			Z,
			RotX,
			RotY,
			RotZ
		}

		public struct DpadState
		{
            public readonly int X;
            public readonly int Y;

			public bool Up
			{
				get
				{
					return this.Y > 0;
				}
			}

			public bool Down
			{
				get
				{
					return this.Y < 0;
				}
			}

			public bool Left
			{
				get
				{
					return this.X < 0;
				}
			}

			public bool Right
			{
				get
				{
					return this.X > 0;
				}
			}

            internal DpadState(int p_x, int p_y)
            {
                this.X = p_x;
                this.Y = p_y;
            }

			/// <summary>
			/// Opposite directions cancel: up with down gives a Y of 0, and left with right gives
			/// an X of 0.
			/// </summary>
			internal DpadState(bool up, bool down, bool left, bool right)
			{
				Y = 0;

                if (up)
					Y++;

				if (down)
					Y--;

				X = 0;

				if (left)
					X--;

				if (right)
					X++;
			}
		}

        internal SlimPadState(JoystickState state)
        {
            this.axises = new List<float>();
            this.buttons = new List<bool>();

            this.axises = AddAxises(state);
            this.buttons = AddButtons(state);
            this.dpads = AddPovs(state);
        }

		/// <summary>
		/// Hat values are hundredths of a degree clockwise from north, 36000 per full turn, and
		/// negative when centred. At 4500 (north-east) up and right hold, giving X 1 and Y 1. At
		/// 18000 only down holds, and at 27000 only left, because the up and down tests are strict.
		/// </summary>
		private static List<DpadState> AddPovs(JoystickState state)
		{
			List<DpadState> dpads = new List<DpadState>();

			foreach(int pov in state.GetPointOfViewControllers())
			{
                if(pov < 0)
                {
                    dpads.Add(new DpadState(0,0));
                    continue;
                }

                // Up covers the quarter-turns on either side of north. At exactly 0 only up holds,
                // because the right test needs pov above 0.
                bool up = pov > (int)(0.75f * 36000) || pov < (int)(0.25f * 36000);
                bool down = (int)(0.25f * 36000) < pov && pov < (int)(0.75f * 36000);
                bool left = (int)(0.5f * 36000) < pov;
                bool right = 0 < pov && pov < (int)(0.5f * 36000);

				dpads.Add(new DpadState(up, down, left, right));
			}

			return dpads;
		}

		/// <summary>
		/// Copies the button flags in device order, so index i is the joystick's button i.
		/// </summary>
		private static List<bool> AddButtons(JoystickState state)
		{
			List<bool> buttons = new List<bool>();

			foreach(bool value in state.GetButtons())
			{
				buttons.Add(value);
			}

			return buttons;
		}

        private static List<float> AddAxises(JoystickState state)
        {
            return new List<float>
            {
                (float)state.X / JumpKing.Controller.Slim.SlimJoystickManager.ACCURACY,
                (float)state.Y / JumpKing.Controller.Slim.SlimJoystickManager.ACCURACY,
                (float)state.Z / JumpKing.Controller.Slim.SlimJoystickManager.ACCURACY,
                (float)state.RotationX / JumpKing.Controller.Slim.SlimJoystickManager.ACCURACY,
                (float)state.RotationY / JumpKing.Controller.Slim.SlimJoystickManager.ACCURACY,
                (float)state.RotationZ / JumpKing.Controller.Slim.SlimJoystickManager.ACCURACY
            };

        }
	}
}
