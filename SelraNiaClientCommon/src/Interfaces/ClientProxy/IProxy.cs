/*
 * Client proxy contract. On top of IClientAPI it exposes events for connection status changes, for
 * available update data sets and for chunked item updates, and it must be disposed.
 */
using System;
using System.Data;
using SelraNia.Client.Common.Interfaces.IpcProcess.Polling;
using SelraNia.Client.Common.IPC;

namespace SelraNia.Client.Common.Interfaces.ClientProxy
{
	public interface IProxy: IClientAPI, IDisposable
	{
		event System.EventHandler<EventArgs<ConnectionStatusAndError>> ConnectionStatusChanged;
		event System.EventHandler<EventArgs<DataSet>> UpdatesAvailable;

		event System.EventHandler<EventArgs<ChunkUpdate>> ItemsUpdated;

		ConnectionStatusAndError ServerAvailabilityStatusAndError { get; }

		void CheckConnectivityStatus(IpcClientCommunicationTypeEnum clientType);
		/// <summary>
		/// Write-only: callers can hand the proxy a notifier but cannot read it back through this
		/// interface.
		/// </summary>
		INotifier Notifier { set; }
	}
}
