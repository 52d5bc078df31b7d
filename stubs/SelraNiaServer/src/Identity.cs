// Stands in for the SelraNia server's login check: every request must name its user, by the custom
// login headers the client sends (ABUID and ABPWD, the password's SHA-1 hash), by HTTP Basic
// credentials (answering the 401 this module sends), or by the ABUID cookie; only the services'
// descriptions (their pages, ?disco, ?wsdl) are read without one. Windows' integrated sign-in, a host
// service, is stood in for by the IntegratedLogin setting: the login a request from this machine
// without credentials is taken as, as Windows names the desktop's user (off when empty). No fixed
// user, no licence.
using System;
using System.Data;
using System.Text;
using System.Web;
using SelraNia.Common;
using SelraNia.Common.Types;

namespace SelraNia.Server
{
    /// <summary>
    /// Finds the calling user of each request; answers 401 when there is none or the password is
    /// wrong.
    /// </summary>
    public class IdentityModule : IHttpModule
    {
        /// <summary>Key of the caller's principal ID in HttpContext.Items.</summary>
        public const string CallerKey = "SelraNia.CallerID";

        /// <summary>
        /// The login a request from this machine carrying no credentials is taken as (the IntegratedLogin
        /// setting); none when empty.
        /// </summary>
        public static string IntegratedLogin;

        public void Init(HttpApplication application)
        {
            application.AuthenticateRequest += OnAuthenticateRequest;
        }

        public void Dispose()
        {
        }

        private static void OnAuthenticateRequest(object sender, EventArgs e)
        {
            HttpApplication application = (HttpApplication)sender;
            if (IsDescription(application.Request))
            {
                return;
            }
            long callerID = Authenticate(application.Request);
            if (callerID == 0)
            {
                application.Response.StatusCode = 401;
                application.Response.AddHeader("WWW-Authenticate", "Basic realm=\"SelraNia\"");
                application.CompleteRequest();
                return;
            }
            application.Context.Items[CallerKey] = callerID;
        }

        /// <summary>
        /// A service's description (its page, ?disco, ?wsdl, ?schema=..), which the client reads
        /// (Discover) before it logs in and which holds no user's data.
        /// </summary>
        private static bool IsDescription(HttpRequest request)
        {
            string query = request.Url.Query.TrimStart('?').ToLowerInvariant();
            return request.HttpMethod == "GET" && request.Path.EndsWith(".asmx", StringComparison.OrdinalIgnoreCase) &&
                (query.Length == 0 || query == "disco" || query == "wsdl" || query.StartsWith("schema="));
        }

        /// <summary>
        /// The principal ID of the request's user, 0 when the request names none or a wrong password.
        /// </summary>
        public static long Authenticate(HttpRequest request)
        {
            string name = request.Headers[ABWebIdentity.LoginHeaders.Name];
            if (!string.IsNullOrEmpty(name))
            {
                return Users.Login(name, request.Headers[ABWebIdentity.LoginHeaders.Password]);
            }

            string authorization = request.Headers["Authorization"];
            if (authorization != null && authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                string pair = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6).Trim()));
                int colon = pair.IndexOf(':');
                if (colon > 0 && colon < pair.Length - 1)
                {
                    return Users.Login(pair.Substring(0, colon), HashHelper.ComputeHash(pair.Substring(colon + 1)));
                }
                return 0;
            }

            HttpCookie cookie = request.Cookies[ABWebIdentity.LoginHeaders.Name];
            if (cookie != null && !string.IsNullOrEmpty(cookie.Value))
            {
                return Users.FindLogin(Uri.UnescapeDataString(cookie.Value));
            }
            if (!string.IsNullOrEmpty(IntegratedLogin) && request.IsLocal)
            {
                return Users.FindLogin(IntegratedLogin);
            }
            return 0;
        }
    }
}
