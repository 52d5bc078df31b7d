/*
 * Runs the background IPC process: it opens a .NET Remoting IPC channel, publishes the handler
 * types as well-known services, and registers local handler instances in RemoteObjectsList for
 * in-process use. It then loads the user's account ID and culture, hooks authentication, polling
 * and settings events, and starts the scheduler, the HTTP server, the API and the idle-time view
 * pool and warm-up work. Static fields hold the account ID, culture, invoker, UI
 * SynchronizationContext and canceled flag, which other code reads through the static members.
 * Order matters: ClientSettings and the UpdatesNotifier are read from RemoteObjectsList, so
 * RegisterRemoteObjects must run before either is used. Dispose tears everything down and then
 * ends the process.
 */
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using SelraNia.Client.Common;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Client.Common.Cache;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.Interfaces.IpcProcess.Availability;
using SelraNia.Client.Common.Interfaces.IpcProcess.Cache;
using SelraNia.Client.Common.Interfaces.IpcProcess.ClientDB;
using SelraNia.Client.Common.Interfaces.IpcProcess.ClientSettings;
using SelraNia.Client.Common.Interfaces.IpcProcess.Entity;
using SelraNia.Client.Common.Interfaces.IpcProcess.Folders;
using SelraNia.Client.Common.Interfaces.IpcProcess.LookupValue;
using SelraNia.Client.Common.Interfaces.IpcProcess.Polling;
using SelraNia.Client.Common.Interfaces.IpcProcess.Reports;
using SelraNia.Client.Common.Interfaces.IpcProcess.Scheduling;
using SelraNia.Client.Common.Interfaces.IpcProcess.Searches;
using SelraNia.Client.Common.Interfaces.IpcProcess.Types;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.IPC.Attributes;
using SelraNia.Client.Common.IPC.Updates;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Common.View;
using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Client.Process.Managers;
using SelraNia.Client.Process.Managers.Polling;
using SelraNia.Client.Process.Services;
using SelraNia.Client.Process.UserResolver;
using System;
using System.ComponentModel;
using SelraNia.Client.API;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Process.Folders;
using SelraNia.Client.Process.Interfaces;
using SelraNia.Client.Process.ProcessScheduler;
using SelraNia.Client.Process.RemoteObjects;
using SelraNia.Client.Process.RemoteObjects.Special;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;
using SelraNia.Common.Utilities;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Environment = System.Environment;

namespace SelraNia.Client.Process
{
  /// <summary>
  /// Initializing the IPC process with handlers
  /// </summary>
  public class SelraNiaIpcProcess : IDisposable
  {
    #region Const
    /// <summary>
    /// Constant for process channel name
    /// </summary>
    private const string IpcProcessChannelName = "SelraNiaIpcProcessChannel";
    #endregion
    #region Members
    /// <summary>
    /// Update notifier
    /// </summary>
    private UpdatesNotifier m_updatesNotifier;
    /// <summary>
    /// Scheduler instance
    /// </summary>
    private IScheduler m_scheduler;
    /// <summary>
    /// Cached account ID, where 0 means unknown. UserAccountID reloads it lazily from storage while
    /// it is still 0.
    /// </summary>
    private static long s_accountID = 0;
    private HttpServer m_httpServer;
    /// <summary>
    /// The culture the user works in. Null means not built yet; the constructor, InitDelegateAgent,
    /// UICultureInfoChanged and the lazy getters fill it.
    /// </summary>
    private static CultureInfo s_cultureInfo = null;
    private static bool s_UserCultureInfoInitialized = false;
    /// <summary>
    /// Set once by ReportCancel during Dispose and never reset; read through Canceled.
    /// </summary>
    private static bool s_canceled = false;
    /// <summary>
    /// Maps each interface marked with WellKnownClientTypeAttribute to the remoting proxy of the
    /// first registered type that implements it. Later types sharing the same interface do not
    /// replace that entry.
    /// </summary>
    private static IDictionary<Type, object> objectList = new Dictionary<Type, object>();

