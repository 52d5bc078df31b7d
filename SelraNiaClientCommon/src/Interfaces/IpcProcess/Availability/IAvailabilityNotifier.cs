/*
 * Registered under the attribute's name. Offers Connect, Disconnect, the current connection status
 * with its error, and a change event.
 */
using SelraNia.Client.Common.IPC.Attributes;

namespace SelraNia.Client.Common.Interfaces.IpcProcess.Availability
{
	[WellKnownClientType("availabilityNotifier.rem")]
	public interface IAvailabilityNotifier
	{
		void Connect();

		void Disconnect();

		ConnectionStatusAndError ConnectionStatusAndError { get; }

		event System.EventHandler<EventArgs<ConnectionStatusAndError>> StatusChanged;
	}
}
