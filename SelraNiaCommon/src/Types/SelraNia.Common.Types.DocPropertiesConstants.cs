/*
 * Keys for document properties; each key starts with its section name, e.g. MAIL_CLOSE is
 * SECTION_NOTIFICATION plus "_SendOnClose". Being const, the values are copied into compiled
 * callers.
 */
namespace SelraNia.Common.Types
{
	public class DocPropertiesConstants
	{
		#region Notification
		public const string SECTION_NOTIFICATION = "AB_Notification";
		public const string MAIL_CLOSE = "AB_Notification_SendOnClose";
		public const string MAIL_CLOSE_BY_RECIPIENT = "AB_Notification_SendOnCloseRecip";
		public const string MAIL_PROGRESS = "AB_Notification_SendOnInProgress";
		#endregion Notification

		#region Statuses
		public const string SECTION_STATUSES = "AB_Statuses";
		public const string FROZEN_STATUSES = "AB_Statuses_Frozen";
		public const string MAIN_STATUS = "AB_Statuses_Status";
		#endregion Statuses
	}
}
