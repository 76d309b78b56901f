/*
 * Reads an Xbox gamepad at one player index through MonoGame's GamePad class. It reports which of
 * a fixed set of buttons are down as integer ids, each id being the Buttons enum value cast to
 * int. It also names those ids for display and supplies the default binding PadInstance uses when
 * none is given. It gives the strings used to save and show this pad, too. Every call to
 * GetPressedButtons or IsConnected reads a fresh state, so no input is kept between frames.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace JumpKing.Controller
{
	internal class XboxPad : IPad
	{
        private const float DEADZONE = 0.5f;

        private PlayerIndex m_index;

        /// <summary>
        /// Fixes both which buttons are polled and the order of ids returned by GetPressedButtons.
        /// A button left out here can still be bound but is never reported pressed.
        /// </summary>
        private readonly int[] BUTTON_INDEXES = new int[]
        {
            (int)Buttons.A,
            (int)Buttons.B,
            (int)Buttons.Back,
            (int)Buttons.BigButton,

            (int)Buttons.DPadDown,
            (int)Buttons.DPadLeft,
            (int)Buttons.DPadRight,
            (int)Buttons.DPadUp,

            (int)Buttons.LeftShoulder,
            (int)Buttons.LeftStick,

            (int)Buttons.LeftThumbstickDown,
            (int)Buttons.LeftThumbstickLeft,
            (int)Buttons.LeftThumbstickRight,
            (int)Buttons.LeftThumbstickUp,

            (int)Buttons.LeftTrigger,

            (int)Buttons.RightShoulder,
            (int)Buttons.RightStick,

            (int)Buttons.RightThumbstickDown,
            (int)Buttons.RightThumbstickLeft,
            (int)Buttons.RightThumbstickRight,
            (int)Buttons.RightThumbstickUp,

            (int)Buttons.RightTrigger,

            (int)Buttons.Start,
            (int)Buttons.X,
            (int)Buttons.Y,
        };

        public XboxPad(PlayerIndex p_index)
        {     
            this.m_index = p_index; 
        }

        /// <summary>
        /// Linear search of BUTTON_INDEXES, true when the id is one of the polled buttons.
        /// </summary>
        private bool StandardIndex(int p_index)
        {
            foreach(int i in this.BUTTON_INDEXES)
            {
                if(i == p_index)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Face buttons, d-pad, BigButton, Start and Back print their enum names, such as DPadUp.
        /// Shoulders, triggers, stick clicks and stick directions get short labels like LB or
        /// LS-Up. Anything else falls back to the enum's own ToString.
        /// </summary>
        public string ButtonToString(int p_button)
        {
            Buttons button = (Buttons)p_button;

            switch (button)
            {
                case (Buttons.A):
                case (Buttons.B):
                case (Buttons.X):
                case (Buttons.Y):

                case (Buttons.DPadDown):
                case (Buttons.DPadUp):
                case (Buttons.DPadLeft):
                case (Buttons.DPadRight):

                case (Buttons.BigButton):

                case (Buttons.Start):
                case (Buttons.Back):
                    return button.ToString();

                case (Buttons.RightStick):
                    return "RS";

                case (Buttons.LeftStick):
                    return "LS";

                case (Buttons.LeftShoulder):
                    return "LB";

                case (Buttons.RightShoulder):
                    return "RB";

                case (Buttons.LeftTrigger):     
                    return "LT";

                case (Buttons.RightTrigger):
                    return "RT";

                case (Buttons.LeftThumbstickUp):
                    return "LS-Up";

                case (Buttons.LeftThumbstickDown):
                    return "LS-Down";

                case (Buttons.LeftThumbstickLeft):
                    return "LS-Left";

                case (Buttons.LeftThumbstickRight):
                    return "LS-Right";

                case (Buttons.RightThumbstickUp):
                    return "RS-Up";

                case (Buttons.RightThumbstickDown):
                    return "RS-Down";

                case (Buttons.RightThumbstickLeft):
                    return "RS-Left";

                case (Buttons.RightThumbstickRight):
                    return "RS-Right";

                default:
                    return button.ToString(); 
            }
        }

        /// <summary>
        /// Thumbstick directions and triggers are listed as buttons, so MonoGame's IsButtonDown
        /// decides when a stick push or trigger pull counts. With nothing pressed the result is an
        /// empty array.
        /// </summary>
        public int[] GetPressedButtons()
        {
            List<int> buttons = new List<int>();

            GamePadState state = GamePad.GetState(this.m_index);

            foreach(int i in this.BUTTON_INDEXES)
            {
                if(state.IsButtonDown((Buttons)i))
                {
                    buttons.Add(i);
                }
            }

            return buttons.ToArray();
        }

        /// <summary>
        /// A is bound to both jump and confirm, and each direction answers to both the d-pad and
        /// the left stick.
        /// </summary>
        public PadBinding GetDefaultBind()
        {
            PadBinding binding = new PadBinding();

            binding.up = new int[] { (int)Buttons.DPadUp,        (int)Buttons.LeftThumbstickUp }; 
            binding.down = new int[] { (int)Buttons.DPadDown,    (int)Buttons.LeftThumbstickDown };
            binding.left = new int[] { (int)Buttons.DPadLeft,    (int)Buttons.LeftThumbstickLeft };
            binding.right = new int[] { (int)Buttons.DPadRight,  (int)Buttons.LeftThumbstickRight };

            binding.cancel = new int[] { (int)Buttons.B };
            binding.confirm = new int[] { (int)Buttons.A };

            binding.jump = new int[] { (int)Buttons.A };
            binding.pause = new int[] { (int)Buttons.Start };

            return binding;
        }

        /// <summary>
        /// The enum's name, not its number, is appended, so PlayerIndex.One gives
        /// "xbox_pad_jump_kingOne".
        /// </summary>
        public string GetSaveIdentifier()
        {
            return "xbox_pad_jump_king" + this.m_index.ToString();
        }

        /// <summary>
        /// PlayerIndex.One has value 0, so the shown number starts at 1, as in "xbox 360 controller
        /// 1".
        /// </summary>
        public string GetPrintName()
        {
            return "xbox 360 controller " + ((int)this.m_index + 1);
        }

        public bool IsConnected()
        {
            return GamePad.GetState(this.m_index).IsConnected;
        }
    }
}
