/*
 * Writes log lines to one text file per logger name in the user's data folder. LogManager caches
 * loggers by name under a lock, so every caller asking for a name shares one Logger. Logger
 * formats each entry with a timestamp and a level and appends it under a lock that all loggers
 * share.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Galbemex.Core.Diagnostics.Log
{
    /// <summary>
    /// Hands out one logger per name.
    /// </summary>
    public static class LogManager
    {
        /// <summary>
        /// Keys compare case-sensitively, so names that differ only in case get separate loggers.
        /// </summary>
        private static readonly Dictionary<string, Logger> s_loggers = new Dictionary<string, Logger>();

        public static Logger GetLogger(string name)
        {
            lock (s_loggers)
            {
                Logger logger;
                if (!s_loggers.TryGetValue(name, out logger))
                {
                    logger = new Logger(name);
                    s_loggers.Add(name, logger);
                }
                return logger;
            }
        }
    }

    /// <summary>
    /// Writes each entry, with its time and level, to "name.log" in the application's data folder.
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Static, so writes from all loggers in the process are serialized, not only writes from
        /// one name.
        /// </summary>
        private static readonly object s_fileLock = new object();
        private readonly string m_name;

        internal Logger(string name)
        {
            m_name = name;
        }

        public void Info(string message)
        {
            Write("INFO", message);
        }

        public void Error(string message)
        {
            Write("ERROR", message);
        }

        public void Error(string message, string details)
        {
            Write("ERROR", message + " " + details);
        }

        public void Error(string message, Exception exception)
        {
            Write("ERROR", message + " " + exception);
        }

        public void Fatal(string message, Exception exception)
        {
            Write("FATAL", message + " " + exception);
        }

        private void Write(string level, string message)
        {
            // Each entry is one line: local time to milliseconds, the level in brackets, then the
            // message.
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, level, message, Environment.NewLine);
            // A log that cannot be written must not take the caller down.
            try
            {
                lock (s_fileLock)
                {
                    // The data folder is read on each write, so changing AppConfig.DataFolder
                    // moves later entries. Only IO and access errors are swallowed; any other
                    // exception reaches the caller.
                    Directory.CreateDirectory(AppConfig.DataFolder);
                    File.AppendAllText(Path.Combine(AppConfig.DataFolder, m_name + ".log"), line);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
