using System;
using System.Collections.Generic;

using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.IPC.Attributes;
using SelraNia.Client.Common.View;
using SelraNia.Common;
using SelraNia.Common.BestPractice;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Entities.Objects;
using SelraNia.Common.Entities.Objects.Appointment;
using SelraNia.Common.Excel;
using SelraNia.Common.JobScheduler;
using SelraNia.Common.Meeting;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.Types;

namespace SelraNia.Client.Common.Interfaces.IpcProcess.Entity
{
	/// <summary>
	/// Remoting contract for item operations. The "Async" variants return at once and report
	/// progress through the notifier details passed in.
	/// </summary>
	[WellKnownClientType("entityhandler.rem")]
	public interface IEntityHandler
	{
		/// <summary>
		/// Publishes a document. If access permissions are not sufficient, a PermissionException is thrown.
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="documentData"></param>
		/// <param name="operationGuid">The guid of the operation</param>
		void Publish(long accountID, PublishMeetingData documentData, out string operationGuid);

		/// <summary>
		/// Looks up a publish operation by the guid that Publish returned through its out
		/// parameter.
		/// </summary>
		DocumentPublishOperationInfo GetDocumentPublishOperationInfo(string guid);

		/// <summary>
		/// Started and completed notifications are sent for the same publish guid, in that order.
		/// </summary>
		void SendRefreshStartedNotificationAfterDocPublish(string guid);

		void SendRefreshCompletedNotificationAfterDocPublish(string guid);

		/// <summary>
		/// Refreshes the timestamps of the given entities, together with their details.
		/// </summary>
		EntityNameDataSet UpdateDetailsTimestamps(long accountID, EntityNameDataSet entities);

		/// <summary>
		/// Detaches a file from a signed document or deletes the Object Linking
		/// </summary>
		/// <param name="accountID"></param>
		/// <param name="documentGuid"></param>
		/// <param name="guids"></param>
		void DetachFromDocument(long accountID, string documentGuid, List<string> guids);

		/// <summary>
		/// File content is passed as raw bytes together with the file name.
		/// </summary>
		void AddDocumentAttachment(long accountID, string docGuid, string fullFileName, bool isDocumentEmbeddedAttachment, byte[] bytes);

		/// <summary>
		/// Checks permission up front so the caller can avoid a failing publish.
		/// </summary>
		PublushPermissionsReturnData HasPermissionsToPublish(long accountID, string docGuid, long docType);

		/// <summary>
		/// currentDocumentItems lists the items that are already attached to the document.
		/// </summary>
		CDocDataSet PublishDocument(long accountID, CDocDataSet doc, List<string> currentDocumentItems, string fullFileName, bool isDocumentEmbeddedAttachment, byte[] bytes, DocSubTypeEnum docSubType);

		/// <summary>
		/// Overload that takes all publish inputs bundled in one DocumentPublishData object.
		/// </summary>
		CDocDataSet PublishDocument(CDocDataSet doc, DocumentPublishData publishData);

		/// <summary>
		/// Creates an item synchronously.
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="ds"></param>
		/// <returns></returns>
		CDocDataSet[] CreateDoc(long accountID, CDocDataSet ds);

		/// <summary>
		/// Creates an item asynchronous. The progress notifier callback will be notified at intervals so that progress is shown in the client.
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="ds"></param>
		/// <param name="progressDetails">A progress notifier</param>
		void CreateDocAsync(long accountID, CDocDataSet ds, ProgressNotifierDetails progressDetails);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="taskID"></param>
		/// <param name="completeParams"></param>
		/// <returns></returns>
		CDocDataSet[] CompleteTasks(long accountID, long taskID, TaskComplete[] completeParams);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="tasks"></param>
		/// <param name="completeParams"></param>
		/// <returns></returns>
		CDocDataSet[] CompleteTasks(long accountID, CDocDataSet[] tasks, TaskComplete[] completeParams);

		/// <summary>
		/// Completes the tasks asynchronously. The progress notifier callback will be notified at intervals so that progress is shown in the client.
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="tasks"></param>
		/// <param name="completeParams"></param>
		/// <param name="progressDetails">A progress notifier</param>
		void CompleteTasksAsync(long accountID, CDocDataSet[] tasks, TaskComplete[] completeParams, ProgressNotifierDetails progressDetails);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="tasks"></param>
		/// <param name="forwardParams"></param>
		/// <returns></returns>
		CDocDataSet[] ForwardTasks(long accountID, CDocDataSet[] tasks, TaskForward[] forwardParams);

