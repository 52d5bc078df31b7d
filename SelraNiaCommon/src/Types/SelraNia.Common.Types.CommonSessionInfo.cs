/*
 * Carries a session's account ID, user ID, impersonation flag and client version. The shorter
 * constructors fill defaults by chaining down to the four-argument one. A static table keyed by
 * Thread lets code store a session for the current thread with SetThreadSession and read it back
 * on that same thread with GetThreadSession.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Security.Principal;
using System.Threading;

using SelraNia.Common.ServerAvailability;

namespace SelraNia.Common.Types
{
	/// <summary>
	/// Summary description for CommonSessionInfo.
	/// </summary>
	public sealed class CommonSessionInfo : ICloneable
	{
		private string displayString;
		private readonly long accountID;
		private readonly long userID;
		private readonly bool impersonate = false;
		private Version clientVersion;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static Hashtable threadSessions = new Hashtable();
		/// <summary>
		/// With one ID, the user is the account, so IsDelegate is false.
		/// </summary>
		public CommonSessionInfo(long accountID) : this(accountID, accountID)
		{
		}

		public CommonSessionInfo(long accountID, long userID) : this(accountID, userID, false)
		{
		}

		/// <summary>
		/// The client version is read from ClientRequest.Instance.CurrentVersion at construction
		/// time.
		/// </summary>
		public CommonSessionInfo(long accountID, long userID, bool impersonate) : this(accountID, userID, impersonate, ClientRequest.Instance.CurrentVersion)
		{
		}

		public CommonSessionInfo(long accountID, long userID, bool impersonate,Version clientVersion)
		{
			this.accountID = accountID;
			this.userID = userID;
			this.impersonate = impersonate;
			this.clientVersion = clientVersion;
		}

		public long AccountID
		{
			[DebuggerNonUserCode]
            get { return accountID; }
		}

		public long UserID
		{
			[DebuggerNonUserCode]
            get { return userID; }
		}

		public bool Impersonate
		{
			[DebuggerNonUserCode]
            get { return impersonate; }
		}

		public Version ClientVersion
		{
			[DebuggerNonUserCode]
            get { return clientVersion; }
		}

		public bool IsDelegate
		{
			[DebuggerNonUserCode]
            get { return !(UserID == AccountID); }
		}

		/// <summary>
		/// The text is cached on the first call; both IDs are readonly, so the cached text cannot
		/// go stale.
		/// </summary>
		public override string ToString()
		{
			if (displayString == null)
				displayString = string.Format("User: {0} Account: {1}", UserID, AccountID);
			return displayString;
		}

		public static void SetThreadSession(CommonSessionInfo info)
		{
			lock (threadSessions.SyncRoot)
				threadSessions[Thread.CurrentThread] = info;
		}

		public static CommonSessionInfo GetThreadSession()
		{
			return threadSessions[Thread.CurrentThread] as CommonSessionInfo;
		}

		public void SetClientVersion(Version version)
		{
			clientVersion = version;
		}

		#region ICloneable Members

		/// <summary>
		/// The copy is rebuilt through the three-argument constructor, so it takes the current
		/// ClientRequest version, not one set by SetClientVersion.
		/// </summary>
		public object Clone()
		{
			return new CommonSessionInfo(accountID, userID, impersonate);
		}

		#endregion
	}
}
