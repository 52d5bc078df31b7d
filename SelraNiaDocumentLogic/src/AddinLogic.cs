using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Logic.Resolve;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Client.UI.Documents.Dialogs;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.UI.Utils;
using SelraNia.Client.View;
using SelraNia.Client.View.Document;
using SelraNia.Client.View.Forms;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Document.Common;
using SelraNia.Document.Common.EventArgs;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Document.Common.Interfaces.Logics;
using SelraNia.Document.Logic.Helpers;
using SelraNia.Office.Common.CommandBar;
using SelraNia.Document.Common.Enums;
using SelraNia.Common.Meeting;
using System.Linq;
using System.ComponentModel;
using System.IO;
using System.Globalization;
using System.Threading;
using SelraNia.Document.Logic.DebugInfo;
using AboutDialog = SelraNia.Document.Logic.DebugInfo.AboutDialog;
using System.Windows.Forms;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using System.Drawing;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.ExceptionManagement;
using System.Reflection;
using SelraNia.Client.Logic.Utils;
using System.Collections;
using System.Diagnostics;
using System.Text;

namespace SelraNia.Document.Logic
{
    /// <summary>
    /// An implementation of the add-in logic.
    /// </summary>
    public class AddinLogic : IAddinLogic, IDisposable
    {
        #region Constants

        /// <summary>
        /// Not referenced by any of the logic shown; the UI warm-up is started by a one-millisecond
        /// timer tick instead.
        /// </summary>
        private const int INTERVAL_BEFORE_WARMUP = 2000;
        /// <summary>
        /// Lives in the add-in's app-data folder and holds one timestamp in the "dd/MM/yy HH:mm"
        /// format used by Load_SyncTemplates.
        /// </summary>
        private const string TEMPLATES_LAST_SYNC_FILE = "TemplatesLastSync.txt";

        /// <summary>
        /// Command line switches read by Load_StartupArguments. The numeric ones fall back to 0 and
        /// the string ones to null when they are absent or cannot be converted.
        /// </summary>
        private const string COMMAND_LINE_PARAM_PARENT_ID = "/ParentID";
        private const string COMMAND_LINE_PARAM_TYPE_ID = "/ActionTypeID";
        private const string COMMAND_LINE_PARAM_USER_ID = "/UserID";
        private const string COMMAND_LINE_PARAM_DOC_DATA_FILE = "/DocDataFile";
        private const string COMMAND_LINE_PARAM_OPERATION_GUID = "/OperationGuid";

        #endregion

        #region Members

        /// <summary>
        /// Set only through SetActiveDocument. It is null until the first document change and again
        /// after a change to no document, or once the active document closes.
        /// </summary>
        private DocumentLogic _activeDocument;
        /// <summary>
        /// Holds one entry per name-and-path pair. AddDocumentToList drops an older entry with the
        /// same pair before adding the new one.
        /// </summary>
        private List<DocumentLogic> _documents = new List<DocumentLogic>();
        private CultureInfo _cultureInfo;
        private long _userID;
        private ISynchronizeInvoke _mainThreadInvoker;
        /// <summary>
        /// Lazily built cache that the template sync action sets back to null so it is rebuilt on
        /// the next request.
        /// </summary>
        private Dictionary<long, string> _availableDelegates;
        /// <summary>
        /// Lets HandleLoadError hide the toolbar only when Load_Toolbar has returned successfully.
        /// </summary>
        private bool _toolbarLoaded;
        /// <summary>
        /// The UI culture captured at the start of Load, so Unload can restore it after the add-in
        /// has switched cultures.
        /// </summary>
        private CultureInfo _systemCulture;
        /// <summary>
        /// Consumed by the first document logic created afterwards, then reset to Empty so that
        /// later documents do not reuse the same arguments.
        /// </summary>
        private StartupArguments _startupArguments;
        private KeyboardManager _keyboardManager = new KeyboardManager();
        private bool _addInEnabled;

        /// <summary>
        /// An instance of AboutDialog. 
        /// Created once for the first time so that the warm-up process loads it and thus gets better performance on the first creation.
        /// </summary>
        private AboutDialog aboutDialog;

        private bool _warmupComplete;
        /// <summary>
        /// Created unsignalled in the constructor and set only once, by the warm-up thread, when it
        /// finishes.
        /// </summary>
        private ManualResetEvent _warmupCompleteWaitHandle;
        private WarmUpForm _wmf;
        private EventNotifier _eventNotifier;
        private AddInLoadStatus _loadStatus; 

        /// <summary>
        /// The main Word window.
        /// </summary>
        public static IWin32Window MainWordWindow;
        #endregion