		/// <summary>
		/// Forwards the tasks asynchronously. The progress notifier callback will be notified at intervals so that progress is shown in the client.
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="tasks"></param>
		/// <param name="forwardParams"></param>
		/// <param name="progressDetails">A progress notifier</param>
		void ForwardTasksAsync(long accountID, CDocDataSet[] tasks, TaskForward[] forwardParams, ProgressNotifierDetails progressDetails);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="tasks"></param>
		/// <param name="rejectParams"></param>
		/// <returns></returns>
		CDocDataSet[] RejectTasks(long accountID, CDocDataSet[] tasks, TaskReject[] rejectParams);

		/// <summary>
		/// Rejects the tasks asynchronously. The progress notifier callback will be notified at intervals so that progress is shown in the client.
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="tasks"></param>
		/// <param name="rejectParams"></param>
		/// <param name="progressDetails">A progress notifier</param>
		void RejectTasksAsync(long accountID, CDocDataSet[] tasks, TaskReject[] rejectParams, ProgressNotifierDetails progressDetails);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="docs"></param>
		/// <param name="reopenParams"></param>
		/// <returns></returns>
		CDocDataSet[] ReopenTasks(long accountID, CDocDataSet[] docs, TaskReopen[] reopenParams);

		/// <summary>
		/// Reopenes the tasks asynchronously. The progress notifier callback will be notified at intervals so that progress is shown in the client.
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="docs"></param>
		/// <param name="reopenParams"></param>
		/// <param name="progressDetails">A progress notifier</param>
		void ReopenTasksAsync(long accountID, CDocDataSet[] docs, TaskReopen[] reopenParams, ProgressNotifierDetails progressDetails);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="entities"></param>
		/// <returns></returns>
		EntityIDDataSet UpdateTimestamps(long accountID, EntityIDDataSet entities);
		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="entities"></param>
		/// <param name="details"></param>
		/// <returns></returns>
		EntityNameDataSet UpdateTimestamps(long accountID, EntityNameDataSet entities, bool details);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="data"></param>
		/// <returns></returns>
		CDocDataSet[] ImOnIt(long accountID, CDocDataSet data);

		/// <summary>
		/// I'm on it asynchronously. The remote progress notifier is a callback, which will be invoked whenever some progress has been made.
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="ds"></param>
		/// <param name="progressDetails">The progress notifier callback.</param>
		void ImOnItAsync(long accountID, CDocDataSet ds, ProgressNotifierDetails progressDetails);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="entityID"></param>
		/// <returns></returns>
		CDocDataSet[] ImOnIt(long accountID, long entityID);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="entityID"></param>
		/// <returns></returns>
		IPC.Offline.DataEntity<CDocDataSet> GetEntity(long accountID, long entityID);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="entityID"></param>
		/// <returns></returns>
		CDocDataSet DiscardChanges(long accountID, long entityID);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="practiceID"></param>
		/// <param name="practiceType"></param>
		/// <param name="cTemplete"></param>
		/// <returns></returns>
		IntPtr ProcessBestPractice(long accountID, long practiceID, BestPracticeType practiceType, CTemplateDataset cTemplete);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="entityID"></param>
		/// <param name="description"></param>
		/// <param name="richDescription"></param>
		/// <param name="parameters"></param>
		/// <returns></returns>
		long AddUserActivity(long accountID, long entityID, string description, string richDescription, object[] parameters);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="docIDs"></param>
		void MoveToRecycle(long accountID, long[] docIDs);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="docIDs"></param>
		void RestoreFromRecycle(long accountID, long[] docIDs);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="attachID"></param>
		/// <returns></returns>
		byte[] GetAttachmentData(long accountID, long attachID);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="attachID"></param>
		/// <param name="progressDetails"></param>
		void GetAttachmentDataAsync(long accountID, long attachID, AttachmentProgressNotifierDetails progressDetails);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="docIDs"></param>
		/// <returns></returns>
		CDocDataSet[] GetClientDocs(long accountID, long[] docIDs);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="references"></param>
		/// <param name="docIDs"></param>
		/// <returns></returns>
		CDocDataSet[] GetClientDocsEx(long accountID, string[] references, long[] docIDs);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="cds"></param>
		/// <returns></returns>
		CDocDataSet[] UpdateDocs(long accountID, CDocDataSet[] cds);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="cds"></param>
		/// <param name="progressDetails"></param>
		void UpdateDocsAsync(long accountID, CDocDataSet[] cds, ProgressNotifierDetails progressDetails);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="data"></param>
		/// <returns></returns>
		CDocDataSet[] UpdateDocsScheduling(long accountID, CalendarReferenceItem[] data);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="docs"></param>
		/// <returns></returns>
		CDocDataSet[] PublishDocs(long accountID, CDocDataSet[] docs);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="cds"></param>
		/// <param name="progressDetails"></param>
		void PublishDocsAsync(long accountID, CDocDataSet[] cds, ProgressNotifierDetails progressDetails);

