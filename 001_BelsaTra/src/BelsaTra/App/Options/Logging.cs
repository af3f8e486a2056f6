/*
 * Appends timestamped lines to log.txt in the user folder, but only while the stored logging
 * switch is on. The switch is read on every call, so turning it on or off takes effect
 * immediately.
 */
using System;
using System.IO;

namespace BelsaTra.App.Options
{
    public class Logging
    {
        private static Logging instance;
        private readonly object sync = new object();

        public static Logging Instance
        {
            get { return instance ?? (instance = new Logging()); }
        }

        public string LogPath
        {
            get { return Path.Combine(Application.Instance.UserPath, "log.txt"); }
        }

        public void WriteLine(string text)
        {
            if (!Application.Instance.AppData.EnableLogging)
            {
                return;
            }
            // The lock stops appends from different threads in this process from overlapping.
            lock (sync)
            {
                // The timestamp is local time, to the millisecond.
                File.AppendAllText(LogPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text + Environment.NewLine);
            }
        }
    }
}
