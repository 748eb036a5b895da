/*
 * Every log call goes through Write, which does nothing until LogHelperInit has stored enabled
 * settings, then builds the file path from the current AppName and appends one line under a lock,
 * so writes from several threads of this process never interleave.
 */
using System;
using System.IO;

namespace LanleVel.Log
{
    /// <summary>
    /// Appends timestamped lines to %LocalAppData%\AppName\Log\AppName.log while logging is
    /// enabled. Nothing is written before LogHelperInit.
    /// </summary>
    public static class LogHelper
    {
        private static readonly object sync = new object();
        private static LogParamModel param;

        public static void LogHelperInit(LogParamModel model)
        {
            // The model is kept by reference, so later changes to its IsLogEnabled or AppName
            // apply from the next write.
            param = model;
        }

        public static void LogInfo(string message)
        {
            Write("INFO", message);
        }

        public static void LogError(string message)
        {
            Write("ERROR", message);
        }

        /// <summary>
        /// Logs the exception with its type, message and stack trace.
        /// </summary>
        public static void LogError(Exception ex)
        {
            Write("ERROR", ex.ToString());
        }

        private static void Write(string level, string message)
        {
            if (param == null || !param.IsLogEnabled)
            {
                return;
            }
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), param.AppName, "Log");
            // The timestamp is local time with milliseconds, and the trailing newline keeps each
            // message on its own line.
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, level, message, Environment.NewLine);
            lock (sync)
            {
                // Creating the folder on every write recreates it if it was deleted between calls.
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, param.AppName + ".log"), line);
            }
        }
    }
}
