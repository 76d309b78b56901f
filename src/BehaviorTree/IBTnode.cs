/*
 * Base of every behaviour-tree node. Run wraps the subclass's MyRun: before it, Run decides
 * whether this is a fresh run (OnNewRun) or a Running node coming back after skipped ticks
 * (ResumeRun); after it, Run records the result and the tick. Parents depend on that recorded
 * result, so nodes must always be driven through Run, never through MyRun directly. A static debug
 * mode prints an indented trace of every Run when it is switched on.
 */
using System;
using System.Collections.Generic;

namespace BehaviorTree
{
    /// <summary>
    /// The bare minimum to run this Behavior Tree framework.
    /// This node is like a function you can call that 
    /// returns a status.
    /// </summary>
    public abstract class IBTnode
    {
        #region debugrespective

        private string m_debug_name = "";
        private List<string> m_suffixes = new List<string>();

        /// <summary>
        /// NULL means the node has not run since it was built or since ResetResult. Any value other
        /// than Running makes the next Run a fresh start through OnNewRun.
        /// </summary>
        protected BTresult m_last_result = BTresult.NULL;
        /// <summary>
        /// Tick of the latest Run; -1 before the first.
        /// </summary>
        private int m_last_tick = -1;

        public void SetDebugName(string p_name)
        {
            m_debug_name = p_name;
        }

        protected void AddSuffix(string p_suffix)
        {
            m_suffixes.Add(p_suffix);
        }

        protected int LastTick
        {
            get { return m_last_tick; }
        }

        /// <summary>
        /// Shared by all nodes: the depth of Run calls in progress, used to indent trace output.
        /// </summary>
        private static int _debug_indent = 0;
        
        /// <summary>
        /// Static, so turning debugging on traces every tree that runs until _EndDebug.
        /// </summary>
        private static bool _debug = false;

        #endregion debugrespective

        /// <summary>
        /// This method is used internally. It is where the action is
        /// meant to take place, but the BTnode handles important preprocessing
        /// and postprocessing, namely the last_result status
        /// </summary>
        /// <returns>The status that this node is in.</returns>
        protected abstract BTresult MyRun(TickData p_data);

        /// <summary>
        /// THe status of the node.
        /// </summary>
        public BTresult last_result
        {
            get { return m_last_result; }
        }

        /// <summary>
        /// Call this in preparation for a new frame. This tells the node to 
        /// consider itself as ''finished'' right now.
        /// </summary>
        public virtual void ResetResult()
        {
            m_last_result = BTresult.NULL;
        }

        /// <summary>
        /// Call this to toggle the debugger on.
        /// </summary>
        public static void _BeginDebug()
        {
            _debug_indent = 0;
            _debug = true;
        }

        /// <summary>
        /// Call this to toggle the debugger off.
        /// </summary>
        public static void _EndDebug()
        {
            _debug = false;
        }

        /// <summary>
        /// The method you call to activate this node. The end of this method ends
        /// with a call to the code you implemented in the func MyRun.
        /// </summary>
        public virtual BTresult Run(TickData p_data)
        {
            // Counted even when tracing is off, so the depth is correct if debugging is switched
            // on partway through a tree.
            _debug_indent++;
            if (_debug)
            {
                begin_debug_print();
            }

            // True when the previous Run was not on the tick before this one. For example, last
            // run on tick 10: tick 11 continues normally, tick 15 counts as coming back.
            bool just_started = p_data.tick - 1 != m_last_tick;
            // A finished (or never-run) node always starts over, whatever tick it is.
            if (m_last_result != BTresult.Running)
            {
                OnNewRun();
            }
            // A node left Running on an earlier tick and not run since gets ResumeRun instead of
            // OnNewRun, letting it choose between restarting and carrying on. On the very first
            // Run, last tick -1 and tick 0 make just_started false, but OnNewRun still fires
            // because the result is NULL.
            if (m_last_result == BTresult.Running && just_started)
            {
                ResumeRun();
            }

            BTresult ret = MyRun(p_data);
            m_last_result = ret;
            // Recorded after MyRun, so during MyRun LastTick still holds the previous tick.
            m_last_tick = p_data.tick;

            if (_debug)
            {
                end_debug_print();
            }
            _debug_indent--;

            return ret;
        }

        /// <summary>
        /// Looks only at the stored result, so a node left Running and not run since still reports
        /// true.
        /// </summary>
        public bool IsRunning()
        {
            return m_last_result == BTresult.Running;
        }

        public bool IsRunningAccurate(int p_tick)
        {
            // True only if the node ran on p_tick and was Running then.
            return m_last_result == BTresult.Running && LastTick == p_tick;
        }

        public bool IsRunningAnyResult(int p_tick)
        {
            // True if the node ran on p_tick with any result.
            return LastTick == p_tick;
        }

        protected virtual void OnNewRun()
        {
        }

        protected virtual void ResumeRun()
        {
        }

        public virtual void OnDispose()
        {
        }

        private void begin_debug_print()
        {
            for (int ii = 0; ii < _debug_indent - 1; ++ii)
            {
                Console.Write("  .");
            }
            Console.Write("try: ");

            PrintName();

            Console.WriteLine();
        }

        private void end_debug_print()
        {
            for (int ii = 0; ii < _debug_indent; ++ii)
            {
                // Running or Success levels draw "---" and failed or unset ones draw dots, so
                // successful paths stand out in the trace.
                if (m_last_result == BTresult.Running || m_last_result == BTresult.Success)
                    Console.Write("---");
                else
                    Console.Write("  .");
            }
            PrintName();
            Console.WriteLine(" -> " + m_last_result.ToString());
        }

        private void PrintName()
        {
            Console.Write(GetType().Name + " ");
            foreach (string suffix in m_suffixes)
            {
                Console.Write(suffix + " ");
            }
            if (m_debug_name.Length > 0)
            {
                Console.Write(": " + m_debug_name);
            }
        }
    }
}