    /// <summary>
    /// Synchronize invoker
    /// </summary>
    private static ISynchronizeInvoke s_invoker;
    /// <summary>
    /// File under the roaming application data folder. Only its existence is checked, at
    /// construction, to switch tracing on; its contents are never read.
    /// </summary>
    private static readonly string m_enableTraceFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"SelraNia\EnableTracing.txt");
    /// <summary>
    /// Holds whatever SynchronizationContext.Current was when the constructor ran.
    /// UICultureInfoChanged uses it to move work onto that thread.
    /// </summary>
    private static SynchronizationContext s_UIContext;
    private ISettingsReloader<ABSettings> settingsReloader;
    private static Version s_currentVersion;
    /// <summary>
    /// Makes Dispose run its teardown only once.
    /// </summary>
    private bool m_disposeStarted;
    /// <summary>
    /// Starts at DateTime.MinValue, so with a positive warm-up interval the first idle event
    /// already runs the warm-up.
    /// </summary>
    private DateTime lastWarmupTime;
    #endregion

    #region Ctor
    /// <summary>
    /// Ctor
    /// </summary>
    /// <param name="invoker">the Invoke is the sync type for the thread switching (present the sync for UI)</param>
    public SelraNiaIpcProcess(ISynchronizeInvoke invoker)
    {
      // Client settings reloader
      settingsReloader = new ABSettingsManager();
      // A settings change rebuilds the scheduler and re-applies the folders switch; see
      // ClientSettings_Changed.
      settingsReloader.SettingsChanged += new EventHandler<EventArgs<ABSettings>>(ClientSettings_Changed);

      // Ipc handlers ********************************************
      var serverProvider = new BinaryServerFormatterSinkProvider
                             {
                               TypeFilterLevel = TypeFilterLevel.Full
                             };
      // Outgoing calls on this channel use the default binary client formatter. Incoming calls use
      // the server provider above, whose Full filter level lets callers pass types such as ObjRefs
      // and delegates.
      var clientProvider = new BinaryClientFormatterSinkProvider();
      // The port name comes from IpcConstantsManager so that clients can build the same URL.
      // authorizedGroup limits connections to the current Windows account, and exclusiveAddressUse
      // false keeps the port from being claimed exclusively.
      var properties = new Hashtable
                         {
                           { "name", IpcProcessChannelName },
                           { "portName", IpcConstantsManager.ProcessPortName },
                           { "authorizedGroup", System.Security.Principal.WindowsIdentity.GetCurrent().Name },
                           { "exclusiveAddressUse", false }
                         };

      // Registering a second channel with the same name throws a RemotingException, so this
      // constructor can run only once per AppDomain. The false argument turns channel security
      // off.
      ChannelServices.RegisterChannel(new IpcChannel(properties, clientProvider, serverProvider), false);

      // Notification available service
      RemotingConfiguration.RegisterWellKnownServiceType(typeof(ConnectionNotifier), "availabilityNotifier.rem",
                                                         WellKnownObjectMode.Singleton);

      // Switch threading service
      RemotingConfiguration.RegisterWellKnownServiceType(typeof(DelegateAgentHandler), "delegateagenthandler.rem",
                                                         WellKnownObjectMode.Singleton);

      // SingleCall means each remote call is served by a new UpdatesNotifier. This is separate
      // from the local instance that m_updatesNotifier later receives from RemoteObjectsList.
      RemotingConfiguration.RegisterWellKnownServiceType(typeof(UpdatesNotifier), "updatesNotifier.rem",
                                                         WellKnownObjectMode.SingleCall);

      // Types service
      RemotingConfiguration.RegisterWellKnownServiceType(typeof(TypesHandler), "typeshandler.rem",
                                                         WellKnownObjectMode.Singleton);
      
      // Searches service
      RemotingConfiguration.RegisterWellKnownServiceType(typeof (SearchesHandler), "searcheshandler.rem",
                                                         WellKnownObjectMode.Singleton);

      // Reports service
      RemotingConfiguration.RegisterWellKnownServiceType(typeof(ReportsHandler), "reportshandler.rem",
                                                         WellKnownObjectMode.SingleCall);

      // Folders service
      RemotingConfiguration.RegisterWellKnownServiceType(typeof(FoldersHandler), "foldershandler.rem",
                                                         WellKnownObjectMode.SingleCall);

      // Entity service
      RemotingConfiguration.RegisterWellKnownServiceType(typeof(EntityHandler), "entityhandler.rem",
                                                         WellKnownObjectMode.Singleton);

      // Cache
      RemotingConfiguration.RegisterWellKnownServiceType(typeof(CacheHandler), "cachehandler.rem",
                                                         WellKnownObjectMode.Singleton);

      // Client database
      RemotingConfiguration.RegisterWellKnownServiceType(typeof(ClientDbHandler), "clientdbhandler.rem",
                                                         WellKnownObjectMode.Singleton);

      // Special objectes
      RemotingConfiguration.RegisterWellKnownServiceType(typeof(ABShellInterface), "SelraNiaIpcShellClientChannel.rem",
                                                         WellKnownObjectMode.SingleCall);

      // Client Update
      RemotingConfiguration.RegisterWellKnownServiceType(typeof(ClientUpdateHandler), "clientupdatehandler.rem",
                                                         WellKnownObjectMode.SingleCall);

      // Client settings
      RemotingConfiguration.RegisterWellKnownServiceType(typeof(ClientSettingsHandler), "clientsettingshandler.rem",
                                                         WellKnownObjectMode.SingleCall);

      // Lookup values
      RemotingConfiguration.RegisterWellKnownServiceType(typeof(LookupValueHandler), "lookupvaluehandler.rem",
                                                         WellKnownObjectMode.SingleCall);
      
      // Scheduling
      RemotingConfiguration.RegisterWellKnownServiceType(typeof(SchedulingHandler), "schedulinghandler.rem",
                                                         WellKnownObjectMode.SingleCall);

      // ********************************************
      RegisterRemoteObjects();

      // ********************************************
      // Account ID
      s_accountID = UserAccountID;
      // With no stored account, s_cultureInfo stays null here. It is filled later by
      // InitDelegateAgent, or from the settings language by UserCultureInfo and SetCultureInfo.
      if (s_accountID != 0)
      {
        // We don't have to 'force' a cache refresh here, unless it is the first time the process is run, or unless the settings are not in the cache.
        // When the process sends the user's settings to the shell, it can be trusted.
        var settings = CacheAccessor.GetEntity<CSettingsDataSet>(s_accountID, false);

        // Only the forced refresh is guarded. If it throws, the settings read from the cache above
        // are still used.
        try
        {
          // A settings entity without operations is treated as stale and fetched again from the
          // server with the force flag set.
          if (!settings.HasOperations)
          {
            // If no operations are in cache, then updating the entity will result in a warning being written to the log
            Log.ClientLog.Debug("Users settings are not updated  - getting forcefully");
            settings = CacheAccessor.GetEntity<CSettingsDataSet>(s_accountID, true);
          }
        } catch (Exception ex)
        {
          Log.ClientLog.Error("Failed to get user settings forcefully from the server.", ex);
        }

        // Requires that settings were returned and contain at least one UI row. The language and
        // date format are combined into one culture by BuildCultureInfo.
        var language = settings.UI[0].Language;
        var dateFormat = settings.UI[0].DateFormat;
        s_cultureInfo = BuildCultureInfo(language, dateFormat);
      }

      // Server handshake call back set in case no connection is availabie such as in the IPC processs first kicked off, but in later on connection is indentified
      ServerAvailability2.Instance.AccountAuthenticated += ServerAvailability2_AccountAuthenticated;
      // The constructor must run on the UI thread, otherwise UICultureInfoChanged would later send
      // its work to the wrong context.
      s_UIContext = SynchronizationContext.Current;

      // Setting object
      s_invoker = invoker;
      // The shell interface and the entity handler share the same invoker for switching threads.
      ABShellInterface.Invoker = s_invoker;
      EntityHandler.Invoker = s_invoker;

      // The cast holds because RegisterRemoteObjects stored a concrete UpdatesNotifier under
      // IUpdateNotifier. Polling events below are forwarded to this local instance.
      m_updatesNotifier =
          (UpdatesNotifier)
          RemoteObjectsList.Instance.GetRemoteObject<IUpdateNotifier>();

      // Forwards polling results: new updates go to NotifyUpdatesAvailable, and downloaded chunks
      // go to NotifyItemsUpdated.
      PollingManager.Instance.UpdatesAvailable += pollingManager_UpdatesAvailable;
      PollingManager.Instance.UpdatesDownloaded += Instance_UpdatesDownloaded;

      // The scheduler is built from ClientSettings, which is available only after
      // RegisterRemoteObjects.
      CreateScheduledTasks();
      CreateABServer();
      // Initializes the delegate agent now if the handshake already succeeded. Otherwise the
      // AccountAuthenticated subscription above does it later.
      TryInitDelegateAgent();
      ABClientAPI.LoadABAPI();
      // Application_Idle refills the view pool and runs the periodic warm-up on the UI thread.
      Application.Idle += Application_Idle;

      // Load autocomplete
      AutoCompleteAgent.Instance.InitList();

      // ********************************************
      try
      {
        // Tracing can only be switched on here, never off. A failure is logged and does not stop
        // startup.
        if (File.Exists(m_enableTraceFile))
        {
          ClientSettings.System.EnableTracing = true;
        }
      }
      catch (Exception)
      {
        Log.ClientLog.Error("Failed to mark EnableTracing flag for the ipc process");
      }

      // Applies the initial folders switch; ClientSettings_Changed repeats this so it follows
      // later settings changes.
      FolderJobList.Instance.Enabled = ClientSettings.Data.EnableFoldersSupport;
    }

