/*
 * Translates e-mail notification settings between the old per-row booleans (TaskCreation,
 * TaskUpdate, TaskCompletion) and the EmailNotificationOptionsEnum flags held in the row's
 * NotificationOptions column. ToNew reads a row and returns flags, while ToOld rewrites the row's
 * booleans from the stored flags. The mapping is not symmetric. TaskUpdate expands to three flags
 * but is read back only from InitiatorItemUpdate. TaskCompletion expands to two flags but is read
 * back only from InitiatorItemComplete.
 */
using System;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Common.Helpers
{
	/// <summary>
	/// Helper methods for working with the new Notification Options
	/// introduced in ver. 6.7
	/// </summary>
	public static class NotificationOptionsHelper
	{
		#region Replacing Old Notification System

		public static Version VersionSupportsNewNotifications = new Version("6.7.0.0");

		// This is the info for the old notification system:
		// | TaskCreation | - | - | Meeting items |
		// | - | TaskUpdate | - | Assignment items |
		// | - | - | TaskCompletion | Meeting & Assignment items |
		// If stored flag(NotificationOptions) is NULL(not exist) checks the old table.
		public static EmailNotificationOptionsEnum ToNew(CSettingsDataSet.EmailNotificationRow row, bool IsOld)
		{
			// Stored flags are used as they are, unless the caller forces the old path with IsOld
			// or the column is DBNull; in those cases the flags are rebuilt from the booleans.
			EmailNotificationOptionsEnum newNotificationValues = EmailNotificationOptionsEnum.None;

			// if NotificationOptions are not exist, checks the old system
			if (!IsOld && row["NotificationOptions"] != DBNull.Value)
				newNotificationValues = (EmailNotificationOptionsEnum)row.NotificationOptions;
			else
			{
				if (row.TaskCreation)
				{
					newNotificationValues |= EmailNotificationOptionsEnum.RecipientItemNew;
				}

				if (row.TaskUpdate)
				{
					newNotificationValues |= EmailNotificationOptionsEnum.InitiatorItemUpdate |
						EmailNotificationOptionsEnum.RecipientInitiatorUpdate |
						EmailNotificationOptionsEnum.RecepientUserUpdate;
				}

				if (row.TaskCompletion)
				{
					newNotificationValues |= EmailNotificationOptionsEnum.InitiatorItemComplete |
						EmailNotificationOptionsEnum.RecipientItemComplete;
				}

				// The rebuilt value always includes ViewerAsRecipient. Example: with TaskCreation
				// and TaskCompletion true, the result is RecipientItemNew | InitiatorItemComplete
				// | RecipientItemComplete | ViewerAsRecipient.
				newNotificationValues |= EmailNotificationOptionsEnum.ViewerAsRecipient;
			}

			return newNotificationValues;
		}

		public static void ToOld(ref CSettingsDataSet.EmailNotificationRow row)
		{
			EmailNotificationOptionsEnum newNotificationValues = EmailNotificationOptionsEnum.None;

			// When the column is DBNull, the row's booleans are left unchanged.
			if (row["NotificationOptions"] != DBNull.Value)
			{
				newNotificationValues = (EmailNotificationOptionsEnum)row.NotificationOptions;

				// Reevaluate the old system flags
				if ((newNotificationValues & EmailNotificationOptionsEnum.RecipientItemNew) ==
					EmailNotificationOptionsEnum.RecipientItemNew)
				{
					row.TaskCreation = true;
				}
				else
				{
					row.TaskCreation = false;
				}

				if ((newNotificationValues & EmailNotificationOptionsEnum.InitiatorItemUpdate) ==
					EmailNotificationOptionsEnum.InitiatorItemUpdate)
				{
					row.TaskUpdate = true;
				}
				else
				{
					row.TaskUpdate = false;
				}

				if ((newNotificationValues & EmailNotificationOptionsEnum.InitiatorItemComplete) ==
					EmailNotificationOptionsEnum.InitiatorItemComplete)
				{
					row.TaskCompletion = true;
				}
				else
				{
					row.TaskCompletion = false;
				}
			}

			if (row.TaskCreation)
			{
				newNotificationValues |= EmailNotificationOptionsEnum.RecipientItemNew;
			}

			if (row.TaskUpdate)
			{
				newNotificationValues |= EmailNotificationOptionsEnum.InitiatorItemUpdate |
					EmailNotificationOptionsEnum.RecipientInitiatorUpdate |
					EmailNotificationOptionsEnum.RecepientUserUpdate;
			}

			if (row.TaskCompletion)
			{
				newNotificationValues |= EmailNotificationOptionsEnum.InitiatorItemComplete |
					EmailNotificationOptionsEnum.RecipientItemComplete;
			}
		}

		#endregion
	}
}
