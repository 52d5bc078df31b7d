using System;

using SelraNia.Common.Types;
using SelraNia.Common.ClientDataSets;

using SelraNia.Shared.Resources.Messages;

namespace SelraNia.Common.ServerAvailability
{
	/// <summary>
	/// Server response.
	/// </summary>
	[Serializable]
	public struct ServerResponse
	{
		private bool customAuthentication;
		private ResponseStatus status;
		private string message;

		///<summary>
		/// Constructs server response.
		///</summary>
		public ServerResponse(ResponseStatus status) : this(status, null)
		{
		}

		/// <summary>
		/// Constructs server response.
		/// </summary>
		public ServerResponse(ResponseStatus status, string message)
		{
			// A struct constructor must assign every field before it returns.
			customAuthentication = false;
			this.status = status;
			this.message = message;
		}

		/// <summary>
		/// True indicates the token based authentication. No need to login.
		/// </summary>
		public bool CustomAuthentication
		{
			get
			{
				return this.customAuthentication;
			}
			set
			{
				this.customAuthentication = value;
			}
		}

		/// <summary>
		/// Server response status.
		/// </summary>
		public ResponseStatus Status
		{
			get
			{
				return this.status;
			}
			set
			{
				this.status = value;

				// Fills a default message from the new status only when no message is set, so
				// later status changes keep the first generated text. For example, setting status
				// to Ok while the message is null gives "Ok.".
				if (message == null)
				{
					message = status + ".";
				}
			}
		}

		/// <summary>
		/// Server response message.
		/// </summary>
		public string Message
		{
			get
			{
				return this.message;
			}
			set
			{
				this.message = value;
			}
		}
	}
}
