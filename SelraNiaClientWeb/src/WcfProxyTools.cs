/*
 * Builds what a service proxy needs from ClientProxy.Instance.ABSettings: the endpoint address, an
 * HTTP binding, Windows credentials and per-call HTTP headers. Proxies such as
 * DocServiceClient.CreateInstance call CreateRemoteAddress and pass its result to
 * CreateHttpBinding. They then construct the client and call SetWindowsCredentials. The CustomAuth
 * setting splits authentication: CreateContextScope sends header credentials when it is on, and
 * SetWindowsCredentials applies Windows credentials when it is off.
 */
using System;
using System.Linq;
using System.Text;
using System.ServiceModel;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Process.Services;
using System.ServiceModel.Channels;
using System.Net;
using System.Security.Principal;
using SelraNia.Common.ServerAvailability;
using SelraNia.Common.Types;

namespace SelraNia.Client.Web
{
    public sealed class WcfProxyTools
    {
        public static string CreateConfigurationName(string interfaceName)
        {
            // For example, "IDocService" gives "BasicHttpBinding_IDocService".
            return string.Format(@"{0}_{1}", "BasicHttpBinding", interfaceName);
        }

        public static string CreateRemoteAddress(string className)
        {
            // Replaces the last '/' segment of the GeneralAPI URL with className plus ".svc": a
            // URL ending in "api/General.svc" becomes one ending in "api/DocService.svc" for
            // DocService. If the URL already ends in '/', the last segment is already empty and
            // nothing is dropped.
            var segments = ClientProxy.Instance.ABSettings.Urls.GeneralAPI.Split(new char[] { '/' });
            segments[segments.Length - 1] = string.Empty;
            string baseAddress = string.Join("/", segments);
            return String.Format(@"{0}{1}.svc", baseAddress, className);

        }



        /// <summary>
        /// BasicHttpBinding
        /// </summary>
        public static BasicHttpBinding CreateHttpBinding(string address)
        {

            // An https address, matched case-insensitively, gets full transport security. Anything
            // else, including null, sends Windows credentials over plain HTTP.
            BasicHttpSecurityMode securityMode =
                address != null && address.StartsWith(Uri.UriSchemeHttps + Uri.SchemeDelimiter, StringComparison.OrdinalIgnoreCase)
                    ? BasicHttpSecurityMode.Transport
                    : BasicHttpSecurityMode.TransportCredentialOnly;

            BasicHttpBinding binding = new BasicHttpBinding(securityMode);

            int timeout = ClientProxy.Instance.ABSettings.Network.WsSettings.DefaultTimeOut;

            binding.OpenTimeout = TimeSpan.FromSeconds(timeout);
            binding.CloseTimeout = TimeSpan.FromSeconds(timeout);
            // Open and close use the configured seconds directly, while send and receive get ten
            // times that; 60 gives 600 seconds.
            binding.SendTimeout = TimeSpan.FromSeconds(timeout * 10); //We don't really need to have any ldap session timeout issues and the timelimit in the server config does not timeout
            binding.ReceiveTimeout = TimeSpan.FromSeconds(timeout * 10);// same as Send Time out

            binding.AllowCookies = ClientProxy.Instance.ABSettings.Network.AllowCookies;
            binding.UseDefaultWebProxy = true;

            binding.BypassProxyOnLocal = false;

            binding.TransferMode = TransferMode.Buffered;
            binding.MessageEncoding = WSMessageEncoding.Mtom;
            binding.TextEncoding = System.Text.Encoding.UTF8;
            // The attachment limit in megabytes is doubled and converted to bytes, then capped at
            // int.MaxValue so the int cast below cannot overflow. A limit of 100 gives
            // 209,715,200; a limit of 1024 gives 2,147,483,648, which is capped to 2,147,483,647.
            long maxBytes = Math.Min((long)ClientProxy.Instance.ABSettings.FilesAndFolders.MaximumAttachmentSize * 1024 * 1024 * 2, int.MaxValue);


            binding.MaxBufferSize = (int)maxBytes;
            binding.MaxBufferPoolSize = maxBytes * 8;
            binding.MaxReceivedMessageSize = maxBytes;
            binding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
            binding.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;

            if (ClientProxy.Instance.ABSettings.Network.ForceDefaultProxy)
                binding.ProxyAddress = System.Net.HttpWebRequest.GetSystemWebProxy().GetProxy(new Uri(address));
            return binding;
        }

        public static OperationContextScope CreateContextScope(IClientChannel channel)
        {
            // Creating the scope makes this channel's context OperationContext.Current, and the
            // assignment at the end relies on that. The caller must dispose the returned scope to
            // restore the previous context.
            var scope = new OperationContextScope(channel);
            var requestMessage = new HttpRequestMessageProperty();
            requestMessage.Headers.Add("ABVER", ClientRequest.Instance.CurrentVersion.ToString());

            // Get Custom Credentials from ServerAvailability2..
            var httpUserName = ServerAvailability2.Instance.Credentials;
            // Custom auth headers are added only when the setting is on and both the user name and
            // the password are non-empty.
            if (ClientProxy.Instance.ABSettings.Network.CustomAuth && httpUserName != null &&
                    !String.IsNullOrEmpty(httpUserName.UserName) && !String.IsNullOrEmpty(httpUserName.Password)
                   )
            {
                var headers = ABWebIdentity.CreateHeaders(httpUserName.UserName, httpUserName.Password);
                requestMessage.Headers.Add(headers);
            }
            OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = requestMessage;

            return scope;
        }

        public static void SetWindowsCredentials<T>(ClientBase<T> proxy) where T : class
        {
            // Skipped when CustomAuth is on, because credentials then travel as headers from
            // CreateContextScope.
            if (ServerAvailability2.Instance.Credentials != null && !ClientProxy.Instance.ABSettings.Network.CustomAuth)
            {
                proxy.ClientCredentials.Windows.ClientCredential = ServerAvailability2.Instance.Credentials;
                proxy.ClientCredentials.Windows.AllowedImpersonationLevel = TokenImpersonationLevel.Impersonation;
            }
        }




    }
}