    /// <summary>
    /// Runs whenever the UI message loop goes idle. The culture is set on this thread just before
    /// the refill, so views created in the pool are built under the user's culture. Nothing happens
    /// here until a culture exists.
    /// </summary>
    private void Application_Idle(object sender, EventArgs e)
    {
      if (s_cultureInfo != null && !ViewMap.ViewPoolFull)
      {
        Thread.CurrentThread.CurrentUICulture = s_cultureInfo;
        Thread.CurrentThread.CurrentCulture = s_cultureInfo;
        ViewMap.RefillViewPool(2);
      }

      // An interval of 0 or less turns the warm-up off.
      if (ClientSettings.UI.IdleWarmupInterval > 0)
      {
        // For example, with an interval of 10 the warm-up runs on the first idle event more than
        // 10 minutes after the last attempt.
        if (DateTime.Now.Subtract(lastWarmupTime).TotalMinutes > ClientSettings.UI.IdleWarmupInterval)
        {
          try
          {
            const long docId = long.MaxValue;
            Log.ClientLog.Info("Starting warm-up routine.");

            // Both warm-up calls receive the same fixed document ID. Either one throwing is logged
            // and does not escape the idle handler.
            CDocManager.Instance.WarmUp(docId);
            CDocManager.Instance.WarmUpDocument(docId);

            Log.ClientLog.Info("Warm-up routine finished.");
            
          }
          catch (Exception ex)
          {
            Log.ClientLog.Error("Warm-up routine failed.", ex);
          }
          finally
          {
            // The time is updated even after a failure, so a failing warm-up is retried only after
            // the next full interval.
            lastWarmupTime = DateTime.Now;
          }
        }
      }
    }
    #endregion

