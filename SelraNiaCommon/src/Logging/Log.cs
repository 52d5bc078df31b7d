/*
 * Wraps one process-wide log4net logger behind lazily created static accessors and forwards
 * logging calls to it. The first accessor that runs (OldClientLog, ClientLog, ServerLog,
 * DistributionLog, MailListener or GetLog) builds the single Log instance. It names the logger
 * after the assembly that invoked that accessor and picks the configuration source: the log4net
 * section inside ABSettings.XML in the settings directory, the application's config file, or
 * log4net's default configuration. Every later accessor returns that same instance, whatever
 * source it would have chosen itself. Log methods and the nested InnerLog forwarder both write
 * through the shared singleton's ILog, and Error and Fatal calls first write an Info line with the
 * assembly and file version.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Text;
using Microsoft.Win32;
using System.Xml;

using log4net;
using log4net.Config;

namespace SelraNia.Common.Logging
{
    /// <summary>
    /// Implements a proxy for
    /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog.html">ILog</see>
    /// by using the Singleton pattern.
    /// 
    /// <p>
    /// Initializes logging the very first time either <code>GetLog</code> method is called, by checking whether the singleton object is <code>null</code>.
    /// This is done by loading the configuration file on the fly.
    /// </p>
    /// 
    /// <p>
    /// The <code>Log</code> instance should not be used if the log4net was initialized with a configurator (by using log4net's XmlConfigurator)
    /// e.g. in the Web environment.<br/>
    /// A configurator's configuration file is preferred to the log configuratio(AssemblyInfo.cs).
    /// </p>
    /// </summary>
    public class Log
    {
        /// <summary>
        /// File name joined with GetSelraNiaSettingsDir() by OldClientLog and ClientLog. Because it
        /// ends in .XML, the path constructor first tries to read a log4net element embedded in it
        /// before treating it as a plain log4net file.
        /// </summary>
        private const string clientConfigFile = "ABSettings.XML";
        private const string distributionConfigFile = "App.config";

        #region Fields

        /// <summary>
        /// Log4Net object used for logging
        /// </summary>
        private ILog log;
        /// <summary>
        /// The one shared instance, created at most once under the type lock. Whichever accessor
        /// creates it fixes the logger name and configuration; for example, if ServerLog runs
        /// first, a later ClientLog call returns the same app-config-based logger and never reads
        /// ABSettings.XML.
        /// </summary>
        private static Log singleton;

        /// <summary>
        /// Stateless forwarder returned by ClientLog and ServerLog. It keeps no logger of its own:
        /// each call reads Log.singleton when it runs, so its methods are usable only after one of
        /// the accessors has assigned the singleton.
        /// </summary>
        private static InnerLog singletonInner = new InnerLog();
        
        #endregion Fields

        #region Getters

        /// <summary>
        /// Returns the raw log4net ILog configured from ABSettings.XML in the settings directory.
        /// Unlike ClientLog it has no fallback, so an exception from the directory lookup or the
        /// constructor reaches the caller and the singleton stays null.
        /// </summary>
        public static log4net.ILog OldClientLog
        {
            get
            {
                if (singleton == null)
                {
                    // Double-checked locking: the outer test skips the lock once the instance
                    // exists, and the inner test stops a thread that waited on the lock from
                    // building a second instance and configuring log4net again.
                    lock (typeof(Log))
                    {
                        if (singleton == null)
                        {
                            // get app directory (after install and setup):
                            string installDir = GetSelraNiaSettingsDir();

                            // GetCallingAssembly inside the getter yields the assembly whose code
                            // read this property, so that assembly's name becomes the logger name.
                            singleton = new Log(Assembly.GetCallingAssembly().GetName().Name, Path.Combine(installDir, clientConfigFile));
                        }
                    }
                }

                return singleton.log;
            }
        }

        /// <summary>
        /// Same setup as OldClientLog, but returns the InnerLog forwarder and survives setup
        /// failures. Any exception is reported to the Windows event log, and if no instance was
        /// assigned, the logger is configured from the application config file instead.
        /// </summary>
        public static InnerLog ClientLog
        {
            get
            {
                if (singleton == null)
                {
                    lock (typeof(Log))
                    {
                        try
                        {
                            if (singleton == null)
                            {
                                string installDir = GetSelraNiaSettingsDir();

                                singleton = new Log(Assembly.GetCallingAssembly().GetName().Name, Path.Combine(installDir, clientConfigFile));
                            }
                        }
                        catch (Exception ex)
                        {
                            // The full exception text, stack trace included, is kept so the event
                            // log entry shows where setup failed.
                            string message = @"SelraNia could not open log file." + "\r\n" + ex.ToString();
                            try
                            {
                                // Writes under the event source "SelraNia". The write has its own
                                // catch so a failing event log write does not stop the fallback
                                // below.
                                EventLog.WriteEntry("SelraNia", message);
                            }
                            catch (Exception)
                            {
                            }
                            // Falls back to configuring from the application config file, with the
                            // logger still named after the calling assembly.
                            if (singleton == null)
                            {
                                singleton = new Log(Assembly.GetCallingAssembly().GetName().Name);
                            }
                        }
                    }
                }

                return singletonInner;
            }
        }


        /// <summary>
        /// Configures only from the application's own config file through log4net's default
        /// XmlConfigurator.Configure, never looks at the settings directory, and returns the shared
        /// forwarder.
        /// </summary>
        public static InnerLog ServerLog
        {
            get
            {
                if (singleton == null)
                {
                    lock (typeof(Log))
                    {
                        if (singleton == null)
                        {
                            singleton= new Log(Assembly.GetCallingAssembly().GetName().Name);
                        }
                    }
                }

                return singletonInner;
            }
        }

        /// <summary>
        /// Configures from the file the current AppDomain reports as its configuration file. Such a
        /// path ends in .config, e.g. Service.exe.config, so the constructor skips the
        /// embedded-section attempt and, if the file exists, passes it to log4net whole.
        /// </summary>
        public static Log DistributionLog
        {
            get
            {
                if (singleton == null)
                {
                    lock (typeof(Log))
                    {
                        if (singleton == null)
                        {
                            // The AppDomain data slot holds the configuration file path as an
                            // object; ToString turns it into the path string.
                            singleton= new Log(Assembly.GetCallingAssembly().GetName().Name, AppDomain.CurrentDomain.GetData("APP_CONFIG_FILE").ToString());
                        }
                    }
                }

                return singleton;
            }
        }

        public static Log MailListener
        {
            get
            {
                // Here DistributionLog is read from inside Log itself, so its GetCallingAssembly
                // call sees this getter rather than the outside caller when building the logger
                // name.
                return Log.DistributionLog;
            }
        }

        #endregion Getters

        #region Log4Net methods

        /// <summary>
        /// The Is*Enabled properties forward log4net's level checks so callers can skip building
        /// costly messages that the configured level would drop.
        /// </summary>
        public bool IsDebugEnabled
        {
            get { return this.log.IsDebugEnabled; }
        }

        public bool IsInfoEnabled
        {
            get { return this.log.IsInfoEnabled; }
        }

        public bool IsWarnEnabled
        {
            get { return this.log.IsWarnEnabled; }
        }

        public bool IsErrorEnabled
        {
            get { return this.log.IsErrorEnabled; }
        }

        public bool IsFatalEnabled
        {
            get { return this.log.IsFatalEnabled; }
        }

        #endregion Log4Net methods

        #region Constructors

        private Log() 
        {
        }

        /// <summary>
        /// Configures log4net from the application's config file, then writes a Debug line through
        /// the new configuration. That line appears only if Debug is enabled for this logger.
        /// </summary>
        private Log(string loggerName)
        {
            if (this.log == null)
            {
                this.log = LogManager.GetLogger(loggerName);
                XmlConfigurator.Configure();
                this.log.Debug("SelraNia logging activated successfully.");
            }
        }

        /// <summary>
        /// Chooses among three configuration sources in order: the first log4net element inside an
        /// .XML file, the file itself as a log4net config, and log4net's default configuration when
        /// the path does not exist.
        /// </summary>
        private Log(string loggerName, string configFilePath)
        {

            if (this.log == null)
            {
                this.log = LogManager.GetLogger(loggerName);

                // Stays false unless a log4net element was found and applied. Every other outcome,
                // whether a non-XML path, a missing element, or a read or parse error, goes to the
                // file-based step below.
                bool couldReadFromXml = false;

                // The path counts as XML only when the first ".XML" occurrence, compared in upper
                // case, ends the string. For C:\SelraNia\ABSettings.XML both sides equal its
                // length minus 4. For App.config, IndexOf gives -1 against 10 - 4 = 6, so it skips
                // to the fallback.
                try
                {
                    // try to remove the &
                    if (configFilePath.ToUpper().IndexOf(".XML") ==
                        configFilePath.ToUpper().Length - ".XML".Length)
                    {
                        // Parses the file itself rather than pointing log4net at it, because the
                        // log4net section sits inside a larger settings document.
                        XmlDocument doc = new XmlDocument();
                        // A null XmlResolver means no external DTD or entity is fetched while the
                        // document loads.
                        doc.XmlResolver = null;
                        string allText = File.ReadAllText(configFilePath);

                        // Every ampersand is replaced with a fixed text before parsing, so a bare
                        // & anywhere in the settings file does not make LoadXml throw. The
                        // replacement applies inside the log4net section too, so an & written
                        // there reaches log4net as that text.
                        allText = allText.Replace("&", "%38");

                        doc.LoadXml(allText);
                        // Searches the whole document for log4net elements at any depth; only the
                        // first is used.
                        XmlNodeList nodes = doc.GetElementsByTagName("log4net");
                        if (nodes.Count > 0)
                        {
                            XmlDocument log4netDoc = new XmlDocument();
                            log4netDoc.XmlResolver = null;
                            // The element is copied into a document of its own via OuterXml, so
                            // log4net receives a root element with no surrounding settings.
                            log4netDoc.LoadXml(nodes.Item(0).OuterXml);

                            // From here on log4net uses only this section, and couldReadFromXml
                            // then skips the file-based step.
                            XmlConfigurator.Configure(log4netDoc.DocumentElement);
                            couldReadFromXml = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Covers read errors and parse errors. The message names the path so the event
                    // log entry shows which file failed.
                    string message = @"SelraNia could not open log file by " + configFilePath + " as xml file." + "\r\n" + ex.ToString();
                    try
                    {
                        EventLog.WriteEntry("SelraNia", message);
                    }
                    catch (Exception)
                    {
                    }
                }
                // If the path exists, log4net reads that file directly, which is the route for
                // App.config-style files. Otherwise log4net's default source, the application
                // config file, is used.
                if (!couldReadFromXml)
                {
                    // check if the log configuration file exists
                    FileInfo configFile = new FileInfo(configFilePath);
                    if (configFile.Exists)
                    {
                        XmlConfigurator.Configure(configFile);
                    }
                    else
                    {
                        XmlConfigurator.Configure();
                    }
                }
                // Written after configuration so it goes through the appenders just set up.
                this.log.Debug("SelraNia logging activated successfully.");
            }
        }

        #endregion Constructors

        #region Utilities

        /// <summary>
        /// Search order: HKLM\Software\SelraNia\SelraNia\InstallDir, then the same key under
        /// Software\Wow6432Node, then %ProgramFiles%\SelraNia, then %ProgramFiles(x86)%\SelraNia.
        /// </summary>
        public static string GetSelraNiaSettingsDir()
        {
            string installDir = "";
            // OpenSubKey returns null for a missing key, so each level is checked, and a missing
            // key leaves installDir empty.
            RegistryKey dir = Registry.LocalMachine.OpenSubKey("Software");
            if (dir != null)
            {
                RegistryKey dir2 = dir.OpenSubKey("SelraNia");
                // The Wow6432Node branch is tried only when Software\SelraNia is absent. If that
                // key exists but lacks the inner SelraNia subkey or the InstallDir value, the
                // lookup goes straight to the ProgramFiles fallback.
                if (dir2 == null)
                {
                    RegistryKey dir2_1 = dir.OpenSubKey("Wow6432Node");
                    if (dir2_1 != null)
                    {
                        dir2 = dir2_1.OpenSubKey("SelraNia");
                    }
                }

                if (dir2 != null)
                {
                    // The InstallDir value is read from a SelraNia subkey of the first SelraNia
                    // key.
                    RegistryKey dir3 = dir2.OpenSubKey("SelraNia");
                    if (dir3 != null)
                    {
                        object installDirValue = dir3.GetValue("InstallDir");
                        if (installDirValue != null)
                        {
                            // The registry value is converted with ToString, so a value of any
                            // registry type is taken as the path text.
                            installDir = installDirValue.ToString();
                        }
                    }
                }
            }

            
            // An empty InstallDir value is handled the same as a missing one.
            if (string.IsNullOrEmpty(installDir))
            {
                string settingsDir = Environment.GetEnvironmentVariable("ProgramFiles");
                installDir = System.IO.Path.Combine(settingsDir, "SelraNia");
                // Only the ProgramFiles candidate is checked for existence. The ProgramFiles(x86)
                // path is returned without a check, so the result may name a directory that does
                // not exist.
                if (!System.IO.Directory.Exists(installDir))
                {
                    // If ProgramFiles(x86) is not set, Path.Combine receives null and throws
                    // ArgumentNullException, which ClientLog catches and OldClientLog passes on to
                    // its caller.
                    settingsDir = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
                    installDir = System.IO.Path.Combine(settingsDir, "SelraNia");
                }
            }

            return installDir;
        }

        /// <summary>
        /// Reads the file path of the root logger's first appender in the default repository. This
        /// needs the repository to be a Hierarchy and that appender to be a log4net FileAppender;
        /// RollingFileAppender derives from it.
        /// </summary>
        public string GetLogPath()
        {
            log4net.Repository.Hierarchy.Hierarchy h = log4net.LogManager.GetRepository() as log4net.Repository.Hierarchy.Hierarchy;
            log4net.Repository.Hierarchy.Logger l = h.Root;
            log4net.Appender.FileAppender a = l.Appenders[0] as log4net.Appender.FileAppender;
            string logLocation = a.File;
            return logLocation;
        }
        #endregion Utilities

        #region Singleton method wrappers for ILog methods


        /// <summary>
        /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.Debug(System.Object)">ILog.Debug</see>
        /// </summary>
        public void Debug(Object message)
        {
            this.log.Debug(message);
        }

        /// <summary>
        /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.Debug(System.Object,System.Exception)">ILog.Debug</see>
        /// </summary>
        public void Debug(Object message, System.Exception t)
        {
            this.log.Debug(message, t);
        }

        /// <summary>
        /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.DebugFormat(System.String,System.Object[])">ILog.Debug</see>
        /// </summary>
        public void DebugFormat(String format, params Object[] args)
        {
            this.log.DebugFormat(format, args);
        }

        /// <summary>
        /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.Error(System.Object)">ILog.Error</see>
        /// </summary>
        public void Error(Object message)
        {
            // Each Error and Fatal call first writes the cached version string at Info level, so
            // the version line appears before the error only when Info is enabled for this logger.
            this.log.Info(GetVersion());
            this.log.Error(message);
        }

        /// <summary>
        /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.Error(System.Object,System.Exception)">ILog.Error</see>
        /// </summary>
        public void Error(Object message, System.Exception t)
        {
            this.log.Info(GetVersion());
            this.log.Error(message, t);
        }

        /// <summary>
        /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.Fatal(System.Object)">ILog.Fatal</see>
        /// </summary>
        public void Fatal(Object message)
        {
            this.log.Info(GetVersion());
            this.log.Fatal(message);
        }

        /// <summary>
        /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.Fatal(System.Object,System.Exception)">ILog.Fatal</see>
        /// </summary>
        public void Fatal(Object message, System.Exception t)
        {
            this.log.Info(GetVersion());
            this.log.Fatal(message, t);
        }

        /// <summary>
        /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.Info(System.Object)">ILog.Info</see>
        /// </summary>
        public void Info(Object message)
        {
            this.log.Info(message);
        }

        /// <summary>
        /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.Info(System.Object,System.Exception)">ILog.Info</see>
        /// </summary>
        public void Info(Object message, System.Exception t)
        {
            this.log.Info(message, t);
        }

        /// <summary>
        /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.Warn(System.Object)">ILog.Warn</see>
        /// </summary>
        public void Warn(Object message)
        {
            this.log.Warn(message);
        }

        /// <summary>
        /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.Warn(System.Object,System.Exception)">ILog.Warn</see>
        /// </summary>
        public void Warn(Object message, System.Exception t)
        {
            this.log.Warn(message, t);
        }

        /// <summary>
        /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.NDC_Methods.html#M:log4net.NDC.Push(System.String)">NDC.Push</see>
        /// </summary>
        public IDisposable AddWrapperText(string text)
        {
            // log4net's NDC.Push adds the text to this thread's nested diagnostic context and
            // returns a token. Disposing that token, e.g. at the end of a using block, pops the
            // text again.
            return log4net.NDC.Push(text);
        }
        #endregion Singleton method wrappers for ILog methods

        /// <summary>
        /// Same as ServerLog but returns the Log itself; it also configures from the application
        /// config file if it creates the instance.
        /// </summary>
        public static Log GetLog()
        {
            if (singleton == null)
            {
                lock (typeof(Log))
                {
                    if (singleton == null)
                    {
                        singleton = new Log(Assembly.GetCallingAssembly().GetName().Name);
                    }
                }
            }

            return singleton;
        }

        /// <summary>
        /// Formats the current call stack one frame per line, from the innermost call outward,
        /// starting with this method's own frame.
        /// </summary>
        public static string GetStackTrace()
        {
            StringBuilder sb = new StringBuilder();
            StackTrace ST = new StackTrace(true);
            StackFrame[] SF = ST.GetFrames();

            foreach (StackFrame sFrame in SF)
            {
                MethodBase mb = sFrame.GetMethod();
                // A frame becomes the declaring type, the method name and its parameters. Each
                // parameter's ParameterInfo text (type and name) is followed by ", ", including
                // the last, so two parameters end as "(p1, p2, )".
                sb.AppendFormat(" {0}.{1} (", mb.DeclaringType, mb.Name);
                ParameterInfo[] pi = mb.GetParameters();
                foreach (ParameterInfo p in pi)
                {
                    sb.Append(p + ", ");
                }
                sb.Append(")");
                sb.AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Cached version line, computed on first use and never recomputed, including the fallback
        /// text written when the lookup throws.
        /// </summary>
        private static string _version = null;
        private static string GetVersion()
        {
            if (string.IsNullOrEmpty(_version))
            {
                try
                {
                    AssemblyName assName = Assembly.GetExecutingAssembly().GetName();
                    // Versions come from the assembly that contains Log, not from the caller's;
                    // the file version comes from that assembly file's version resource.
                    FileVersionInfo fileversion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                    _version = "Assembly Version: " + assName.Version.ToString() + ", File Version: " + fileversion.FileVersion;
                }
                catch (Exception)
                {
                    // This text is non-empty, so a failed lookup is cached as well and not retried
                    // on each Error or Fatal call.
                    _version = "Assembly Version: ----";
                }
            }

            return _version;
        }

        /// <summary>
        /// Offers the same calls as Log plus extra *Format overloads. Each method forwards to the
        /// shared singleton's ILog and does nothing else, apart from Error and Fatal, which add the
        /// version line.
        /// </summary>
        public class InnerLog
        {

            #region Utilities

            /// <summary>
            /// Delegates to the instance method, so the same FileAppender requirement applies.
            /// </summary>
            public string GetLogPath()
            {
                return Log.singleton.GetLogPath();
            }
            #endregion Utilities

            #region Singleton method wrappers for ILog methods


            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.Debug(System.Object)">ILog.Debug</see>
            /// </summary>
            public void Debug(Object message)
            {
                Log.singleton.log.Debug(message);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.Debug(System.Object,System.Exception)">ILog.Debug</see>
            /// </summary>
            public void Debug(Object message, System.Exception exception)
            {
                Log.singleton.log.Debug(message, exception);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.DebugFormat(System.String,System.Object)">ILog.Debug</see>
            /// </summary>
            public void DebugFormat(String format, Object arg0)
            {
                // The fixed-argument overloads forward to the ILog overload with the same number
                // of arguments.
                Log.singleton.log.DebugFormat(format, arg0);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.DebugFormat(System.String,System.Object[])">ILog.Debug</see>
            /// </summary>
            public void DebugFormat(String format, params Object[] args)
            {
                Log.singleton.log.DebugFormat(format, args);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.DebugFormat(System.IFormatProvider,System.String,System.Object[])">ILog.Debug</see>
            /// </summary>
            public void DebugFormat(IFormatProvider provider, String format, params Object[] args)
            {
                Log.singleton.log.DebugFormat(provider, format, args);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Members.html#M:log4net.ILog.DebugFormat(System.String,System.Object,System.Object)">ILog.Debug</see>
            /// </summary>
            public void DebugFormat(String format, Object arg0, Object arg1)
            {
                Log.singleton.log.DebugFormat(format, arg0, arg1);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Members.html#M:log4net.ILog.DebugFormat(System.String,System.Object,System.Object,System.Object)">ILog.Debug</see>
            /// </summary>
            public void DebugFormat(String format, Object arg0, Object arg1, Object arg2)
            {
                Log.singleton.log.DebugFormat(format, arg0, arg1, arg2);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.Error(System.Object)">ILog.Error</see>
            /// </summary>
            public void Error(Object message)
            {
                // As in Log, the version line is written at Info level before the message.
                Log.singleton.log.Info(GetVersion());
                Log.singleton.log.Error(message);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.Error(System.Object,System.Exception)">ILog.Error</see>
            /// </summary>
            public void Error(Object message, System.Exception exception)
            {
                Log.singleton.log.Info(GetVersion());
                Log.singleton.log.Error(message, exception);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.ErrorFormat(System.String,System.Object)">ILog.Error</see>
            /// </summary>
            public void ErrorFormat(String format, Object arg0)
            {
                // The *Format variants for Error and Fatal write only the formatted message; no
                // version line is added.
                Log.singleton.log.ErrorFormat(format, arg0);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.ErrorFormat(System.String,System.Object[])">ILog.Error</see>
            /// </summary>
            public void ErrorFormat(String format, params Object[] args)
            {
                Log.singleton.log.ErrorFormat(format, args);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.ErrorFormat(System.IFormatProvider,System.String,System.Object[])">ILog.Error</see>
            /// </summary>
            public void ErrorFormat(IFormatProvider provider, String format, params Object[] args)
            {
                Log.singleton.log.ErrorFormat(provider, format, args);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Members.html#M:log4net.ILog.ErrorFormat(System.String,System.Object,System.Object)">ILog.Error</see>
            /// </summary>
            public void ErrorFormat(String format, Object arg0, Object arg1)
            {
                Log.singleton.log.ErrorFormat(format, arg0, arg1);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Members.html#M:log4net.ILog.ErrorFormat(System.String,System.Object,System.Object,System.Object)">ILog.Error</see>
            /// </summary>
            public void ErrorFormat(String format, Object arg0, Object arg1, Object arg2)
            {
                Log.singleton.log.ErrorFormat(format, arg0, arg1, arg2);
            }
            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.Fatal(System.Object)">ILog.Fatal</see>
            /// </summary>
            public void Fatal(Object message)
            {
                Log.singleton.log.Info(GetVersion());
                Log.singleton.log.Fatal(message);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.Fatal(System.Object,System.Exception)">ILog.Fatal</see>
            /// </summary>
            public void Fatal(Object message, System.Exception exception)
            {
                Log.singleton.log.Info(GetVersion());
                Log.singleton.log.Fatal(message, exception);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.FatalFormat(System.String,System.Object)">ILog.Fatal</see>
            /// </summary>
            public void FatalFormat(String format, Object arg0)
            {
                Log.singleton.log.FatalFormat(format, arg0);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.FatalFormat(System.String,System.Object[])">ILog.Fatal</see>
            /// </summary>
            public void FatalFormat(String format, params Object[] args)
            {
                Log.singleton.log.FatalFormat(format, args);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.FatalFormat(System.IFormatProvider,System.String,System.Object[])">ILog.Fatal</see>
            /// </summary>
            public void FatalFormat(IFormatProvider provider, String format, params Object[] args)
            {
                Log.singleton.log.FatalFormat(provider, format, args);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Members.html#M:log4net.ILog.FatalFormat(System.String,System.Object,System.Object)">ILog.Fatal</see>
            /// </summary>
            public void FatalFormat(String format, Object arg0, Object arg1)
            {
                Log.singleton.log.FatalFormat(format, arg0, arg1);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Members.html#M:log4net.ILog.FatalFormat(System.String,System.Object,System.Object,System.Object)">ILog.Fatal</see>
            /// </summary>
            public void FatalFormat(String format, Object arg0, Object arg1, Object arg2)
            {
                Log.singleton.log.FatalFormat(format, arg0, arg1, arg2);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.Info(System.Object)">ILog.Info</see>
            /// </summary>
            public void Info(Object message)
            {
                Log.singleton.log.Info(message);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.Info(System.Object,System.Exception)">ILog.Info</see>
            /// </summary>
            public void Info(Object message, System.Exception exception)
            {
                Log.singleton.log.Info(message, exception);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.InfoFormat(System.String,System.Object)">ILog.Info</see>
            /// </summary>
            public void InfoFormat(String format, Object arg0)
            {
                Log.singleton.log.InfoFormat(format, arg0);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.InfoFormat(System.String,System.Object[])">ILog.Info</see>
            /// </summary>
            public void InfoFormat(String format, params Object[] args)
            {
                Log.singleton.log.InfoFormat(format, args);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.InfoFormat(System.IFormatProvider,System.String,System.Object[])">ILog.Info</see>
            /// </summary>
            public void InfoFormat(IFormatProvider provider, String format, params Object[] args)
            {
                Log.singleton.log.InfoFormat(provider, format, args);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Members.html#M:log4net.ILog.InfoFormat(System.String,System.Object,System.Object)">ILog.Info</see>
            /// </summary>
            public void InfoFormat(String format, Object arg0, Object arg1)
            {
                Log.singleton.log.InfoFormat(format, arg0, arg1);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Members.html#M:log4net.ILog.InfoFormat(System.String,System.Object,System.Object,System.Object)">ILog.Info</see>
            /// </summary>
            public void InfoFormat(String format, Object arg0, Object arg1, Object arg2)
            {
                Log.singleton.log.InfoFormat(format, arg0, arg1, arg2);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.Warn(System.Object)">ILog.Warn</see>
            /// </summary>
            public void Warn(Object message)
            {
                Log.singleton.log.Warn(message);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.Warn(System.Object,System.Exception)">ILog.Warn</see>
            /// </summary>
            public void Warn(Object message, System.Exception exception)
            {
                Log.singleton.log.Warn(message, exception);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.WarnFormat(System.String,System.Object)">ILog.Warn</see>
            /// </summary>
            public void WarnFormat(String format, Object arg0)
            {
                Log.singleton.log.WarnFormat(format, arg0);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.WarnFormat(System.String,System.Object[])">ILog.Warn</see>
            /// </summary>
            public void WarnFormat(String format, params Object[] args)
            {
                Log.singleton.log.WarnFormat(format, args);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Methods.html#M:log4net.ILog.WarnFormat(System.IFormatProvider,System.String,System.Object[])">ILog.Warn</see>
            /// </summary>
            public void WarnFormat(IFormatProvider provider, String format, params Object[] args)
            {
                Log.singleton.log.WarnFormat(provider, format, args);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Members.html#M:log4net.ILog.WarnFormat(System.String,System.Object,System.Object)">ILog.Warn</see>
            /// </summary>
            public void WarnFormat(String format, Object arg0, Object arg1)
            {
                Log.singleton.log.WarnFormat(format, arg0, arg1);
            }

            /// <summary>
            /// <see href="http://logging.apache.org/log4net/sdk_docs/api/log4net.ILog_Members.html#M:log4net.ILog.WarnFormat(System.String,System.Object,System.Object,System.Object)">ILog.Warn</see>
            /// </summary>
            public void WarnFormat(String format, Object arg0, Object arg1, Object arg2)
            {
                // Like every forwarder here, this needs Log.singleton to be assigned; called
                // before any accessor has run, it fails because the field is still null.
                Log.singleton.log.WarnFormat(format, arg0, arg1, arg2);
            }
            #endregion Singleton method wrappers for ILog methods
        }
    }
}
