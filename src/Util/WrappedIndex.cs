/*
 * An integer index that wraps into [0, length) whenever it is set.
 */
using System;

namespace JumpKing.Util
{
    class WrappedIndex
    {
        int m_length, _index;

        public WrappedIndex(int p_length)
        {
            m_length = p_length;
        }

        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                // Adds or subtracts the length until the value is in range: with length 4, setting
                // -1 gives 3 and setting 9 gives 1.
                _index = value;
                while (_index < 0)
                {
                    _index += m_length;
                }
                while (_index >= m_length)
                {
                    _index -= m_length;
                }
            }
        }
    }
}
