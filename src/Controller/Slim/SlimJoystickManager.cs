/*
 * Tracks the non-Xbox game controllers found through DirectInput as a list of SlimPad objects,
 * reached through one static instance that Initialize creates. Update polls every pad and drops
 * those marked disconnected. TryAddNewPads rebuilds the list from the devices now attached. Both
 * queue a ConnectedDeviceChanged event, which callers drain with PollEvent. SlimPad reports its
 * own disconnection back through OnDisconnect, so the list and each pad's Connected flag stay in
 * step.
 */
using System;
using System.Collections.Generic;
using SlimDX.DirectInput;

namespace JumpKing.Controller.Slim
{
	internal class SlimJoystickManager
	{
        /// <summary>
        /// Bound of the range SlimPad gives each axis: -ACCURACY to ACCURACY, or 0 to ACCURACY for
        /// relative axes.
        /// </summary>
        public const int ACCURACY = 100;

        internal DirectInput input;
        public static SlimJoystickManager instance;

        public List<SlimPad> pads = new List<SlimPad>(); 

        private List<SlimEvent> _slim_event = new List<SlimEvent>();

        private SlimJoystickManager()
        {
            JumpKing.Controller.Slim.SlimJoystickManager.instance = this;

            this.input = new DirectInput();
            LoadSticks();
        }

        public static void Initialize()
        {
            // A second call throws instead of replacing instance and its DirectInput.
            if (instance != null)
                throw new Exception("already initialized joystickmanager.");

            new SlimJoystickManager();
        }

        internal void OnDisconnect(SlimPad pad)
        {
            this.pads.Remove(pad);
        }

        /// <summary>
        /// resets all old pads and checks for changes
        /// </summary>
        public bool TryAddNewPads()
        {
            AddEvent(SlimEvent.ConnectedDeviceChanged);

            /* RESET */
            for(int i=this.pads.Count -1; i>=0; i--)
            {
                // Disconnect removes each pad from pads through OnDisconnect, which is why the
                // loop walks backwards while the list shrinks.
                this.pads[i].Disconnect();
            }

            IList<DeviceInstance> devices = GetDevices();

            // Returns false when the pad count equals the number of usable devices found, for
            // example when none is attached.
            if (pads.Count == devices.Count)
                return false;

            foreach (DeviceInstance device in devices)
            {
                bool found = false;

                foreach (SlimPad pad in pads)
                {
                    if (device.InstanceGuid == pad.InstanceGuid)
                        found = true;
                }

                if (found == false)
                    pads.Add(new SlimPad(new Joystick(this.input, device.InstanceGuid)));
            }

            return true;
        }

        public void Update()
        {
            for (int i = pads.Count - 1; i >= 0; i--)
            {
                SlimPad pad = pads[i];

                /* removes unpluged pads */
                if (pad.Connected == false)
                {
                    // Only one event is queued however many pads drop in the same call, because
                    // AddEvent ignores duplicates.
                    AddEvent(SlimEvent.ConnectedDeviceChanged);

                    pads.Remove(pad);
                    continue;
                }

                pad.Update();
            }
        }

        private void AddEvent(SlimEvent p_event)
        {
            if (this._slim_event.Contains(p_event) == false)
            {
                this._slim_event.Add(p_event);
            }
        }

        /// <summary>
        /// Events come out oldest first. An empty queue gives SlimEvent.None, so callers can loop
        /// until they see it.
        /// </summary>
        public SlimEvent PollEvent()
        {
            if (this._slim_event.Count == 0)
                return SlimEvent.None;

            SlimEvent out_event = this._slim_event[0];

            this._slim_event.RemoveAt(0);

            return out_event;
        }

        private IList<DeviceInstance> GetDevices()
        {
            IList<DeviceInstance> devices = input.GetDevices(DeviceClass.GameController, DeviceEnumerationFlags.AttachedOnly);

            for(int i=devices.Count-1; i >=0; i--)
            {
                string name = devices[i].ProductName;

                /* remove xbox pads */
                if(name.Contains("XINPUT") || name.ToLower().Contains("360 controller") || name.ToUpper().Contains("XBOX"))
                {
                    // The XINPUT test is case-sensitive, while the other two ignore case. Matching
                    // pads are left to XboxPad, which reads pads through GamePad.
                    devices.RemoveAt(i);
                    continue;
                }

                // A Joystick is opened here only to read its capabilities and HID flag. Devices
                // with no buttons, or that are not HID devices, are removed.
                using Joystick stick = new Joystick(input, devices[i].InstanceGuid);

                if( stick.Capabilities.ButtonCount == 0 || stick.Information.HumanInterfaceDevice == false)
                {
                    devices.RemoveAt(i);
                    continue;
                }   
            }

            return devices;
        }

        private void LoadSticks()
        {
            IList<DeviceInstance> devices = GetDevices();

            foreach (DeviceInstance device in devices)
            {
                // A device that fails to open with a DirectInputException is skipped, so the other
                // devices still load.
                try
                {
                    SlimPad pad = new SlimPad(new Joystick(this.input, device.InstanceGuid));

                    this.pads.Add(pad);
                }
                catch (SlimDX.DirectInput.DirectInputException)
                {
 
                }
            }
        }
	}
}
