/*
 * Carries the outcome of a connection check: a connection status, the client connection mode and
 * an error message, marked Serializable so it can pass through .NET serialization.
 */
using System;

namespace SelraNia.Client.Common
{
	[Serializable]
	public class ConnectionStatusAndError
	{		
		/// <summary>
		/// Stores all three values as given; error is not checked and may be null.
		/// </summary>
		public ConnectionStatusAndError(ConnectionStatus status,ClientConnectionMode accountMode,string error)
		{
			this.status=status;
			this.accountMode=accountMode;
			this.error=error;
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ConnectionStatus status;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ClientConnectionMode accountMode;

		/// <summary>
		/// Error message.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string error;

        /// <summary>
        /// AccountMode has no setter, so it is fixed at construction, while Status and Error can
        /// still be changed later.
        /// </summary>
        public ClientConnectionMode AccountMode
		{
			get
			{
                return accountMode;
			}
		}

		/// <summary>
		/// Error message.
		/// </summary>
		public string Error
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get{ return error;}
			[System.Diagnostics.DebuggerNonUserCode()]
			set{error=value;}
		}

		/// <summary>
		/// Status of account-server connection.
		/// </summary>
		public ConnectionStatus Status
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get{ return status;}
			[System.Diagnostics.DebuggerNonUserCode()]
			set{status=value;}
		}
	}


}
