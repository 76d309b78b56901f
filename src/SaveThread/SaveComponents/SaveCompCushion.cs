/*
 * Wraps one save component so that data read from a file without that component still yields
 * usable defaults. The first read of Save calls GetDefault on a new T and marks the cushion as
 * initialized.
 */
using System;

namespace JumpKing.SaveThread.SaveComponents
{
    /// <summary>
    /// cushion for when you add new components to save section
    /// </summary>
    [Serializable]
    public struct SaveCompCushion<T> where T : struct, ISaveable<T>
    {
        public bool initialized;
        public T m_save;

        public T Save
        {
            get
            {
                if (!initialized)
                {
                    initialized = true;
                    // The getter changes the struct, so the initialization only sticks when Save
                    // is read from a stored field or variable, not from a temporary copy.
                    Initialize();
                }

                return m_save;
            }

            set
            {
                m_save = value;
            }
        }

        public void Initialize()
        {
            initialized = true;
            this.m_save = new T().GetDefault();
        }
    }
}