    #region Properties
    /// <summary>
    /// Indicates whether the process is canceled
    /// </summary>
    public static bool Canceled
    {
      get
      {
        return s_canceled;
      }
    }

    /// <summary>
    /// The getter reads "AccountID" from storage, defaulting to 0, only while the cached value is
    /// 0. The setter ignores 0, so it can never clear a stored ID; any other value is cached and
    /// written through to storage.
    /// </summary>
    public static long UserAccountID
    {
      get
      {
        if (s_accountID == 0)
        {
          s_accountID = StorageManager.Instance.Read<long>("AccountID", 0L);
        }

        return s_accountID;
      }

      set
      {
        if (value != 0)
        {
          s_accountID = value;
          StorageManager.Instance.Write("AccountID", s_accountID);
        }
      }
    }

    public static bool IsUserCultureInfoInitialized
    {
      get { return s_UserCultureInfoInitialized; }
      set { s_UserCultureInfoInitialized = value; }
    }

    /// <summary>
    /// Falls back to a culture built from the settings language alone, without the user's date
    /// format that BuildCultureInfo applies. CultureInfo.GetCultureInfo returns a cached read-only
    /// instance.
    /// </summary>
    public static CultureInfo UserCultureInfo
    {
      get
      {
        if (s_cultureInfo == null)
        {
          s_cultureInfo = CultureInfo.GetCultureInfo(ClientSettings.UI.Language);
        }

        return s_cultureInfo;
      }

      set
      {
        s_cultureInfo = value;
      }
    }

