using SelraNia.Client.Common;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Process.Services;
using SelraNia.Common.Logging;
using SelraNia.Common.ServerAvailability;

namespace SelraNia.Client.Process.Helpers
{
    /// <summary>
    /// Connection status helper class
    /// </summary>
    public sealed class ConnectionHelper
    {
        #region Public Properties
        public static ClientConnectionMode ClientConnectionModeStatus
        {
            get
            {
                ClientConnectionMode retVal = ClientConnectionMode.ClientOfflineTimeout;

                ResponseStatus serverResponseStatus
                    = ServerAvailability2.Instance.ServerResponseStatus;

                switch (serverResponseStatus)
                {
                    case ResponseStatus.Unknown:
                    case ResponseStatus.NotAwaitable:
                    case ResponseStatus.HttpRequestError:
                        {
                            retVal = ClientConnectionMode.ClientOffline;
                            break;
                        }
                    case ResponseStatus.NoError:
                        {
                            ConnectionStatus connectionStatus
                                = ServerAvailability2.Instance.Status;
                            if (connectionStatus != ConnectionStatus.Abort)
                            {
                                retVal = ClientConnectionMode.ClientOfflineTimeout;
                            }
                            else
                            {
                                retVal = ClientConnectionMode.ClientOnline;
                            }
                            break;
                        }
                    case ResponseStatus.LoginError:
                        {
                            if (SelraNiaIpcProcess.UserAccountID != 0)
                            {
                                retVal = ClientConnectionMode.ClientOfflineTimeout;
                            }
                            break;
                        }
                }
                return retVal;
            }
        }
        #endregion
    }
}
