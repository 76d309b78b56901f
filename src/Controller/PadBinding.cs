/*
 * Stores, for each of eight player actions, the device button ids that trigger it, plus one flag
 * that switches the whole binding off. Callers read and replace single actions through the
 * JKpadButtons enum. CreateCopy builds new arrays, so editing the copy leaves the original alone.
 * IsSame compares every action and the flag. The ids have no meaning here; each pad type decides
 * which number stands for which button.
 */
using System;
using System.Linq;
using JumpKing.SaveThread;

namespace JumpKing.Controller
{
	[Serializable]
    public class PadBinding : ISaveable<PadBinding>
    {
        public int[] up;
        public int[] down;
        public int[] left;
        public int[] right;
        public int[] jump;
        public int[] pause;
        public int[] confirm;
        public int[] cancel;

        /// <summary>
        /// Kept as a plain field with Enabled as its inverse, so the serialized form stores the off
        /// state directly. PadInstance reads it and reports no input at all while it is set.
        /// </summary>
        public bool disabled;

        public bool Enabled
        {
            set
            {
                this.disabled = !value;
            }
            get
            {
                return !this.disabled;
            }
        }

        public PadBinding CreateCopy()
        {
            PadBinding copy = new PadBinding();

            CopyArray(out copy.up, up);
            CopyArray(out copy.down, down);
            CopyArray(out copy.left, left);
            CopyArray(out copy.right, right);
            CopyArray(out copy.jump, jump);
            CopyArray(out copy.pause, pause);
            CopyArray(out copy.confirm, confirm);
            CopyArray(out copy.cancel, cancel);
            copy.disabled = disabled;

            return copy;
        }

        /// <summary>
        /// Copies element by element into a new array of the same length, so later writes to either
        /// array never reach the other. An empty sample gives an empty array.
        /// </summary>
        private static void CopyArray(out int[] arr, int[] sample)
        {
            arr = new int[sample.Length];

            for(int i=0; i < arr.Length; i++)
            {
                arr[i] = sample[i];
            }
        }

        /// <summary>
        /// Keeps the caller's array itself rather than a copy, so changes the caller makes to it
        /// afterwards alter this binding too. Any action outside the eight cases throws.
        /// </summary>
        public void SetButtonBind(JKpadButtons p_button, int[] p_binds)
        {
            switch(p_button)
            {
                case(JKpadButtons.Up):
                    up = p_binds;
                    break;

                case(JKpadButtons.Down):
                    down = p_binds;
                    break;

                case(JKpadButtons.Left):
                    left = p_binds;
                    break;

                case(JKpadButtons.Right):
                    right = p_binds;
                    break;

                case(JKpadButtons.Jump):
                    jump = p_binds;
                    break;

                case(JKpadButtons.Pause):
                    pause = p_binds;
                    break;

				case(JKpadButtons.Confirm):
					confirm = p_binds;
					break;

				case(JKpadButtons.Cancel):
					cancel = p_binds;
					break;

                default:
                    throw new Exception("missing option");
            }
        }

        /// <summary>
        /// Returns the stored array, not a copy, so a caller that writes into it changes the
        /// binding.
        /// </summary>
        public int[] GetButtonBind(JKpadButtons p_button)
        {
            switch (p_button)
            {
                case (JKpadButtons.Up):
                    return this.up;

                case (JKpadButtons.Down):
                    return this.down;

                case (JKpadButtons.Left):
                    return this.left;

                case (JKpadButtons.Right):
                    return this.right;

                case (JKpadButtons.Jump):
                    return this.jump;

                case (JKpadButtons.Pause):
                    return this.pause;

				case (JKpadButtons.Confirm):
					return this.confirm;

				case (JKpadButtons.Cancel):
					return this.cancel;

                default:
                    throw new Exception("missing option");
            }
        }

        /// <summary>
        /// this const defines the number of actions you are allowed to respond to
        /// </summary>
        public const int ACTION_COUNT = 8;

        /// <summary>
        /// Arrays must match in length and order, so {A, B} and {B, A} count as different. The
        /// disabled flag is compared too, and a null other is never the same.
        /// </summary>
        public bool IsSame(PadBinding p_other)
        {
            if (p_other == null)
                return false;

            return 
                this.up.SequenceEqual(p_other.up) &&
                this.down.SequenceEqual(p_other.down) &&
                this.left.SequenceEqual(p_other.left) &&
                this.right.SequenceEqual(p_other.right) &&
                this.jump.SequenceEqual(p_other.jump) &&
                this.confirm.SequenceEqual(p_other.confirm) && 
                this.cancel.SequenceEqual(p_other.cancel) &&
                this.pause.SequenceEqual(p_other.pause) &&
                this.disabled == p_other.disabled;
        }

        public PadBinding GetDefault()
        {
            return null;
        }
    }

}