    /// <summary>
    /// Client settings
    /// </summary>
    public static ABSettings ClientSettings
    {
      get
      {
        // Every read goes through RemoteObjectsList, so it only works after RegisterRemoteObjects
        // has registered IClientSettingsHandler.
        return RemoteObjectsList.Instance.GetRemoteObject<IClientSettingsHandler>().ClientSettings;
      }
    }

    /// <summary>
    /// Sync object
    /// </summary>
    public static ISynchronizeInvoke Invoker
    {
      get { return s_invoker; }
    }

    #endregion

    #region Private Method

    /// <summary>
    /// Trying to init the Delegate agetn - if not successful we have to wait for an authentication done event
    /// </summary>
    private void TryInitDelegateAgent()
    {
      // If we already have a a connection, initialize the CDoc service proxy. If not, wait until a connection is made
      if (ServerAvailability2.Instance.IsHandshakeSucceed)
      {
        // Unsubscribes before initializing, so a later AccountAuthenticated event does not run
        // InitDelegateAgent a second time.
        ServerAvailability2.Instance.AccountAuthenticated -= ServerAvailability2_AccountAuthenticated;
        InitDelegateAgent();
      }
    }

    /// <summary>
    /// Server handshake callback function
    /// </summary>
    private void ServerAvailability2_AccountAuthenticated(object sender, EventArgs e)
    {
      // One-shot handler: it removes itself first, so only the first authentication initializes
      // the delegate agent.
      ServerAvailability2.Instance.AccountAuthenticated -= ServerAvailability2_AccountAuthenticated;
      InitDelegateAgent();
    }

    /// <summary>
    /// Sets the Delegate Agent
    /// </summary>
    private void InitDelegateAgent()
    {
      // The proxy of Account taskbar should be initialized in the Ipc process and passed to Shell
      var delegateAgentHandler =
        (DelegateAgentHandler)RemoteObjectsList.Instance.GetRemoteObject<IDelegateAgent>();

      // The handler is taken from RemoteObjectsList, where RegisterRemoteObjects stored the
      // IDelegateAgent proxy. A null culture leaves s_cultureInfo null, so SetCultureInfo falls
      // back to the settings language.
      CultureInfo culture = delegateAgentHandler.InitDelegateAgent();
      // The culture crossed remoting, and Mono's deserialized CultureInfo has lost its culture
      // data, so it is built again from its name and the user's date format.
      s_cultureInfo = culture == null ? null : BuildCultureInfo(culture.Name, delegateAgentHandler.DateFormat);

      // Applies the culture to the calling thread first, then tells ConnectionManager that the UI
      // culture changed.
      SetCultureInfo();
      ConnectionManager.Instance.UICultureChanged();
    }
    #endregion

    #region Canceling

    /// <summary>
    /// Report a cancel
    /// </summary>
    private void ReportCancel()
    {
      // Read by other code through the static Canceled property.
      s_canceled = true;
    }
    #endregion

    #region ScheduledTask

