using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Web;
using System.Web.Services.Protocols;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process.Services;
using SelraNia.Common.Helpers;
using SelraNia.Common.LocalDatabase;
using SelraNia.Common.Logging;
using SelraNia.Shared.Resources;
using MessageBox=System.Windows.Forms.MessageBox;
using System.Diagnostics;
using ProcessHelper = SelraNia.Common.Helpers.ProcessHelper;

namespace SelraNia.Client.Web
{
    /// <summary>
    /// The web tools
    /// </summary>
    public sealed class WebTools
    {
        #region Cookies

        /// <summary>
        /// Windows Internet API call that writes the cookie into the WinINet store used by Internet
        /// Explorer. It returns false when the store rejects the cookie.
        /// </summary>
        [DllImport("wininet.dll", EntryPoint = "InternetSetCookie", CharSet = CharSet.Auto)]
        private static extern bool InternetSetCookie(string lpszUrl, string lpszCookieName, string lpszCookieData);

        /// <summary>
        /// Sets the cookie.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <param name="name">The name.</param>
        /// <param name="data">The data.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public static bool SetCookie(string url, string name, string data)
        {
            // Throws UriFormatException when url is not an absolute URI, before any browser store
            // is touched.
            return SetCookie(new Uri(url), name, data);
        }

        /// <summary>
        /// Sets the cookie.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <param name="name">The name.</param>
        /// <param name="data">The data.</param>
        /// <param name="expires">The expires date and time.</param>
        /// <returns></returns>
        public static bool SetCookie(string url, string name, string data, DateTime expires)
        {
            return SetCookie(new Uri(url), name, data, expires);
        }

        /// <summary>
        /// Sets the cookie.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <param name="name">The name.</param>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        public static bool SetCookie(Uri uri, string name, string data)
        {
            // DateTime.MaxValue keeps the cookie as long as the formatted date allows. The Firefox
            // path casts its Unix seconds to int, so that value overflows there.
            return SetCookie(uri, name, data, DateTime.MaxValue);
        }

        /// <summary>
        /// Refreshes the cookie by setting the expiration date to now minus 1 day and then setting it the supplied value from args[3]
        /// </summary>
        /// <param name="args">Should be in the format (string)url, (string)name, (string)data (can be null), (DateTime)expires</param>
        public static void RefreshCookies(object[] args)
        {
            // The args array must hold exactly url, name, data and expires in that order. A wrong
            // type throws InvalidCastException, and fewer than four items throw
            // IndexOutOfRangeException.
            string url = (string) args[0];
            string name = (string) args[1];
            string data = (string) args[2];
            // Null or empty data falls back to the current user name, so this path never deletes
            // the cookie.
            if (string.IsNullOrEmpty(data))
            {
                data = ServerAvailability2.Instance.Credentials.UserName;
            }
            DateTime expires = (DateTime) args[3];

            // Empty data with a date one day in the past expires the old cookie in both browsers
            // before the new value is written.
            bool removed = SetCookie(url, name, string.Empty, DateTime.Now.AddDays(-1));
            bool set = SetCookie(url, name, data, expires);

            // Either step failing throws, so the caller cannot tell whether the old cookie is
            // still gone.
            if (!(removed && set))
            {
                throw new ApplicationException(
                    string.Format("Failed to set/delete cookie. deleted={0}, created={1}", removed, set));
            }
        }

        /// <summary>
        /// Sets the cookie.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <param name="name">The name.</param>
        /// <param name="data">The data.</param>
        /// <param name="expires">The expires date and time.</param>
        /// <returns>Reurns true if the cookie is correctly set in defined Internet browsers.</returns>
        public static bool SetCookie(Uri uri, string name, string data, DateTime expires)
        {
            string url = GetCookieUrl(uri);
            string domain = uri.Host;

            // Data must not be null, because it is both escaped here and compared just below.
            bool ok1 = SetCookieIExplorer(url, name, data, expires);
            bool ok2 = true;

            // Check if we have to delete the cookie or to change it
            if (data.Equals(string.Empty))
            {
                ok2 = DeleteCookieFireFox(name, domain);
            }
            else
            {
                ok2 = SetCookieFireFox(domain, name, data, expires);
            }

            // The non-short-circuit & is safe because both writes have already run. The result is
            // true only when both browsers succeeded.
            return (ok1 & ok2);
        }

        /// <summary>
        /// Check if the proxy can connect to the server
        /// </summary>
        /// <param name="protocol">The protocol.</param>
        /// <param name="restartRequired">if set to <c>true</c> [restart required].</param>
        /// <returns></returns>
        public static bool CheckConnection(SoapHttpClientProtocol protocol, out bool restartRequired)
        {
            // The probe requests the service URL itself with the client's own credentials, timeout
            // and proxy rules, so it fails the same way a real call would.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(protocol.Url);
            Stopwatch stopwatch = new Stopwatch();
            bool canConnect = false;

            // Bypassing the cache makes sure a cached success never hides a server that is down.
            request.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.BypassCache);

            if (IpcProxyHelper.ClientSettings.Network.AllowCookies)
            {
                request.CookieContainer = new CookieContainer();
            }

            request.UseDefaultCredentials = protocol.UseDefaultCredentials;
            request.PreAuthenticate = protocol.PreAuthenticate;
            request.Credentials = protocol.Credentials;
            request.Timeout = protocol.Timeout;

            if (IpcProxyHelper.ClientSettings.Network.ForceDefaultProxy)
            {
                request.Proxy = WebRequest.GetSystemWebProxy();
                if (request.Proxy != null && request.Proxy.Credentials == null)
                {
                    request.Proxy.Credentials = IpcProxyHelper.ClientSettings.Network.CustomAuth
                        ? CredentialCache.DefaultCredentials
                        : protocol.Credentials;
                }
            }

