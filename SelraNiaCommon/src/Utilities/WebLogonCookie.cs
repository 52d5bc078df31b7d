/*
 * Issues and checks a persistent logon cookie for the current request. The value
 * "id,name,ticks,local,remote" is protected with MachineKey, using the cookie name as purpose, and
 * then Base64-encoded. Reading reverses this, splits the value into five fields, and accepts the
 * cookie only if it has not expired and the server and client addresses match those recorded at
 * creation. Every rejection surfaces as the private InvalidLogonCookieException, which
 * GetValidCookie turns into false.
 */
using System;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using SelraNia.Common.Logging;

namespace SelraNia.Common.Utilities {
	public class WebLogonCookie {
		#region Fields

		/// <summary>
		/// Also used as the MachineKey purpose, so only data protected with this same purpose can
		/// be unprotected.
		/// </summary>
		private const string COOKIE_NAME = "ABWebUserLogon";
		private readonly HttpRequest _request;

		#endregion Fields

		#region Constructors

		public WebLogonCookie(HttpRequest request) {
			if (request == null) {
				throw new ArgumentNullException("request");
			}

			_request = request;
		}

		#endregion Constructors

		#region Properties

		private string CurrentLocalAddress {
			get { return _request.ServerVariables["LOCAL_ADDR"]; }
		}

		private string CurrentRemoteAddress {
			get { return _request.ServerVariables["REMOTE_ADDR"]; }
		}

		#endregion Properties

		#region Methods

		public void CreateCookie(HttpResponse response, long userId, string userName, DateTime expiration) {
			if (response == null) {
				throw new ArgumentNullException("response");
			}
			// DateTime.MinValue stands for a missing expiration and is rejected.
			if (expiration == DateTime.MinValue) {
				throw new ArgumentNullException("expiration");
			}
			if (string.IsNullOrEmpty(userName)) {
				throw new ArgumentNullException("userName");
			}
			string ck = COOKIE_NAME;
			string cv = CreateCookieValue(userId, userName, expiration);
			var cookie = new HttpCookie(ck, cv);
			// The same expiration is also stored inside the value and checked on the server,
			// independent of the browser honoring Expires.
			cookie.Expires = expiration;
			response.SetCookie(cookie);
			Log.GetLog().Debug(string.Format("Logon cookie created. Expires on {0:yyyy-MM-dd HH:mm:ss}", expiration));
		}

		public bool DeleteCookie(HttpResponse response) {
			if (response == null) {
				throw new ArgumentNullException("response");
			}

			// Only a cookie the request actually sent gets overwritten; otherwise nothing is
			// written and the method returns false.
			var cookie = _request.Cookies[COOKIE_NAME];
			if (cookie != null) {
				cookie.Value = string.Empty;
				// A date in the past makes the browser discard the cookie.
				cookie.Expires = DateTime.Today.AddYears(-10);
				response.SetCookie(cookie);
				Log.GetLog().Debug("Deleted logon cookie.");
				return true;
			}
			return false;
		}

		public bool GetValidCookie(out long userId, out string userName) {
			// The outputs are reset first, but a cookie that parses and then fails validation, for
			// example by being expired, leaves the parsed id and name in them even though false is
			// returned.
			userId = 0;
			userName = null;

			var cookie = _request.Cookies[COOKIE_NAME];
			if (cookie == null) {
				return false;
			}

			try {
				ValidateCookie(cookie, out userId, out userName);
				return true;
			} catch (InvalidLogonCookieException) {
				return false;
			}
		}

		private void ValidateCookie(HttpCookie cookie, out long userId, out string userName) {
			DateTime expiration;
			string localAddress;
			string remoteAddress;
			ParseCookieValue(cookie.Value, out userId, out userName, out expiration, out localAddress, out remoteAddress);

			// The checks run in this order, and the first failure throws.
			ValidateExpiration(expiration);
			ValidateLocalAddress(localAddress);
			ValidateRemoteAddress(remoteAddress);
			Log.GetLog().Debug(string.Format("Found valid logon cookie. Expires on {0:yyyy-MM-dd HH:mm:ss}", expiration));
		}

		private void ValidateExpiration(DateTime expiration) {
			// The stored expiration is compared with local time, matching the DateTime passed to
			// CreateCookie.
			if (expiration < DateTime.Now) {
				throw new InvalidLogonCookieException();
			}
		}

		private void ValidateLocalAddress(string address) {
			if (!address.Equals(CurrentLocalAddress, StringComparison.InvariantCultureIgnoreCase)) {
				throw new InvalidLogonCookieException();
			}
		}

		private void ValidateRemoteAddress(string address) {
			if (!address.Equals(CurrentRemoteAddress, StringComparison.InvariantCultureIgnoreCase)) {
				throw new InvalidLogonCookieException();
			}
		}

		private string CreateCookieValue(long userId, string userName, DateTime expiration) {
			// A user name containing a comma yields six fields, and ParseCookieValue then rejects
			// the cookie.
			string s = string.Format("{0},{1},{2},{3},{4}", userId, userName, expiration.Ticks, CurrentLocalAddress, CurrentRemoteAddress);
			return EncodeValue(s);
		}

		private void ParseCookieValue(string value, out long userId, out string userName, out DateTime expiration, out string localAddress, out string remoteAddress) {
			value = DecodeValue(value);

			string[] values = value.Split(',');
			if (values.Length != 5) {
				throw new InvalidLogonCookieException();
			}

			userId = -1;
			long.TryParse(values[0], out userId);
			if (userId == -1) {
				throw new InvalidLogonCookieException();
			}

			userName = values[1];
			if (string.IsNullOrEmpty(userName)) {
				throw new InvalidLogonCookieException();
			}

			long ticks = -1;
			// A value that cannot be parsed leaves ticks at 0, so it is rejected along with
			// negative values.
			long.TryParse(values[2], out ticks);
			if (ticks <= 0) {
				throw new InvalidLogonCookieException();
			}
			expiration = new DateTime(ticks);

			localAddress = values[3];
			remoteAddress = values[4];
		}

		private string EncodeValue(string value) {
			byte[] ba = System.Text.Encoding.UTF8.GetBytes(value);
			// Protect encrypts and signs the bytes, so a changed value fails Unprotect with
			// CryptographicException.
			byte[] protectedBytes = MachineKey.Protect(ba, COOKIE_NAME);
			return Convert.ToBase64String(protectedBytes);
		}

		private string DecodeValue(string value) {
			byte[] protectedBytes;
			byte[] ba;
			try {
				protectedBytes = Convert.FromBase64String(value);
				ba = MachineKey.Unprotect(protectedBytes, COOKIE_NAME);
			} catch (FormatException) {
				throw new InvalidLogonCookieException();
			} catch (CryptographicException) {
				throw new InvalidLogonCookieException();
			}
			// A null result is treated as an invalid cookie as well.
			if (ba == null) {
				throw new InvalidLogonCookieException();
			}
			return System.Text.Encoding.UTF8.GetString(ba);
		}
		#endregion Methods

		#region Nested Classes

		/// <summary>
		/// Used only inside this class as a signal that validation failed.
		/// </summary>
		private class InvalidLogonCookieException : Exception {
		}

		#endregion Nested Classes
	}
}
