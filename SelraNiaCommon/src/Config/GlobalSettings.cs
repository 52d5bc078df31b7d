using System.Diagnostics;
using System.Web;
using SelraNia.Common.Types;

namespace SelraNia.Common.Config
{
    /// <summary>
    /// Process-wide static state shared by the server, web and client hosts.
    /// </summary>
    public class GlobalSettings
    {
        private static bool serverChecked = false;
        private static bool isServer;
		private static bool isWebServer;
        private static SettingsCollection settingsCollection;
        private static string url;

        /// <summary>
        /// Static fields initialize in textual order. DBS is still null while its own Databases
        /// constructor runs, so that constructor falls back to the configuration file.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static Databases DBS = new Databases();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static Logic Logic = new Logic();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static private APIManager _apiManager;

        /// <summary>
        /// Created on first access. If the constructor throws, nothing is cached and the next
        /// access tries again.
        /// </summary>
        public static APIManager APIManager
        {
            get
            {
                if (_apiManager == null)
                {
                    _apiManager = new APIManager();
                }
                return _apiManager;
            }
        }
        /// <summary>
        /// The URL of the web application, all file paths are relative to this.
        /// </summary>
        public static string URL
        {
            [DebuggerNonUserCode]
            get
            {
                if (url != null)
                {
                    return url;
                }

                url = ServerSettings[AppSettings.APP_SETTINGS_WEB_URL[0]][AppSettings.APP_SETTINGS_WEB_URL[1]];

                if (url.Substring(url.Length - 1, 1) != "/")
                {
                    url = url + "/";
                }

                return url;
            }

            // The setter stores the value as given, without adding a trailing slash.
            [DebuggerNonUserCode]
            set { url = value; }
        }

        /// <summary>
        /// Runs in a client or server context.
        /// </summary>	
        public static bool IsServer
        {
            [DebuggerNonUserCode]
            get
            {
                // Detected only once, from the HttpContext of the first caller. Setting the
                // property marks it as checked, so detection never runs after that.
                if (!serverChecked)
                {
                    isServer = HttpContext.Current != null;
                    serverChecked = true;
                }

                return isServer;
            }
            [DebuggerNonUserCode]
            set
            {
                isServer = value;
                serverChecked = true;
            }
        }

        /// <summary>
        /// Used in module notification, handle connection differently.
        /// </summary>
        public static bool IsWebServer
        {
            [DebuggerNonUserCode]
            get
            {
                return isWebServer;
            }
            [DebuggerNonUserCode]
            set
            {
                isWebServer = value;
            }
        }

        /// <summary>
        /// Instructs SelraNia logics not to perform anything that would temper with dashboard data that is finalized/closed/deleted (e.g. indexing and caching)
        /// </summary>
        public static bool IsDashboard { get; set; }

        public static bool IsWebRegistration { get; set; }

        /// <summary>
        /// Running in a server context on the server side.
        /// </summary>
        public static bool IsServerContext
        {
            [DebuggerNonUserCode]
            get
            {
                // True whenever a SelraNia connection string is present, independent of
                // HttpContext.
                return (!string.IsNullOrEmpty(DBS.SelraNia));
            }
        }

        public static SettingsCollection ServerSettings
        {
            get
            {
                // A null or empty collection is fetched again on every access, so an empty result
                // is never cached.
                if (settingsCollection == null || settingsCollection.Count == 0)
                {
                    settingsCollection = Logic.GeneralLogic.Settings;
                }

                return settingsCollection;
            }
        }
    }
}
