/*
 * Owns the root of one tree and drives it. Each Run increments a tick counter, passes the delta
 * and that tick to the root in a new TickData, and caches the result for LastResult, which reads
 * NULL before the first run. Debug mode adds begin markers and console output around a run.
 */
using System;

namespace BehaviorTree
{
    class BTmanager
    {
        private IBTnode m_root_node;

        private bool m_debug;
        private int m_tick = 0;
        private BTresult m_last_result = BTresult.NULL;

        public BTmanager(IBTnode p_root_node)
            => m_root_node = p_root_node;

        ~BTmanager()
            => m_root_node.OnDispose();

        public void BeginDebug()
            => m_debug = true;

        public void EndDebug()
            => m_debug = false;



        public BTresult LastResult
        {
            get
            {
                return m_last_result;
            }
        }

        /// <summary>
        /// Only the delta is used. The incoming tick is replaced by this manager's own counter.
        /// </summary>
        public BTresult Run(TickData p_data)
            => Run(p_data.delta_time);

        public BTresult Run(float p_delta)
        {
            if (m_debug)
                IBTnode._BeginDebug();

            // The counter starts at 0 and is incremented before the root runs, so the first run
            // sees tick 1.
            m_tick++;
            BTresult result = m_root_node.Run(new TickData(p_delta, m_tick));

            if (m_debug)
            {
                Console.WriteLine("end");
                Console.WriteLine("");
            }
            IBTnode._EndDebug();



            m_last_result = result;

            return result;
        }

        public int GetTick() => m_tick;
        public void Reset()
        {
            // Only the root's result is reset. The tick counter and LastResult keep their values.
            m_root_node.ResetResult();
        }
    }
}
