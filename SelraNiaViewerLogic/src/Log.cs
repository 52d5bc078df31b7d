/*
 * Provides one shared log4net-backed logger for the viewer. The first read of Modal looks up a
 * settings file through GetSelraNiaSettingsPath and configures log4net from it. If no such file
 * exists, it configures log4net from an embedded resource instead, then writes a debug line and
 * creates the single Log instance. Every Debug, Info, Warn, Error and Fatal method afterwards
 * passes its arguments unchanged to the static log4net logger named "ABViewer", so callers reach
 * log4net through Log.Modal.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using log4net.Config;
using SelraNia.Viewer.Logic.Properties;

namespace SelraNia.Viewer.Logic
{
    /// <summary>
    /// Logger
    /// </summary>
    public class Log
    {
        /// <summary>
        /// Static log4net logger shared by all instances; it is assigned only inside the Modal
        /// getter, so the forwarding methods below need Modal to have been read once before they
        /// run.
        /// </summary>
        private static ILog Log4net { get; set; }

        /// <summary>
        /// Cached instance; while it is null, every read of Modal repeats the whole configuration.
        /// </summary>
        private static Log _Modal { get; set; } // Logger instance

        /// <summary>
        /// Logger instance
        /// </summary>
        public static Log Modal
        {
            get
            {

                // Configuration runs only while no instance is cached; later reads return the
                // cached instance without touching the file system.
                if (_Modal == null)
                {
                    var pluginPath = GetSelraNiaSettingsPath();
                    Log4net = LogManager.GetLogger("ABViewer");

                    // An empty path (no settings file found) is not given to FileInfo, which rejects it.
                    var settingFile = pluginPath.Length > 0 ? new FileInfo(pluginPath) : null;
                    // When no settings file is found, or the found path no longer exists,
                    // configuration comes from the manifest resource whose name is
                    // Resources.Log4Net.
                    if (settingFile != null && settingFile.Exists)
                        XmlConfigurator.Configure(settingFile);
                    else
                        XmlConfigurator.Configure(
                            Assembly.GetExecutingAssembly()
                                .GetManifestResourceStream(Resources.Log4Net));

                    // Written after configuration, so the message goes to the appenders just set
                    // up.
                    Log4net.Debug("SelraNia logging activated successfully.");

                    // Assigned last, so if configuration throws, _Modal stays null and the next
                    // read of Modal tries again.
                    _Modal = new Log();
                }

                return _Modal;
            }
        }

        /// <summary>
        /// Search order: ABViewerSettings.xml next to the executable, then ABSettings.xml in the
        /// registry install folder, then %AppData%\SelraNia\ABSettings.xml. Returns "" when none
        /// exists.
        /// </summary>
        public static string GetSelraNiaSettingsPath()
        {
            // Stays empty unless one of the three File.Exists checks succeeds, and is returned as
            // it is if any step throws.
            var abSettingsFilePath = "";
            try
            {
                var abViewerSettingsPath = UrlHelper.BaseDir + UrlHelper.ABViewerSettingsFileName;
                if (File.Exists(abViewerSettingsPath))
                {
                    abSettingsFilePath = abViewerSettingsPath;
                }
                else
                {
                    // GetSelraNiaFolder returns "" when no registry key is found; the path is then
                    // a bare "ABSettings.xml", resolved against the current directory.
                    var abSettingsPath = UrlHelper.GetSelraNiaFolder() + UrlHelper.ABSettingsFileName;
                    if (File.Exists(abSettingsPath))
                    {
                        abSettingsFilePath = abSettingsPath;
                    }
                    else
                    {
                        // For example, this yields <ApplicationData>\SelraNia\ABSettings.xml.
                        var abSettingsAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\SelraNia\" + UrlHelper.ABSettingsFileName;
                        if (File.Exists(abSettingsAppDataPath))
                        {
                            abSettingsFilePath = abSettingsAppDataPath;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This method runs inside the Modal getter before _Modal is set, so calling
                // Log.Modal here would re-enter the getter; failures are shown in a message box
                // instead, and the method still returns whatever path was set before the
                // exception.
                MessageBox.Show("ABViewer - Error in " + MethodBase.GetCurrentMethod().Name + " \r\nError:" + ex);
            }
            return abSettingsFilePath;
        }

        #region " Modal boostrapper"

        /// <summary>
        /// Modal logging
        /// </summary>
        public void Debug(object message)
        {
            // Each method in this region hands its arguments straight to the matching log4net
            // call; whether anything is written depends on the levels in the configuration loaded
            // by Modal.
            Log4net.Debug(message);
        }

        /// <summary>
        /// Exception overloads give the exception to log4net apart from the message, so appenders
        /// can render it with its stack trace.
        /// </summary>
        public void Debug(object message, Exception exception)
        {
            Log4net.Debug(message, exception);
        }

        public void DebugFormat(string format, object arg0)
        {
            Log4net.DebugFormat(format, arg0);
        }

        /// <summary>
        /// The params overloads pass the array on as is; the one-, two- and three-argument
        /// overloads let callers skip building an array.
        /// </summary>
        public void DebugFormat(string format, params object[] args)
        {
            Log4net.DebugFormat(format, args);
        }

        /// <summary>
        /// Provider overloads format the message with the given culture rather than the current
        /// one.
        /// </summary>
        public void DebugFormat(IFormatProvider provider, string format, params object[] args)
        {
            Log4net.DebugFormat(provider, format, args);
        }

        public void DebugFormat(string format, object arg0, object arg1)
        {
            Log4net.DebugFormat(format, arg0, arg1);
        }

        public void DebugFormat(string format, object arg0, object arg1, object arg2)
        {
            Log4net.DebugFormat(format, arg0, arg1, arg2);
        }

        public void Error(object message)
        {
            Log4net.Error(message);
        }

        public void Error(object message, Exception exception)
        {
            Log4net.Error(message, exception);
        }

        public void ErrorFormat(string format, object arg0)
        {
            Log4net.ErrorFormat(format, arg0);
        }

        public void ErrorFormat(string format, params object[] args)
        {
            Log4net.ErrorFormat(format, args);
        }

        public void ErrorFormat(IFormatProvider provider, string format, params object[] args)
        {
            Log4net.ErrorFormat(provider, format, args);
        }

        public void ErrorFormat(string format, object arg0, object arg1)
        {
            Log4net.ErrorFormat(format, arg0, arg1);
        }

        public void ErrorFormat(string format, object arg0, object arg1, object arg2)
        {
            Log4net.ErrorFormat(format, arg0, arg1, arg2);
        }

        public void Fatal(object message)
        {
            Log4net.Fatal(message);
        }

        public void Fatal(object message, Exception exception)
        {
            Log4net.Fatal(message, exception);
        }

        public void FatalFormat(string format, object arg0)
        {
            Log4net.FatalFormat(format, arg0);
        }

        public void FatalFormat(string format, params object[] args)
        {
            Log4net.FatalFormat(format, args);
        }

        public void FatalFormat(IFormatProvider provider, string format, params object[] args)
        {
            Log4net.FatalFormat(provider, format, args);
        }

        public void FatalFormat(string format, object arg0, object arg1)
        {
            Log4net.FatalFormat(format, arg0, arg1);
        }

        public void FatalFormat(string format, object arg0, object arg1, object arg2)
        {
            Log4net.FatalFormat(format, arg0, arg1, arg2);
        }

        public void Info(object message)
        {
            Log4net.Info(message);
        }

        public void Info(object message, Exception exception)
        {
            Log4net.Info(message, exception);
        }

        public void InfoFormat(string format, object arg0)
        {
            Log4net.InfoFormat(format, arg0);
        }

        public void InfoFormat(string format, params object[] args)
        {
            Log4net.InfoFormat(format, args);
        }

        public void InfoFormat(IFormatProvider provider, string format, params object[] args)
        {
            Log4net.InfoFormat(provider, format, args);
        }

        public void InfoFormat(string format, object arg0, object arg1)
        {
            Log4net.InfoFormat(format, arg0, arg1);
        }

        public void InfoFormat(string format, object arg0, object arg1, object arg2)
        {
            Log4net.InfoFormat(format, arg0, arg1, arg2);
        }

        public void Warn(object message)
        {
            Log4net.Warn(message);
        }

        public void Warn(object message, Exception exception)
        {
            Log4net.Warn(message, exception);
        }

        public void WarnFormat(string format, object arg0)
        {
            Log4net.WarnFormat(format, arg0);
        }

        public void WarnFormat(string format, params object[] args)
        {
            Log4net.WarnFormat(format, args);
        }

        public void WarnFormat(IFormatProvider provider, string format, params object[] args)
        {
            Log4net.WarnFormat(provider, format, args);
        }

        public void WarnFormat(string format, object arg0, object arg1)
        {
            Log4net.WarnFormat(format, arg0, arg1);
        }

        public void WarnFormat(string format, object arg0, object arg1, object arg2)
        {
            Log4net.WarnFormat(format, arg0, arg1, arg2);
        }

        #endregion " Modal boostrapper"
    }
}
