using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces.IpcProcess.Availability;
using SelraNia.Client.Common.Interfaces.IpcProcess.Cache;
using SelraNia.Client.Common.Interfaces.IpcProcess.Polling;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.IPC.Updates;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;
using Xunit;

namespace SelraNia.Tests
{
    /// <summary>
    /// 002 ClientProxy in an add-in's AppDomain against handlers served as the client process (021)
    /// serves them: on an IpcChannel under IpcConstantsManager's port and URIs, in another AppDomain.
    /// Each side has its own statics (the ClientProxy singleton, the log), apart from the other tests.
    /// </summary>
    public class ClientProxyTests : IClassFixture<ClientProxyTests.Channels>
    {
        private const string HandlersDomain = "SelraNia.Client.Process handlers";
        private static readonly IpcHost Host = InDomain<IpcHost>(HandlersDomain);
        private static readonly AddIn Client = InDomain<AddIn>("SelraNia add-in");

        private static T InDomain<T>(string name) where T : MarshalByRefObject
        {
            // The log (015) reads ABSettings.XML from the install folder, else from %ProgramFiles%\SelraNia.
            if (Environment.GetEnvironmentVariable("ProgramFiles") == null)
            {
                string root = Path.Combine(Path.GetTempPath(), "selrania-clientproxy-tests");
                Directory.CreateDirectory(Path.Combine(root, "SelraNia"));
                File.WriteAllText(Path.Combine(root, "SelraNia", "ABSettings.XML"), "<ABSettings/>");
                Environment.SetEnvironmentVariable("ProgramFiles", root);
            }
            ClientProcessFixture.FreeClientPort();
            AppDomain domain = AppDomain.CreateDomain(name, null, AppDomain.CurrentDomain.SetupInformation);
            return (T)domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName);
        }

        [Fact]
        public void CacheApiCallIsAnsweredByTheHandlerOverIpc()
        {
            Assert.Equal("connected, 7/42/False in " + HandlersDomain, Client.ConnectAndGet(7, 42));
        }

        [Fact]
        public void RemovingADocFromTheCacheReportsItDeleted()
        {
            Assert.Equal("Deleted 42", Client.RemoveAndWatch(7, 41, 42));
            Assert.Equal("uncache CDocDataSet 7/42", Host.LastCall);
        }

        /// <summary>
        /// Closes the add-in's ClientProxy once the class has run: it listens on one port name
        /// (SelraNiaIpcClientPort), which Mono lets only one channel on the machine hold at a time.
        /// </summary>
        public class Channels : IDisposable
        {
            public void Dispose()
            {
                Client.Close();
            }
        }

        public class AddIn : MarshalByRefObject
        {
            public void Close()
            {
                ClientProxy.Instance.Dispose();
            }

            public string ConnectAndGet(long userID, long entityID)
            {
                return (ClientProxy.Connect() ? "connected, " : "") + ClientProxy.Instance.CacheAPI.GetObject<DataSet>(userID, entityID).DataSetName;
            }

            public string RemoveAndWatch(long userID, long dataSetID, long docID)
            {
                var changes = new List<string>();
                ClientProxy.Instance.EntityAPI.EntityChanged += (s, e) => changes.Add(e.Operation + " " + e.EntityID);
                ClientProxy.Instance.CacheAPI.RemoveObject<DataSet>(userID, dataSetID);
                ClientProxy.Instance.CacheAPI.RemoveObject<CDocDataSet>(userID, docID);
                return string.Join(", ", changes);
            }
        }

        public class IpcHost : MarshalByRefObject
        {
            internal static string lastCall;

            public string LastCall { get { return lastCall; } }

            public IpcHost()
            {
                var serverProvider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
                var properties = new Hashtable { { "portName", IpcConstantsManager.ProcessPortName }, { "exclusiveAddressUse", false } };
                ChannelServices.RegisterChannel(new IpcChannel(properties, new BinaryClientFormatterSinkProvider(), serverProvider), false);
                RemotingServices.Marshal(new Handler(), IpcConstantsManager.AvailabilityNotifierUri, typeof(IAvailabilityNotifier));
                RemotingServices.Marshal(new Handler(), IpcConstantsManager.UpdatesNotifierUri, typeof(IUpdateNotifier));
                RemotingServices.Marshal(new Handler(), IpcConstantsManager.CacheHandlerUri, typeof(ICacheHandler));
            }

            public override object InitializeLifetimeService() { return null; }
        }

        public class Handler : MarshalByRefObject, IAvailabilityNotifier, IUpdateNotifier, ICacheHandler
        {
            public ConnectionStatusAndError ConnectionStatusAndError
            {
                get { return new ConnectionStatusAndError(ConnectionStatus.Connected, ClientConnectionMode.Online, string.Empty); }
            }
            public event EventHandler<EventArgs<ConnectionStatusAndError>> StatusChanged;
            public void Connect() { }
            public void Disconnect() { }

            public event EventHandler<EventArgs<DataSet>> UpdatesAvailable;
            public event EventHandler<EventArgs<ChunkUpdate>> ItemsUpdated;
            public ChunkUpdate CheckForUpdates() { return null; }
            public void GetUpdates(UpdateDetails itemsToUpdate) { throw new NotSupportedException(); }
            public void DoPolling(long principalID, PollingTypeEnum pType) { throw new NotSupportedException(); }
            public void UpdatesExecuted(List<UserData<long>> updatedItems) { throw new NotSupportedException(); }
            public void SilentServerSync(List<PollingDetails> pollingDetailsList) { throw new NotSupportedException(); }

            public T GetObject<T>(long userID, long entityID, bool forceRead) where T : DataSet, new()
            {
                return new T { DataSetName = userID + "/" + entityID + "/" + forceRead + " in " + AppDomain.CurrentDomain.FriendlyName };
            }
            public void UnCacheObject<T>(long userID, long entityID) where T : DataSet, new()
            {
                IpcHost.lastCall = "uncache " + typeof(T).Name + " " + userID + "/" + entityID;
            }
            public void CacheObject<T>(long userID, T data) where T : DataSet, new() { throw new NotSupportedException(); }
            public T[] GetObjects<T>(long userID, long[] entityIDs, bool forceRead) where T : DataSet, new() { throw new NotSupportedException(); }

            public override object InitializeLifetimeService() { return null; }
        }
    }
}