        #region ctors
        /// <summary>
        /// Creates a new AddinLogic
        /// </summary>
        /// <param name="hostExtender">The SelraNia HostExtender Wrapper</param>
        /// <exception cref="ArgumentNullException">Thrown if the hostExtender argument was null</exception> 
        public AddinLogic(IHostExtender hostExtender)
        {
            // Validate before anything else, because the next lines publish the host and this
            // instance through Globals, where the rest of the add-in looks them up.
            if (hostExtender == null)
            {
                throw new ArgumentNullException("hostExtender");
            }

            Globals.HostApplication = hostExtender;
            Globals.AddinLogic = this;

            // Names the thread only if it has no name yet, so an existing name is never
            // overwritten.
            SetThreadName();

            // Must run on the thread that owns the host UI, because the invoker is a form bound to
            // the thread that creates it.
            _mainThreadInvoker = CreateInvoker();
            _warmupCompleteWaitHandle = new ManualResetEvent(false);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The logged in user id
        /// </summary>
        public long ApplicationUserId
        {
            get
            {
                // Zero means not fetched yet, so an account id of 0 would be fetched again on
                // every access.
                if (_userID == 0)
                {
                    _userID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                }

                return _userID;
            }
        }

        /// <summary>
        /// ActiveDocument culture
        /// </summary>
        public CultureInfo Culture
        {
            get
            {
                // Fetched once and cached. Later changes to the client culture are not picked up
                // until the add-in is reloaded.
                if (_cultureInfo == null)
                {
                    _cultureInfo = ClientProxy.Instance.DelegateAgentAPI.GetCurrentCulture;
                    // A culture that crossed remoting may lose its culture data (Mono): rebuild it from its name.
                    _cultureInfo = SelraNia.Common.Utilities.CultureHelper.BuildClientCultureInfo(_cultureInfo.Name,
                        ClientProxy.Instance.DelegateAgentAPI.DateFormat);
                }

                return _cultureInfo;
            }
        }
        #endregion

        #region GettersSetters

        /// <summary>
        /// Gets or sets the host application.
        /// </summary>
        public IHostExtender HostApplication
        {
            get { return Globals.HostApplication; }
            set { Globals.HostApplication = value; }
        }

        /// <summary>
        /// Gets or sets the documents handled by the logic.
        /// </summary>
        public List<DocumentLogic> Documents
        {
            // The setter replaces the list instance outright, while DocumentIsClosing locks this
            // object rather than the list.
            get { return _documents; }
            set { _documents = value; }
        }

        /// <summary>
        /// Gets the document logic for the application active document.
        /// </summary>
        public DocumentLogic ActiveDocument
        {
            get
            {
                return _activeDocument;
            }
        }

        /// <summary>
        /// Returns whether the warmup process has completed.
        /// </summary>
        public bool WarmupComplete
        {
            get
            {
                return _warmupComplete;
            }
        }

        /// <summary>
        /// Gets the object from which the logic can invoke the main thread.
        /// </summary>
        public ISynchronizeInvoke MainThreadInvoker
        {
            get { return _mainThreadInvoker; }
        }

        /// <summary>
        /// An instance of an class implementing the INotifier interface used for sending notifications from the client to this part.
        /// </summary>
        internal EventNotifier EventNotifier
        {
            get { return _eventNotifier; }
        }

        /// <summary>
        /// Set to LoadInProgress at the start of Load. A permission failure or HandleLoadError
        /// changes it later, and it becomes LoadSuccess only when every full-load step has
        /// finished.
        /// </summary>
        public AddInLoadStatus LoadStatus
        {
            get { return _loadStatus; }
        } 
	    #endregion

        #region Methods


        #region Load methods

        /// <summary>
        /// Loads document add in.
        /// </summary>
        public void Load()
        {
            // Ends in the finally block, so the elapsed time is logged whether the load succeeds,
            // aborts or falls back to safe mode.
            LoggingTimer logTimer = new LoggingTimer(); 
                        
            //Change document addin load status
            _loadStatus = AddInLoadStatus.NotLoaded;
                        
            //Change current thread culture
            _systemCulture = Thread.CurrentThread.CurrentUICulture;
            // Loading runs in en-US, so log and exception text is not localized. Load_SetCulture
            // or Load_SetCultureByInterfaceLanguage switches to the real culture later on.
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                //Verify add in is enable and can be loaded
                _addInEnabled = !AddinHelper.IsAddinDisabled();

                // When the add-in is disabled, nothing is connected and the status stays
                // LoadInProgress.
                if (_addInEnabled)
                {                    
                    //Connect ipc client proxy
                    if(!ClientProxy.Connect())
                        throw new AddinLoadAbortException(false, "Cannot connect to IPC.");                    

                    //Validate KB969604 update
                    bool isValid = false;
                    try
                    {
                        // The setting lets this update check be skipped entirely, in which case
                        // loading goes on as if it had passed.
                        if(!ClientProxy.Instance.ABSettings.Document.SuppressInstalledUpdateValidation)
                            isValid = ValidateInstalledUpdates();
                        else
                            isValid = true;                        
                    }
                    catch (Exception e)
                    {
                        // Wrapped as a plain Exception, so HandleLoadError treats it as a failure
                        // to publish and Unload runs.
                        throw new Exception("Cannot validate installed updates", e);
                    }

                    //Check if KB969604 is not installed
                    if (!isValid)
                    {
                        //Load safe mode
                        try
                        {                            
                            // Safe mode builds only a restricted toolbar, reads the arguments and
                            // hooks a warning on document change. It returns before the server
                            // connection and event registration, so the status stays
                            // LoadInProgress.
                            Load_SetCultureByInterfaceLanguage();
                            Load_ToolbarWithError();
                            Load_StartupArguments();
                            Load_SafeSelraNiaMode();
                            return;
                        }
                        catch (Exception e)
                        {
                            // The return inside the try still runs the finally below, so the load
                            // time is logged in safe mode too.
                            throw new Exception("Could not prepare environment for safe mode.", e);
                        }
                    }
                    
                    //Set Main Word Window refrence
                    MainWordWindow = WindowHelper.GetCurrentMainWindow();
                                        
                    //Connect ipc client proxy to server
                    Load_ConnectToServer();

                    //Validate role permission
                    Load_ValidateRolePermissions();

                    //Log info
                    Load_LogAddinInfo();

                    //Set culture
                    Load_SetCulture();

                    //Get SelraNia settings 
                    Globals.Version6_1Compatibility = ClientProxy.Instance.ABSettings.Document.Version6_1Compatibility;
                    // The order below matters. The toolbar must exist before RegisterEvents
                    // subscribes to its click events, and the startup arguments must be read
                    // before the first document change creates a DocumentLogic.
                    Globals.OfficeVersion = OfficeHelper.GetWordVersion(); 

                    //Sync tempaltes
                    Load_SyncTemplates();

                    //Load toolbar
                    Load_Toolbar();                    
                    // Set only after Load_Toolbar has returned, so a failure while the toolbar is
                    // built does not try to hide a toolbar that was never made.
                    _toolbarLoaded = true;

                    //Load startup arguments
                    Load_StartupArguments();

                    //Initialize for procedures
                    Load_PrepareProcess();

                    //Register events
                    Load_RegisterEvents();

                    //Run DRO warm up
                    Load_RunRDOWarmUp();

                    //Run UI warm up
                    Load_RunUIWarmup();
                   
                    //Add in loaded
                    _loadStatus = AddInLoadStatus.Loaded;
                }
            }
            catch (Exception ex)
            {
                // Every abort or failure during loading ends here, which logs the error, may hide
                // the toolbar and unloads the add-in.
                HandleLoadError(ex);
            }
            finally
            {
                Log.ClientLog.Info(logTimer.End("Loading process is done."));
            }            
	    }
       
