/*
 * Builds, caches and configures SOAP client proxies for the server's web services. GetWS keeps one
 * proxy per proxy type in a per-thread dictionary. On a miss it takes the URL from
 * getURLFromSettings and builds the proxy with createWS, which can swap the host name for a
 * DNS-resolved address and sets timeout, credentials, the ABUID cookie and the system proxy. Every
 * GetWS call then resets the proxy timeout from client settings. ClearWSList empties only the
 * calling thread's cache, so later calls rebuild proxies with current settings.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Security.Principal;
using System.Windows;
using System.Web.Services.Protocols;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process.Services;
using SelraNia.Client.Web.WSDecisionAPI;
using SelraNia.Client.Web.WSDocAPI;
using SelraNia.Client.Web.WSFieldAPI;
using SelraNia.Client.Web.WSFolderAPI;
using SelraNia.Client.Web.WSGeneralAPI;
using SelraNia.Client.Web.WSLookupValueAPI;
using SelraNia.Client.Web.WSMeetingAPI;
using SelraNia.Client.Web.WSPollingAPI;
using SelraNia.Client.Web.WSReportAPI;
using SelraNia.Client.Web.WSSchedulerAPI;
using SelraNia.Client.Web.WSSearchAPI;
using SelraNia.Client.Web.WSTaskAPI;
using SelraNia.Client.Web.WSTemplateAPI;
using SelraNia.Client.Web.WSUpdateAPI;
using SelraNia.Client.Web.WSUserAPI;
using SelraNia.Client.Process.Proxy;
using System.Collections.Generic;
using DWord = System.Int32;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Web
{
    /// <summary>
    /// The SelraNia Server API
    /// </summary>
    public class ServerAPI
    {
#pragma warning disable 0169, 0414
        /// <summary>
        /// The credentials stored for the SelraNia server (Windows credential store).
        /// </summary>
        private static readonly ICredentialProvider credProvider = new SystemCredentialProvider();

        /// <summary>
        /// Keyed by host name, it holds a regex matching that host literally, used to replace the
        /// host in a URL with its resolved address. GetResolvedHostAddresses fills it together with
        /// resolvedAdresses, and it is shared by all threads.
        /// </summary>
        private static Dictionary<string, Regex> addressesRegex = new Dictionary<string, Regex>();
        private static string m_domainName;
#pragma warning restore 0169, 0414
        private static System.Net.ICredentials netCredentials = null;
        /// <summary>
        /// Caches the first DNS address per host, or null when resolution failed or returned
        /// nothing. Null is stored too, so a host that failed once is not looked up again while the
        /// process runs.
        /// </summary>
        private static Dictionary<string, string> resolvedAdresses = new Dictionary<string, string>();

        private static string m_userName;

        /// <summary>
        /// Falls back to Environment.UserName whenever the stored value is null or empty, so
        /// setting it to empty makes the next read take the environment value again.
        /// </summary>
        private static string UserName
        {
            get
            {
                if (string.IsNullOrEmpty(m_userName))
                {
                    m_userName = Environment.UserName;
                }
                return m_userName;
            }
            set { m_userName = value; }
        }

        /// <summary>
        /// Same lazy fallback as UserName, using Environment.UserDomainName.
        /// </summary>
        private static string DomainName
        {
            get
            {
                if (string.IsNullOrEmpty(m_domainName))
                {
                    m_domainName = Environment.UserDomainName;
                }
                return m_domainName;
            }
            set { m_domainName = value; }
        }

        /// <summary>
        /// ThreadStatic gives each thread its own dictionary, which starts as null on every thread.
        /// That is why GetWS and ClearWSList both check for null, and why a proxy is never handed
        /// to another thread.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<Type, SoapHttpClientProtocol> m_wss;

        /// <summary>
        /// Gets the credential provider.
        /// </summary>
        /// <value>The credential provider.</value>
        public static ICredentialProvider CredentialProvider
        {
            get { return credProvider; }
        }

        /// <summary>
        /// Starts at 90 seconds and only grows: createWS raises it when the configured timeout is
        /// larger and never lowers it. With 60 it stays 90; with 120 it becomes 120 for this and
        /// every later proxy.
        /// </summary>
        private static TimeSpan wsTimeOut = new TimeSpan(0, 0, 90);

        /// <summary>
        /// Clears the WS list.
        /// </summary>
        public static void ClearWSList()
        {
            // Null until this thread first calls GetWS.
            if (m_wss != null)
            {
                m_wss.Clear();
            }
        }

        /// <summary>
        /// Gets the web service.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T GetWS<T>() where T : SoapHttpClientProtocol, new()
        {
            Type key = typeof (T);

            if (m_wss == null)
            {
                m_wss = new Dictionary<Type, SoapHttpClientProtocol>();
            }
            if (!m_wss.ContainsKey(key))
            {
                // getURLFromSettings throws for an unmapped type, and createWS throws for a
                // malformed URL. Neither is caught here, so nothing is cached and the next call
                // tries again.
                string settingsUri = getURLFromSettings<T>();
                if (!m_wss.ContainsKey(key))
                {
                    T webService = createWS<T>(settingsUri);
                    m_wss.Add(key, webService);
                }
            }
            // The timeout is read again on every call, so a cached proxy picks up a changed
            // setting. If reading it throws, 90 seconds is used.
            int timeout;
            try
            {
                timeout = ClientProxy.Instance.ABSettings.Network.WsSettings.DefaultTimeOut;
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to set WS timeout!!! default will be used (90 seconds)", ex);
                timeout = 90;
            }
            try
            {
                // This overwrites the value createWS derived from wsTimeOut, so the returned proxy
                // uses this setting even when it is below 90. A setting of 120 gives 120000
                // milliseconds.
                m_wss[key].Timeout = timeout * 1000; //due to the fact that the result is expressed in milliseconds 
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to set WS timeout for " + key + " to " + timeout + " (seconds)", ex);
            }
            return (T)m_wss[key];
        }

        /// <summary>
        /// Sets the net work credentials for WS.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        public static void SetNetWorkCredentials(SoapHttpClientProtocol proxy)
        {
            // On XP or later this ends in the NotSupportedException thrown by
            // SetNetWorkCredentialsXPOrAbove, so only the other branch completes.
            if (CredentialProviderFactory.IsWindowsXPOrAbove)
            {
                SetNetWorkCredentialsXPOrAbove(proxy);
            }
            else
            {
                SetNetWorkCredentials2000(proxy);
            }
        }

        /// <summary>
        /// Sets the net work credentials for Windows 2000.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        public static void SetNetWorkCredentials2000(SoapHttpClientProtocol proxy)
        {
            try
            {
                // Discover sends a request to proxy.Url, so IsAuthenticated becomes true only when
                // the server answers with these default credentials. On failure the error is
                // logged and the flag keeps its earlier value.
                proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                proxy.Discover(); //Check whether the server could be contacted.
                IsAuthenticated = true;
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to discover SelraNia server.", ex);
            }
        }

        /// <summary>
        /// Sets the net work credentials for Windows XP and above.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        public static void SetNetWorkCredentialsXPOrAbove(SoapHttpClientProtocol proxy)
        {
            // Throws for every proxy.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Validates the URI.
        /// </summary>
        /// <param name="wsURI">The WS URI.</param>
        /// <returns></returns>
        private static string validateURI(string wsURI)
        {
            // RelativeOrAbsolute accepts relative strings too, so this rejects only malformed
            // ones. createWS ignores the return value and relies only on the throw.
            if (!Uri.IsWellFormedUriString(wsURI, UriKind.RelativeOrAbsolute))
            {
                throw new UriFormatException(wsURI);
            }

            return wsURI;
        }

        /// <summary>
        /// Creates the WS.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="uri">The URI.</param>
        /// <returns></returns>
        private static T createWS<T>(string uri) where T : SoapHttpClientProtocol, new()
        {
            T proxy = new T();
            validateURI(uri);

            if (IpcProxyHelper.ClientSettings.Network.ResolveWsAddress)
            {
                try
                {
                    string hostName = GetHostName(uri);
                    string resolvedAddr = GetResolvedHostAddresses(hostName);
                    // Null means resolution failed, and the original host name is kept.
                    if (resolvedAddr != null)
                    {
                        uri = addressesRegex[hostName].Replace(uri, resolvedAddr, 1);
                    }
                }
                catch (Exception)
                {
                }
            }
            proxy.Url = uri; 
            // After the first authenticated request, later requests send credentials without
            // waiting for a challenge.
            proxy.PreAuthenticate = true;
            // The setting is taken as whole seconds.
            var tmpTimeOut = new TimeSpan(0, 0, IpcProxyHelper.ClientSettings.Network.WsSettings.DefaultTimeOut);
            
            if (tmpTimeOut.TotalSeconds > wsTimeOut.TotalSeconds)
            {
                wsTimeOut = tmpTimeOut;
            }

            proxy.Timeout = (int)wsTimeOut.TotalMilliseconds;

            // The ABUID cookie is deleted first, with an empty value and an expiry of yesterday.
            // If the current credentials have no user name, no new cookie is written below, so a
            // stale user name does not remain. Failures are only logged.
            if(IpcProxyHelper.ClientSettings.Network.CustomAuth)
            {
                try
                {
                    if (!WebTools.SetCookie(proxy.Url, "ABUID", string.Empty/*deletes cookie*/, DateTime.Now.AddDays(-1)))
                    {
                        Log.ClientLog.Error("Failed to delete cookies.");
                    }
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Failed to delete cookies.", ex);
                }

            }

            // Read here and again below, so both steps see what ServerAvailability2 returns at
            // that moment.
            proxy.Credentials = ServerAvailability2.Instance.Credentials;
            
            if (IpcProxyHelper.ClientSettings.Network.CustomAuth)
            {
                try
                {
                    var credentials = ServerAvailability2.Instance.Credentials;
                    if (credentials != null && !string.IsNullOrEmpty(credentials.UserName))
                    {
                        // Under CustomAuth the cookie carries the user name and expires
                        // CookieDayExpiration days from now.
                        if (!WebTools.SetCookie(proxy.Url, "ABUID", credentials.UserName, DateTime.Now.AddDays(CookieDayExpiration)))
                        {
                            Log.ClientLog.Error("Failed to set cookie.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Failed to set cookie.", ex);
                }
            }

            // Uses the system proxy. Its credentials are filled in only when it has none of its
            // own, and one it already has is kept.
            if (IpcProxyHelper.ClientSettings.Network.ForceDefaultProxy)
            {
                proxy.Proxy = WebRequest.GetSystemWebProxy();
                if(proxy.Proxy != null && proxy.Proxy.Credentials == null)
                {
                    // IpcProxyHelper.ClientSettings.Network.CustomAuth --> true = use default network credentials
                    proxy.Proxy.Credentials = IpcProxyHelper.ClientSettings.Network.CustomAuth 
                        ? CredentialCache.DefaultCredentials 
                        : proxy.Credentials;
                }
            }

            return proxy;
        }

        /// <summary>
        /// Gets the URL from settings depend on type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns>Returns string value containing URL</returns>
        private static string getURLFromSettings<T>() where T : SoapHttpClientProtocol
        {
            // Maps each proxy type to its URL in client settings, so a new service type needs its
            // own branch here. Most types are qualified by their WS namespace because this
            // namespace declares wrapper classes of the same names; DocAPI has no such clash.
            Type httpType = typeof (T);
            if (httpType == typeof (DocAPI))
            {
                return IpcProxyHelper.ClientSettings.Urls.DocAPI;
            }
            else if (httpType == typeof (WSTemplateAPI.TemplateAPI))
            {
                return IpcProxyHelper.ClientSettings.Urls.TemplateAPI;
            }
            else if (httpType == typeof (WSSearchAPI.SearchAPI))
            {
                return IpcProxyHelper.ClientSettings.Urls.SearchAPI;
            }
            else if (httpType == typeof (WSMeetingAPI.MeetingAPI))
            {
                return IpcProxyHelper.ClientSettings.Urls.MeetingAPI;
            }
            else if (httpType == typeof (WSFieldAPI.FieldAPI))
            {
                return IpcProxyHelper.ClientSettings.Urls.FieldAPI;
            }
            else if (httpType == typeof(WSGeneralAPI.GeneralAPI))
            {
                return IpcProxyHelper.ClientSettings.Urls.GeneralAPI;
            }
            else if (httpType == typeof(WSUserAPI.UserAPI))
            {
                return IpcProxyHelper.ClientSettings.Urls.UserAPI;
            }
            else if (httpType == typeof(WSTaskAPI.TaskAPI))
            {
                return IpcProxyHelper.ClientSettings.Urls.TaskAPI;
            }
            else if (httpType == typeof(WSReportAPI.ReportAPI))
            {
                return IpcProxyHelper.ClientSettings.Urls.ReportAPI;
            }
            else if (httpType == typeof(WSDecisionAPI.DecisionAPI))
            {
                return IpcProxyHelper.ClientSettings.Urls.DecisionAPI;
            }
            else if (httpType == typeof(WSPollingAPI.PollingAPI))
            {
                return IpcProxyHelper.ClientSettings.Urls.PollingAPI;
            }
            else if (httpType == typeof(WSUpdateAPI.UpdateAPI))
            {
                return IpcProxyHelper.ClientSettings.Urls.UpdateAPI;
            }
            else if (httpType == typeof(WSLookupValueAPI.LookupValueAPI))
            {
                return IpcProxyHelper.ClientSettings.Urls.LookupValueAPI;
            }
            else if(httpType == typeof(WSSchedulerAPI.SchedulerAPI))
            {
                return IpcProxyHelper.ClientSettings.Urls.SchedulerAPI;
            }
            else if(httpType == typeof(WSFolderAPI.FolderAPI))
            {
                return IpcProxyHelper.ClientSettings.Urls.FolderAPI;
            }

            // Reached by any proxy type not listed above.
            throw new NotImplementedException(String.Format("Settings URI not found for '{0}'", httpType.Name));
        }

        /// <summary>
        /// Gets the resolved host addresses.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <returns></returns>
        private static string GetResolvedHostAddresses(string host)
        {
            // The first lookup for a host stores both the address and its regex, so createWS can
            // index addressesRegex[hostName] safely. Later calls return the cached value,
            // including null.
            if (!resolvedAdresses.ContainsKey(host))
            {
                resolvedAdresses[host] = GetHostAddresses(host);
                addressesRegex[host] = new Regex(Regex.Escape(host), RegexOptions.Compiled);
            }
            return resolvedAdresses[host];
        }

        /// <summary>
        /// Returns null when DNS throws or returns no addresses, and callers then keep the host
        /// name.
        /// </summary>
        private static string GetHostAddresses(string host)
        {
            string hostAddresses = null;
            try
            {
                System.Net.IPAddress[] hostAddress = System.Net.Dns.GetHostAddresses(host);
                if (hostAddress != null && hostAddress.Length != 0)
                {
                    // Only the first address DNS returns is used, which can be IPv6 and is then
                    // bracketed for use in a URL.
                    hostAddresses = hostAddress[0].AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6
                        ? "[" + hostAddress[0].ToString() + "]"
                        : hostAddress[0].ToString();
                }
            }
            catch (Exception)
            {
                //if we can't resolve the addresses just do what we normally do
            }
            return hostAddresses;
        }

        /// <summary>
        /// Gets the name of the host.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <returns></returns>
        private static string GetHostName(string url)
        {
            // Throws for relative or malformed URLs; createWS catches this and skips resolution.
            Uri uri = new Uri(url);
            return uri.Host;
        }

        /// <summary>
        /// Gets the user credentials.
        /// </summary>
        /// <value>The user credentials.</value>
        public static System.Net.ICredentials UserCredentials
        {
            get
            {
                return netCredentials;
            }
        }

        /// <summary>
        /// Set to true only by SetNetWorkCredentials2000 after a successful Discover.
        /// </summary>
        internal static bool IsAuthenticated
        {
            get { return isAuthenticated; }
            set { isAuthenticated = value; }
        }

        private static bool isAuthenticated;

        /// <summary>
        /// Lifetime in days of the ABUID cookie written by createWS.
        /// </summary>
        public const int CookieDayExpiration = 5;
    }
}
