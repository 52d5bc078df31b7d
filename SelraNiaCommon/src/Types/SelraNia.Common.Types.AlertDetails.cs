/*
 * Holds the parts of an e-mail alert and checks them. Validate tests the sender, then the optional
 * reply-to, then the To and CC lists, then the subject, and throws a plain Exception at the first
 * failure. To and CC may hold several addresses separated by commas or semicolons. Each address
 * goes through IsAddressValid, which splits it with ParseMailAddress into mailbox and display
 * name, builds a MailAddress and then asks EmailValidator. Body and attachments are carried but
 * not checked.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Mail;
using SelraNia.Common.Logging;
using SelraNia.Common.Validation;

namespace SelraNia.Common.Types
{
	[Serializable]
	public class AlertDetails
	{
		/// <summary>
		/// Separators for multi-address To and CC strings, hidden from the debugger's variable
		/// view.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly static char[] delimiters = new char[2]
		{
			',', 
			';'
		};
		private string from;
		private string to;
		private string replyTo;
		private string cc;
		private string subject;
		private string body;
		private List<AttachmentDetails> attachments;
		/// <summary>
		/// The four-argument constructor chains here, so Attachments starts as an empty list rather
		/// than null.
		/// </summary>
		public AlertDetails()
		{
			this.attachments = new List<AttachmentDetails>();
		}

		public AlertDetails(string from, string to, string subject, string body)
			: this()
		{
			this.from = from;
			this.to = to;
			this.subject = subject;
			this.body = body;
		}

		public string From
		{
			[DebuggerNonUserCode]
			get { return from; }
			[DebuggerNonUserCode]
			set { from = value; }
		}

		public string To
		{
			[DebuggerNonUserCode]
			get { return to; }
			[DebuggerNonUserCode]
			set{ to = value; }
		}

		public string ReplyTo
		{
			[DebuggerNonUserCode]
			get { return replyTo; }
			[DebuggerNonUserCode]
			set { replyTo = value; }
		}

		public string CC
		{
			[DebuggerNonUserCode]
			get { return cc; }
			[DebuggerNonUserCode]
			set { cc = value; }
		}

		public string Subject
		{
			[DebuggerNonUserCode]
			get { return  subject; }
			[DebuggerNonUserCode]
			set { subject = value; }
		}

		public string Body
		{
			[DebuggerNonUserCode]
			get { return body; }
			[DebuggerNonUserCode]
			set { body = value; }
		}

		public List<AttachmentDetails> Attachments
		{
			[DebuggerNonUserCode]
			get { return attachments; }
			[DebuggerNonUserCode]
			set { attachments = value; }
		}

		public void Validate()
		{
			if (!IsAddressValid(from))
			{
				throw new Exception(String.Format("'From' address is invalid: '{0}'.", from));
			}

			if( replyTo != null && !IsAddressValid( replyTo ) )
			{
				throw new Exception(String.Format("'Reply-to' address is invalid: '{0}'.", replyTo));
			}

			if (string.IsNullOrEmpty(to))
			{
				throw new Exception("'To' address is empty.");
			}

			// Empty pieces are dropped, and ParseMailAddress trims each piece, so a value like "A;
			// B;" yields two checks, for "A" and " B".
			foreach (string single in to.Split(delimiters, StringSplitOptions.RemoveEmptyEntries))
			{
				if (!IsAddressValid(single))
				{
					throw new Exception(String.Format("'To' address is invalid '{0}'.", single));
				}
			}

			if (cc != null)
			{
				foreach (string single in cc.Split(delimiters, StringSplitOptions.RemoveEmptyEntries))
				{
					if (!IsAddressValid(single))
					{
						throw new Exception(String.Format("'CC' address is invalid: '{0}'.", single));
					}
				}
			}

			if (string.IsNullOrEmpty(subject))
			{
				throw new Exception("Email subject is empty.");
			}
		}

		public static void ParseMailAddress(string address, out string emailAddress, out string displayName)
		{
			ExceptionHelper.ThrowIfArgumentNullOrEmpty(address, "address");

			address = address.Trim();

			// Splits at the last space. The text after it, with leading < and trailing > stripped,
			// becomes the mailbox. The text before it, with outer quotes and spaces trimmed,
			// becomes the display name. With no space, both outputs get the whole trimmed input.
			int lastIndexOfLtGt = address.LastIndexOf(" ");
			if (lastIndexOfLtGt == -1 )
			{
				emailAddress = address;
				displayName = address;
			}
			else
			{
				emailAddress = address.Substring(lastIndexOfLtGt + 1).TrimStart('<').TrimEnd('>');
				displayName = address.Substring(0, lastIndexOfLtGt).Trim('"').Trim();
			}

			// Inner quotes are escaped, e.g. Ann "A" Lee becomes Ann \"A\" Lee, unless an escaped
			// quote is already present.
			if (displayName.Contains("\"") && !displayName.Contains("\\\""))
			{
				displayName = displayName.Replace("\"", "\\\"");
			}
		}

		private bool IsAddressValid(string address)
		{
			string emailAddress, displayName;
			ParseMailAddress(address, out emailAddress, out displayName);

			// The MailAddress constructor throws FormatException on a malformed address, so bad
			// input can end validation with an exception instead of a false return.
			MailAddress addressTester = new MailAddress(emailAddress, displayName);

			return EmailValidator.IsEmailValid(emailAddress);
		}
	}
}