        /// <summary>
        /// Verify than add in can be loaded.
        /// Currently this method only validates KB969604 update.
        /// </summary>
        /// <returns></returns>
        private bool ValidateInstalledUpdates()
        {
            //KB969604
            if (InstalledApplicationsHelper.GetIsApplicationInstalled("{91120000-002E-0000-0000-0000000FF1CE}",
                                                                      "{CF3D6499-709C-43D0-8908-BC5652656050}",
                                                                      "KB969604"))
            {
                // Returning false routes Load into safe mode rather than aborting it.
                Log.ClientLog.Error("<<<<<<<<<< KB969604 is installed. ActionDoc will NOT BE LOADED. >>>>>>>>>");                
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates role permissions.
        /// </summary>
        private void Load_ValidateRolePermissions()
        {
            // Also sets the status to DoesNotHaveRolePermission. HandleLoadError keeps that status
            // because it only overwrites LoadInProgress.
            if (ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(ApplicationUserId).CanCreateActionDoc == false)
            {
                _loadStatus = AddInLoadStatus.NoPermission; 
                // The false flag marks the abort as one whose error is not published.
                throw new AddinLoadAbortException(false, "User " + ApplicationUserId + " has no role permission to use the add in.");   
            }
        }

        /// <summary>
        /// Log start up message
        /// </summary>
        private void Load_LogAddinInfo()
        {
            Log.ClientLog.Info(new string('~', 35));
            string version;
            // A failure to read the version is logged in place of the version, so this step never
            // aborts the load.
            try
            {
                var executingAssembly = Assembly.GetExecutingAssembly();

                string assemblyVersion = executingAssembly.GetName().Version.ToString();
                string fileVersion = FileVersionInfo.GetVersionInfo(executingAssembly.Location).FileVersion;
                version = string.Format("Version {0} / {1}", assemblyVersion, fileVersion);
            }
            catch (Exception ex)
            {
                version = string.Format("Couldn't fetch version info because of the following error: \"{0}\"", ex.Message);
            }

            Log.ClientLog.InfoFormat("SelraNia document is starting to load [{0}]", version);
            Log.ClientLog.Info(new string('~', 35));
        }        

        /// <summary>
        /// Attempt to connect to ipc server. Wait until account is ready
        /// </summary>
        private void Load_ConnectToServer()
        {
            try
            {
                Log.ClientLog.Debug("Checking connectivity to server");
                // An access-denied result is treated as "account not ready yet", and the call then
                // blocks until the account id is known.
                ClientProxy.Instance.CheckConnectivityStatus(Client.Common.IPC.IpcClientCommunicationTypeEnum.TwoWayCommunication);
            }
            catch (Client.Common.IPC.Exceptions.IpcAccessDeniedException)
            {
                Log.ClientLog.Debug("Could not connect to server");
                //Wait until account is ready
                bool waitResult = ClientProxy.Instance.DelegateAgentAPI.BlockWhileAccountIDUnknown();

                // The wait returns false when the account never becomes valid, and the load aborts
                // without publishing the error.
                if (!waitResult)
                {
                    throw new AddinLoadAbortException(false, "Account not valid.");
                }
            }

            try
            {
                //Register notifier method for callback for notifications from selrania back to the document
                this._eventNotifier = new EventNotifier();
                // Must be assigned before any later call that could raise notifications from the
                // client.
                ClientProxy.Instance.Notifier = this._eventNotifier;
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to create event notifier.", ex);
            }        
        }

        /// <summary>
        /// Run UI warm up process
        /// </summary>
        private void Load_RunUIWarmup()
        {
            //warm up the UI on a new background thread
            try
            {
                RunUIWarmUpAsync();
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to start the warmup process", ex);
            }
        }

        /// <summary>
        /// Initialize thread culture information.
        /// </summary>
        private void Load_SetCulture()
        {
            try
            {
                //Set culture info
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = Culture;
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error while setting the thread culture.", ex);
            }
        }

        /// <summary>
        /// Initialize thread culture information based on interface language.
        /// </summary>
        private void Load_SetCultureByInterfaceLanguage()
        {
            try
            {
                CultureInfo cultureInfo;
                Language language = Globals.HostApplication.InterfaceLanguage;
                switch (language)
                {
                    case Language.English:
                        cultureInfo = new CultureInfo("en-US");
                        break;
                    case Language.Hebrew:
                        cultureInfo = new CultureInfo("he-IL");
                        break;
                    case Language.German:
                        cultureInfo = new CultureInfo("de-DE");
                        break;
                    default:
                        // Any other interface language is caught below and logged, leaving the
                        // current thread culture as it was.
                        throw new ArgumentOutOfRangeException();
                }

                //Set culture 
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = cultureInfo;
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error while setting the thread culture.", ex);
            }
        }        

        /// <summary>
        /// Create and load toolbar from SelraNiaDoc assembly wixt all necessery data, button and events.
        /// </summary>
        private void Load_Toolbar()
        {
            LoggingTimer logTimer = new LoggingTimer();
            Log.ClientLog.Debug("Toolbar loading start");

            try
            {
                //Create toolbar with all permission enabled
                Globals.ToolbarLogic.CreateToolbar();
            }
            catch (Exception e)
            {
                // Raised as an abort with the publish flag set, unlike the connection and
                // permission aborts.
                throw new AddinLoadAbortException(true, "Error while loading the toolbar.", e);
            }

            Log.ClientLog.Debug(logTimer.End("Toolbar loading end"));
        }

        /// <summary>
        /// Create and load toolbar wixt error permission.
        /// </summary>
        private void Load_ToolbarWithError()
        {
            LoggingTimer logTimer = new LoggingTimer();
            Log.ClientLog.Debug("ToolbarWithErrors loading start");

            try
            {
                //Create toolbar with all permission disabled except new ActionDocument
                Globals.ToolbarLogic.LoadToolbarWithErrors();
            }
            catch (Exception e)
            {
                throw new AddinLoadAbortException(true, "Error while loading the toolbar.", e);
            }

            Log.ClientLog.Debug(logTimer.End("ToolbarWithErrors loading end"));
        }

        /// <summary>
        /// Load start up parametrs if any provided.
        /// </summary>
        private void Load_StartupArguments()
        {
            Log.ClientLog.Debug("Loading startup arguments start");

            try
            {
                //Get arguments
                Dictionary<string, string> startupArguments = Globals.HostApplication.GetArguments();

                //Convert to StartupArguments struct 
                _startupArguments = new StartupArguments();
                // Every value falls back to its default when missing or malformed, so a bad switch
                // is logged but never stops the load.
                _startupArguments.ParentID = GetStartupArgument(startupArguments, COMMAND_LINE_PARAM_PARENT_ID, 0L);
                _startupArguments.TypeID = GetStartupArgument(startupArguments, COMMAND_LINE_PARAM_TYPE_ID, 0L);
                _startupArguments.UserID = GetStartupArgument(startupArguments, COMMAND_LINE_PARAM_USER_ID, 0L);
                _startupArguments.DataFilePath = GetStartupArgument<string>( startupArguments, COMMAND_LINE_PARAM_DOC_DATA_FILE, null);
                _startupArguments.OperationGuid = GetStartupArgument<string>(startupArguments, COMMAND_LINE_PARAM_OPERATION_GUID, null);
            }
            catch (Exception e)
            {
                throw new Exception("Error while loading startup arguments.", e);
            }

            Log.ClientLog.Debug("Loading startup arguments end");
        }

        /// <summary>
        /// Get startup arguments from dictionary after casting. 
        /// </summary>
        /// <typeparam name="T">Type to cast attribute to.</typeparam>
        /// <param name="args">Arguments dictionary to get attribute from.</param>
        /// <param name="name">Name of attribute.</param>
        /// <param name="defaultValue">Default value if argument is not in dictionary.</param>
        /// <returns>Attribute casted to given type, if convert operation fails return default value.</returns>
        private T GetStartupArgument<T>(Dictionary<string, string> args, string name, T defaultValue)
        {
            if (args.ContainsKey(name))
            {
                try
                {
                    // Convert.ChangeType uses the current culture, which is en-US at this point in
                    // Load. For example, "/ParentID" "42" becomes 42L.
                    return (T)Convert.ChangeType(args[name], typeof(T));
                }
                catch (Exception)
                {
                    Log.ClientLog.ErrorFormat("Argument '{0}' is not in the correct format of {1}", name, typeof(T).Name);
                }
            }

            return defaultValue;
        }

        /// <summary>
        /// Prepare Selrania to be used.
        /// </summary>
        private void Load_PrepareProcess()
        {
            Log.ClientLog.Debug("Preparing process start");

            try
            {
                // A failure here is only logged, so the add-in can keep loading without keyboard
                // hooks or host preparation.
                _keyboardManager.RegisterHooks();

                //Initialize host for use with SelraNia.
                Globals.HostApplication.PrepareForSelraNia();
            }
            catch (Exception e)
            {
                Log.ClientLog.Error("Error while preparing the host for using SelraNia.", e);
            }

            Log.ClientLog.Debug("Preparing process end");
        }

        /// <summary>
        /// Register events on add in.
        /// </summary>
        private void Load_RegisterEvents()
        {
            try
            {
                RegisterEvents();
            }
            catch (Exception e)
            {
                throw new AddinLoadAbortException(true, "Error while registring to the host events.", e);
            }
        }

        /// <summary>
        /// Implement add in safe mode.
        /// </summary>
        private void Load_SafeSelraNiaMode()
        {
            // An anonymous handler that UnregisterEvents does not remove. It warns once per
            // SelraNia document or pending startup arguments, and clears the arguments so the
            // warning is not shown again for them.
            Globals.HostApplication.DocumentChange += delegate(object sender, DocumentEventArgs e)
            {
                if (e == null || e.Document == null)
                {                                        
                    return;
                }

                if (e.Document.IsSelraNiaDocument || _startupArguments.ArgumentsExist)
                {
                    _startupArguments = StartupArguments.Empty;
                    LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Properties.Resources.KB969604Error, Captions.Error, MessageBoxExButtons.OK, MessageBoxIcon.Exclamation);
                }
            };
        }

        /// <summary>
        /// Run rdo warm up operation. 
        /// </summary>
        private void Load_RunRDOWarmUp()
        {
            try
            {
                ResolverAgent.Instance.warmUpRDO();
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error during RDO warm-up.", ex);
            }
        }

        /// <summary>
        /// Run asynchronic warm up process. 
        /// </summary>
        private void RunUIWarmUpAsync()
        {
            // A WinForms timer ticks on the UI thread's message loop, so the warm-up thread starts
            // only after Load has returned and the host is pumping messages.
            var timer = new System.Windows.Forms.Timer();
            timer.Interval = 1;
            timer.Tick += delegate 
            {
                try
                {
                    timer.Stop();
                    var warmupThread = new Thread(RunUIWarmUp);
                    // The warm-up creates a WinForms form, which needs an STA thread. A background
                    // thread also does not keep the process alive.
                    warmupThread.SetApartmentState(ApartmentState.STA);
                    warmupThread.IsBackground = true;
                    warmupThread.Priority = ThreadPriority.BelowNormal;
                    warmupThread.Name = "Warm-up";
                    warmupThread.Start();
                }
                catch (Exception ex)
                {
                    HandleLoadError(new Exception("Error while trying to start the UI warm-up thread.", ex));
                }

            };

            timer.Start();
        }

        /// <summary>
        /// Synchronize Templates 
        /// </summary>
        private void Load_SyncTemplates()
        {
            try
            {
                // An interval of zero or less turns off startup sync. Otherwise the interval is in
                // hours. For example, a value of 24 with a last sync at "01/03/24 08:00" syncs on
                // a load at 08:00 the next day or later.
                var interval = ClientProxy.Instance.ABSettings.Document.SyncTemplatesInterval;
                if (interval > 0)
                {
                    Log.ClientLog.DebugFormat("Document load syncing templates interval is {0} ", interval);
                    
                    string templatesSyncFilePath = Path.Combine(AddinHelper.GetSelraNiaAppDataFolder(), TEMPLATES_LAST_SYNC_FILE);
                    bool syncTemplates = false;
                    string dataTimeFormat = "dd/MM/yy HH:mm";

                    if (!File.Exists(templatesSyncFilePath))
                    {
                        // On first run the file is written before syncing, so a sync that throws
                        // still leaves a fresh timestamp and the next attempt is pushed a full
                        // interval later.
                        File.WriteAllText(templatesSyncFilePath, DateTime.Now.ToString(dataTimeFormat), Encoding.UTF8);
                        syncTemplates = true;
                    }
                    else
                    {
                        DateTime lastSyncDate;
                        // When parsing fails, lastSyncDate stays at DateTime.MinValue, so a
                        // corrupt file makes the sync run.
                        DateTime.TryParseExact(File.ReadAllText(templatesSyncFilePath), dataTimeFormat, null, DateTimeStyles.None, out lastSyncDate);
                        if (lastSyncDate.AddHours(interval) <= DateTime.Now)
                        {
                            syncTemplates = true;
                        }
                    }

                    if (syncTemplates)
                    {
                        ClientProxy.Instance.EntityAPI.SynchronizeTemplates(Globals.AddinLogic.ApplicationUserId);
                        // The timestamp is rewritten only after a successful sync, except on first
                        // run where it was already written above.
                        File.WriteAllText(templatesSyncFilePath, DateTime.Now.ToString(dataTimeFormat), Encoding.UTF8);
                        Log.ClientLog.DebugFormat("Document load syncing templates has finished");
                    }
                }
            }
            catch (Exception ex)
            {                
                Log.ClientLog.Error("SelraNia Document has failed syncronizing templates on startup", ex);
            }
        }

        /// <summary>
        /// Execute add in UI warm up process. 
        /// </summary>
        private void RunUIWarmUp()
        {            
            try
            {
                LoggingTimer logTimer = new LoggingTimer();
                Log.ClientLog.Debug("UI warm-up start (async)");
                try
                {                                        
                    //Create and display WarmUpForm
                    _wmf = new WarmUpForm();                    
                    // Showing the form handle without activating it warms up the form types
                    // without taking focus from the host.
                    ShowWindow(_wmf.Handle, (int)WindowShowStyle.ShowNormalNoActivate);
                }
                finally
                {
                    // Set in finally so that anyone waiting is released even if the form could not
                    // be created.
                    _warmupComplete = true;
                    Log.ClientLog.Debug(logTimer.End("UI warm-up end"));
                    _warmupCompleteWaitHandle.Set();
                }

            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error during warn up process. Note that some errors can be ignored because this process runs for the purpose of loading dependencies only.", ex);
            }
        }

        #region Events

        /// <summary>
        /// Register for events.
        /// </summary>
        private void RegisterEvents()
        {
            Globals.HostApplication.DocumentChange += HostApplication_DocumentChange;

            Globals.ToolbarLogic.EditingPrefrencesClick += ToolbarLogic_EditingPrefrencesClick;
            Globals.ToolbarLogic.SyncABTemplatesClick += ToolbarLogic_SyncABTemplatesClick;
            Globals.ToolbarLogic.AboutClick += ToolbarLogic_AboutClick;

            Globals.ToolbarLogic.AddNewActionDocClick += ToolbarLogic_AddNewActionDocClick;

        }

        #endregion

        /// <summary>
        /// Handles a raised exception while loading the add-in.
        /// </summary>
        /// <param name="ex"></param>
        private void HandleLoadError(Exception ex)
        {
            // Set loading status
            if (_loadStatus == AddInLoadStatus.NotLoaded)
            {
                _loadStatus = AddInLoadStatus.Error;
            }

            //Log error
            var shouldPublish = true;
            // Only AddinLoadAbortException carries a publish flag. Every other exception is
            // treated as one to publish.
            AddinLoadAbortException abortException = ex as AddinLoadAbortException;
            if (abortException != null)
            {
                Log.ClientLog.Info("Word add-in loading was aborted");
                shouldPublish = abortException.PublishError;              
            }            
            Log.ClientLog.Error("Error loading Word add-in.", ex);
            if (shouldPublish)
            {
                UIExceptionHandler.HandleException(ex);
            }

            if (_toolbarLoaded)
            {
                Globals.ToolbarLogic.HideToolbar();
            }

            // Unload is best effort. Each step catches and logs its own failure, so one failing
            // release does not skip the rest.
            Unload();
        }

        /// <summary>
        /// Automatically waits until warm up complete event or timeout in (milliseconds), whichever comes first.
        /// </summary>
        public void WaitForWarmupCompletion(int timeout, out bool timedOut)
        {
            // A positive timeout is required so the wait always has an end. When warm-up is
            // already complete, the wait is skipped and timedOut stays false.
            if (timeout <= 0)
            {
                throw new ArgumentOutOfRangeException("timeout", "The timeout must be a positive integer.");
            }

            timedOut = false;
            if (!_warmupComplete)
            {
                Log.ClientLog.Debug("Waiting for warmup to complete...");
                timedOut = !_warmupCompleteWaitHandle.WaitOne(timeout);
                Log.ClientLog.Debug("Finished waiting for warmup." + (timedOut ? " Timed out!" : string.Empty));
            }
        }

        /// <summary>
        /// Unloads the AddIn.
        /// </summary>
        public void Unload()
        {
            try
            {
                //Close warmp splash window.
                Log.ClientLog.Debug("Closing warmp window");
                try
                {
                    if (_wmf != null)
                    {
                        _wmf.Close();                
                    }
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Error while Closing warmp window.", ex);
                }

                //Dispose IPC Proxy
                Log.ClientLog.Debug("Releasing ipc proxy");
                try
                {
                    // Every unload disposes the proxy, including one after a failed load.
                    ClientProxy.Instance.Dispose();
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Error while releasing ipc proxy.", ex);
                }
                
                Log.ClientLog.Debug("Releasing resources");
                try
                {
                    _keyboardManager.UnregisterHooks();
                    Globals.HostApplication.ReleaseSelraNiaResources();
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Error while releasing SelraNia resources.", ex);
                }

                Log.ClientLog.Debug("Unregistering events");
                try
                {
                    UnregisterEvents();
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Error while unregistring events.", ex);
                }

                Log.ClientLog.Debug("Removing the toolbar");
                try
                {
                    if (Globals.HostApplication.CommandBar != null)
                    {
                        Globals.HostApplication.CommandBar.Remove();            
                    }
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Error while removing the toolbar.", ex);
                }

                Log.ClientLog.Debug("Restoring system culture.");
                try            
                {
                    //Restore previous culture
                    if (_systemCulture != null)
                    {
                        // Runs only when Load has captured a culture, so calling Unload without
                        // Load leaves the thread culture untouched.
                        Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = _systemCulture;

                    }
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Error while restoring the system culture.", ex);
                }

                Log.ClientLog.Info("SelraNia Document is done unloading.");
                Log.ClientLog.Debug("~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*~*");                                
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error while unloading SelraNia.", ex);
            }
        }

        /// <summary>
        /// Removes only the document-change handler. The toolbar click handlers and the safe-mode
        /// handler stay attached.
        /// </summary>
        private void UnregisterEvents()
        {
            Globals.HostApplication.DocumentChange -= HostApplication_DocumentChange;
        }

        private void DocumentChange(IDocumentExtender documentExtender)
        {
            try
            {
                // A null extender means no document is active, so the toolbar is hidden and the
                // active document cleared. A failure there is logged rather than shown.
                if (documentExtender == null)
                    try
                    {
                        DocumentChangeToNone();
                    }
                    catch (Exception ex)
                    {
                        Log.GetLog().Error("Error when calling the 'DocumentChangeToNone' method.", ex);
                    }
                else
                {
                    DocumentChangeToAnother( documentExtender );
                }
            }
            catch (Exception e)
            {
                // Failures in document-change handling are published to the user and are not
                // rethrown to the host's event.
                ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), e, Messages.Errors.DocumentChangeFailed);
            }
        }

