/*
 * Client-side key-value store: typed reads take a fallback value, and writes accept any object.
 */
using SelraNia.Client.Common.IPC.Attributes;

namespace SelraNia.Client.Common.Interfaces.IpcProcess.ClientDB
{
	[WellKnownClientType("clientdbhandler.rem")]
	public interface IClientDbHandler
	{
		T Read<T>(string key, T defaultValue);
		void Write(string key, object value);
	}
}
