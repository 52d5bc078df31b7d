/*
 * Builds a request identity for the web layer by searching an HTTP request for a user name, and
 * sometimes a password, in a fixed order. GetAuthentication tries the AUTH_USER server variable,
 * the header configured for runF5Validation, the ABUID and ABPWD headers, name and password
 * request parameters, name and password tags in the raw body, and lastly an ABUID cookie for the
 * name alone; the source decides the login type. The password lives in a read-only SecureString
 * and becomes a plain string only when Password is read; Dispose, also called by the finalizer,
 * releases it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using SelraNia.Common.Config;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;

namespace SelraNia.Common.Types
{
    public class ABWebIdentity : IIdentity, IDisposable
    {
        #region Nested Types

        /// <summary>
        /// Header names used both by CreateHeaders on the sending side and by GetAuthentication
        /// when reading a request, so the two always agree.
        /// </summary>
        public sealed class LoginHeaders
        {
            public const string Name = "ABUID";
            public const string Password = "ABPWD";

            #region Constructors and Destructor

            #endregion
        }

        /// <summary>
        /// Argument names looked up in request parameters and, as element tags such as
        /// &lt;name&gt;, in the raw request body.
        /// </summary>
        public sealed class LoginArguments
        {
            public const string Name = "name";
            public const string Password = "password";

            #region Constructors and Destructor

            #endregion
        }

        /// <summary>
        /// Values returned by GetAuthentication and stored as AuthenticationType; only Integrated
        /// makes IsAuthenticated true.
        /// </summary>
        public sealed class LoginTypes
        {
            public const string Unknown = "Unknown";
            public const string Integrated = "Integrated";
            public const string Custom = "Custom";
            public const string Mixed = "Mixed";

            #region Constructors and Destructor

            #endregion
        }

        #endregion

        #region Fields

        private readonly string name;
        private readonly SecureString password;
        private readonly string loginType;
        private readonly bool hasCookie;
        private readonly bool authenticated;

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// Leaves every field at its default: Name, Password and AuthenticationType are null and
        /// IsAuthenticated is false.
        /// </summary>
        public ABWebIdentity()
        {
        }

        public ABWebIdentity(string name, string password, string loginType, bool hasCookie)
        {
            // loginType is required because IsAuthenticated is derived from it below; name and
            // password may be null.
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(loginType, "loginType");

            this.name = name;
            // A null password leaves the field null, so Password later returns null; an empty
            // string gives an empty SecureString and reads back as an empty string.
            if (password != null)
            {
                this.password = new SecureString();
                foreach (char c in password)
                {
                    this.password.AppendChar(c);
                }
                // MakeReadOnly freezes the characters so nothing can append to or alter the stored
                // password afterwards.
                this.password.MakeReadOnly();
            }
            this.loginType = loginType;
            this.hasCookie = hasCookie;
            // Ordinal, case-sensitive comparison: only the exact string Integrated counts as
            // authenticated, while Custom, Mixed and Unknown all give false.
            this.authenticated = loginType.Equals( "Integrated" );
        }

        ~ABWebIdentity()
        {
            Dispose();
        }

        #endregion

        #region Public Properties
        #region IIdentity Members

        public string Name
        {
            [DebuggerNonUserCode] get { return name; }
        }

        public string Password
        {
            get
            {
                if (password == null)
                {
                    return null;
                }
                // The SecureString is copied into an unmanaged BSTR, read into a managed string,
                // and the BSTR is freed at once; each read returns a new plain-text string.
                IntPtr bstr = Marshal.SecureStringToBSTR(password);
                String wPassword = Marshal.PtrToStringBSTR(bstr);
                Marshal.FreeBSTR(bstr);
                return wPassword;
            }
        }

        public bool HasCookie
        {
            [DebuggerNonUserCode] get { return hasCookie; }
        }

        /// <summary>
        /// Prepares headers for an outgoing request: the name goes into ABUID as given and the
        /// password into ABPWD only after HashHelper.ComputeHash, so GetAuthentication on the
        /// receiving side takes the hashed value as the password. Both arguments must be non-empty.
        /// </summary>
        public static WebHeaderCollection CreateHeaders(string name, string password)
        {
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(name, "name");
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(password, "password");

            var headerCollection = new WebHeaderCollection();
            headerCollection.Add(LoginHeaders.Name, name);
            headerCollection.Add(LoginHeaders.Password, HashHelper.ComputeHash(password));
            return headerCollection;
        }

        public static ABWebIdentity Empty
        {
            // Returns a new unauthenticated instance on every read rather than a shared one.
            get { return new ABWebIdentity(); }
        }

        public static ABWebIdentity FromHttpRequest(HttpRequest request)
        {
            ExceptionHelper.ThrowIfArgumentNull(request, "request");

            string password, name;
            bool hasCookie;
            // GetAuthentication fills name, password and hasCookie through out parameters and
            // returns one of the LoginTypes values, which satisfies the constructor's non-empty
            // check.
            string authentication = GetAuthentication(request, out name, out password, out hasCookie);

            return new ABWebIdentity(name, password, authentication, hasCookie);
        }

        public string AuthenticationType
        {
            [DebuggerNonUserCode] get { return loginType; }
        }

        public bool IsAuthenticated
        {
            [DebuggerNonUserCode] get { return authenticated; }
        }

        public void Dispose()
        {
            if (password != null)
                password.Dispose();
        }

        #endregion

        #endregion

        #region Private Methods

        private static string GetAuthentication(HttpRequest request, out string name, out string password, out bool hasCookie)
        {
            string authentication;
            string authUser = null;
            password = null;
            name = authUser;

            // A non-empty AUTH_USER means the server already authenticated the user, so it wins
            // and Integrated is returned with no password.
            name = request.ServerVariables["AUTH_USER"];
            try
            {
                if (string.IsNullOrEmpty(name))
                {
                    //Support for F5 AD auth
                    if (runF5Validation(request, out name, out password, out hasCookie))
                    {
                        // A name from the configured login header returns Custom at once, skipping
                        // the cookie check below; runF5Validation has already set hasCookie to
                        // true and the password to an empty string.
                        authUser = LoginTypes.Custom;
                        return authUser;
                    }
                    else
                    {
                        name = request.Headers[LoginHeaders.Name];
                        if (string.IsNullOrEmpty(name))
                        {
                            // HttpRequest.Params merges query string, form, cookie and server
                            // variable values, so the name may come from any of them; a match
                            // gives Mixed, with the password taken from the same collection.
                            name = request.Params[LoginArguments.Name];
                            if (string.IsNullOrEmpty(name))
                            {
                                // Last source before the cookie: the whole request body is read as
                                // text and searched for <name>...</name> and
                                // <password>...</password> elements.
                                string formText = "";
                                Stream inputStream = request.InputStream;
                                if (inputStream != null)
                                {
                                    formText = GetStreamText(inputStream);
                                }
                                // If GetStreamText returned null because the stream could not be
                                // read, Regex.Match throws on the null input, and the catch block
                                // turns the result into Unknown.
                                name = GetTagInnerText(formText, LoginArguments.Name);
                                if (string.IsNullOrEmpty(name))
                                {
                                    authentication = LoginTypes.Unknown;
                                }
                                else
                                {
                                    authentication = LoginTypes.Mixed;
                                    password = GetTagInnerText(formText, LoginArguments.Password);
                                }
                            }
                            else
                            {
                                authentication = LoginTypes.Mixed;
                                password = request.Params[LoginArguments.Password];
                            }
                        }
                        else
                        {
                            authentication = LoginTypes.Custom;
                            password = request.Headers[LoginHeaders.Password];
                        }
                    }
                }
                else
                {
                    authentication = LoginTypes.Integrated;
                }
                hasCookie = false;
                // The cookie is consulted only when no earlier source produced a name, which is
                // the Unknown path. The name is URL-unescaped from the ABUID cookie, but the login
                // type stays Unknown, and only HasCookie shows where the name came from.
                if (string.IsNullOrEmpty(name) && request.Cookies.Count > 0)
                {
                    HttpCookie cookie = request.Cookies[LoginHeaders.Name];
                    if (cookie != null)
                    {
                        hasCookie = true;
                        name =Uri.UnescapeDataString(cookie.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported as Unknown with hasCookie false; name and
                // password keep whatever values had been assigned before the exception.
                Log log = Log.GetLog();
                log.Error("Error in ABWebIdentity GetAuthentication", ex);
                authentication = LoginTypes.Unknown;
                hasCookie = false;
            }
            return authentication;
        }

        /// <summary>
        /// Checks a server-configured header for an already established user name. It runs only on
        /// server or dashboard installs when the LoginHeader setting under SelraNia.ActiveDirectory
        /// is non-empty, and it returns true only when a non-blank name was found.
        /// </summary>
        private static bool runF5Validation(HttpRequest request, out string name, out string password, out bool hasCookie)
        {

            name = password = string.Empty;
            hasCookie = false;
            bool validationRan = false;
            try
            {
                if (GlobalSettings.IsServer || GlobalSettings.IsDashboard)
                {
                    string headerValue = GlobalSettings.ServerSettings["SelraNia.ActiveDirectory"].AsString("LoginHeader", String.Empty);
                    if (!String.IsNullOrEmpty(headerValue))
                    {
                        Log.GetLog().Debug("LoginHeader = " + headerValue);
                     
                        // The configured name is looked up first among server variables and then
                        // among request headers, trimmed in both cases, so whitespace-only values
                        // count as absent.
                        name = (HttpContext.Current.Request.ServerVariables[headerValue] ?? "").Trim();
                        if (String.IsNullOrEmpty(name))
                            name = (HttpContext.Current.Request.Headers[headerValue] ?? "").Trim();
                        if(!String.IsNullOrEmpty(name))
                        {
                            hasCookie = true;
                            validationRan = true;
                            
                        }
                        Log.GetLog().Debug("GetPrincipalIDLoginHeader LoginHeader: " + headerValue + " = " + name);
                    }  
                }
            }
            catch (Exception ex)
            {
                Log.GetLog().Error("Failed to run F5 validations ", ex);
                // Any error resets the outcome to not run, with an empty name and hasCookie false.
                validationRan = hasCookie = false;
                name = String.Empty;
            }
            return validationRan;
        }

        /// <summary>
        /// Reads the entire stream from the start and then restores the original position, so later
        /// readers of the request body see it unchanged; the bytes are decoded as UTF-8, and null
        /// is returned when the stream cannot be read.
        /// </summary>
        private static String GetStreamText(Stream stream)
        {
            String result = null;
            if (stream.CanRead)
            {
                long pos = stream.Position;
                var bytes = new byte[stream.Length];
                stream.Position = 0;
                stream.Read(bytes, 0, bytes.Length);
                stream.Position = pos;
                result = Encoding.UTF8.GetString(bytes);
            }
            return result;
        }

        private static String GetTagInnerText(String text,String tag)
        {
            // The lookarounds return only the text between the tags; .* is greedy and stops at
            // line breaks, so <name>a</name><name>b</name> yields a</name><name>b.
            var rx = new Regex(string.Format(@"(?<=<{0}>).*(?=</{0}>)", tag));
            Match m = rx.Match(text);
            // Regex.Match never returns null; with no match, Value is an empty string, which the
            // callers' IsNullOrEmpty checks treat as not found.
            if (m!=null)
            {
                return m.Value;
            }
            return null;
        }
        #endregion
    }
}
