/*
 * Builds localized e-mail text. For delegate notices, the message type selects a resource key in
 * the Information resources for the subject or the body. That string is then formatted with the
 * delegator's name as {0}, and the overloads without a culture use the current UI culture. The
 * regular e-mail header places the href from LinkHelper.CreateItemHref into the RegularMailHeader
 * server string.
 */
using SelraNia.Common.Logging;
using SelraNia.Shared.Resources.Messages;
using SelraNia.Shared.Resources;

using System;
using System.Text;

using System.Globalization;

using SelraNia.Common.Types;
using SelraNia.Common.Helpers;

namespace SelraNia.Common
{
	public sealed class MessageHelper
	{
		#region Delegate related messages

		public static string CreateDelegateMailSubject(string delegatorName, DelegateMessageType messageType)
		{
			return CreateDelegateMailSubject(delegatorName, messageType, CultureInfo.CurrentUICulture);
		}

		public static string CreateDelegateMailSubject(string delegatorName, DelegateMessageType messageType, CultureInfo culture)
		{
			string result;
			// Added, Removed and SetShared map to the Invoked, Revoked and SetShared subject keys;
			// any other value throws NotImplementedException carrying the type's name.
			switch (messageType)
			{
				case DelegateMessageType.Added:
					result = string.Format(global::SelraNia.Shared.Resources.Messages.Information.ResourceManager.GetString("InvokedDelegateEmailSubject", culture), delegatorName);
					break;
				case DelegateMessageType.Removed:
					result = string.Format(global::SelraNia.Shared.Resources.Messages.Information.ResourceManager.GetString("RevokedDelegateEmailSubject", culture), delegatorName);
					break;
				case DelegateMessageType.SetShared:
					result = string.Format(global::SelraNia.Shared.Resources.Messages.Information.ResourceManager.GetString("SetSharedDelegateEmailSubject", culture), delegatorName);
					break;
				default:
					throw new NotImplementedException(messageType.ToString());
			}

			return result;
		}

		public static string CreateDelegateMailBody(string delegatorName, DelegateMessageType messageType)
		{
			return CreateDelegateMailBody(delegatorName, messageType, CultureInfo.CurrentUICulture);
		}

		public static string CreateDelegateMailBody(string delegatorName, DelegateMessageType messageType, CultureInfo culture)
		{
			string result;
			// This uses the same mapping as the subject but with the Body keys, so a new message
			// type needs resource keys and cases in both methods.
			switch (messageType)
			{
				case DelegateMessageType.Added:
					result = string.Format(global::SelraNia.Shared.Resources.Messages.Information.ResourceManager.GetString("InvokedDelegateEmailBody", culture), delegatorName);
					break;
				case DelegateMessageType.Removed:
					result = string.Format(global::SelraNia.Shared.Resources.Messages.Information.ResourceManager.GetString("RevokedDelegateEmailBody", culture), delegatorName);
					break;
				case DelegateMessageType.SetShared:
					result = string.Format(global::SelraNia.Shared.Resources.Messages.Information.ResourceManager.GetString("SetSharedDelegateEmailBody", culture), delegatorName);
					break;

				default:
					throw new NotImplementedException(messageType.ToString());
			}

			return result;
		}

		#endregion

		#region Regular email related messages

		public static string CreateRegularEmailHeader(long userID, long itemID)
		{
			// The href fills placeholder {0} of RegularMailHeader, and the formatted HTML is
			// returned as is.
			string urlID = LinkHelper.CreateItemHref(userID, itemID);
			string htmlText = string.Format(ServerStrings.RegularMailHeader, urlID);

			return htmlText;
		}

		#endregion
	}
}
