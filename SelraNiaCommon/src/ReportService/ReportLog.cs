using System;
using SelraNia.Common.Config;
using SelraNia.Common.Helpers;

namespace SelraNia.Common.ReportService {
    /// <summary>
    /// Process-wide singleton that writes report exceptions to the server or client log, depending
    /// on where it runs.
    /// </summary>
    public class ReportLog {
        private readonly Logging.Log.InnerLog eventLog;
        private static readonly ReportLog instance = new ReportLog();

        /// <summary>
        /// Errors are swallowed, so eventLog can stay null. Write then reports false instead of
        /// throwing.
        /// </summary>
        private ReportLog() {
            try {
                eventLog = GlobalSettings.IsServer ? SelraNia.Common.Logging.Log.ServerLog : SelraNia.Common.Logging.Log.ClientLog;
                eventLog.DebugFormat("Initializing report log. IsServer = {0}.", GlobalSettings.IsServer);
            } catch (System.Exception) {
                // Can not write to log.
            }
        }


        /// <summary>
        /// A Singleton property for ReportLog.
        /// </summary>
        public static ReportLog Instance {
            get { return instance; }
        }

        /// <summary>
        /// Writes an exception to the report log.
        /// </summary>
        /// <param name="ex">Exception to write.</param>
        /// <param name="type">Type of the event.</param>
        /// <returns>Is the exception successfully logged (false means exception wasn't logged).</returns>
        public Boolean Write(Exception ex, EventType type) {
            if (eventLog == null)
                return false;

            var report = ex.ToString();

            // Other event types are not logged, yet Write still returns true.
            switch (type) {
                case EventType.Information:
                    eventLog.Info(report);
                    break;
                case EventType.Warning:
                    eventLog.Warn(report);
                    break;
                case EventType.Error:
                    eventLog.Error(report);
                    break;
            }

            return true;
        }

    }
}