            // Stays false unless the server answers 401, which means the stored credentials are
            // stale and the client has to start again.
            restartRequired = false;


            stopwatch.Start();
            string responseResult;
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    
                    HttpStatusCode code = response.StatusCode;
                    // Only 200 counts as reachable. Redirect targets and other 2xx codes return
                    // false.
                    canConnect = code == HttpStatusCode.OK;
                    responseResult = code.ToString();
                    response.Close();
                }
            }
            catch (Exception ex)
            {
                WebException webEx = ex as WebException;
                WebExceptionStatus status = webEx == null ? WebExceptionStatus.UnknownError : webEx.Status;
                responseResult = status.ToString();
                Log.ClientLog.Error(string.Format("Failed getting response from '{0}'.", request.RequestUri), ex);

                if (status == WebExceptionStatus.ProtocolError)
                {
                    // A ProtocolError status means an HTTP response came back, so webEx is
                    // non-null at this point.
                    HttpWebResponse response = webEx.Response as HttpWebResponse;
                    restartRequired = response != null && response.StatusCode == HttpStatusCode.Unauthorized;
                }
            }

            stopwatch.Stop();
            Log.ClientLog.Debug(string.Format("Response from '{0}' returned '{1}' in {2}.", request.RequestUri,
                responseResult, stopwatch.Elapsed));
            return canConnect;
        }

        /// <summary>
        /// Gets the cookie URL.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <returns></returns>
        private static string GetCookieUrl(Uri uri)
        {
            return uri.GetComponents(UriComponents.SchemeAndServer, UriFormat.Unescaped);
        }

        /// <summary>
        /// Adds the cookie expires DateTime to the cookie.
        /// </summary>
        /// <param name="data">The cookie data.</param>
        /// <param name="expires">The DateTime.</param>
        /// <returns>The cookie with added expiration date and time.</returns>
        private static string AddCookieExpires(string data, DateTime expires)
        {
            string expiresData = GetCookieDate(expires);
            // The cookie string becomes "value; expires = Fri, 01-Jan-2021 00:00:00". No zone
            // suffix is added, and the DateTime is formatted as given, even when it is local time.
            return string.Format("{0}; expires = {1}", data, expiresData);
        }

        /// <summary>
        /// Gets the cookie date.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <returns>The string representing the cookie DateTime.</returns>
        private static string GetCookieDate(DateTime dateTime)
        {
            // Invariant culture keeps the day and month names in English whatever the user's
            // locale is.
            return dateTime.ToString("ddd, dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Escapes the cookie data.
        /// </summary>
        /// <param name="data">The cookie data.</param>
        /// <returns>The escaped cookie data.</returns>
        private static string EscapeCookieData(string data)
        {
            // Escaping keeps ';' and '=' in user names from splitting the cookie string.
            return Uri.EscapeDataString(data);
        }

        /// <summary>
        /// Sets the cookie for IE.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <param name="name">The name.</param>
        /// <param name="data">The data.</param>
        /// <param name="expires">The expires DateTime.</param>
        /// <returns>Returns true if the cookie is set properly for IE.</returns>
        private static bool SetCookieIExplorer(string url, string name, string data, DateTime expires)
        {
            string escapedData = AddCookieExpires(EscapeCookieData(data), expires);
            return InternetSetCookie(url, name, escapedData);
        }

        /// <summary>
        /// Sets the cookie for FireFox.
        /// </summary>
        /// <param name="cookieHost">The url.</param>
        /// <param name="cookieName">The name.</param>
        /// <param name="cookieValue">The cookie value.</param>
        /// <param name="expires">The expires datetime.</param>
        /// <returns>
        /// Returns true if the cookie is set properly for FireFox.
        /// </returns>
        private static bool SetCookieFireFox(string cookieHost, string cookieName, string cookieValue, DateTime expires)
        {
            bool result = true;

            // When the database is missing or Firefox is running, the write is skipped and counted
            // as a success.
            if (CanUpdateFireFoxCookies())
            {
                result = FirefoxCookiesDatabase.FirefoxCookies.Add(cookieName, cookieValue, cookieHost, (int) GetUnixDate(expires)) > 0;
            }

            return result;
        }

        /// <summary>
        /// Deletes the cookie for FireFox.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="url">The url.</param>
        /// <returns>Returns true if the cookie is properly deleted.</returns>
        private static bool DeleteCookieFireFox(string name, string url)
        {
            bool result = true;

            // Deleting a cookie that does not exist counts as success, so the remove count of 0
            // never turns into a failure.
            if (CanUpdateFireFoxCookies() && !string.IsNullOrEmpty(FirefoxCookiesDatabase.FirefoxCookies.Get(name, url)))
            {
                result = FirefoxCookiesDatabase.FirefoxCookies.Remove(name, url) > 0;
            }

            return result;
        }

        /// <summary>
        /// Gets the UNIX date.
        /// </summary>
        /// <param name="date">The datetime.</param>
        /// <returns>Double value representing a DateTime in UNIX date format.</returns>
        private static double GetUnixDate(DateTime date)
        {
            // The epoch value is built with Kind Unspecified, so local times are taken as UTC. For
            // example, 1970-01-02 00:00 becomes 86400.
            return (date - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
        }

        /// <summary>
        /// Determines whether FireFox cookies db can be updated.
        /// </summary>
        /// <returns>
        /// true if FireFox database exists and is free for updates.
        /// </returns>
        private static bool CanUpdateFireFoxCookies()
        {
            // Firefox holds its cookie database open while it runs, so any running instance in
            // this session blocks the update.
            return FirefoxCookiesDatabase.DatabaseExists &&
                ProcessHelper.GetProcessInstancesInCurrentSession("firefox").Length == 0;
        }

        #endregion

    }
}