        //Handle document change
        private void DocumentChangeToAnother(IDocumentExtender documentExtender)
        {
            //Show SelraNia icon
            Globals.ToolbarLogic.ShowToolbar();

            //Verify document exist in list
            DocumentLogic docLogic = VerifyDocumentExistsInList(documentExtender);

            //Set as active
            SetActiveDocument(docLogic);

            //Activate document logic
            docLogic.Activate();

            //Load custom properties
            try
            {
                // Custom properties are loaded only after the document has become active, because
                // LoadCustomProperties writes through ActiveDocument rather than docLogic.
                docLogic.EnsureDocDataInstance();
                LoadCustomProperties(docLogic, documentExtender.WordDocument);
            }
            catch (Exception e)
            {
                // A failure reading properties is only logged, so the document stays active
                // without the mapped data.
                Log.ClientLog.Error("Word has failed loading custom properties from document!!! continuing with out it", e);
            }
            
        }

        /// <summary>
        /// The setting is a ';'-separated list of "[Name|Kind]" entries, for example
        /// "[Ref|DocLink];[To|RecipientsWithID]". Entries that do not split into exactly two parts
        /// are logged and skipped, and an unknown kind is ignored.
        /// </summary>
        private void LoadCustomProperties(DocumentLogic docLogic, Microsoft.Office.Interop.Word.Document document)
        {
            string documentProperties = ClientProxy.Instance.ABSettings.Document.DocumentProperties;
            if (!string.IsNullOrEmpty(documentProperties))
            {
                string[] documentPropertiesList = documentProperties.Split(';');
                foreach (string currentDocProp in documentPropertiesList)
                {
                    Log.ClientLog.Debug("LoadCustomProperties is checking custom property " + currentDocProp);
                    string[] tempPropertyResult = currentDocProp.TrimStart('[').TrimEnd(']').Split('|');

                    if (tempPropertyResult.Length == 2)
                    {
                        Log.ClientLog.Debug("LoadCustomProperties custom property " + currentDocProp + " is valid");
                        string propertyResult;

                        switch (tempPropertyResult[1])
                        {
                            case "DocLink":
                                Log.ClientLog.Debug("LoadCustomProperties custom property " + currentDocProp + " is DocLink");
                                propertyResult = getWordDocumentPropertyValue(document, tempPropertyResult[0]);
                                Log.ClientLog.Debug("LoadCustomProperties custom property " + currentDocProp + " has value " + propertyResult);
                                if (string.IsNullOrEmpty(propertyResult))
                                    break; 

                                // A link that is present switches the document to Link
                                // publishing, and the common data is saved back into the document
                                // variables.
                                ActiveDocument.DocData.Link = propertyResult;
                                ActiveDocument.PublishType = DocumentPublishType.Link;
                                docLogic.DocExtender.DocVariableFacade.SerializeCommonData();
                                break;
                            case "RecipientsWithID": 
                                Log.ClientLog.Debug("LoadCustomProperties custom property " + currentDocProp + " is RecipientsWithID");
                                String tempPropertyResulsts = String.Empty;
                                int tempPropertyResultIndex = 0;
                                // Reads numbered properties Name0, Name1, and so on, stopping at
                                // the first one that is missing or empty. The values are joined
                                // with no separator, so for example "a," and "b" give "a,b".
                                do
                                {
                                    propertyResult = getWordDocumentPropertyValue(document, tempPropertyResult[0] + tempPropertyResultIndex);
                                    tempPropertyResulsts += String.IsNullOrEmpty(propertyResult) ? "" : propertyResult;
                                    tempPropertyResultIndex++; 

                                } while (!string.IsNullOrEmpty(propertyResult));
                                
                                Log.ClientLog.Debug("LoadCustomProperties custom property " + currentDocProp + " has value " + tempPropertyResulsts);
                                if (!string.IsNullOrEmpty(tempPropertyResulsts))
                                {
                                    // A document not yet linked to SelraNia is converted first, so
                                    // that a main item with a datasource exists before recipients
                                    // are added.
                                    if (ActiveDocument.DocData == null || ActiveDocument.DocData.GetMainItem() == null)
                                    {
                                        docLogic.ConvertToSelraNiaDocument();
                                    }

                                    var ds = ActiveDocument.DocData.GetMainItem().Datasource;
                                    ResolvedUsers resolvedUsers = new ResolvedUsers();
                                    CDocUtils.AddUsersToDataset(ds, tempPropertyResulsts, new char[] { ',' }, DocRightsEnum.VIEWER, resolvedUsers, true);
                                }
                                break;

                        }
                        Log.ClientLog.Debug("LoadCustomProperties has finished succesfully"); 

                    }
                    else
                    {
                        Log.ClientLog.Error("LoadCustomProperties failed for value " + currentDocProp);
                    }
                }

            }

        }

