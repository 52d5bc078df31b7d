using System;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Commands;
using SelraNia.Shared.Resources;
using SelraNia.Client.Process.Proxy;

namespace SelraNia.Client.Logic.Helpers
{
    /// <summary>
    /// This class is used to verify that the client can currently
    /// connect to the server
    /// </summary>
    public static class ConnectionHelper
    {
        /// <summary>
        /// Throws CommandUnavailableException with reason ServerNotConnected, so a command can stop
        /// before calling the server.
        /// </summary>
        public static void EnsureClientConnected()
        {
            if(!IsClientConnected())
            {
                throw CommandUnavailableException.Create(CommandUnavailableReason.ClientOffline);
            }
        }

        public static Boolean IsClientConnected()
        {
            // Only the Connected status counts, and every other status is reported as not
            // connected.
            return ClientProxy.Instance.ServerAvailabilityStatusAndError.Status == ConnectionStatus.Connected;
        }
    }
}
