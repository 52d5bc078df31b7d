using System;
using System.Net;
using System.Web.Services.Protocols;
using SelraNia.Client.Common.ABSettings.ABSections;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Web.Availability;
using SelraNia.Common.ServerAvailability;
using SelraNia.Common.Types;

namespace SelraNia.Client.Web
{
    /// <summary>
    /// Base of the SelraNia web service proxies. Every request carries the client version, the
    /// custom login headers when custom authentication is on, and the F5 login cookies when the
    /// F5 gateway is used.
    /// </summary>
    public class ABSoapHttpClientProtocol : SoapHttpClientProtocol
    {
        /// <summary>
        /// Creates the request for the given address.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <returns>The request, with the SelraNia headers added.</returns>
        protected override WebRequest GetWebRequest(Uri uri)
        {
            WebRequest request = base.GetWebRequest(uri);
            ClientRequest.Instance.SetClientVersion(request, ClientRequest.Instance.CurrentVersion);

            // The same headers WcfProxyTools.CreateContextScope adds to the WCF calls.
            SettingsNetwork network = IpcProxyHelper.ClientSettings.Network;
            NetworkCredential credentials = this.Credentials as NetworkCredential;
            if (network.CustomAuth && credentials != null &&
                !String.IsNullOrEmpty(credentials.UserName) && !String.IsNullOrEmpty(credentials.Password))
            {
                request.Headers.Add(ABWebIdentity.CreateHeaders(credentials.UserName, credentials.Password));
            }

            HttpWebRequest httpRequest = request as HttpWebRequest;
            if (httpRequest != null && network.F5Auth)
            {
                LoginToF5.Instance.PrepareSelraNiaF5Request(httpRequest);
            }

            return request;
        }
    }
}