    /// <summary>
    /// Creates the scheduled tasks
    /// </summary>
    private void CreateScheduledTasks()
    {
      // The process always uses the thread-pool timer scheduler.
      CreateScheduledTasks(SchedulerTypeEnum.ThreadPoolTimer);
    }
    #endregion

    #region ClientSettings

    /// <summary>
    /// Client setting changed callback
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void ClientSettings_Changed(object sender, EventArgs<ABSettings> e)
    {
      // Forwards the event to the parameterless overload, which does the actual rebuild.
      ClientSettings_Changed();
    }

    /// <summary>
    /// Client setting changed internal implementation
    /// </summary>
    void ClientSettings_Changed()
    {
      // Schedulers
      m_scheduler.Dispose();
      // The old scheduler is disposed and cleared before a new one is built from the current
      // settings. The new scheduler is created and started by CreateScheduledTasks.
      m_scheduler = null;
      CreateScheduledTasks();
      FolderJobList.Instance.Enabled = ClientSettings.Data.EnableFoldersSupport;
    }
    #endregion

    #region AssemblyVersion

    /// <summary>
    /// AssemblyVersion
    /// </summary>
    public static Version AssemblyVersion
    {
      get
      {
        // The version is read by reflection once and then cached for later calls.
        if (s_currentVersion == null)
        {
          s_currentVersion = Assembly.GetExecutingAssembly().GetName().Version;
        }

        return s_currentVersion;
      }
    }
    #endregion AssemblyVersion

    /// <summary>
    /// Signals a ui culture change has happened 
    /// </summary>
    public static void UICultureInfoChanged(CultureInfo cultureInfo)
    {
      // Stores the new culture and raises a connection status change. Send then runs the rest
      // synchronously on the captured UI context, blocking this remoting thread until the culture
      // is applied and the view pool is reset.
      s_cultureInfo = cultureInfo;
      ServerAvailability2.Instance.OnConnectionStatusChanged();

      // Called by ipc. In order for single thread apartment we need to switch thread
      s_UIContext.Send(_ =>
          {
            SetCultureInfo();
            ViewMap.ResetViewPool();
          }, null);
    }

    /// <summary>
    /// Sets UI culture information - should happen on UI thread
    /// </summary>
    public static void SetCultureInfo()
    {
      // Same fallback as UserCultureInfo: the settings language only, without the date format.
      if (s_cultureInfo == null)
      {
        s_cultureInfo = CultureInfo.GetCultureInfo(ClientSettings.UI.Language);
      }

      // Using the same culture for culture and UI culture
      Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = s_cultureInfo;
    }

    /// <summary>
    /// Builds the clients cultureinfo
    /// </summary>
    /// <param name="language"></param>
    /// <param name="dateFormat"></param>
    /// <returns></returns>
    public static CultureInfo BuildCultureInfo(string language, string dateFormat)
    {
      // Thin wrapper over CultureHelper, so every place builds the culture the same way.
      return CultureHelper.BuildClientCultureInfo(language, dateFormat);
    }

