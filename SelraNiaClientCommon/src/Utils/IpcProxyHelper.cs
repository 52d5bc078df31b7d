using System;
using System.Runtime.Remoting;
using SelraNia.Client.Common.Interfaces.IpcProcess.ClientSettings;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.IPC.Attributes;

namespace SelraNia.Client.Common.Utils
{
    /// <summary>
    /// Reaches the client process's handlers from any process: the client process uses its own
    /// objects, every other process a proxy over the IPC channel.
    /// </summary>
    public static class IpcProxyHelper
    {
        private const string VS_PROCESS_NAME = "devenv";

        /// <summary>
        /// The client settings held by the client process. Each read outside that process fetches
        /// a fresh copy over the channel.
        /// </summary>
        public static ABSettings.ABSettings ClientSettings
        {
            get { return GetHandler<IClientSettingsHandler>().ClientSettings; }
        }

        /// <summary>
        /// True inside Visual Studio, where controls run in the designer with no client process.
        /// </summary>
        public static bool IsVSProcess()
        {
            return System.Diagnostics.Process.GetCurrentProcess().ProcessName == VS_PROCESS_NAME;
        }

        /// <summary>
        /// The client process serves its handlers as well-known service types and keeps the objects
        /// in RemoteObjectsList. Elsewhere the proxy that the client proxy registered is used; if it
        /// registered none, one is made here from the type's WellKnownClientType URI.
        /// </summary>
        private static T GetHandler<T>()
        {
            Type type = typeof(T);
            foreach (WellKnownServiceTypeEntry entry in RemotingConfiguration.GetRegisteredWellKnownServiceTypes())
            {
                if (type.IsAssignableFrom(entry.ObjectType))
                {
                    return RemoteObjectsList.Instance.GetRemoteObject<T>();
                }
            }

            WellKnownClientTypeAttribute attr = (WellKnownClientTypeAttribute)Attribute.GetCustomAttribute(type, typeof(WellKnownClientTypeAttribute));
            string url = IpcConstantsManager.ProcessURL + attr.ObjectUri;
            // The first URL registered for a type wins, so this leaves the client proxy's entry alone.
            RemotingHelper.AddObject(type, Activator.GetObject(type, url), url);
            return RemotingHelper.GetObject<T>();
        }
    }
}
