// Stands in for the SelraNia server's GeneralAPI.asmx (SOAP namespace http://selrania.com/webservices/).
using System.Web.Services;
using SelraNia.Common.ServerAvailability;
using SelraNia.Common.Types;

namespace SelraNia.Server.Services
{
    /// <summary>
    /// The general service: the handshake and the centrally kept client settings.
    /// </summary>
    [WebService(Namespace = Namespace)]
    [WebServiceBinding(Name = "GeneralAPISoap", Namespace = Namespace)]
    public class GeneralAPI : ServiceBase
    {
        /// <summary>
        /// Answers that the calling user (known by the request) may work; no licence is given.
        /// </summary>
        [WebMethod]
        public ServerResponse Handshake()
        {
            return UserAPI.HandshakeOf(CallerID);
        }

        /// <summary>
        /// The stand-in keeps no client settings of its own: the answer has no settings hash, so
        /// the client keeps its settings file.
        /// </summary>
        [WebMethod]
        public ClientSettingsDetails GetClientSettings(long accountID, string settingsHash)
        {
            Account(accountID);
            return new ClientSettingsDetails();
        }
    }
}