    /// <summary>
    /// This way we only register one instance across AppDomain boundaries and also save the object references
    /// when calling a client well-known service.
    /// </summary>
    private void RegisterRemoteObjects()
    {
      // Covers every well-known type registered in this AppDomain, including all those registered
      // in the constructor.
      WellKnownServiceTypeEntry[] regWellKnownTypes = RemotingConfiguration.GetRegisteredWellKnownServiceTypes();

      foreach (WellKnownServiceTypeEntry wkte in regWellKnownTypes)
      {
        try
        {
          // Activator.GetObject creates a proxy for the URL on this process's own IPC port; no
          // call is made until the proxy is used.
          MarshalByRefObject marshalObject =
              (MarshalByRefObject)
                  Activator.GetObject(wkte.ObjectType, IpcConstantsManager.ProcessURL + wkte.ObjectUri);

          Type type = wkte.ObjectType;

          // CreateObjRef() initializes the server identity, which entails determining all the interfaces
          // that the type supports......but only if <wellknown> type supports 
          // 'MarshalByRefObject'. Otherwise, it doesn't.........this will return a
          // System.Runtime.Remoting.ObjRef (ObjRef is Serializeable). 
          marshalObject.CreateObjRef(type);

          // Get all the interfaces, store them in a hashtable (type is the key)
          // with a corresponding well-known client object that will be registered as a client type.
          Type[] interfaces = type.GetInterfaces();

          foreach (Type interfaceItem in interfaces)
          {
            // Only interfaces marked with WellKnownClientTypeAttribute are recorded; other
            // interfaces are skipped.
            if (Attribute.IsDefined(interfaceItem, typeof(WellKnownClientTypeAttribute)))
            {
              if (!objectList.ContainsKey(interfaceItem))
              {
                objectList.Add(interfaceItem, marshalObject);
              }


              // IDelegateAgent is the only interface whose proxy goes into RemoteObjectsList;
              // InitDelegateAgent later reads it from there.
              if (interfaceItem == typeof(IDelegateAgent))
                RemoteObjectsList.Instance.RegisterRemoteObject(interfaceItem, marshalObject);
            }
          }
        }
        catch (Exception ex)
        {
          // A failing type is logged at debug level, and the loop moves on to the next one.
          Log.ClientLog.Debug("Error occured on 'RegisterRemoteObjects'.", ex);
        }
      }

      // Passing them to the 'remote object list'
      RemoteObjectsList.Instance.RegisterRemoteObject(typeof (IAvailabilityNotifier), new ConnectionNotifier());
      // Apart from IDelegateAgent, each interface gets a new local instance rather than a proxy.
      // These instances are separate from the objects the channel serves to remote callers.
      RemoteObjectsList.Instance.RegisterRemoteObject(typeof (ICacheHandler), new CacheHandler());
      RemoteObjectsList.Instance.RegisterRemoteObject(typeof (IClientDbHandler), new ClientDbHandler());
      RemoteObjectsList.Instance.RegisterRemoteObject(typeof (IEntityHandler), new EntityHandler());
      RemoteObjectsList.Instance.RegisterRemoteObject(typeof (IUpdateNotifier), new UpdatesNotifier());
      RemoteObjectsList.Instance.RegisterRemoteObject(typeof (IReportsHandler), new ReportsHandler());
      RemoteObjectsList.Instance.RegisterRemoteObject(typeof (ISearchesHandler), new SearchesHandler());
      RemoteObjectsList.Instance.RegisterRemoteObject(typeof (ITypesHandler), new TypesHandler());
      RemoteObjectsList.Instance.RegisterRemoteObject(typeof (ILookupValueHandler), new LookupValueHandler());
      RemoteObjectsList.Instance.RegisterRemoteObject(typeof(ISchedulingHandler), new SchedulingHandler());
      RemoteObjectsList.Instance.RegisterRemoteObject(typeof(IClientSettingsHandler), new ClientSettingsHandler());
      RemoteObjectsList.Instance.RegisterRemoteObject(typeof(IFoldersHandler), new FoldersHandler());
    }

    /// <summary>
    /// Creates an instance of the defined scheduler type, which is then started.
    /// </summary>
    /// <param name="sType"> Type of scheduler to use </param>
    private void CreateScheduledTasks(SchedulerTypeEnum sType)
    {
      // Errors are logged and not rethrown, so a failed scheduler does not stop construction or a
      // settings reload.
      try
      {
        // Grab correct type of scheduler
        ScheduledTaskCreator tc = new ScheduledTaskCreator(sType, ClientSettings, settingsReloader);

        // ******************************************************************
        // Set up scheduler
        m_scheduler = tc.CreateScheduler();
        // The scheduler starts as soon as it is created.
        m_scheduler.Start();
      }
      catch (Exception ex)
      {
        Log.ClientLog.Error("Error occured while trying to create the task scheduler", ex);
      }
    }
    /// <summary>  Creates the AB http Server to handle update events </summary>
    private void CreateABServer()
    {
      try
      {
        // Setting up the server on a separate threat
        m_httpServer = new ABHttpServer(SettingsCollection<ABSettings, ABSettingsSectionsEnum>.Instance.System.ABServerPort);
        // The port comes from the system settings section. A failure is logged, and the rest of
        // startup continues.
        m_httpServer.Init();
      }
      catch (Exception ex)
      {
        Log.ClientLog.Error("Error occured while trying to create the AB Server", ex);
      }
    }