        private static string getWordDocumentPropertyValue(Microsoft.Office.Interop.Word.Document document, String propertyName)
        {
            String documentPropResults=null;
            try
            {
                var properties = document.CustomDocumentProperties;
                var item = properties.GetType().InvokeMember("Item", BindingFlags.GetProperty, null, properties, new object[] { propertyName });
                // Custom properties are read by late binding. A missing name throws, which is
                // logged here and turned into null.
                documentPropResults = item.GetType().InvokeMember("Value", BindingFlags.GetProperty, null, item, null).ToString();
            }
            catch (Exception e)
            {
                Log.ClientLog.Error("Word Failed to read custom property named " + propertyName, e);
                documentPropResults = null;
            }
            return documentPropResults;
        }

        /// <summary>
        /// Updates existing document
        /// </summary>
        public void SetActiveDocument(DocumentLogic docLogic)
        {
            _activeDocument = docLogic;
        }

        /// <summary>
        /// Verify document exists in internal documents list
        /// </summary>
        /// <param name="documentExtender">Document extender</param>
        /// <returns>DocumentLogic containing the given document extender</returns>
        private DocumentLogic VerifyDocumentExistsInList(IDocumentExtender documentExtender)
        {
            DocumentLogic activeDocument;

            //Verify existance
            if (DocumentExistsInList(documentExtender))
            {
                activeDocument = GetDocumentLogicByExtender(documentExtender);
            }
            else
            {
                // Create a new logic
                activeDocument = new DocumentLogic(documentExtender, _startupArguments);
                // The startup arguments apply only to the first document logic created after
                // startup.
                _startupArguments = StartupArguments.Empty;

                // Add to the list via the AddinLogic
                AddDocumentToList(activeDocument);
            }

            return activeDocument;
        }

