/*
 * Keeps a fixed-size history where index 0 is always the newest item and older items move toward
 * the end. Once full, pushing drops the oldest entry. For example, with MaxCount 3 holding
 * [a,b,c], pushing d gives [d,a,b].
 */
using System;
using Microsoft.Xna.Framework;

namespace JumpKing.Util
{
    class Buffer<T>
    {
        /// <summary>
        /// Number of slots holding real items, from 0 to MaxCount.
        /// </summary>
        int m_current_length;
        T[] m_buffer;

        public Buffer(int p_max_count)
        {
            m_buffer = new T[p_max_count];
            m_current_length = 0;
        }

        public void Reset()
        {
            // Only the count is cleared; old items stay in the array but can no longer be read.
            m_current_length = 0;
        }

        public void Push(T p_item)
        {
            if (ValidCount < MaxCount)
            {
                m_current_length++;
            }

            // Shifts items back one slot from the end. When the buffer is full, the last slot has
            // no slot after it, so its item is overwritten and lost.
            for (int ii = ValidCount - 1; ii >= 0 ; --ii)
            {
                if (ii < MaxCount-1)
                {
                    m_buffer[ii + 1] = m_buffer[ii];
                }
            }

            m_buffer[0] = p_item;
        }


        public T GetItem(int p_index)
        {
            if (p_index < 0 || p_index >= ValidCount)
            {
                throw new IndexOutOfRangeException();
            }
            return m_buffer[p_index];
        }

        public T GetFirst()
        {
            // An empty buffer returns default(T) here instead of throwing, unlike GetItem.
            if (ValidCount == 0)
            {
                return default(T);
            }

            return m_buffer[0];
        }

        public T GetLast()
        {
            if (ValidCount == 0)
            {
                return default(T);
            }

            return m_buffer[ValidCount - 1];
        }


        public int ValidCount
        {
            get { return m_current_length; }
        }

        public int MaxCount
        {
            get { return m_buffer.Length; }
        }
    }
}
