/*
 * Two calls, one to register remote event handlers and one to unregister them later.
 */
namespace SelraNia.Client.Common.Interfaces.IpcProcess
{
	public interface IRemoteEventsHelper
	{
		void RegisterRemoteEvents();

		void UnregisterRemoteEvents();
	}
}
