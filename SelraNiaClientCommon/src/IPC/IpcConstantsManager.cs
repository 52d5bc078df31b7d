using System;
using System.Diagnostics;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Common.IPC {
    /// <summary>
    /// Manages and maintains URIs for all IPC processes.
    /// </summary>
    public static class IpcConstantsManager {

        private static string processPortName;
        private static string processURL;

        /// <summary>
        /// avail Notifier
        /// </summary>
        public const string AvailabilityNotifierUri = "availabilityNotifier.rem";

        /// <summary>
        /// Updates Notifier
        /// </summary>
        public const string UpdatesNotifierUri = "updatesNotifier.rem";

        /// <summary>
        /// Types Handler
        /// </summary>
        public const string TypesHandlerUri = "typeshandler.rem";

        /// <summary>
        /// Searches Handler
        /// </summary>
        public const string SearchesHandlerUri = "searcheshandler.rem";

        /// <summary>
        /// Uri for reports handler
        /// </summary>
        public const string ReportsHandlerUri = "reportshandler.rem";

        /// <summary>
        /// Uri for folders handler
        /// </summary>
        public const string FoldersHandlerUri = "foldershandler.rem";

        /// <summary>
        /// Uri for delegate agent handler
        /// </summary>
        public const string DelegateAgentHandlerUri = "delegateagenthandler.rem";

        /// <summary>
        /// Uri for polling handler
        /// </summary>
        public const string PollingHandlerUri = "pollinghandler.rem";

        /// <summary>
        /// Uri for entity handler
        /// </summary>
        public const string EntityHandlerUri = "entityhandler.rem";

        /// <summary>
        /// Uri for cache handler
        /// </summary>
        public const string CacheHandlerUri = "cachehandler.rem";

        /// <summary>
        /// Uri for lookupValue handler
        /// </summary>
        public const string LookupValueHandlerUri = "lookupvaluehandler.rem";

        /// <summary>
        /// Uri for scheduling handler
        /// </summary>
        public const string SchedulingHandlerUri = "schedulinghandler.rem";

        /// <summary>
        /// The uri for the <see cref="IClientDbHandler"/>.
        /// </summary>
        public const string ClientDbHandlerUri = "clientdbhandler.rem";

        /// <summary>
        /// The uri for the <see cref="IClientUpdateHandler"/>.
        /// </summary>
        public const string ClientUpdateHandlerUri = "clientupdatehandler.rem";

        /// <summary>
        /// The uri for the <see cref="IClientSettingsHandler"/>.
        /// </summary>
        public const string ClientSettingsHandlerUri = "clientsettingshandler.rem";

        /// <summary>
        /// The uri for the shell api.
        /// </summary>
        public const string ShellAPIUri = "SelraNiaIpcShellClientChannel.rem";


        /// <summary>
        /// Runs once per AppDomain, so the port name and URL are fixed for the process lifetime.
        /// </summary>
        static IpcConstantsManager() {
            processPortName = string.Empty;
            processURL = string.Empty;

            // Append session Id to make it unique.  

            string sessionString = "";
            try {
                // The Windows session ID keeps port names distinct between sessions.
                sessionString = Process.GetCurrentProcess().SessionId.ToString();
            } catch (Exception exc) {
                Log.ClientLog.Error("IpcConstantsManager Failed reading sessionID!!! ", exc);
                // On failure the session part is empty, so the name depends only on the user name.
                sessionString = "";
            }

            // The username is included so that each user gets its own port name.
            processPortName = "SelraNiaIpcProcess" + sessionString + System.Environment.GetEnvironmentVariable("USERNAME");

            string processName = "";
            try {
                processName = Process.GetCurrentProcess().ProcessName;
            } catch (Exception) {
                // We can do nothing
            }
                           
            // For example, session 1 and user "user" give "SelraNiaIpcProcess1user". An unset
            // USERNAME adds nothing to the name.
            Log.ClientLog.Debug("Process Name is " + processName + " and Process port name : " + processPortName);
            
            processURL = string.Format("ipc://{0}/", processPortName);
        }

        /// <summary>
        /// Returns the fully qualified URL of the IPC process port.
        /// </summary>
        public static string ProcessURL {
            get {
                return processURL;
            }
        }

        public static string ProcessPortName {
            get {
                return processPortName;
            }
        }

    }
}
