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
                ClientConnectionMode retVal = ClientConnectionMode.Offline;

                ResponseStatus serverResponseStatus
                    = ServerAvailability2.Instance.ServerResponseStatus;

                switch (serverResponseStatus)
                {
                    case ResponseStatus.UnexpectedError:
                        {
                            retVal = ClientConnectionMode.Offline;
                            break;
                        }
                    case ResponseStatus.Connected:
                        {
                            ConnectionStatus connectionStatus
                                = ServerAvailability2.Instance.Status;
                            if (connectionStatus != ConnectionStatus.Connected)
                            {
                                retVal = ClientConnectionMode.Offline;
                            }
                            else
                            {
                                retVal = ClientConnectionMode.Online;
                            }
                            break;
                        }
                    case ResponseStatus.AccessDenied:
                        {
                            if (SelraNiaIpcProcess.UserAccountID != 0)
                            {
                                retVal = ClientConnectionMode.Offline;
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
