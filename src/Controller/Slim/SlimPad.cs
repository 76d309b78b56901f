/*
 * Wraps one acquired DirectInput joystick. The constructor acquires it and sets every axis range,
 * and Update stores a SlimPadState snapshot each frame. Disconnect releases the joystick and
 * removes the pad from SlimJoystickManager's list. GetState throws once the pad is disconnected.
 */
using System;
using System.Collections.Generic;
using SlimDX.DirectInput;

namespace JumpKing.Controller.Slim
{
	internal class SlimPad
	{
        int ACCURACY { get { return JumpKing.Controller.Slim.SlimJoystickManager.ACCURACY; } }

        private bool _connected;

        public bool Connected {  get {return this._connected; } }

        private Joystick m_joystick;

        /// <summary>
        /// Guarded by _connected, so repeated calls unacquire the joystick and notify the manager
        /// only once.
        /// </summary>
        public void Disconnect()
        {
            if (this._connected)
            {
                this._connected = false;

                this.m_joystick.Unacquire();

                SlimJoystickManager.instance.OnDisconnect(this);
            }
        }

        internal SlimPad(Joystick p_stick)
        {
            this.m_joystick = p_stick;

            this.m_joystick.Acquire();

            SetUpAxises();

            this._connected = true;
        }

        private void SetUpAxises()
        {
            IList<DeviceObjectInstance> axises = m_joystick.GetObjects();

            foreach (DeviceObjectInstance axis in axises)
            {
                ObjectProperties prop = m_joystick.GetObjectPropertiesById((int)axis.ObjectType);

                /* value can be negative */
                if ((axis.ObjectType & ObjectDeviceType.Axis) != 0)
                {
                    // Absolute axes read -ACCURACY to ACCURACY, centred on zero. A relative axis
                    // that also passes this test has its range replaced by the next check with 0
                    // to ACCURACY.
                    prop.SetRange(-ACCURACY, ACCURACY);
                }

                if ((axis.ObjectType & ObjectDeviceType.RelativeAxis) != 0)
                {
                    prop.SetRange(0, ACCURACY);
                }
            }
        }

        /// <summary>
        /// Before the first Update this is the default struct, so GetState returns a state whose
        /// lists are null.
        /// </summary>
        SlimPadState m_current_state;

        internal void Update()
        {
            if (this.Connected == false)
                return;

            JoystickState state = m_joystick.GetCurrentState();

            m_current_state = new SlimPadState(state);
        }

        public SlimPadState GetState()
        {
            if (!this.Connected)
            {
                throw new Exception("Pad is disconnected");
            }

            return this.m_current_state;
        }

        public Guid InstanceGuid { get { return this.m_joystick.Information.InstanceGuid; } }
        public Guid ProductGuid { get { return this.m_joystick.Information.ProductGuid; } }
        public string DisplayName { get { return this.m_joystick.Properties.InstanceName;} }
	}
}
