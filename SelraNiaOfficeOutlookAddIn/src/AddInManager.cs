/*
 * Runs the Outlook add-in's whole lifetime as a single shared instance: Outlook's connection
 * callbacks drive a load phase (Init_Main), a start phase (Start_Main) and a shutdown phase
 * (ShutDownAddIn, then Dispose). Settings come from local files where possible, and a blocking IPC
 * connection is opened only when those files are missing or unreadable. Otherwise the proxy
 * connects in the background and SetProxyInstance publishes it when ready. Two ManualResetEvents,
 * each guarded by a ReadWriteLock, let other threads block in PerformStartupBlock until IPC or the
 * add-in has started, and a timeout shuts the add-in down. IPC update events, COM exception
 * counting, ribbon XML, splash screen and thread culture handling all read the same startup flags
 * and managers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using SelraNia.Client.API;
using SelraNia.Client.Common;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.Interfaces.IpcProcess.Polling;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.Unmanaged;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Resources.Graphics;
using static SelraNia.Client.Resources.Graphics.ImagesByContext;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Config;
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Utilities;
using SelraNia.Common.Utilities.Threading;
using SelraNia.Common.Win32;
using SelraNia.Office.Common;
using SelraNia.Office.OutlookAddIn.Helpers;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;
using SelraNia.Office.OutlookAddIn.UI.Ribbon;
using SelraNia.Office.OutlookAddIn.UI.Resx;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using OutlookApp = Microsoft.Office.Interop.Outlook.Application;
using Explorer = Microsoft.Office.Interop.Outlook.Explorer;
using Explorers = Microsoft.Office.Interop.Outlook.Explorers;
using NameSpace = Microsoft.Office.Interop.Outlook.NameSpace;
using OlExchangeConnectionMode = Microsoft.Office.Interop.Outlook.OlExchangeConnectionMode;
using ABSettings = SelraNia.Client.Common.ABSettings.ABSettings;
using System.Diagnostics;

namespace SelraNia.Office.OutlookAddIn
{
    internal partial class AddInManager : UnmanagedResourceHandler
    {
        #region Constants

        /// <summary>
        /// Seconds that BlockDuringAddInStartup() waits for Start_Main to finish before treating
        /// startup as failed and shutting the add-in down.
        /// </summary>
        private const int DEFAULT_ADD_IN_STARTUP_TIMEOUT = 60;

        /// <summary>
        /// Seconds that BlockDuringIPCStartup() waits for SetProxyInstance to publish the proxy
        /// before treating IPC startup as failed.
        /// </summary>
        private const int DEFAULT_IPC_STARTUP_TIMEOUT = 60;

        #endregion

        #region Static Members

        /// <summary>
        /// Gets a singleton instance of the OutlookAddInManager.
        /// </summary>
        public static readonly AddInManager Instance = new AddInManager();

        #endregion

        #region Constructors

        /// <summary>
        /// Records the running assembly's version in ABVersion, and a fixed version threshold, as
        /// soon as Instance is created, before Outlook calls any connection method.
        /// </summary>
        public AddInManager()
        {
            ABVersion = Assembly.GetExecutingAssembly().GetName().Version;
            FirstVersionWithABVersionProperty = new Version(6, 5, 2);
        }
      
        #endregion

        #region Startup and shutdown

        #region Init

        #region fields

        /// <summary>
        /// Started at the top of Init_Main and ended in Start_Main's finally block, so the logged
        /// time spans both the load and the start phases.
        /// </summary>
        private LoggingTimer _startupTimer;

        /// <summary>
        /// Set only when Init_Main returns without throwing. AddIn_OnStartupComplete checks it so
        /// that Start_Main never runs after a failed load.
        /// </summary>
        private bool _initSuccessful;

        private SplashForm _splash;

        /// <summary>
        /// Reads the user settings dataset, either locally or through the proxy, and builds the
        /// thread culture from it.
        /// </summary>
        private readonly UserSettingsUtil _settingsUtil = new UserSettingsUtil();

        /// <summary>
        /// Opens the IPC connection. It is used synchronously (BeginInit with no callback, then
        /// EndInit) by Init_SyncIPCLoad, and asynchronously with IPCInitCompletedCallback by
        /// Start_Main.
        /// </summary>
        private readonly IpcInitializer _ipcInitializer = new IpcInitializer();

        /// <summary>
        /// Signalled and then closed and set to null at the end of Start_Main. A null value means
        /// add-in startup is over, and waiters in PerformStartupBlock return at once.
        /// </summary>
        private ManualResetEvent _whAddinStart = new ManualResetEvent(false);

        /// <summary>
        /// Readers hold this lock while they inspect or wait on _whAddinStart. The write lock is
        /// taken only to close and null the handle, so the handle is never disposed while a waiter
        /// holds it.
        /// </summary>
        private ReadWriteLock _whAddinStartLock = new ReadWriteLock(300, 1000);

        /// <summary>
        /// Set by PerformStartupBlock when a wait for add-in startup times out. After that, later
        /// waits throw AddInShutdownException at once instead of waiting again.
        /// </summary>
        private bool _addingStartTimedOut;

        /// <summary>
        /// Signalled, closed and nulled by SetProxyInstance once the proxy and client API are
        /// stored. A null value means the IPC startup wait is over.
        /// </summary>
        private ManualResetEvent _whIPCStart = new ManualResetEvent(false);

        private ReadWriteLock _whIPCStartLock = new ReadWriteLock(300, 1000);

        /// <summary>
        /// Set when a wait for IPC startup times out. ShouldDisplaySplashScreen reads it and the
        /// two IPC wait methods pass it by reference.
        /// </summary>
        private bool _ipcStartTimedOut;

        /// <summary>
        /// Passed to the proxy in IPCInitCompletedCallback. Its ReadyForUpdates flag is turned off
        /// while IPC_ItemsUpdated processes a chunk or after DisableOutlook runs, and turned on at
        /// the end of Start_Main.
        /// </summary>
        private readonly SystemEventsNotifier _notifier = new SystemEventsNotifier();

        #region Exception Handling
        /// <summary>
        /// Number of COM-related exceptions that triggers action in IncreaseComExceptionCounter.
        /// The first time the count is reached, a forced collection runs. The second time, the
        /// add-in is disabled.
        /// </summary>
        private const int COM_EXCEPTIONS_LIMIT = 3;
        private int _comExceptionCount;
        private object _lock = new object();
        #endregion

        /// <summary>
        /// Raw object Outlook passed to OnConnection. It is kept even when it is not an Outlook
        /// Application, so Init_GetApplicationName can report its type name in the error.
        /// </summary>
        private object _applicationObject;

        /// <summary>
        /// Holds the Explorers collection from Init_Main until ReleaseUnmanagedResources releases
        /// it at shutdown.
        /// </summary>
        private Explorers _explorers;

        /// <summary>
        /// The hidden InvokingForm created on the main thread by Start_CreateInvokerForm.
        /// RunInUIThread calls Invoke on it to marshal calls, such as ShutDownAddIn, back to that
        /// thread.
        /// </summary>
        private ISynchronizeInvoke _invoker;

        #endregion

        /// <summary>
        /// Load phase run from AddIn_OnConnection. The thread is named OL_MAIN first, because
        /// IsMainThread compares that name. Error handlers are attached before the application type
        /// check, so later failures are logged. User settings are loaded before ABSettings: if
        /// there is no local user settings file, Init_LoadUserSettings opens IPC synchronously,
        /// sets IPCStartupComplete, and Init_LoadABSettings then reads from the proxy.
        /// Init_SetThreadInfo runs last, because it needs both settings objects.
        /// </summary>
        private void Init_Main(object application)
        {
            _startupTimer = new LoggingTimer();
            _applicationObject = application;
            OutlookApplication = application as OutlookApp;
            Thread.CurrentThread.Name = "OL_MAIN";

            Init_LogAddInInfo();
            Init_TrySetCompatTextRendering();
            Init_AttachErrorEvents();

            // A host whose application object is not an Outlook Application fails here.
            // AddIn_OnConnection catches the exception and shuts the add-in down.
            if (OutlookApplication == null)
                throw new Exception(string.Format(Messages.Errors.ApplicationNotSupported, Init_GetApplicationName()));

            APIManager.AssemblyName = "SelraNia.Client.Logic";

            // Read once during loading. Start_RunAbortConditionCheck aborts startup when the
            // add-in is disabled, and GetRibbonXml returns no custom XML in that case.
            AddInEnabled = !AddinHelper.IsAddinDisabled();

            _explorers = OutlookApplication.Explorers;

            _appVersion = new Version(OutlookApplication.Version);
            OutlookCapabilities = new OutlookCapabilities(_appVersion);

            Init_LoadUserSettings();
            Init_LoadABSettings();

            Init_SetThreadInfo();

            // A command manager is created only when Outlook supports ribbons in explorers or
            // inspectors. Otherwise CommandManager stays null, and both Dispose and
            // RibbonReflectionInvoker handle that case.
            if(OutlookCapabilities.RibbonSupport || OutlookCapabilities.RibbonInspectorSupport)
                CommandManager = new RibbonCommandManager(OutlookCapabilities);
        }

        private Version _appVersion;

        /// <summary>
        /// Writes the Outlook version and the add-in's assembly and file versions between two
        /// separator lines at the start of the startup log.
        /// </summary>
        private void Init_LogAddInInfo()
        {
            LogSeperator();
           
            StartupDebug("SelraNia Outlook Add-in");

            var extAssembly = Assembly.GetExecutingAssembly();
            if(extAssembly == null)
                StartupDebug("Cannot get executing assembly");
            else
            {
                // Use the AssemblyVersion attribute for displaying the add-in name.
                // AssemblyFileVersion is not so good for this purpose.
                string extensionVersion = extAssembly.GetName().Version.ToString();

                // Log Outlook version
                StartupDebug(string.Format("Outlook Version:    {0}", OutlookApplication.Version));

                // Log file version of the assembly
                string location = extAssembly.Location;
                // An assembly loaded from bytes has no location, so the file version is logged
                // only when a path exists.
                if(location != null)
                {
                    string fileVersion = FileVersionInfo.GetVersionInfo(location).FileVersion;
                    StartupDebug(string.Format("SelraNia Version: {0} / {1}", extensionVersion, fileVersion));
                }
            }

            LogSeperator();
        }

        /// <summary>
        /// SetCompatibleTextRenderingDefault throws in WinForms once any window has been created in
        /// the process. Outlook or another add-in may already have done that, so a failure is only
        /// logged as a warning.
        /// </summary>
        private static void Init_TrySetCompatTextRendering()
        {
            try
            {
                Application.SetCompatibleTextRenderingDefault(false);
            }
            catch(Exception ex)
            {
                Log.ClientLog.Warn("Failed to set CompatibleTextRenderingDefault. " + ex.Message);
            }
        }

        /// <summary>
        /// Used only to build the unsupported-application error message. If reading the type fails,
        /// it falls back to the localized "Unknown" caption.
        /// </summary>
        private string Init_GetApplicationName()
        {
            try
            {
                return _applicationObject.GetType().Name;
            }
            catch
            {
                return Captions.Unknown;
            }
        }

        /// <summary>
        /// Both handlers route COM exceptions into IncreaseComExceptionCounter, so unhandled COM
        /// faults count toward disabling the add-in.
        /// </summary>
        private void Init_AttachErrorEvents()
        {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
        }

        /// <summary>
        /// Deserializes ABSettings from an XML file. The reader is closed in a finally block, even
        /// when deserialization fails. Any failure, including a bad path, is rethrown as one
        /// exception naming the file, which Init_LoadABSettings treats as an invalid file.
        /// </summary>
        private static ABSettings Init_LoadSettingsFromFile(string path)
        {
            try
            {
                var s = SerializerFactory.Instance.CreateSerializer(typeof(ABSettings));
                var stringSettings = new XmlTextReader(path);
                // Setting the resolver to null stops XmlTextReader from resolving external DTDs or
                // entities referenced by the file.
                stringSettings.XmlResolver = null;

                ABSettings loadedSettings;
                try
                {
                    loadedSettings = (ABSettings) s.Deserialize(stringSettings);
                }
                finally
                {
                    stringSettings.Close();
                }

                // Fills in settings that are not part of the XML, after deserialization and before
                // the object is returned.
                loadedSettings.GetNonSerializedSettings();

                return loadedSettings;
            }
            catch(Exception ex)
            {
                throw new Exception("Cannot load ABSettings file " + path, ex);
            }
        }

        /// <summary>
        /// Makes sure a settings file exists at appDataPath. An existing file is left untouched.
        /// Given settings are saved there. With null settings, the default file named by a fresh
        /// ABSettings is copied, and an exception is thrown if that source file is missing or the
        /// copy fails.
        /// </summary>
        private static void Init_EnsureABSettingsInAppData(string appDataPath, ABSettings settings)
        {
            if(File.Exists(appDataPath))
                return;

            if(settings != null)
            {
                ABSettingsUtil.SaveToFile(settings, appDataPath);
                return;
            }

            string settingsFile = new ABSettings().GetSettingsFileName();
            if(!File.Exists(settingsFile))
                throw new Exception(string.Format("File '{0}' does not exist.", settingsFile));

            try
            {
                File.Copy(settingsFile, appDataPath);
                StartupDebug(string.Format("Copied ABSettings file from '{0}' to '{1}'.", settingsFile, appDataPath));
            }
            catch(Exception ex)
            {
                throw new Exception(string.Format("Error while trying to copy ABSettings from '{0}' to '{1}'", settingsFile, appDataPath), ex);
            }
        }

        /// <summary>
        /// If IPC is already up, for example because user settings had to be fetched over IPC,
        /// settings come straight from the proxy. Otherwise the AppData file is created from
        /// defaults when missing and then parsed.
        /// </summary>
        private void Init_LoadABSettings()
        {
            if(IPCStartupComplete)
            {
                Init_SetStartupABSettingsFromProxy();
                return;
            }

            // load from file
            string appDataPath = ABSettings.GetAppDataFilePath();
            Init_EnsureABSettingsInAppData(appDataPath, null);

            try
            {
                StartupABSettings = Init_LoadSettingsFromFile(appDataPath);
                StartupDebug("Loaded ABSettings from AppData");
            }
            catch(Exception ex)
            {
                // A file that cannot be parsed is deleted, the proxy is loaded synchronously, and
                // the proxy's settings are written back to AppData, so the next start can read
                // them locally. If the delete fails, loading is aborted with instructions for the
                // user.
                Log.ClientLog.Error(ex.Message, ex);

                // delete invalid file
                try
                {
                    File.Delete(appDataPath);
                    Log.ClientLog.Info("Deleted invalid ABSettings file at " + appDataPath);
                }
                catch(Exception ex2)
                {
                    throw new Exception("Could not delete invalid ABSettings file " + appDataPath + ". Please try to delete it manually and restart Outlook.", ex2);
                }

                // load from IPC
                Init_SyncIPCLoad();
                Init_SetStartupABSettingsFromProxy();
                Init_EnsureABSettingsInAppData(appDataPath, StartupABSettings);
            }
        }

        /// <summary>
        /// Reading Proxy blocks until IPC startup has completed. Callers here have either checked
        /// IPCStartupComplete or just run Init_SyncIPCLoad, so the wait returns at once.
        /// </summary>
        private void Init_SetStartupABSettingsFromProxy()
        {
            StartupABSettings = Proxy.ABSettings;
            StartupDebug("Loaded ABSettings from IPC");
        }

        /// <summary>
        /// Opens IPC on the calling thread and blocks until the connection attempt ends. The splash
        /// screen is shown first, and its default delay closes it again. A failed connection
        /// throws, so IPCInitCompletedCallback is reached here only with connected set to true.
        /// Calling it directly publishes the proxy and sets IPCStartupComplete, so Start_Main will
        /// not start IPC a second time.
        /// </summary>
        private void Init_SyncIPCLoad()
        {
            ShowSplashScreen();
            _ipcInitializer.BeginInit(null);
            LoggingTimer t = new LoggingTimer();

            bool connected;
            _ipcInitializer.EndInit(out connected);

            Log.ClientLog.Debug(t.End("Finished waiting for IPC init."));

            if(!connected)
                throw new Exception("Could not connect to server.");

            IPCInitCompletedCallback(connected);
        }

        /// <summary>
        /// Local settings are tried first. Only when none exist is IPC opened synchronously and the
        /// settings fetched through _proxy. LocalUserSettingsFileExists records which path was
        /// taken. The first UserDetails row supplies UserAccountID, and its setter rejects 0.
        /// </summary>
        private void Init_LoadUserSettings()
        {
            CSettingsDataSet settings = _settingsUtil.GetSettings(false, null);

            if(settings == null)
            {
                Init_SyncIPCLoad();
                settings = _settingsUtil.GetSettings(true, _proxy);
            }
            else
            {
                LocalUserSettingsFileExists = true;
            }
            if(settings == null)
                throw new Exception("'settings' variable must not be null at this stage.");

            StartupUserSettings = settings;
            UserAccountID = settings.UserDetails[0].PrincipalID;
        }

        /// <summary>
        /// Subscribes the add-in's update and entity-change handlers and the system notifier to a
        /// connected proxy. When the connection failed, null proxy and client API are published
        /// instead, so waiters are still released, and Proxy and ClientAPI will then throw
        /// InvalidOperationException.
        /// </summary>
        private void IPCInitCompletedCallback(bool connected)
        {
            IProxy proxy = null;
            ABClientAPI clientAPI = null;

            if(connected)
            {
                proxy = _ipcInitializer.GetProxy();
                proxy.UpdatesAvailable += IPC_UpdatesAvailable;
                proxy.ItemsUpdated += IPC_ItemsUpdated;
                proxy.EntityAPI.EntityChanged += EntityAPI_EntityChanged;
                proxy.Notifier = _notifier;
                clientAPI = _ipcInitializer.GetClientAPI();
            }
            else
            {
                Log.ClientLog.Warn("Could not connect to server.");
            }

            SetProxyInstance(proxy, clientAPI);
        }

        /// <summary>
        /// Sets the main thread's culture from the user settings. .NET Framework throws
        /// NotSupportedException when a neutral culture such as "en" is assigned as CurrentCulture.
        /// In that case the ABSettings UI language is used instead, while the UI culture still
        /// takes the original value. The properties then record whatever the thread actually ended
        /// up with.
        /// </summary>
        private void Init_SetThreadInfo()
        {
            CultureInfo culture = _settingsUtil.BuildCulture(StartupUserSettings);
            try
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            catch(NotSupportedException)
            {
                Thread.CurrentThread.CurrentCulture = Startup_ABSettingsCulture;
            }
            Thread.CurrentThread.CurrentUICulture = culture;
            CurrentCulture = Thread.CurrentThread.CurrentCulture;
            CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
        }

        /// <summary>
        /// Returns true when no profile is configured for the add-in, when the current MAPI profile
        /// name matches the configured one, or when reading the profile fails. Only a successful
        /// read of a different name returns false. CurrentProfileName is read by late-bound
        /// reflection, and the namespace COM object is released in every case.
        /// </summary>
        private bool Init_IsSelraNiaProfile()
        {
            NameSpace profile = null;
            try
            {
                string selraniaProfile = AddinHelper.GetSelraNiaOutlookProfile();
                if(string.IsNullOrEmpty(selraniaProfile))
                    return true;

                profile = OutlookApplication.GetNamespace("MAPI");

                string currentProfile = profile.GetType().InvokeMember("CurrentProfileName", BindingFlags.GetProperty, null, profile, null).ToString();
                Log.ClientLog.Debug("Current Outlook profile: " + currentProfile);

                if(selraniaProfile != currentProfile)
                    return false;

                return true;
            }
            catch(Exception ex)
            {
                Log.ClientLog.Debug("Error reading profile information from MAPI. Ignoring profile check.", ex);
                return true;
            }
            finally
            {
                if(profile != null)
                    Marshal.ReleaseComObject(profile);
            }
        }


        #endregion

        #region Start

        /// <summary>
        /// Start phase, reached from AddIn_OnStartupComplete or NewExplorerHandler. Without an open
        /// explorer it only calls AttachNewExplorerEvent and returns, and NewExplorerHandler
        /// re-enters it later. Otherwise the steps run in order: abort checks, background IPC start
        /// unless IPC is already up, manager creation, invoker form, then manager activation.
        /// Shutdown is checked between steps. The finally block always marks startup complete and
        /// signals, closes and nulls _whAddinStart, even on failure or an early return, so blocked
        /// threads are released.
        /// </summary>
        private void Start_Main()
        {
            if(AddInStartupComplete)
            {
                StartupDebug("-- Add-In already started --");
                return;
            }

            // If there are no explorer open, wait for the first explorer to open. Only in this way we can make user action from the ribbon.
            if(!OutlookHasExplorers())
            {
                StartupDebug("-- Application opened without explorers --");
                AttachNewExplorerEvent();
                return;
            }

            try
            {
                Start_RunAbortConditionCheck();

                try
                {
                    // Lets Outlook process pending window messages before startup continues. Any
                    // exception from that pump is ignored.
                    Application.DoEvents();
                }
                catch
                {
                }

                // Captured on Outlook's main thread. ShowMessage later uses it to show dialogs on
                // that thread.
                MainThreadContext = SynchronizationContext.Current;
                if(!IPCStartupComplete)
                    _ipcInitializer.BeginInit(IPCInitCompletedCallback);

                if(AddInShutdownStarted) return;

                Start_CreateSubClasses();

                if(AddInShutdownStarted) return;

                Start_CreateInvokerForm();

                if(AddInShutdownStarted) return;

                Start_RunWarmup();

                if(AddInShutdownStarted) return;
                
                Start_ActivateSubClasses();

                string mode = Startup_NTAuthentication ? "NT" : "Custom";
                StartupDebug(string.Format("Authentication Mode: {0}", mode));

                // Outlook 2007 needs the add-in's documents folder registered as a trusted location.
                if(IsOutlook2007)
                    TrustCenterHelper.AddTrustedLocation("%APPDATA%\\SelraNia", "SelraNia Documents Folder", true);

                // so fields will not be locked
                MailItemManipulator.Instance.SetFolderManager(OutlookFolderManager);

                // When MailItemManipulator reports too many RPC connections, the handler below
                // forces a garbage collection pass to release COM objects waiting for
                // finalization.
                MailItemManipulator.TooManyRpcConnections += MailItemManipulator_TooManyRpcConnections;
            }
            finally
            {
                StartupDebug(_startupTimer.End("<< Add-in startup completed"));
                LogSeperator();

                AddInStartupComplete = true;
                _whAddinStart.Set();

                // The event was set before the write lock is requested. Threads waiting in
                // PerformStartupBlock hold read locks, and they wake up and release them, which
                // lets this writer get in and close the handle.
                using(_whAddinStartLock.WriteLock())
                {
                    _whAddinStart.Close();
                    _whAddinStart = null;
                }

                // Only now may the notifier accept server updates, after the managers have been
                // created and activated, or after startup has failed.
                Notifier.ReadyForUpdates = true;
            }
        }

        #region Abort Conditions

        /// <summary>
        /// Evaluates conditions that will cause the add-in to abort loading.
        /// </summary>
        private void Start_RunAbortConditionCheck()
        {
            // Both checks throw, so Start_Main skips all manager creation and
            // AddIn_OnStartupComplete shuts the add-in down.
            if(!AddInEnabled) throw new Exception("SELRANIA IS DISABLED!");

            if(!Init_IsSelraNiaProfile()) throw new Exception("OUTLOOK WAS NOT LOADED WITH SELRANIA PROFILE.");
        }

        #endregion

        private void Start_RunWarmup()
        {
        }

        /// <summary>
        /// Creates the managers in a fixed order and logs how long each constructor took.
        /// SubClassesCreated is set only after all six exist. If any constructor throws, the flag
        /// stays false and DisposeSubClasses is skipped, which is why it does not null-check
        /// ProcessingQueueManager.
        /// </summary>
        private void Start_CreateSubClasses()
        {
            var logMine = new LoggingTimer();

            logMine.Restart();
            ProcessingQueueManager = new MailItemProcessQueueManager();
            StartupDebug(logMine.End("Processing Queue Manager created"));

            logMine.Restart();
            OutlookFolderManager = new OutlookFolderManager();
            StartupDebug(logMine.End("Outlook Folder Manager created"));
			
            logMine.Restart();
            MailItemsManager = new MailItemsManager();
            StartupDebug(logMine.End("Mail Item Manager created"));

            logMine.Restart();
            ExplorerManager = new OutlookExplorerManager();
            StartupDebug(logMine.End("Outlook Explorer Manager created"));

            logMine.Restart();
            InspectorsManager = new OutlookInspectorsManager();
            StartupDebug(logMine.End("Outlook Inspectors Manager created"));

            logMine.Restart();
            PollingManager = new PollingManager();
            StartupDebug(logMine.End("Polling Manager created"));

            SubClassesCreated = true;
        }

        /// <summary>
        /// Builds a zero-size, borderless form on the main thread. Because the form was created on
        /// that thread, Invoke on it runs delegates there.
        /// </summary>
        private void Start_CreateInvokerForm()
        {
            var form = new InvokingForm();

            form.Size = new Size(0, 0);
            form.ShowInTaskbar = false;
            form.FormBorderStyle = FormBorderStyle.None;

            // In order to hide a form's taskbar button, you have to call Hide after the
            // form is shown for it to work.
            form.Show();
            form.Hide();

            _invoker = form;
        }

        /// <summary>
        /// Resets the mail items manager, then starts the processing queue thread and initializes
        /// the folder manager. Failures in the last two are logged rather than rethrown, so
        /// Start_Main still completes and marks startup done.
        /// </summary>
        private void Start_ActivateSubClasses()
        {
            LoggingTimer logMine = new LoggingTimer();

            try
            {
                
                MailItemsManager.ResetMailItemsManager();

                if(AddInShutdownStarted) return;

                try
                {
                    ProcessingQueueManager.InitializeProcessThread();
                }
                catch(Exception ex)
                {
                    Log.ClientLog.Error(ex.Message, ex);
                }


                if(AddInShutdownStarted) return;

                try
                {
                    OutlookFolderManager.InitializeFolderManager(false);
                }
                catch(Exception ex)
                {
                    Log.ClientLog.Error(ex.Message, ex);
                }


            }
            finally
            {
                StartupDebug(logMine.End("Start_ActivateSubClasses method completed"));
            }


        }

        #endregion

        /// <summary>
        /// Outlook's first callback. Any loading failure is logged and shuts the add-in down,
        /// leaving _initSuccessful false so that AddIn_OnStartupComplete does nothing.
        /// </summary>
        public void AddIn_OnConnection(object application, Extensibility.ext_ConnectMode connectMode,
                                         object addInInst, ref Array custom)
        {
            try
            {
                StartupDebug("AddIn_OnConnection");
                Init_Main(application);
                _initSuccessful = true;
            }
            catch(Exception ex)
            {
                Log.ClientLog.Error(
                    "Error in AddIn_OnConnection. Loading of outlook add-in aborted.",
                    ex);

                ShutDownAddIn();
            }
        }

        /// <summary>
        /// Runs Start_Main only after a successful load, and never once shutdown has begun. An
        /// exception thrown from startup shuts the add-in down.
        /// </summary>
        public void AddIn_OnStartupComplete(ref Array custom)
        {
            try
            {
                StartupDebug("AddIn_OnStartupComplete");
                if(AddInShutdownStarted) return;

                if(!_initSuccessful)
                {
                    Log.ClientLog.Error("Add-in init failed.");
                    return;
                }

                if(OutlookApplication != null)
                    Start_Main();
            }
            catch(Exception ex)
            {
                Log.ClientLog.Error(
                    "Error in AddIn_OnStartupComplete. Loading of outlook add-in aborted.",
                    ex);

                ShutDownAddIn();
            }
        }

        /// <summary>
        /// Both shutdown callbacks call ShutDownAddIn. Only the first call does any work, because
        /// of the AddInShutdownStarted check. Exceptions are logged here so they never reach
        /// Outlook.
        /// </summary>
        public void AddIn_OnBeginShutdown(ref Array custom)
        {
            Log.ClientLog.Debug("% AddIn_OnBeginShutdown");
            try
            {
                ShutDownAddIn();
            }
            catch(Exception ex)
            {
                Log.ClientLog.Error("% Error in AddIn_OnBeginShutdown", ex);

            }
        }

        public void AddIn_OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref Array custom)
        {
            Log.ClientLog.Debug("% AddIn_OnDisconnection");
            try
            {
                ShutDownAddIn();
            }
            catch(Exception ex)
            {
                Log.ClientLog.Error("% Error in AddIn_OnDisconnection", ex);

            }

        }

        public void AddIn_OnAddInsUpdate()
        {
        }

        #endregion

        /// <summary>
        /// Serializes shutdown so that two threads that both saw AddInShutdownStarted as false
        /// cannot both dispose the add-in.
        /// </summary>
        private readonly object _shutdownLock = new object();

        private static void ShutdownDebug(string text)
        {
            Log.ClientLog.Debug("% " + text);
        }

        /// <summary>
        /// Off the main thread, the call is marshalled synchronously through the invoker form and
        /// the method returns. On the main thread it uses a double-checked lock, sets
        /// AddInShutdownStarted before disposing, and times the dispose. Setting the flag first
        /// makes startup steps, RunInUIThread and IPC handlers stop early while disposal runs.
        /// </summary>
        public void ShutDownAddIn()
        {
            if(!IsMainThread())
            {
                RunInUIThread(new MethodInvoker(ShutDownAddIn), null);
                return;
            }

            if(AddInShutdownStarted) return;
            lock(_shutdownLock)
            {
                if(AddInShutdownStarted) return;

                LoggingTimer shutdownTimer = new LoggingTimer();
                AddInShutdownStarted = true;
                ShutdownDebug(">> Add-In shutdown started...");

                try
                {
                    Dispose();
                }
                finally
                {
                    ShutdownDebug(shutdownTimer.End("<< Add-In shutdown completed"));
                }
            }
        }

        public bool AddInShutdownStarted { get; private set; }

        public bool SystemSessionEnding { get { return false; } }

        /// <summary>
        /// Release order: the command manager, then client API resources if IPC started, then the
        /// managers if they were all created, then the base class cleanup. Any exception is logged
        /// and swallowed, so shutdown callbacks always return normally.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (CommandManager != null)
                    CommandManager.Dispose();

                if(IPCStartupComplete && _clientApi != null)
                    ClientAPI.ReleaseAll();

                if(SubClassesCreated)
                    DisposeSubClasses();

                base.Dispose();
            
            }

            catch(Exception ex)
            {
                Log.ClientLog.Error("Error while disposing add-in.", ex);
            }
        }

        /// <summary>
        /// The queue manager is disposed first, then the proxy, which is skipped while
        /// SystemSessionEnding is true, then the other managers. GC.Collect,
        /// WaitForPendingFinalizers and a second GC.Collect run at the end, so objects released by
        /// finalizers in the first pass are reclaimed in the second before Outlook unloads the
        /// add-in.
        /// </summary>
        private void DisposeSubClasses()
        {
            ShutdownDebug("Disposing MailItemProcessQueueManager...");
            ProcessingQueueManager.Dispose();

            // clean up before proxy gets disposed
            if(!SystemSessionEnding)
            {
                ShutdownDebug("Disposing ABClientAPI.IpcProxy...");
                if(IPCStartupComplete && _proxy != null)
                    ((IDisposable)Proxy).Dispose();
            }

            ShutdownDebug("Disposing MailItemManipulator...");
            MailItemManipulator.Instance.Dispose();

            ShutdownDebug("Disposing SyncManager...");
            if(MailItemsManager != null && MailItemsManager.SyncManager != null)
                MailItemsManager.SyncManager.CleanUp();

            ShutdownDebug("Disposing MailItemsManager...");
            if (MailItemsManager != null)
                MailItemsManager.Dispose();

            ShutdownDebug("Disposing OutlookInspectorsManager...");
            if(InspectorsManager != null)
                InspectorsManager.Dispose();

            ShutdownDebug("Disposing OutlookFolderManager...");
            if(OutlookFolderManager != null)
                OutlookFolderManager.Dispose();

            ShutdownDebug("Disposing OutlookExplorerManager...");
            if(ExplorerManager != null)
                ExplorerManager.Dispose();

            LoggingTimer GCTimer = new LoggingTimer();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            Log.ClientLog.Debug(GCTimer.End("% Finished waiting for GC"));
        }

        #region UnmanagedResourceHandler Implementation

        /// <summary>
        /// Called through the base class's disposal path. It releases the Explorers and Application
        /// COM references held since Init_Main, but only when they are real COM objects.
        /// </summary>
        protected override void ReleaseUnmanagedResources()
        {
            if (_explorers != null && Marshal.IsComObject(_explorers)) FinalReleaseComObject(_explorers);
            if (OutlookApplication != null && Marshal.IsComObject(OutlookApplication)) FinalReleaseComObject(OutlookApplication);
        }

        #endregion

        #region Ribbon Fields & Properties
        public static bool RibbonXmlRequested { get; set; }

        public bool AddInEnabled { get; private set; }

        /// <summary>
        /// The ribbon extension object that Outlook reaches by reflection. It throws instead of
        /// returning null when no command manager exists or it is not a ribbon manager.
        /// </summary>
        public System.Reflection.IReflect RibbonReflectionInvoker
        {
            get
            {
                if(CommandManager == null)
                    throw new Exception("RibbonReflectionInvoker is not initialized.");

                if(!(CommandManager is RibbonCommandManager))
                    throw new Exception("_commandManager is not of type RibbonCommandManager.");

                return ((RibbonCommandManager) CommandManager).RibbonUIExtension.RibbonExtension;
            }
        }

        #endregion

        #region Ribbon XML

        /// <summary>
        /// Gets the XML that defines the Add-In's ribbon (menu bar + custom tab).
        /// </summary>
        // NOTE: do not remove this method,
        // its needed for unmanaged ribbon customizations AKA Ribbon X.
        // This method is called by Outlook when loading the ribbon.
        public string GetRibbonXml(string ribbonId)
        {
            // Returns null, which means no customization, when inspector ribbons are unsupported.
            // The same happens below when the add-in is disabled or ribbonId matches neither case.
            if(!OutlookCapabilities.RibbonInspectorSupport)
            {
                Log.ClientLog.Debug("RibbonInspectorSupport:" + OutlookCapabilities.RibbonInspectorSupport);
                return null;
            }

            StartupDebug("GetRibbonXml " + ribbonId);

            // if the add-in fails to load the method will still be called
            // so we need to secure it somehow.
            string xml = null;

            if(AddInEnabled)
                switch(ribbonId)
                {
                    case "Microsoft.Outlook.Explorer":
                        xml = CommandManager.GetXml();

                        if(IsOutlook2010OrLater)
                        {
                            // On Outlook major version 14 or later, a calendar item context-menu
                            // button is spliced in just before the closing customUI tag of the
                            // explorer XML. Its callbacks use the same OnAction, GetLabel and
                            // GetImage names as the rest of the ribbon.
                            string meetingButtonXml = "<contextMenus> <contextMenu idMso=\"ContextMenuCalendarItem\">" +
                                "      <button id=\"ABAppointmentCreateMeetingButton\" onAction=\"OnAction\" getLabel=\"GetLabel\" getImage=\"GetImage\" /></contextMenu></contextMenus>";

                            xml = xml.Replace("</customUI>", meetingButtonXml + "</customUI>");
                        }

                        break;
                    case "Microsoft.Outlook.Appointment":
                        xml = GetAppointmentXml();

                        break;
                }

            return xml;
        }

        /// <summary>
        /// Loads appointment inspector ribbon XML embedded in this assembly. The result is null if
        /// the resource name is not found.
        /// </summary>
        private string GetAppointmentXml()
        {
            return GetResourceText("SelraNia.Office.OutlookAddIn.AppointmentRibbon.xml");
        }

        ///<summary>
        ///Loads an embedded resource where ResourceName can end with any specified extension, e.g. ".txt".
        ///</summary>
        ///<param name="resourceName">File name of the appropriate resource, e.g. StringTable.txt.</param>
        ///<returns>The text of the embedded resource or null.</returns>
        private static string GetResourceText(string resourceName)
        {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            string[] resourceNames = thisAssembly.GetManifestResourceNames();

            // Resource names are compared ordinal and case-insensitively, so the first manifest
            // resource that matches in any casing is read in full and returned.
            for(int i = 0; i < resourceNames.Length; i++)
            {
                if(string.Compare(resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase) == 0)
                {
                    using(var resourceReader = new StreamReader(thisAssembly.GetManifestResourceStream(resourceNames[i])))
                    {
                        if(resourceReader != null)
                        {
                            return resourceReader.ReadToEnd();
                        }
                    }
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Startup log lines start with "#" and shutdown lines with "%", so each phase can be
        /// filtered in the client log.
        /// </summary>
        private static void StartupDebug(string text)
        {
            StartupDebug(text, null);
        }
        
        private static void StartupDebug(string text, Exception ex)
        {
            Log.ClientLog.Debug("# " + text, ex);
        }

        /// <summary>
        /// Order matters. The fields and IPCStartupComplete are set before the event is signalled,
        /// so released waiters see the proxy. The event is closed under the write lock only after
        /// Set, so no waiter still holds it. A later read of _whIPCStart returns null, and
        /// PerformStartupBlock then returns at once.
        /// </summary>
        private void SetProxyInstance(IProxy proxy, ABClientAPI clientApi)
        {
            _proxy = proxy;
            _clientApi = clientApi;

            IPCStartupComplete = true;

            _whIPCStart.Set();

            using(_whIPCStartLock.WriteLock())
            {
                _whIPCStart.Close();
                _whIPCStart = null;
            }
        }

        /// <summary>
        /// Prefers the live proxy settings once IPC is up. Before that it returns the startup copy,
        /// or throws if loading never set it.
        /// </summary>
        public ABSettings GetAvailableABSettings()
        {
            if(IPCStartupComplete)
                return Proxy.ABSettings;

            if(StartupABSettings == null)
                throw new Exception("StartupABSettings is not initialized.");

            return StartupABSettings;
        }

        /// <summary>
        /// Takes the user name from the delegate agent once IPC is up. Before that it uses the
        /// first UserDetails row of the startup user settings.
        /// </summary>
        public string GetMainUserName()
        {
            if(IPCStartupComplete)
                return Proxy.DelegateAgentAPI.UserName;

            return StartupUserDetails.Name;
        }

        #region Members

        public bool SubClassesCreated { get; private set; }

        public bool LocalUserSettingsFileExists { get; private set; }

        /// <summary>
        /// Set only by SetProxyInstance, including when a failed connection publishes a null proxy,
        /// so true means the IPC wait is over, not that the connection succeeded.
        /// </summary>
        public bool IPCStartupComplete { get; private set; }

        public bool AddInStartupComplete { get; private set; }

        public CSettingsDataSet StartupUserSettings { get; private set; }

        public ABSettings StartupABSettings { get; set; }

        /// <summary>
        /// NT authentication is reported whenever custom authentication is off in the startup
        /// ABSettings. It throws if those settings are not loaded.
        /// </summary>
        public bool Startup_NTAuthentication
        {
            get
            {
                EnsureStartupABSettings();
                return !StartupABSettings.Network.CustomAuth;
            }
        }

        /// <summary>
        /// Builds a culture from the language name in the startup ABSettings. Init_SetThreadInfo
        /// uses it as the fallback when the user culture cannot be assigned.
        /// </summary>
        public CultureInfo Startup_ABSettingsCulture
        {
            get
            {
                EnsureStartupABSettings();
                return CultureInfo.GetCultureInfo(StartupABSettings.UI.Language);
            }
        }

        private void EnsureStartupABSettings()
        {
            if(StartupABSettings == null)
                throw new InvalidOperationException("StartupABSettings is not set to an instance of an object.");
        }

        public bool Startup_MarkItemsAsBold
        {
            get
            {
                EnsureStartupABSettings();
                return StartupABSettings.UI.MarkItemsAsBold;
            }
        }

        /// <summary>
        /// Assumes the user settings contain at least one UserDetails row, the same row
        /// Init_LoadUserSettings reads the account ID from.
        /// </summary>
        public CSettingsDataSet.UserDetailsRow StartupUserDetails
        {
            get { return StartupUserSettings.UserDetails[0]; }
        }

        private IProxy _proxy;

        /// <summary>
        /// Every read first waits, up to the default IPC timeout, for IPC startup to finish. It
        /// throws InvalidOperationException if the proxy is still null. A timeout instead throws
        /// AddInShutdownException from the wait.
        /// </summary>
        public IProxy Proxy
        {
            get
            {
                BlockDuringIPCStartup();
                if(_proxy == null)
                    throw new InvalidOperationException("Proxy instance is not set.");

                return _proxy;
            }
        }

        private ABClientAPI _clientApi;

        /// <summary>
        /// Same wait and null check as Proxy, applied to the client API published by
        /// SetProxyInstance.
        /// </summary>
        public ABClientAPI ClientAPI
        {
            get
            {
                BlockDuringIPCStartup();
                if(_clientApi == null)
                    throw new InvalidOperationException("Client API instance is not set.");

                return _clientApi;
            }
        }

        // this flag dictates if the particular user is disabled at the server 
        public bool DisabledAtRunTime { get; private set; }

        public static bool VerboseLogging { get { return false; } }

        public SystemEventsNotifier Notifier { get { return _notifier; } }


        /// <summary>
        /// Null until Start_Main runs. Until then ShowMessage shows nothing.
        /// </summary>
        public SynchronizationContext MainThreadContext { get; private set; }

        public CultureInfo CurrentCulture { get; private set; }
        public CultureInfo CurrentUICulture { get; private set; }

        public MailItemProcessQueueManager ProcessingQueueManager { get; private set; }
        public OutlookInspectorsManager InspectorsManager { get; private set; }
        /// <summary>
        /// Exposes the sync manager owned by MailItemsManager, or null before that manager exists.
        /// </summary>
        public OutlookSynchronizeManager SyncManager { get { return MailItemsManager == null ? null : MailItemsManager.SyncManager; } }
        public PollingManager PollingManager { get; private set; }
        public OutlookFolderManager OutlookFolderManager { get; private set; }
        public OutlookExplorerManager ExplorerManager { get; private set; }

        /// <summary>
        /// Wraps Session in COMObjectWrapper so that the namespace reference is released when the
        /// using block ends. Only the underlying MAPI object is returned to the caller.
        /// </summary>
        public object GetOLApplicationMAPIObject()
        {
            using (COMObjectWrapper wp = new COMObjectWrapper(OutlookApplication.Session))
            {
                return ((NameSpace)wp.Object).MAPIOBJECT;
            }
        }

        public MailItemsManager MailItemsManager { get; private set; }

        // Determines if OutlookApp is in online/offline state.
        public bool IsExchangeConnected
        {
            get
            {
                // The cached connected modes (headers only, drizzle, full) and online mode count
                // as connected. Offline, disconnected, no-Exchange, and any value not listed here
                // return false.
                switch(OutlookApplication.Session.ExchangeConnectionMode)
                {
                    case OlExchangeConnectionMode.olNoExchange:
                    case OlExchangeConnectionMode.olOffline:
                    case OlExchangeConnectionMode.olCachedOffline:
                    case OlExchangeConnectionMode.olDisconnected:
                    case OlExchangeConnectionMode.olCachedDisconnected:
                        return false;
                    case OlExchangeConnectionMode.olCachedConnectedHeaders:
                    case OlExchangeConnectionMode.olCachedConnectedDrizzle:
                    case OlExchangeConnectionMode.olCachedConnectedFull:
                    case OlExchangeConnectionMode.olOnline:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public OutlookCapabilities OutlookCapabilities { get; private set; }
        internal CommandManager CommandManager { get; private set; }

        /// <summary>
        /// All four version checks compare the Outlook major version parsed in Init_Main. For
        /// example, major 15 is true for the checks "&gt;= 12" and "&gt;= 14" and false for "== 12"
        /// and "&gt;= 16".
        /// </summary>
        public bool IsOutlook2007OrLater
        {
            get { return OutlookCapabilities.Version.Major >= 12; }
        }

        public bool IsOutlook2007
        {
            get { return OutlookCapabilities.Version.Major == 12; }
        }

        public bool IsOutlook2010OrLater
        {
            get { return OutlookCapabilities.Version.Major >= 14; }
        }

        public bool IsOutlook2016OrLater
        {
            get { return OutlookCapabilities.Version.Major >= 16; }
        }

        public OutlookApp OutlookApplication { get; private set; }

        /// <summary>
        /// Zero means not yet set. The getter throws on zero, and the setter refuses zero, so the
        /// field holds either nothing or a real account ID.
        /// </summary>
        private long _userAccountID;

        public long UserAccountID
        {
            get
            {
                if(_userAccountID == 0)
                    throw new Exception("UserAccountID is not initialized.");
                return _userAccountID;
            }
            private set
            {
                if(value == 0) throw new ArgumentOutOfRangeException("value");
                _userAccountID = value;
            }
        }

        public Version ABVersion { get; private set; }

        public Version FirstVersionWithABVersionProperty { get; private set; }
        #endregion

        #region Methods

        #region Log Separator

        private static void LogSeperator()
        {
            Log.ClientLog.Info(new string('-', 50));
        }

        #endregion

        #region Add-in / Explorer Events


        /// <summary>
        /// Reads the live Explorers collection on each call, rather than the _explorers field.
        /// </summary>
        private bool OutlookHasExplorers()
        {
            return OutlookApplication.Explorers.Count > 0;
        }

        /// <summary>
        /// Handles the first explorer opening after Outlook started without one. It detaches
        /// itself, so it runs only once, and then resumes the deferred start.
        /// </summary>
        private void NewExplorerHandler(Explorer explorer)
        {
            Log.ClientLog.Debug("New explorer opened");
            DetachNewExplorerEvent();
            Start_Main();
        }

        /// <summary>
        /// Handles an EntityIDDataSet notification by queuing a delegate settings refresh for the
        /// main user and a silent server sync.
        /// </summary>
        private void EnqueueRefreshDelegatesSilentServerSync()
        {
            OutlookFolderManager.EnqueueGetUserSettingsRefreshDelegates(UserAccountID, true);
            PollingManager.EnqueueSilentServerSync();
        }

        #region UpdatesAvailableCallbacks


        /// <summary>
        /// Logs every row of the polling table, then processes it once for the main account and
        /// once for each delegator ID held by the folder manager. The logged total is the sum of
        /// entities found for each user. For example, 2 for the main user plus 1 for each of two
        /// delegators logs 4.
        /// </summary>
        internal void UpdatesAvailable(PollingDataSet.ABPollingQueueDataTable dt)
        {
            Log.ClientLog.Debug("---> UpdatesAvailable, count = " + dt.Rows.Count);

            Log.ClientLog.Info("------------------PollingDataSet   start   ----------------");
            foreach(PollingDataSet.ABPollingQueueRow row in dt)
            {
                Log.ClientLog.Info(string.Format("userID={0}, docID={1}, tStamp={2}",
                                                 row.DelegateID, row.EntityID, row.TStamp));
            }
            Log.ClientLog.Info("------------------PollingDataSet   end     ----------------");

            int updateCounter = 0;

            // if the main user in this section.
            UpdateDetails dtlist = ProcessUpdates(UserAccountID, dt);
            updateCounter += dtlist.Collection.Count;

            // download to each delegator that is responsible for folders.
            foreach(long delegatorID in OutlookFolderManager.DelegatorsIDs)
            {
                dtlist = ProcessUpdates(delegatorID, dt);
                updateCounter += dtlist.Collection.Count;
            }
            Log.ClientLog.Debug("---> UpdatesAvailable, items to Update = " + updateCounter);
        }

        /// <summary>
        /// The polling manager selects this user's entries from the table. The proxy is asked to
        /// process them only when at least one entry was found. The details are returned either
        /// way, so the caller can count them.
        /// </summary>
        private UpdateDetails ProcessUpdates(long userID, PollingDataSet.ABPollingQueueDataTable aBPollingQueueDataTable)
        {
            UpdateDetails detailsWrapper = PollingManager.ProcessUpdatesGetUpdateDetails(userID, aBPollingQueueDataTable);

            if(detailsWrapper.Collection.Count > 0)
                Proxy.PollingAPI.ProcessUpdates(detailsWrapper);

            return detailsWrapper;
        }

        /// <summary>
        /// Send is synchronous, so the calling thread waits until the user closes the error box on
        /// the main thread. Before MainThreadContext is captured, nothing is shown.
        /// </summary>
        public void ShowMessage(string message)
        {
            if(MainThreadContext != null)
            {
                MainThreadContext.Send
                    (
                        delegate
                        {
                            LocalizedMessageBox.Show(message, Captions.Error,
                                                     MessageBoxExButtons.OK, MessageBoxIcon.Error);
                        }
                        , null
                    );
            }
        }

        #region Exception Handling



        /// <summary>
        /// For example, with a limit of 3, the third COM exception forces a garbage collection,
        /// resets the count to 0 and sets the second-chance flag. When the count reaches 3 again,
        /// the flag is already set and the add-in is disabled. Memory is logged before and after
        /// the collection.
        /// </summary>
        public void IncreaseComExceptionCounter()
        {
            Interlocked.Increment(ref _comExceptionCount);

            if(_comExceptionCount >= COM_EXCEPTIONS_LIMIT)
            {
                if(_secondChanceComException)
                {
                    Log.ClientLog.Error("*** SelraNia add-in will now be disabled because the COM exception limit was reached. Please restart Outlook. ***");
                    DisableOutlook();
                }
                else
                {
                    Log.ClientLog.DebugFormat("Total memory before calling GC.Collect(): {0} bytes.", Shlwapi.FormatByteSize(GC.GetTotalMemory(false)));

                    lock(_lock)
                    {
                        GC.Collect();
                        _comExceptionCount = 0;
                        _secondChanceComException = true;
                    }

                    Log.ClientLog.DebugFormat("Total memory after calling GC.Collect(): {0} bytes.", Shlwapi.FormatByteSize(GC.GetTotalMemory(true)));
                }
            }
        }

        /// <summary>
        /// False until the first time the COM exception limit is reached. Once set, the next time
        /// the limit is reached the add-in is disabled instead of garbage-collected again.
        /// </summary>
        private bool _secondChanceComException;

        /// <summary>
        /// Turns the add-in off without unloading it. DisabledAtRunTime makes both IPC handlers
        /// return early, updates stop, the proxy events are unsubscribed, explorers show a
        /// disconnected, access-denied status, and the user is asked to restart Outlook.
        /// </summary>
        private void DisableOutlook()
        {
            if(AddInShutdownStarted) return;

            DisabledAtRunTime = true;

            Notifier.ReadyForUpdates = false;

            UnregisterIpcProxyEvents();

            ExplorerManager.RefreshConnectionStatus(
                new ConnectionStatusAndError(ConnectionStatus.Disconnected,
                                             ClientConnectionMode.AccessDenied,
                                             "COM mode"));

            ShowRestartOutlookMessage();
        }

        /// <summary>
        /// Reading Proxy here can block until IPC startup has finished. The handlers removed are
        /// the same three that IPCInitCompletedCallback added.
        /// </summary>
        private void UnregisterIpcProxyEvents()
        {
            IProxy proxy = Proxy;
            proxy.UpdatesAvailable -= IPC_UpdatesAvailable;
            proxy.ItemsUpdated -= IPC_ItemsUpdated;
            proxy.EntityAPI.EntityChanged -= EntityAPI_EntityChanged;
        }

        public void ShowRestartOutlookMessage()
        {
            ShowMessage(MiscResx.RESTART_OUTLOOK_MESSAGE);
        }

        /// <summary>
        /// ExternalException covers COMException and other HRESULT-based exceptions, and an
        /// InvalidComObjectException is thrown when a released COM object is used. Both count
        /// toward the COM exception limit.
        /// </summary>
        public static bool IsComRelatedException(Exception ex)
        {
            return ex is ExternalException || ex is InvalidComObjectException;
        }

        #endregion

        #endregion

        #region Misc

        /// <summary>
        /// Depends on Init_Main having named Outlook's startup thread OL_MAIN. Every other thread
        /// reports false.
        /// </summary>
        public static bool IsMainThread()
        {
            return Thread.CurrentThread.Name == "OL_MAIN";
        }

        /// <summary>
        /// Invoke blocks until the delegate has run on the invoker form's thread. Nothing runs once
        /// shutdown has begun.
        /// </summary>
        public void RunInUIThread(Delegate method, object[] args)
        {
            if(AddInShutdownStarted) return;
            _invoker.Invoke(method, args);
        }

        #endregion

        /// <summary>
        /// Forwards entity changes to the mail items manager unless shutdown has begun, and logs
        /// any exception so it is not raised back into the proxy.
        /// </summary>
        private void EntityAPI_EntityChanged(object sender, EntityChangedEventArgs e)
        {
            try
            {
                if(AddInShutdownStarted) return;

                MailItemsManager.EntityAPI_EntityChanged(e);
            }
            catch(Exception ex)
            {
                Log.ClientLog.Error(ex.Message, ex);
            }
        }

        #region Blocking add-in methods until the add-in is started

        /// <summary>
        /// High integrity method to block any call until the add-in is fully started.
        /// </summary>
        /// <returns>
        /// True if the add-in was started. 
        /// If the add-in was not started due to timeout, an exception will be thrown, 
        /// and false will be returned.
        /// </returns>
        public bool WaitForFullStartup()
        {
            // Waits for IPC startup and then add-in startup. AddInShutdownException from either
            // wait, caused by a timeout or a shutdown, makes it return false. Any other exception
            // propagates to the caller.
            bool isStartupAborted = false;

            try
            {
                BlockDuringIPCStartup();
                BlockDuringAddInStartup();
            }
            catch(AddInShutdownException)
            {
                isStartupAborted = true;
            }

            return !isStartupAborted;
        }

        public void BlockDuringAddInStartup()
        {
            BlockDuringAddInStartup(TimeSpan.FromSeconds(DEFAULT_ADD_IN_STARTUP_TIMEOUT));
        }

        public void BlockDuringAddInStartup(TimeSpan timeout)
        {
            // The handle is signalled by Start_Main on the main thread, so that thread cannot wait
            // for it.
            if(IsMainThread())
                return;

            // The lock and the timeout flag are passed by reference. PerformStartupBlock uses the
            // lock's identity to choose the add-in handle, and writes any timeout into
            // _addingStartTimedOut.
            PerformStartupBlock(
                ref _whAddinStartLock, 
               ref _addingStartTimedOut, 
                timeout, 
                "Blocking thread... waiting for add-in to start",
                "Finished waiting for add-in to start.");
        }

        /// <summary>
        /// Unlike the add-in wait, this one also runs on the main thread. If the wait ends but the
        /// proxy is still null, as after a failed connection, the add-in shuts down, and Proxy's
        /// getter then throws.
        /// </summary>
        public void BlockDuringIPCStartup()
        {
            BlockDuringIPCStartup(TimeSpan.FromSeconds(DEFAULT_IPC_STARTUP_TIMEOUT));

            if (_proxy == null) // this can happen if proxy was unavailable when we returned from BlockDuringIPCStartup().
            {
                Exception ex = new Exception("Finished waiting for IPC startup but the proxy instance is not set. This could indicate a problem in the remoting interface between Outlook and IPC.");
                Log.ClientLog.Error("Proxy instance null.", ex);
                ShutDownAddIn(); // probably need to restart.
            }

        }

        /// <summary>
        /// Passes the IPC lock and the IPC timeout flag, so PerformStartupBlock waits on
        /// _whIPCStart.
        /// </summary>
        public void BlockDuringIPCStartup(TimeSpan timeout)
        {
            PerformStartupBlock(
                ref _whIPCStartLock,
                ref _ipcStartTimedOut, 
                timeout,
                "Blocking thread... waiting for IPC to start",
                "Finished waiting for IPC to start.");
        }

        /// <summary>
        /// Waits on a startup handle until it is signalled, closed or the timeout passes. The
        /// handle is picked by the waitHandleLock argument, so each variant waits on its own
        /// handle.
        /// </summary>
        private void PerformStartupBlock(ref ReadWriteLock waitHandleLock, ref bool timedOut, TimeSpan timeout, string startMessage, string endMessage)
        {
            // try to wait on the wait handle if not timeout occured previously and the wait handle wasn't closed already.
            using(waitHandleLock.ReadLock())
            {
                // Fast path: once the handle has been nulled, startup is over and the caller
                // continues without waiting or checking the timeout flag.
                if(GetStartupWaitHandle(waitHandleLock) == null)
                    return;
            }

            // A wait that timed out earlier, or a shutdown in progress, makes every later call
            // fail at once with AddInShutdownException, without waiting again. The first such
            // caller also starts the shutdown.
            if(timedOut || AddInShutdownStarted)
            {
                if(!AddInShutdownStarted)
                    ShutDownAddIn();

                throw new AddInShutdownException();
            }

            LoggingTimer logMine = new LoggingTimer();

            bool isSplashShown = false;
            // Only the main thread can show the splash screen, and ShouldDisplaySplashScreen
            // allows it at most once.
            if(IsMainThread() && ShouldDisplaySplashScreen)
            {
                isSplashShown = true;
                ShowSplashScreen();
            }

            bool startedInTime;

            try
            {
                using(waitHandleLock.ReadLock())
                {
                    // Checked again under the read lock, because SetProxyInstance or Start_Main
                    // may have closed the handle between the fast path and here. The held read
                    // lock keeps the handle open for the whole WaitOne.
                    if(GetStartupWaitHandle(waitHandleLock) == null)
                        return;

                    Log.ClientLog.Debug(startMessage);
                    try
                    {
                        startedInTime = GetStartupWaitHandle(waitHandleLock).WaitOne(timeout, false);
                    }
                    catch(ObjectDisposedException ex)
                    {
                        throw new InvalidOperationException("Error using wait handle. Wait handle must not be disposed during usage. Make sure access to the wait handle is synchronized.", ex);
                    }
                }
            }
            finally
            {
                if(isSplashShown)
                    CloseSplashScreen();
            }

            // A timed-out wait sets the flag passed by the caller, so later calls fail fast. It
            // then shuts the add-in down and throws, so a caller never continues as if startup had
            // succeeded.
            if(!startedInTime)
            {
                timedOut = true;
                Log.ClientLog.Error(logMine.End(endMessage + " Timed Out!!!"));
                ShutDownAddIn();
                throw new AddInShutdownException();
            }

            Log.ClientLog.Debug(logMine.End(endMessage));
        }

        /// <summary>
        /// Identity, not equality, selects the handle: the add-in lock maps to _whAddinStart, and
        /// any other lock maps to _whIPCStart. Either can be null once its startup has finished.
        /// </summary>
        private ManualResetEvent GetStartupWaitHandle(ReadWriteLock waitHandleLock)
        {
            return ReferenceEquals(waitHandleLock, _whAddinStartLock) ? _whAddinStart : _whIPCStart;
        }

        #endregion

        #region Splash Screen

        public void ShowSplashScreen()
        {
            ShowSplashScreen(1000);
        }

        public void ShowSplashScreen(int closeDelay)
        {
            if (closeDelay < 0) throw new ArgumentOutOfRangeException("closeDelay");

            SplashScreenDisplayed = true;
            _splash = new SplashForm();
            _splash.BackgroundImage = Pictures.Splash;
            _splash.ShowInTaskbar = false;
            _splash.TopMost = true;
            _splash.Width = _splash.BackgroundImage.Width;
            _splash.Height = _splash.BackgroundImage.Height;

            Control[] cs = _splash.Controls.Find("versionLabel", true);
            if(cs != null && cs.Length > 0)
            {
                string[] versionParts = Assembly.GetExecutingAssembly().GetName().Version.ToString().Split(new[] { '.' });
                cs[0].Text = "V" + versionParts[0] + "." + versionParts[1];
            }

            _splash.Show();
            if (closeDelay > 0)
            {
                _splash.DelayedClose(closeDelay);
            }
        }

        /// <summary>
        /// Closes the most recently created splash form, if any.
        /// </summary>
        public void CloseSplashScreen()
        {
            if (_splash != null)
            {
                _splash.Close();
            }
        }

        public bool IsABAPILoaded
        {
            [DebuggerNonUserCode]
            get { return true; }
        }

        public bool SplashScreenDisplayed { get; private set; }

        /// <summary>
        /// False once a splash has been shown, once both startups are complete, or once either wait
        /// has timed out. Nothing shown here resets SplashScreenDisplayed, so it returns true at
        /// most until the first splash.
        /// </summary>
        public bool ShouldDisplaySplashScreen
        {
            get
            {
                if(SplashScreenDisplayed) return false;
                if(AddInStartupComplete && IPCStartupComplete) return false;
                if(_ipcStartTimedOut || _addingStartTimedOut) return false;
                return true;
            }
        }

        #endregion Splash Screen

        /// <summary>
        /// Waits for pending finalizers and then collects, releasing COM objects that hold RPC
        /// connections. Errors are only logged at debug level.
        /// </summary>
        private static void MailItemManipulator_TooManyRpcConnections(object sender, System.EventArgs e)
        {
            Log.ClientLog.Debug("** Too many rpc connections open. Start cleanup. **");
            try
            {
                GC.WaitForPendingFinalizers();
                GC.Collect();
                Log.ClientLog.Debug("** Too many rpc connections open. Finished cleanup. **");
            }
            catch(Exception ex)
            {
                Log.ClientLog.Debug("Error occured on 'MailItemManipulator_TooManyRpcConnections'", ex);
            }
        }


        #region Exception Handling

        /// <summary>
        /// Logs any unhandled exception in the AppDomain as fatal, counting COM-related ones toward
        /// the limit first. A thrown object that is not an Exception is described by its type and
        /// string form.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            string exceptionDescription;

            var ex = e.ExceptionObject as Exception;
            if(ex != null)
            {
                if(IsComRelatedException(ex))
                {
                    Log.ClientLog.Error("Error (COMException) occured on 'CurrentDomain_UnhandledException'");
                    IncreaseComExceptionCounter();
                }
                exceptionDescription = ex.ToString();
            }
            else
            {
                exceptionDescription = string.Format(" Non CLS compliant exception: Type={0}, String={1}", e.ExceptionObject.GetType(), e.ExceptionObject);
            }
            
            Log.ClientLog.Fatal("Fatal Error Occured >>>>>CurrentDomain_UnhandledException" + Environment.NewLine + exceptionDescription);
        }

        /// <summary>
        /// Logs WinForms UI thread exceptions as fatal, after counting COM-related ones toward the
        /// same limit.
        /// </summary>
        private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            if(e.Exception != null)
            {
                if(IsComRelatedException(e.Exception))
                {
                    Log.ClientLog.Error("Error (COMException) occured on 'Application_ThreadException'");
                    IncreaseComExceptionCounter();
                }
                Log.ClientLog.Fatal("Fatal Error Occured >>>>>Application_ThreadException" + Environment.NewLine, e.Exception);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The Synchronized attribute locks on this instance, so chunks from the proxy are applied
        /// one at a time. Updates and then deletions are applied, and every entity handled is
        /// reported back through UpdatesExecuted, even when a later step threw. For example, if
        /// updates succeed but removal throws, only the updated entities are reported.
        /// ReadyForUpdates is off during processing and turned back on in the finally block.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void IPC_ItemsUpdated(object sender, Client.Common.EventArgs<ChunkUpdate> e)
        {
            try
            {
                if(AddInShutdownStarted || DisabledAtRunTime) return;

                // This handler runs on a proxy thread, which does not get the culture
                // Init_SetThreadInfo set on the main thread, so the delegate's culture is applied
                // first.
                fixThreadLanguege();
               
                Notifier.ReadyForUpdates = false;
                List<UserData<long>> updatedAndDeleted = new List<UserData<long>>();
                try
                {
                    if(e.Argument.EntitiesToUpdate != null && e.Argument.EntitiesToUpdate.Length > 0)
                    {
                        updatedAndDeleted = PollingManager.UpdateEntities(e.Argument);
                    }

                    if(e.Argument.EntitiesToDelete != null && e.Argument.EntitiesToDelete.Length > 0)
                    {
                        List<UserData<long>> removedEntities = PollingManager.RemoveEntities(e.Argument);
                        updatedAndDeleted.AddRange(removedEntities);
                    }
                }
                catch(Exception ex)
                {
                    if(IsComRelatedException(ex))
                    {
                        Log.ClientLog.Error("Error (COMException) occured on 'IPC_ItemsUpdated'", ex);
                        IncreaseComExceptionCounter();
                    }
                    else
                    {
                        Log.ClientLog.Error("Error occured on 'IPC_ItemsUpdated'", ex);
                    }
                }
                finally
                {
                    if(updatedAndDeleted.Count > 0)
                    {
                        try
                        {
                            Proxy.PollingAPI.UpdatesExecuted(updatedAndDeleted);
                        }
                        catch(Exception ex)
                        {
                            Log.ClientLog.Debug("Error occured while trying to call 'UpdatesExecuted'", ex);
                        }
                    }

                    Notifier.ReadyForUpdates = true;
                }

                Log.ClientLog.Debug("--> IPC_ItemsUpdated finished.");
            }
            catch(Exception ex)
            {
                Log.ClientLog.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Matches the exact dataset type, so a class derived from either dataset is ignored. A
        /// PollingDataSet triggers per-user update processing, and an EntityIDDataSet triggers a
        /// settings refresh and a silent sync.
        /// </summary>
        private void IPC_UpdatesAvailable(object sender, Client.Common.EventArgs<DataSet> e)
        {
            try
            {
                if(AddInShutdownStarted || DisabledAtRunTime) return;

                Type type = e.Argument.GetType();
                if(type.Equals(typeof(PollingDataSet)))
                {
                    PollingDataSet.ABPollingQueueDataTable dt = ((PollingDataSet)(e.Argument)).ABPollingQueue;
                    UpdatesAvailable(dt);
                }
                else if(type.Equals(typeof(EntityIDDataSet)))
                {
                    EnqueueRefreshDelegatesSilentServerSync();
                }
            }
            catch(Exception ex)
            {
                Log.ClientLog.Error(ex.Message, ex);
            }
        }

        #region Culture related

        /// <summary>
        /// Sets both cultures of the calling thread. It tries the delegate's culture rebuilt with
        /// its date format first, then the ABSettings UI language, which is used only when no
        /// delegate is available. If neither yields a culture, it falls back to he-IL. Any failure,
        /// such as the proxy being unavailable, is logged and leaves the thread's culture
        /// unchanged.
        /// </summary>
        public void fixThreadLanguege()
        {
            try
            {
                // Delegate culture
                CultureInfo lang = null;
                IDelegate currentDelegate = Instance.Proxy.DelegateAgentAPI;

                if(currentDelegate != null)
                {
                    lang = currentDelegate.GetCurrentCulture;
                    if(lang == null)
                    {
                        Log.ClientLog.Debug("@#@#@# no  culture based on IPC Remoting.");
                    }
                    else
                    {
                        // A culture that crossed remoting may lose its culture data (Mono): rebuild it from its name.
                        lang = CultureHelper.BuildClientCultureInfo(lang.Name, currentDelegate.DateFormat);
                    }

                }
                else
                {
                    Log.ClientLog.Debug("@#@#@# sCannot get delegate info. Trying by absettings");
                    // try getting from absettings
                    ABSettings absettings = Instance.Proxy.ABSettings;
                    if(absettings != null)
                    {
                        string language = absettings.UI.Language;
                        Log.ClientLog.Debug("@#@#@# setting culture based on Absetting. lang = " + language);
                        lang = new CultureInfo(language);
                    }
                }

                if(lang != null)
                {
                    Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = lang;

                }
                else
                {
                    Log.ClientLog.Debug("Could not get culture from anywhere..... Setting HE-IL");
                    Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("he-IL");
                }
            }
            catch(Exception ex)
            {
                Log.ClientLog.Debug("Error Setting culture to IPC_CONNECTIVITY thread", ex);
            }
        }

        #endregion

        #endregion Event Handlers

        #endregion

        #endregion
    }
}
