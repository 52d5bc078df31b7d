/*
 * Extends the document contract with tasks: creation, reject, reopen, forward and complete, detail
 * edits, To and Cc recipients, reminders, creator change, duplication and options.
 */
using System;
using SelraNia.Common.ABQL.SimpleSearch;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Types;
using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.API
{
	public interface ITaskLogic : IDocLogic
	{
        Doc CreateTask(TaskDetails details);
        /// <summary>
        /// As with CreateMeeting, the out set returns custom field IDs to check against calculated
        /// fields; optional arguments default to no retroactive recurrent item, null parents and
        /// handled calculated fields.
        /// </summary>
        Doc CreateTask(TaskDetails details, CustomFieldStruct[] customFields, bool skipOriginatorChangeCheck, out HashSet<long> customFieldsToCheckAffectedCalcField, bool createRetroactiveRecurrentItem = false, long[] docParentIDs = null, bool handleCalculatedFields = true);

        Doc RejectTask(long taskID, string comment, string richComment, SendMailEnum mailOptionsKeys);
        Doc ReopenTask(long taskID, string comment, string richComment, SendMailEnum mailOptionsKeys, long[] reopenForUsers, bool SkipEvent = false);
        Doc ForwardTask(long taskID, string comment, string richComment, long[] newRecipients, SendMailEnum mailOptionsKeys, bool addCurrentOwnerToCC);
        /// <summary>
        /// Batch form: task IDs with a TaskComplete array, returning a list of Docs.
        /// </summary>
        List<Doc> CompleteTask(long[] taskIDs, TaskComplete[] taskComplete, bool isWorkWithLowerPermissions = false);

		Doc SetTaskDetails(long taskID, TaskDetails taskDetails);
        Doc SetTaskDetails(long taskID, TaskDetails taskDetails, CustomFieldStruct[] customFields);
      
		Doc AddToRecipients(long taskID, long[] toRecipients);
		Doc RemoveToRecipients(long taskID, long[] toRecipients);

		/// <summary>
		/// Cc methods here are spelled AddCCRecipients and RemoveCCRecipients, unlike the
		/// AddCcRecipients in decisions and meetings.
		/// </summary>
		Doc AddCCRecipients(long taskID, long[] ccRecipients);
		Doc RemoveCCRecipients(long taskID, long[] ccRecipients);


		string SetPropertiesForNewTask(string sectionName, string propertyKey, object propertyValue);

		Doc ChangeTaskCreator(long taskID, long from, long parentID);
        Doc SetReminderForMe(long taskID, DateTime date);
        Doc SetReminderForRecipients(long taskID, DateTime date);

        Doc DuplicateTask(long taskID, bool copyAttachment, bool saveAsDraft);

        /// <summary>
        /// Both arrays are ref, so the implementation can replace them and the caller sees the new
        /// arrays.
        /// </summary>
        Doc UpdateUsers(long taskID, ref long[] toRecipients, ref long[] ccRecipients);

        Doc SetTaskOptions(long taskID, TaskOptionsData options);
    }
}
