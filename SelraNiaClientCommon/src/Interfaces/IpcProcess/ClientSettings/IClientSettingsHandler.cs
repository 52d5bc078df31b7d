/*
 * Registered remote handler that exposes only a read-only client settings object.
 */
using SelraNia.Client.Common.IPC.Attributes;

namespace SelraNia.Client.Common.Interfaces.IpcProcess.ClientSettings
{
	[WellKnownClientType("clientsettingshandler.rem")]
	public interface IClientSettingsHandler
	{
		ABSettings.ABSettings ClientSettings { get; }
	}
}
