/*
 * Singleton entry point through which client code reaches the SelraNia client process. When the
 * current process is not that process, the first access builds an IPC remoting channel, registers
 * proxies for every well-known client type and creates a ClientConnector. The proxy then re-raises
 * the connector's status and update events as its own. The typed API objects are created in both
 * modes, and the properties below simply hand them out. Instance pings the other process on every
 * access, and Connect repeats this to refresh the static RemotingConnected flag. Dispose tears
 * down the connector, the remote event helpers and every registered remoting channel.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;
using SelraNia.Client.Common;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.Interfaces.IpcProcess;
using SelraNia.Client.Common.Interfaces.IpcProcess.Availability;
using SelraNia.Client.Common.Interfaces.IpcProcess.Polling;
using SelraNia.Client.Common.Interfaces.IpcProcess.Scheduling;
using SelraNia.Client.Common.Interfaces.IpcProcess.Shell;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.IPC.Attributes;
using SelraNia.Client.Common.IPC.Availability;
using SelraNia.Client.Common.IPC.Updates;
using SelraNia.Client.Process.Proxy.API;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;
namespace SelraNia.Client.Process.Proxy
{
	/// <summary>
	/// ClientProxy is singleton class for SelraNia.Client.Process
	/// </summary>
	public class ClientProxy : IProxy, IClientAPI, IDisposable
	{
		/// <summary>
		/// The channel name gets a Guid appended in the constructor, while the port name is used as
		/// is.
		/// </summary>
		private const string IpcClientChannelName = "SelraNiaIpcClientChannel";
		private const string IpcClientPortName = "SelraNiaIpcClientPort";

		// flag denoting whether the ClientProgram is running in the same process as
		// the AB Client (we also say the client is NOT in IPC mode)
		private bool ipcProcess;
		/// <summary>
		/// All three events are raised with this proxy as sender, whatever object first reported
		/// the change.
		/// </summary>
		public event System.EventHandler<EventArgs<ConnectionStatusAndError>> ConnectionStatusChanged;
		public event System.EventHandler<EventArgs<DataSet>> UpdatesAvailable;
		public event System.EventHandler<EventArgs<ChunkUpdate>> ItemsUpdated;
		/// <summary>
		/// Static and set only by the constructor outside the IPC process, so a null value means
		/// the code runs inside that process. Instance, Connect and
		/// ServerAvailabilityStatusAndError branch on it.
		/// </summary>
		private static ClientConnector clientConnector;

		#region API fieldsMustChange

		private ITypes typesAPI;
		private ISearches searchesAPI;
		private IReports reportsAPI;
		private IPolling pollingAPI;
		private IDelegate delegateAgentAPI;
		private IEntity entityAPI;
		private ICache cacheAPI;
		private IFolder folderAPI;
		private IClientStorage clientStorageAPI;
		private IABShell aBShell;
		private ILookupValue lookupValue;
		private IScheduling scheduling;
		private IClientSettings clientSettings;
		#endregion

		//queue of remote open objects

		private ListWrapper<object> remoteEvents = new ListWrapper<object>();
		// gets the singleton instance of the proxy
		private static readonly ClientProxy instance = new ClientProxy();
		private ClientProxy()
		{
			// The ipcProcess flag becomes true only when the current process name contains
			// ClientConnector.IpcProcessName. Only the other branch sets up remoting.
			if (System.Diagnostics.Process.GetCurrentProcess().ProcessName.Contains(ClientConnector.IpcProcessName) == false)
			{
				this.ipcProcess = false;
				// Beginning in version 1.1 of the .NET Framework, the formatter 
				// that deserializes messages received on a channel only 
				// automatically deserializes simple types
				var serverProvider = new BinaryServerFormatterSinkProvider();
				// Full lets the server sink deserialize object references and delegates, which the
				// default Low level rejects.
				serverProvider.TypeFilterLevel = TypeFilterLevel.Full;
				var clientProvider = new BinaryClientFormatterSinkProvider();
				var properties = new Hashtable();
				properties["portName"] = IpcClientPortName;
				// Remoting rejects a second channel with an existing name, so the Guid keeps every
				// instance's channel name unique.
				properties["name"] = IpcClientChannelName + Guid.NewGuid();
				using (var currentIdentity = WindowsIdentity.GetCurrent())
				{
					// Restricts access to the pipe to the account running this process. The
					// identity is disposed once its name is read.
					properties["authorizedGroup"] = currentIdentity.Name;
				}
				// Connection timeout in milliseconds, 15 seconds.
				properties["connectionTimeout"] = 15000;
				// Lets another channel open the same fixed port name without an exclusive-use
				// error.
				properties["exclusiveAddressUse"] = false;
				// Create a new channel sink that also serializes your message
				var channel = new IpcChannel(properties, clientProvider, serverProvider);
				// The channel must be registered before the well-known types are resolved against
				// IpcConstantsManager.ProcessURL in the next step.
				ChannelServices.RegisterChannel(channel, false);
				//register client objects
				RegisterWellKnownClientTypes(typeof(WellKnownClientTypeAttribute).Assembly);
				//now create connector
				clientConnector = new ClientConnector();
				// Reconnect, update and status notifications from the connector flow back out
				// through this proxy's own events.
				clientConnector.ProcessReconnected += clientConnector_ProcessReconnected;
				clientConnector.NewUpdates += clientConnector_NewUpdates;
				clientConnector.SaStatusChanged += clientConnector_SaStatusChanged;
			}
			else
			{
				this.ipcProcess = true;
			}
			//create api
			delegateAgentAPI = new DelegateAgentAPI();
			typesAPI = new TypesAPI();
			searchesAPI = new SearchesAPI();
			reportsAPI = new ReportsAPI();
			pollingAPI = new PollingAPI();
			entityAPI = new EntityAPI();
			cacheAPI = new CacheAPI();
			folderAPI = new FolderAPI();
			lookupValue = new LookupValueAPI();
			scheduling = new SchedulingAPI();
			clientStorageAPI = new ClientStorageAPI();
			aBShell = new ShellAPI();
			clientSettings = new ClientSettingsAPI();
		}

		/// <summary>
		/// Re-raises connector status changes as ConnectionStatusChanged.
		/// </summary>
		void clientConnector_SaStatusChanged(object sender, EventArgs<ConnectionStatusAndError> e)
		{
			OnConnectionStatusChanged(sender, e);
		}

		void clientConnector_NewUpdates(object sender, EventArgs<ChunkUpdate> e)
		{
			Log.ClientLog.Debug("--> clientConnector_NewUpdates");
			OnItemsUpdated(sender, e);
		}

		/// <summary>
		/// Unregistering first drops the stale helpers and handlers, so a reconnect never leaves
		/// duplicate subscriptions.
		/// </summary>
		void clientConnector_ProcessReconnected(object sender, System.EventArgs e)
		{
			//when other process reconnects - reregister himself for remote events
			UnRegisterRemoteEvents();
			this.RegisterRemoteEvents();
		}
		/// <summary>
		/// Every item in remoteEvents must implement IRemoteEventsHelper. The as cast yields null
		/// otherwise, and the call then throws.
		/// </summary>
		private void UnRegisterRemoteHelpersEvents()
		{
			foreach (var item in remoteEvents.Collection)
			{
				var topItem = item as IRemoteEventsHelper;

				topItem.UnregisterRemoteEvents();
			}
		}
		/// <summary>
		/// Handlers are detached from the helpers found in the list before each helper unregisters
		/// itself, and only then is the list emptied.
		/// </summary>
		private void UnRegisterRemoteEvents()
		{
			if (remoteEvents != null)
			{
				var avEventsHelper = GetRemoteEventsType<IAvailabilityEventsHelper>();
				if (avEventsHelper != null)
				{
					avEventsHelper.StatusChanged -= avEventsHelper_StatusChanged;
				}
				var uEventsHelper = GetRemoteEventsType<IUpdateEventsHelper>();
				if (uEventsHelper != null)
				{
					uEventsHelper.ItemsUpdated -= uEventsHelper_ItemsUpdated;
				}
				if (uEventsHelper != null)
				{
					uEventsHelper.UpdatesAvailable -= uEventsHelper_UpdatesAvailable;
				}
				UnRegisterRemoteHelpersEvents();
				// Clearing the list lets RegisterRemoteEvents start again from an empty set.
				remoteEvents.RemoveAllElements();
			}
		}
		/// <summary>
		/// Each call adds a new UpdatesRemoteEventsHelper and then calls RegisterRemoteEvents on
		/// every item in the list. It is therefore meant to follow UnRegisterRemoteEvents, or any
		/// earlier helper would be registered again.
		/// </summary>
		private void RegisterRemoteEvents()
		{
			var availNotifier = RemotingHelper.GetObject<IUpdateNotifier>();

			var uEventsHelper = new UpdatesRemoteEventsHelper();
			remoteEvents.AddItem(uEventsHelper);
			uEventsHelper.ItemsUpdated += uEventsHelper_ItemsUpdated;
			uEventsHelper.UpdatesAvailable += uEventsHelper_UpdatesAvailable;
			foreach (var item in remoteEvents.Collection)
				{
					var topItem=item as IRemoteEventsHelper;
					topItem.RegisterRemoteEvents();
				}
		}
		void avEventsHelper_StatusChanged(object sender, EventArgs<ConnectionStatusAndError> e)
		{
			OnConnectionStatusChanged(sender, e);
		}

		void uEventsHelper_ItemsUpdated(object sender, EventArgs<ChunkUpdate> e)
		{
			OnItemsUpdated(sender, e);
		}

		void uEventsHelper_UpdatesAvailable(object sender, EventArgs<DataSet> e)
		{
			OnUpdatesAvailable(sender, e);
		}

		/// <summary>
		/// Copying the event to a local is not done, so the null check and the invocation read the
		/// field separately.
		/// </summary>
		private void OnConnectionStatusChanged(object sender, EventArgs<ConnectionStatusAndError> e)
		{
			if (this.ConnectionStatusChanged != null)
				this.ConnectionStatusChanged(this, e);
		}

		private void OnUpdatesAvailable(object sender, EventArgs<DataSet> e)
		{
			if (this.UpdatesAvailable != null)
				this.UpdatesAvailable(this, e);
		}

		private void OnItemsUpdated(object sender, EventArgs<ChunkUpdate> e)
		{
			if (this.ItemsUpdated != null)
				this.ItemsUpdated(this, e);
		}
		public ConnectionStatusAndError ServerAvailabilityStatusAndError
		{
			[DebuggerNonUserCode]
			get
			{
				// Outside the IPC process, the status comes from the connector. Inside it, the
				// status comes from the IAvailabilityNotifier held in RemoteObjectsList, and an
				// exception is thrown if none is present.
				if (clientConnector != null)
				{
					return clientConnector.StatusAndError;
				}
				var availNotifier = RemoteObjectsList.Instance.GetRemoteObject<IAvailabilityNotifier>();
				if (availNotifier == null)
				{
					throw new Exception("Cannot find remote connection status object of type IAvailabilityNotifier.");
				}
				return availNotifier.ConnectionStatusAndError;
			}
		}

		public bool IpcProcess
		{
			get { return this.ipcProcess; }
		}

		/// <summary>
		/// Set the ClientConnectivityType
		/// </summary>
		/// <param name="clientConnectionType">denotes if client is connected or disconnected</param>
		private void SetClientConnectivityType(IpcClientCommunicationTypeEnum clientConnectionType)
		{
			// Does nothing inside the IPC process. Only TwoWayCommunication turns updates on;
			// OneWayCommunication and any other value turn them off.
			if (clientConnector != null)
			{
				bool updatesEnabled;
				switch (clientConnectionType)
				{
					case IpcClientCommunicationTypeEnum.OneWayCommunication:
						updatesEnabled = false;
						break;
					case IpcClientCommunicationTypeEnum.TwoWayCommunication:
						updatesEnabled = true;
						break;
					default:
						updatesEnabled = false;
						break;
				}
				clientConnector.UpdatesEnabled = updatesEnabled;
			}
		}
		/// <summary>
		/// method only to register whenever proxy is created
		/// </summary>
		/// <returns>true always,if no exceptions then regsitration is complete</returns>
		public bool Ping()
		{
			return true;
		}

		/// <summary>
		/// For each type carrying WellKnownClientTypeAttribute, registers it as a client type under
		/// its ObjectUri. It then stores a proxy at ProcessURL plus ObjectUri in RemotingHelper,
		/// where RemotingHelper.GetObject later finds it.
		/// </summary>
		private void RegisterWellKnownClientTypes(Assembly assembly)
		{
			foreach (Type t in assembly.GetTypes())
			{
				WellKnownClientTypeAttribute tAttr = (WellKnownClientTypeAttribute)Attribute.GetCustomAttribute(t, typeof(WellKnownClientTypeAttribute));
				if (tAttr != null)
				{
					// Register them
					RemotingConfiguration.RegisterWellKnownClientType(t, tAttr.ObjectUri);
					//get objects
					// Get a proxy to the object on the server
					var obj = Activator.GetObject(t, IpcConstantsManager.ProcessURL + tAttr.ObjectUri);
					RemotingHelper.AddObject(t, obj, IpcConstantsManager.ProcessURL + tAttr.ObjectUri);
				}
			}
		}

		private T GetRemoteEventsType<T>()
		{
			foreach (var item in remoteEvents.Collection)
			{
				if (item is T) {
					return (T)item;
				} 
			}
			return default(T);
		}
		#region IClientAPI

		/// <summary>
		/// Applies the update mode to the connector first, then asks the remote availability
		/// notifier to connect.
		/// </summary>
		public void CheckConnectivityStatus(IpcClientCommunicationTypeEnum clientConnectionType)
		{
			SetClientConnectivityType(clientConnectionType);
			var availNotifier = RemotingHelper.GetObject<IAvailabilityNotifier>();
			availNotifier.Connect();
		}
		#endregion
		#region IProxyForClientProgram Members

		#region NewAdded
		public INotifier Notifier
		{
			// Needs clientConnector, which exists only outside the IPC process.
			set { clientConnector.Notifier = value; }
		}
		#endregion

		#region API proxy properties

		/// <summary>
		/// Gets the polling API
		/// </summary>
		public IPolling PollingAPI
		{
			[DebuggerNonUserCode]
			get { return this.pollingAPI; }
		}
		/// <summary>
		/// Gets the Types API
		/// </summary>
		public ITypes TypesAPI
		{
			[DebuggerNonUserCode]
			get { return this.typesAPI; }
		}
		/// <summary>
		/// Gets the Searches API
		/// </summary>
		public ISearches SearchesAPI
		{
			[DebuggerNonUserCode]
			get { return this.searchesAPI; }
		}
		/// <summary>
		/// Gets the Reports API
		/// </summary>
		public IReports ReportsAPI
		{
			[DebuggerNonUserCode]
			get { return this.reportsAPI; }
		}
		/// <summary>
		/// Gets the Delegations API
		/// </summary>
		public IDelegate DelegateAgentAPI
		{
			[DebuggerNonUserCode]
			get { return delegateAgentAPI; }
		}
		/// <summary>
		/// Gets the entity API
		/// </summary>
		public IEntity EntityAPI
		{
			[DebuggerNonUserCode]
			get { return this.entityAPI; }
		}
		/// <summary>
		/// Gets the cache API
		/// </summary>
		public ICache CacheAPI
		{
			[DebuggerNonUserCode]
			get { return cacheAPI; }
		}
		/// <summary>
		/// Gets the lookup value API
		/// </summary>
		public ILookupValue LookupValueAPI
		{
			[DebuggerNonUserCode]
			get { return this.lookupValue; }
		}
		/// <summary>
		/// Gets the scheduling API
		/// </summary>
		public IScheduling SchedulingAPI
		{
			[DebuggerNonUserCode]
			get { return this.scheduling; }
		}
		/// <summary>
		/// Gets the Folder API
		/// </summary>
		public IFolder FolderAPI
		{
			[DebuggerNonUserCode]
			get { return this.folderAPI; }
		}
		/// <summary>
		/// Gets the ClientStorage API.
		/// </summary>
		public IClientStorage LocalStorageAPI
		{
			[DebuggerNonUserCode]
			get { return this.clientStorageAPI; }
		}
		/// <summary>
		/// Gets the Shell API.
		/// </summary>
		public IABShell ABShell
		{
			[DebuggerNonUserCode]
			get
			{
				return this.aBShell;
			}
		}
		/// <summary>
		/// Gets the ABSettings object from the ABSettings API.
		/// </summary>
		public ABSettings ABSettings
		{
			[DebuggerNonUserCode]
			get
			{
				// Reads Settings from the settings API on every access, so callers see its current
				// value.
				return this.clientSettings.Settings;
			}
		}
		#endregion
		#endregion
		#region IDisposable Members

		/// <summary>
		/// The order matters: the connector is disposed, then remote event helpers are
		/// unregistered. Last, every channel registered in the application domain is removed,
		/// including channels this class did not create.
		/// </summary>
		public void Dispose()
		{
			//dispose objects that need disposing
			//dispose remote events
			if (clientConnector != null)
			{
				clientConnector.Dispose();
			}
			UnRegisterRemoteEvents();
		   
			//unregister channels
			foreach (IChannel channel in System.Runtime.Remoting.Channels.ChannelServices.RegisteredChannels)
			{
				Log.ClientLog.Debug(string.Format("--> ChannelServices.UnregisterChannel '{0}'", channel.ChannelName));
				System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(channel);
			}
		}

		#endregion
		/// <summary>
		/// Gets the singleton instance object for the proxy
		/// </summary>
		public static ClientProxy Instance
		{
			[DebuggerNonUserCode]
			get
			{
				// Every access pings the IPC process when a connector exists. A cancelled ping
				// leaves RemotingConnected unchanged, and inside the IPC process the flag is never
				// set here.
				if (clientConnector != null)
				{
					bool cancelled;
					bool connected = clientConnector.PingIpcProcess(out cancelled);
					if (cancelled == false)
					{
						RemotingConnected = connected;
					}
				}			   
				return instance;
			}
		}

		public static bool RemotingConnected;
		/// <summary>
		/// Reads Instance up to IPCRestartCount times and stops at the first successful ping. For
		/// example, with a count of 3, a failed first ping and a successful second one, it pings
		/// twice and returns true. A count of 0 or less skips the loop and returns the current
		/// flag.
		/// </summary>
		public static bool Connect(int IPCRestartCount = 1)
		{
			for (int i = 1; i <= IPCRestartCount;i++ )
			{
				var temp =Instance;
				if (RemotingConnected)
					break;
			}
			return RemotingConnected;
		}
	}
}