    /// <summary>Runs the user resolver synchronization.</summary>
    /// <param name="args"></param>
    public static void RunUserResolverDataSync(object[] args)
    {
      // Run the data sync. If action center is not supported then the syn will only sync the local users
      var userResolverSync = new UserResolverDataSync(((IClientAPI)ABClientAPI.IpcProxy).DelegateAgentAPI.UserAccountId, true);
      // The account ID comes from the API proxy's DelegateAgentAPI, not from UserAccountID.
      userResolverSync.Execute();
    }

    /// <summary>Runs the user resolver synchronization if data does not exist  </summary>
    /// <param name="args"></param>
    public static void InitUserResolverData(object[] args)
    {
      // If there is no cache initialized we can run the sync
      if (UserResolverDataSync.GetCurrentUserCount() == 0)
      {
        // Run the data sync. If action center is not supported then the syn will only sync the local users
        RunUserResolverDataSync(args);
      }
    }

    /// <summary>Updates available callback </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void pollingManager_UpdatesAvailable(object sender, EventArgs<DataSet> e)
    {
      // Passes the polled DataSet on to the update notifier unchanged.
      m_updatesNotifier.NotifyUpdatesAvailable(e.Argument);
    }

    /// <summary> Updates downloaded callback </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void Instance_UpdatesDownloaded(object sender, EventArgs<ChunkUpdate> e)
    {
      // Passes each downloaded chunk on to the update notifier.
      m_updatesNotifier.NotifyItemsUpdated(e.Argument);
    }

    /// <summary>
    /// After the items in the cache have a change the item upadte notifier is triggered
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void CacheAccessor_ItemChanged(object sender, DataSetChangedEventArgs e)
    {
      // Non-null data that is not a CDocDataSet is ignored. Null data passes through, for example
      // on deletions.
      if (e.Data != null && !(e.Data is CDocDataSet))
      {
        return;
      }

      // Deletions are reported by entity IDs. Other operations wrap the changed DataSet together
      // with its user ID.
      if (e.Operation == CacheOperation.Deleted)
      {
        m_updatesNotifier.NotifyItemsUpdated(new ChunkUpdate(e.UserID, e.EntityIDs));
        m_updatesNotifier.NotifyItemsUpdated(new ChunkUpdate(e.UserID, e.EntityIDs));
      }
      else
      {
        var uData = new UserData<DataSet>(e.UserID, e.Data);
        m_updatesNotifier.NotifyItemsUpdated(new ChunkUpdate(uData));
      }
    }
    #region IDisposable Members

    /// <summary>
    /// Dispose
    /// </summary>
    public void Dispose()
    {
      if (!m_disposeStarted)
      {
        try
        {
          m_disposeStarted = true;
          ReportCancel();
          // The cancel flag is set first, so readers of Canceled see it before the scheduler, HTTP
          // server and folder jobs stop.
          m_scheduler.Dispose();
          m_httpServer.Stop();
          FolderJobList.Instance.Enabled = false;

          // Ipc clean up
          foreach (IChannel channel in ChannelServices.RegisteredChannels)
          {
            Log.ClientLog.Debug(string.Format("--> ChannelServices.UnregisterChannel '{0}'", channel.ChannelName));
            // Unregisters every channel registered in the AppDomain, not only the one created in
            // the constructor.
            ChannelServices.UnregisterChannel(channel);
          }
        }
        catch (Exception ex)
        {
          Log.ClientLog.Error("Error while trying to kill process", ex);
        }
        finally
        {
          // Runs even when the teardown throws, so Dispose always ends the process, and code after
          // the call in the caller never runs.
          System.Diagnostics.Process.GetCurrentProcess().Kill();
        }
      }
    }
    #endregion
  }
}
