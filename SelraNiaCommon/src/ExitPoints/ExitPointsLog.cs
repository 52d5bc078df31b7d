/*
 * Static helper that sends exit-point log messages to the shared Log at a chosen level, prefixing
 * each with a fixed tag; every overload ends in the four-argument WriteEntry.
 */
using System;
using SelraNia.Common.Logging;

namespace SelraNia.Common.ExitPoints
{
    public class ExitPointsLog
    {
        public enum Level
        {
            Debug,
            Info,
            Error,
            Warn,
            Fatal
        }

        public static Log Instance
        {
            get
            {
                return Log.GetLog();
            }
        }

        public static void WriteEntry(string message, Level level)
        {
            // Null args means the message is written as is, so braces in it are not treated as
            // format items.
            WriteEntry(message, level, null);
        }

        public static void WriteEntry(string format, Level level, params object[] args)
        {
            WriteEntry(format, null, level, args);
        }

        public static void WriteEntry(string message, Exception error, Level level)
        {
            WriteEntry(message, error, level, null);
        }

        public static void WriteEntry(string format, Exception error, Level level, params object[] args)
        {
            string message = FormatMessage(format, args);

            switch (level)
            {
                case Level.Debug:
                    Instance.Debug(message, error);
                    break;
                case Level.Info:
                    Instance.Info(message, error);
                    break;
                case Level.Warn:
                    Instance.Warn(message, error);
                    break;
                case Level.Error:
                    Instance.Error(message, error);
                    break;
                case Level.Fatal:
                    Instance.Fatal(message, error);
                    break;
                default:
                    // Reached only for a level cast from an integer outside the enum's five
                    // members.
                    throw new NotImplementedException(level.ToString());
            }
        }

        private static string FormatMessage(string format, object[] args)
        {
            // For example, format 'Loading {0}.' with args ['x'] gives '<Exit points> Loading x.'.
            return string.Format("<Exit points> {0}", (args == null ? format : string.Format(format, args)));
        }
    }
}
