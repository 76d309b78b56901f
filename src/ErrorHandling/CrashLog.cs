/*
 * Appends timestamped error messages to a log file beside the program. The main thread and the
 * save thread both write to it, so writes are taken one at a time.
 */
using System;
using System.IO;

namespace ErrorHandling
{
    public class CrashLog
    {
        private string m_path;
        private object m_lock = new object();

        public CrashLog(string p_path)
        {
            m_path = p_path;
        }

        public void AddErrorMessage(string p_message)
        {
            lock (m_lock)
            {
                File.AppendAllText(m_path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + p_message + Environment.NewLine);
            }
        }
    }
}
