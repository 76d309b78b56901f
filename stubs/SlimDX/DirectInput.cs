/*
 * Stand-in for SlimDX.DirectInput, a Windows-only joystick API (a mixed-mode .NET Framework
 * assembly over DirectX) that cannot load on this runtime. It holds only the members the game
 * calls. GetDevices lists no devices, so the game's DirectInput path runs and finds no joystick;
 * keyboard and game pads are read through MonoGame instead.
 */
using System;
using System.Collections.Generic;

namespace SlimDX.DirectInput
{
    public enum DeviceClass
    {
        GameController,
    }

    public enum DeviceEnumerationFlags
    {
        AttachedOnly,
    }

    [Flags]
    public enum ObjectDeviceType
    {
        RelativeAxis = 1,
        Axis = 3,
    }

    public class DirectInputException : Exception
    {
    }

    public class DirectInput
    {
        public IList<DeviceInstance> GetDevices(DeviceClass p_class, DeviceEnumerationFlags p_flags)
        {
            return new List<DeviceInstance>();
        }
    }

    public class DeviceInstance
    {
        public Guid InstanceGuid { get; }
        public string ProductName { get; }
    }

    public class Capabilities
    {
        public int ButtonCount { get; }
    }

    public class DeviceInformation
    {
        public bool HumanInterfaceDevice { get; }
        public Guid InstanceGuid { get; }
        public Guid ProductGuid { get; }
    }

    public class DeviceProperties
    {
        public string InstanceName { get; }
    }

    public class DeviceObjectInstance
    {
        public ObjectDeviceType ObjectType { get; }
    }

    public class ObjectProperties
    {
        /// <summary>
        /// Does nothing here. In SlimDX it sets the range that the axis reports.
        /// </summary>
        public void SetRange(int p_min, int p_max)
        {
        }
    }

    public class JoystickState
    {
        public int X { get; }
        public int Y { get; }
        public int Z { get; }
        public int RotationX { get; }
        public int RotationY { get; }
        public int RotationZ { get; }

        public bool[] GetButtons()
        {
            return new bool[0];
        }

        public int[] GetPointOfViewControllers()
        {
            return new int[0];
        }
    }

    public class Joystick : IDisposable
    {
        /// <summary>
        /// The arguments are ignored and no device is opened. SlimDX, by contrast, binds the device
        /// with that instance GUID.
        /// </summary>
        public Joystick(DirectInput p_input, Guid p_instance)
        {
        }

        public Capabilities Capabilities { get; } = new Capabilities();
        public DeviceInformation Information { get; } = new DeviceInformation();
        public DeviceProperties Properties { get; } = new DeviceProperties();

        public void Acquire()
        {
        }

        public void Unacquire()
        {
        }

        public IList<DeviceObjectInstance> GetObjects()
        {
            return new List<DeviceObjectInstance>();
        }

        public ObjectProperties GetObjectPropertiesById(int p_id)
        {
            return new ObjectProperties();
        }

        /// <summary>
        /// Always a blank state in this stub: every axis reads 0 and there are no buttons or hats.
        /// SlimDX returns the device's polled state instead.
        /// </summary>
        public JoystickState GetCurrentState()
        {
            return new JoystickState();
        }

        public void Dispose()
        {
        }
    }
}