		/// <summary>
		///  Gets the influencing values for an XCell TypeFamilyID, ActiveFamilyMemberTypeID pair values, if influencing fields on excel were found.
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="values"></param>
		InfluencingField GetInfluencingValues(long accountID, InfluencingField values);

		/// <summary>
		///  Gets the influencing values for an XCell TypeFamilyID, ActiveFamilyMemberTypeID pair values, if influencing fields on excel were found.
		/// </summary>
		/// <param name="accountID">The persistent account ID in the database.</param>
		/// <param name="values"></param>
		/// <param name="progressDetails"></param>
		void GetInfluencingValuesAsync(long accountID, InfluencingField values, ProgressNotifierDetails progressDetails);

		/// <summary>
		/// Compares the client's items and timestamps and returns the ones that have newer
		/// versions.
		/// </summary>
		EntityIDDataSet GetNewestVersionsMTDs(long accountID, EntityIDDataSet exisitingItemsAndTimeStamps);
		/// <summary>
		/// Fetches the newest data for the given results of a saved search.
		/// </summary>
		CDocDataSet[] GetNewestMTDs(long accountID, long searchID, EntityIDDataSet results);

		bool GetIsUserAdmin(long accountID, long docID);
		/// <summary>
		/// The IntPtr return values are window handles of UI that the handler opens.
		/// </summary>
		IntPtr Open(long accountID, long entityID);
		/// <summary>
		/// Opens a duplicate of the given document; returns a window handle like Open.
		/// </summary>
		IntPtr DuplicateQD(long userID, CDocDataSet cDoc);
		bool isViewExist(long userID, long docID);
		bool isParentStatus(long userID, long docID);
		IntPtr Open(long accountID, CDocDataSet cDoc);
		IntPtr Edit(long accountID, CDocDataSet cDoc);
		IntPtr Respond(long accountID, CDocDataSet cDoc);
		IntPtr Respond(long accountID, long docId);
		/// <summary>
		/// Replaces reminder settings in bulk for the account.
		/// </summary>
		void UpdateUserReminders(long accountID, UserReminderDetails[] userReminders);
		/// <summary>
		/// Closes the client operation started under the given guid.
		/// </summary>
		void EndClientOperation(string guid);
		CDocDataSet GetItemActivities(long accountID, long docID);
		CDocDataSet GetUserActivities(long accountID, long docID);
		/// <summary>
		/// Options are passed as an array alongside the items.
		/// </summary>
		CDocDataSet[] SendItemByEmail(long accountID, CDocDataSet[] items, SendEmailOptions[] options);
		void SendItemByEmailAsync(long accountID, CDocDataSet[] items, SendEmailOptions[] options, ProgressNotifierDetails callback);
		/// <summary>
		/// Sets folder paths on items; itemIDs and fullPaths are passed as parallel arrays.
		/// </summary>
		CDocDataSet[] UpdateItemsFolder(long accountID, long[] itemIDs, string[] fullPaths, UpdateFolderOptions options);
		/// <summary>
		/// Moves items from one folder path to another; UpdateFolderOptions controls how the update
		/// is applied.
		/// </summary>
		CDocDataSet[] MoveFolderItems(long accountID, string sourcePath, string targetPath, UpdateFolderOptions options);
		/// <summary>
		/// Finds documents by key field value, limited to the last lastXDays days.
		/// </summary>
		List<LimitedDoc> GetDocsByKeyField(long accountID, long docID, long typeID, long fieldID, string value, long lastXDays);
		List<CalendarReferenceItem> GetDocsByCalendarReference(long accountID, string calendarReference);
		List<CalendarReferenceItem> GetDocsCalendarReferenceByUserID(long accountID);
		bool SynchronizeTemplates(long accountID);
		/// <summary>
		/// The command is passed by ref because the handler fills in the result on the same object.
		/// </summary>
		void ExecuteCommand(ref ClientProxy.Commands.CanCancelCommand cmd);
		void ExecuteCommand(ref ClientProxy.Commands.CanArchiveCommand cmd);
		IntPtr OpenRecurrentTasksWindow(long accountID);
		/// <summary>
		/// isNew decides whether the recurrence is created as a new one or replaces an existing
		/// one.
		/// </summary>
		void SaveRecurrentTaskAsync(long accountID, bool isNew, CDocDataSet data, CRecurrence recurrence, ProgressNotifierDetails progressDetails);
	}
}