        /// <summary>
        /// Verify internal documents list contains given document extender. 
        /// </summary>
        /// <param name="documentExtender">Document to search in list</param>
        /// <returns></returns>
        private bool DocumentExistsInList(IDocumentExtender documentExtender)
        {
            // Documents with no name or path are never found, so a new logic is created for each
            // change to such a document.
            if (FindDocumentLogicByExtender(documentExtender) == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Find document logic in list by given document extender
        /// </summary>
        /// <param name="documentExtender">Document extender of logic to return</param>
        /// <returns>Returns DocumentLogic which contains the given document extender</returns>
        private DocumentLogic GetDocumentLogicByExtender(IDocumentExtender documentExtender)
        {
            DocumentLogic documentLogic = FindDocumentLogicByExtender(documentExtender);

            if (documentLogic == null)
            {
                // Unreachable while the existence check directly precedes this call, unless the
                // list changes in between.
                throw new ArgumentOutOfRangeException("documentExtender", "Document could not be found within the available documents.");
            }

            return documentLogic;
        }

        /// <summary>
        /// Find document logic in list by given document extender.
        /// </summary>
        /// <param name="documentExtender">The document extender.</param>
        /// <returns>Returns DocumentLogic which contains the given document extender</returns>
        private DocumentLogic FindDocumentLogicByExtender(IDocumentExtender documentExtender)
        {
            try
            {
                //Document attributes
                string documentName = documentExtender.GetName();
                string documentPath = documentExtender.GetPath();

                //Verify document has name and path
                if ((documentName == null) || (documentPath == null))
                {
                    return null;
                }

                // Search for a document logic with the same name and path
                foreach (DocumentLogic item in this.Documents)
                {
                    // If the DocExtender's word document was removed
                    if (item.DocExtender == null)
                    {
                        // Entries whose document has been released are skipped rather than
                        // removed.
                        continue;
                    }

                    string tempDocumentName = item.DocExtender.GetName();
                    string tempDocumentPath = item.DocExtender.GetPath();

                    if (((tempDocumentName != null) && (tempDocumentPath != null)) &&
                        (tempDocumentName == documentName) && (tempDocumentPath == documentPath))
                    {
                        return item;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("AddinLogic.FindDocumentLogicByExtender failed", ex);
            }

            return null;
        }

        /// <summary>
        /// Adds the given document logic to the document list.
        /// </summary>
        /// <param name="logic">The document logic to add.</param>
        public void AddDocumentToList(DocumentLogic logic)
        {
            // Remove if exists
            DocumentLogic existingLogic = this.FindDocumentLogicByExtender(logic.DocExtender);
            if (existingLogic != null)
            {
                this.Documents.Remove(existingLogic);
            }

            // Add
            Documents.Add(logic);
        }

        /// <summary>
        /// Manages document change to none.
        /// </summary>
        private void DocumentChangeToNone()
        {
            //Hide toolbar icon
            Globals.ToolbarLogic.HideToolbar();

            //Remove active document
            SetActiveDocument(null);
        }

        /// <summary>
        /// Release and removes given DocumentLogic 
        /// </summary>
        /// <param name="docLogic">DocumentLogic to remove and release.</param>
        public void DocumentIsClosing(DocumentLogic docLogic)
        {
            // Removal and disposal hold a lock on this instance, although the other methods that
            // change the list do not.
            lock (this)
            {
                try
                {
                    // If the document logic is the active document
                    if (_activeDocument == docLogic)
                    {
                        //Remove document reference 
                        SetActiveDocument(null);
                    }

                    // Remove the document logic from the list
                    _documents.Remove(docLogic);

                    // Release the document logic object
                    docLogic.Dispose();
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("AddinLogic.DocumentIsClosing failed", ex);
                }
            }
        }

        /// <summary>
        /// Return a SortedList of users the ActiveDocument user is delegate of.
        /// </summary>
        /// <returns>Returns a SortedList of users the ActiveDocument user is delegate of.</returns>
        public Dictionary<long, string> GetDelegateChooserDatasource()
        {
            // Built once and cached until the template sync action clears it. Dictionary.Add
            // throws if a delegate account equals the current user's id.
            if (_availableDelegates == null)
            {
                SortedList<string, long> delegatesOfList = ClientProxy.Instance.DelegateAgentAPI.DelegateOf;

                _availableDelegates = new Dictionary<long, string>();
                // Each value is "name,email". When the email lookup fails it becomes a single
                // space, so the value still has two parts.
                _availableDelegates.Add(ClientProxy.Instance.DelegateAgentAPI.UserAccountId, ClientProxy.Instance.DelegateAgentAPI.UserName + "," +
                                        GetUserEmail(ClientProxy.Instance.DelegateAgentAPI.UserAccountId));

                foreach (KeyValuePair<string, long> item in delegatesOfList)
                {
                    _availableDelegates.Add(item.Value, item.Key + "," + GetUserEmail(item.Value));
                }
            }
            return _availableDelegates;
        }

        private string GetUserEmail(long userID)
        {
            string userEmail = string.Empty;
            try
            {
                userEmail = ClientProxy.Instance.DelegateAgentAPI.GetUserEmail(userID);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed retreiving user email for user " + userID, ex);
                userEmail = " ";
            }

            return userEmail;
        }

        private static void SetThreadName()
        {
            if (string.IsNullOrEmpty(Thread.CurrentThread.Name))
            {
                Thread.CurrentThread.Name = Consts.ApplicationMainThreadName;
            }
        }

        /// <summary>
        /// Creates an invoker object required to allow calling main thread methods from outside its thread.
        /// </summary>
        /// <returns>The invoker object.</returns>
        private ISynchronizeInvoke CreateInvoker()
        {
            // Create an invoker form required to show all custom task panes
            var invokerForm = new InvokerForm(this) { Size = new Size(0, 0), ShowInTaskbar = false, FormBorderStyle = FormBorderStyle.None, Opacity = 0 };
            // Show followed by Hide forces the handle to be created on this thread without leaving
            // a visible window. Without the handle, cross-thread Invoke cannot be marshalled.
            invokerForm.Show();
            invokerForm.Hide();

            return invokerForm;
        }
        #endregion
        #endregion

        #region delegates, Eventhandlers

        private enum WindowShowStyle : uint
        {
            /// <summary>Hides the window and activates another window.</summary>
            Hide = 0,

            /// <summary>
            /// Activates and dispslays the window. If the window is minimized or 
            /// maximized, the system restores it to its original size and position.
            /// An application should specify this flag when displaying the window 
            /// for the first time.
            /// </summary>
            ShowNormal = 1,

            ///<summary>Activates the window and displays it as a minimized window.</summary>
            ShowMinimized = 2,

            /// <summary>Activates the window and displays it as a maximized window.
            ///</summary>  
            ShowMaximized = 3,

            /// <summary>Maximizes the specified window.</summary>
            Maximize = 3,

            /// <summary>
            /// Displays a window in its most recent size and position. This value 
            /// is similar to <see cref="Win32.ShowWindowCommand.Normal"/>, except 
            /// the window is not activated.
            /// </summary>
            ShowNormalNoActivate = 4,

            /// <summary>Activates the window and displays it in its current size 
            /// and position.</summary>
            Show = 5,

            /// <summary>Minimizes the specified window and activates the next 
            /// top-level window in the Z order.</summary>
            Minimize = 6,

            /// <summary>Displays the window as a minimized window. This value is 
            /// similar to <see cref="Win32.ShowWindowCommand.ShowMinimized"/>, 
            /// except the window is not activated.</summary>
            ShowMinNoActivate = 7,

            /// <summary>Displays the window in its current size and position. This 
            /// value is similar to <see cref="Win32.ShowWindowCommand.Show"/>, except the 
            /// window is not activated.</summary>
            ShowNoActivate = 8,

            /// <summary>Activates and displays the window. If the window is 
            /// minimized or maximized, the system restores it to its original size and 
            /// position. An application should specify this flag when restoring a 
            /// minimized window.</summary>
            Restore = 9,

            /// <summary>Sets the show state based on the SW_* value specified in the 
            /// STARTUPINFO structure passed to the CreateProcess function by the 
            /// program that started the application.</summary>
            ShowDefault = 10,

            ///  <summary>Windows 2000/XP: Minimizes a window, even if the thread 
            /// that owns the window is hung. This flag should only be used when 
            /// minimizing windows from a different thread.</summary>
            ForceMinimized = 11
        }

        /// <summary>
        /// Called with a window handle that belongs to the warm-up thread.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        private void HostApplication_DocumentChange(object sender, DocumentEventArgs e)
        {
            DocumentChange(e.Document);
        }

        private void ToolbarLogic_EditingPrefrencesClick(object sender, ClickEventArgs e)
        {
            EditingPrefrencesDialog prefrencesDialog = new EditingPrefrencesDialog();

            List<KeyValuePair<string, string>> formatsList = CreateFormatsList();

            // Non-SelraNia documents are passed without data, so the dialog receives null. This
            // handler assumes an active document is set.
            DocumentData docData = _activeDocument.IsSelraNiaDocument ? _activeDocument.DocData : null;

            prefrencesDialog.Init( formatsList, docData );
            prefrencesDialog.DocumentDataModified += PrefrencesDialog_DocumentDataModified;
            prefrencesDialog.ShowDialog();
        }

        private void ToolbarLogic_SyncABTemplatesClick(object sender, ClickEventArgs e)
        {
            if (ConnectionHelper.IsClientConnected() == false)
            {
                LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Messages.Errors.ErrorCommandUnavailableClientOffline, Captions.TemplateSync,
                                        MessageBoxExButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                // Passing true presumably asks for a fresh copy of the user settings from the
                // server. The delegate cache is cleared next so that it is rebuilt from the new
                // data.
                ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(Globals.AddinLogic.ApplicationUserId, true);

                _availableDelegates = null;

                // The sync uses the active document's user, while startup sync uses the logged-in
                // user.
                bool templateChanged = ClientProxy.Instance.EntityAPI.SynchronizeTemplates(Globals.AddinLogic.ActiveDocument.UserID);
                Globals.ToolbarLogic.RefreshTemplatesAfterSync();

                string message = templateChanged ? Messages.Information.SyncABTemplateChanged : Messages.Information.SyncABTemplateComplete;
                LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), message, Captions.TemplateSync, MessageBoxExButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void PrefrencesDialog_DocumentDataModified(object sender, EventArgs e)
        {
            _activeDocument.DocExtender.DocVariableFacade.SerializeCommonData();
        }

        private static List<KeyValuePair<string, string>> CreateFormatsList()
        {
            List<KeyValuePair<string, string>> formatsList = new List<KeyValuePair<string, string>>();
            foreach (Common.Interfaces.Host.IEditAreaTemplate item in SelraNia.Document.Logic.Helpers.EditAreaTemplateHelper.EditAreaTemplatesList)
            {
                formatsList.Add(new KeyValuePair<string, string>(item.Path, item.Caption));
            }

            return formatsList;
        }

        private void ToolbarLogic_AboutClick(object sender, ClickEventArgs e)
        {
            // A new dialog is created on every click, replacing the earlier reference without
            // disposing it.
            aboutDialog = new AboutDialog();
            aboutDialog.DebugInfoButtonVisible = true;
            aboutDialog.DebugInfoClicked += new EventHandler(aboutDialog_DebugInfoClicked);
            aboutDialog.ShowDialog();
        }

        private void ToolbarLogic_AddNewActionDocClick(object sender, AddNewActionDocEventArgs e)
        {
            try
            {
                string newFilePath = AttachmentHelper.GetActionTypeDotTemplatePath(e.UserID, e.TypeID);

                IDocumentExtender newDocument = Globals.HostApplication.CreateDocumentExtender(newFilePath);

                // The logic is added to the list and made active directly, without waiting for a
                // host document-change event.
                var newDocumentLogic = VerifyDocumentExistsInList(newDocument);

                SetActiveDocument(newDocumentLogic);

                newDocumentLogic.SetUserID(e.UserID);
                newDocumentLogic.ConvertToSelraNiaDocument(e.UserID, e.TypeID);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        private void aboutDialog_DebugInfoClicked(object sender, EventArgs e)
        {
            if (aboutDialog != null)
            {
                aboutDialog.Hide();
                // Hide then Close lets the debug dialog open in place of the about dialog.
                aboutDialog.Close();
            }

            DebugInfoDialog debugDialog = new DebugInfoDialog();
            debugDialog.Show();
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes any disposable members.
        /// </summary>
        public void Dispose()
        {
            // Disposes only the last about dialog. The documents and the warm-up form are released
            // elsewhere.
            if (aboutDialog != null)
            {
                aboutDialog.Dispose();
            }
        }
        #endregion

      
    }
}
