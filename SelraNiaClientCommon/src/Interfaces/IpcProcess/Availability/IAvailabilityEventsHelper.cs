/*
 * Exposes only a status-changed event carrying the connection status and error.
 */
namespace SelraNia.Client.Common.Interfaces.IpcProcess.Availability
{
	public interface IAvailabilityEventsHelper
	{
		event System.EventHandler<EventArgs<ConnectionStatusAndError>> StatusChanged;
	}
}
