/*
 * Wraps server calls made through ConsumingService for documents, tasks, folders, templates and
 * reminders, and keeps the local CDocDataSet cache and the inbox queue in step with each result.
 * The usual path is to call the server, cache the returned docs, drop from the cache the parents
 * named in the request docs so they are read again, then queue inbox update commands through
 * EnqueueUpdateCommand. Operations that take docs away from the account instead uncache them and
 * queue delete commands. Publishing shows a dialog, registers it under the operation guid and runs
 * the publish on a thread-pool thread. Folder changes are only queued in FolderJobList.
 * SilentServerSync pages newer docs in through GetClientDocs, and a shared flag stops a second
 * sync from starting while one runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

using SelraNia.Client.Common;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Common.View;
using SelraNia.Client.Process.Folders;
using SelraNia.Client.Process.Helpers.Queue;
using SelraNia.Client.Process.Managers.Offline;
using SelraNia.Client.Process.Services;
using SelraNia.Client.View.Dialogs;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities.Objects;
using SelraNia.Common.Entities.Objects.Appointment;
using SelraNia.Common.Excel;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.Types;

namespace SelraNia.Client.Process.Helpers.Executor
{
	public class EntityExecutorHelper
	{
		#region Private methods
		
		/// <summary>
		/// Collects every primary doc ID first and then every parent ID, keeping order and
		/// duplicates; for docs 10 and 20 that both list parent 5 the result is [10, 20, 5, 5].
		/// Callers pass it to UnCacheEntities, so removing docs from the cache also drops their
		/// parents.
		/// </summary>
		private static long[] GetEntityIDs(CDocDataSet[] cDocs)
		{
			List<long> result = new List<long>();
			List<long> parentIDs = new List<long>();

			for (int i = 0; i < cDocs.Length; i++)
			{
				result.Add(cDocs[i].PrimaryDoc.DocID);

				foreach (CDocDataSet.DocParentsRow DocParent in cDocs[i].DocParents)
				{
					parentIDs.Add(DocParent.ParentID);
				}
			}

			if (parentIDs.Count > 0)
			{
				result.AddRange(parentIDs);
			}

			return result.ToArray();
		}

		/// <summary>
		/// Resolves both paths with Path.GetFullPath, so relative segments such as .. are applied
		/// before the test, then checks that the path starts with the base plus exactly one
		/// trailing separator. The appended separator stops a sibling such as C:\Data2\x from
		/// passing for base C:\Data, and the base folder itself does not pass. Case is ignored.
		/// </summary>
		private static bool IsPathInsideFolder(string baseFolder, string path)
		{
			string fullBase = Path.GetFullPath(baseFolder).TrimEnd('\x005c', '/') + '\x005c';
			string fullPath = Path.GetFullPath(path);
			return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Compares the two sets row by row at the same index, so the server's answer must list
		/// entities in the same order as the request. A row is kept only when both sides name the
		/// same EntityID and the updated TStamp is strictly greater. Example: current (7, 100)
		/// against updated (7, 120) yields 7, while (7, 100) against (7, 100), or different IDs at
		/// that index, yield nothing. The loop runs over the updated set's row count.
		/// </summary>
		private static long[] GetDeltasIDs(EntityIDDataSet currentEntities, EntityIDDataSet updatedEntities)
		{
			List<long> result = new List<long>();
            for (int i = 0; i < updatedEntities.IDS.Rows.Count; i++)
            {
                if ((updatedEntities.IDS[i].EntityID == currentEntities.IDS[i].EntityID) && 
                    (updatedEntities.IDS[i].TStamp > currentEntities.IDS[i].TStamp))
                {
                    result.Add(updatedEntities.IDS[i].EntityID);
                }
            }
            return result.ToArray();
		}
		#endregion

		#region Publish methods

		/// <summary>
		/// The dialog is shown and registered in DocumentPublishOperationDataContainer under the
		/// operation guid before the work item is queued. The method then returns at once, and the
		/// publish itself runs later on a thread-pool thread.
		/// </summary>
		public static void Publish(long accountID, PublishMeetingData documentData)
		{
			PublishDialog publishDialog = new PublishDialog();
			publishDialog.WaitForRefresh = true;
			publishDialog.DataBind(accountID, documentData);
			publishDialog.ShowNormal();
			
			DocumentPublishOperationDataContainer.Instance.AddPublishOperation(documentData.OperationGuid, publishDialog);
			ThreadPool.QueueUserWorkItem(new WaitCallback(publish), new DocumentPublishParams(accountID, documentData, publishDialog));
		}

		public static EntityNameDataSet UpdateDetailsTimestamps(long accountID, EntityNameDataSet entities)
		{
			return ConsumingService.UpdateDetailsTimestamps(accountID, entities);
		}

		public static void DetachFromDocument(long accountID, string documentGuid, List<string> guids)
		{
			ConsumingService.DetachFromDocument(accountID, documentGuid, guids);
		}

		public static PublushPermissionsReturnData HasPermissionsToPublish(long accountID, string docGuid, long docType)
		{
			return ConsumingService.HasPermissionsToPublish(accountID, docGuid, docType);
		}

		public static void AddDocumentAttachment(long accountID, string docGuid, string fullFileName, bool idDocumentEmbeddedAttachment, byte[] bytes)
		{
			ConsumingService.AddDocumentAttachment(accountID, docGuid, fullFileName, idDocumentEmbeddedAttachment, bytes);
		}

		/// <summary>
		/// After the server publishes, the result is cached. Each parent listed in the request doc,
		/// not in the result, is then removed from the cache, so the next read of that parent goes
		/// back to the server. Inbox commands are queued for the result last.
		/// </summary>
		public static CDocDataSet PublishDocument(long accountID, CDocDataSet doc, List<string> currentDocumentItems, string fullFileName, bool isDocumentEmbeddedAttachment, byte[] bytes, DocSubTypeEnum docSubType)
		{
			CDocDataSet result = ConsumingService.PublishDocument(accountID, doc, currentDocumentItems, fullFileName, isDocumentEmbeddedAttachment, bytes, docSubType);
			// For quick meetings, the folder name is taken from the request doc, not from the server
			// result.
			if (docSubType == DocSubTypeEnum.QuickMeeting)
				result.PrimaryDoc.FolderName = doc.PrimaryDoc.FolderName;

			CacheHelper<CDocDataSet>.CacheEntities(accountID, new CDocDataSet[] { result });

			if (doc.DocParents != null && doc.DocParents.Count > 0)
			{
				foreach (CDocDataSet.DocParentsRow docParent in doc.DocParents)
				{
					CacheHelper<CDocDataSet>.UnCacheEntity(accountID, docParent.ParentID);
				}
			}
            EnqueueUpdateCommand(accountID, new CDocDataSet[] { result });
			
			return result;
		}

		/// <summary>
		/// Same flow as the overload above, but the account comes from additionalPublishData.UserID
		/// and the sub type from additionalPublishData.DocSubType.
		/// </summary>
		public static CDocDataSet PublishDocument(CDocDataSet doc, DocumentPublishData additionalPublishData)
		{
			CDocDataSet result = ConsumingService.PublishDocument(doc, additionalPublishData);
			if (additionalPublishData.DocSubType == DocSubTypeEnum.QuickMeeting)
				result.PrimaryDoc.FolderName = doc.PrimaryDoc.FolderName;

			CacheHelper<CDocDataSet>.CacheEntities(additionalPublishData.UserID, new CDocDataSet[] { result });

			if (doc.DocParents != null && doc.DocParents.Count > 0)
			{
				foreach (CDocDataSet.DocParentsRow docParent in doc.DocParents)
				{
					CacheHelper<CDocDataSet>.UnCacheEntity(additionalPublishData.UserID, docParent.ParentID);
				}
			}
            EnqueueUpdateCommand(additionalPublishData.UserID, new CDocDataSet[] { result });

			return result;
		}
		#endregion

		#region Create doc method

		/// <summary>
		/// The folder name from the request is copied onto the first returned doc only, so the
		/// server must return at least one doc. All returned docs are then cached and queued for
		/// the inbox.
		/// </summary>
		public static CDocDataSet[] CreateDoc(long accountID, CDocDataSet dsDoc, ProgressNotifierDetails progressDetails)
		{
			CDocDataSet[] result = ConsumingService.CreateDoc(accountID, dsDoc, progressDetails);
			result[0].PrimaryDoc.FolderName = dsDoc.PrimaryDoc.FolderName;
			CacheHelper<CDocDataSet>.CacheEntities(accountID, result);
			EnqueueUpdateCommand(accountID, result);

			return result;
		}
		#endregion

		#region Tasks methods
		/// <summary>
		/// Only the first entry of completeParams decides the path for the whole batch. With
		/// MoveToRecycle set, the returned docs and their parents are uncached and delete commands
		/// are queued. Otherwise the results are cached, the parents of the input tasks are
		/// uncached, and update commands are queued.
		/// </summary>
		public static CDocDataSet[] CompleteTasks(long accountID, CDocDataSet[] tasks, TaskComplete[] completeParams, ProgressNotifierDetails progressDetails)
		{
			CDocDataSet[] result = ConsumingService.CompleteTasks(accountID, tasks, completeParams, progressDetails);

			if (completeParams[0].MoveToRecycle)
			{
				CacheHelper<CDocDataSet>.UnCacheEntities(accountID, GetEntityIDs(result));
				InboxQueueHelper.EnqueueDeleteCommand(accountID, result);
			}
			else
			{
				CacheHelper<CDocDataSet>.CacheEntities(accountID, result);
				foreach (CDocDataSet doc in tasks)
				{
					if (doc.DocParents != null && doc.DocParents.Count > 0)
					{
						foreach (CDocDataSet.DocParentsRow docParent in doc.DocParents)
						{
							CacheHelper<CDocDataSet>.UnCacheEntity(accountID, docParent.ParentID);
						}
					}
				}
				EnqueueUpdateCommand(accountID, result);
			}

			return result;
		}

		/// <summary>
		/// The first entry of forwardParams decides for all tasks. When the current owner stays on
		/// CC, the results are cached and queued as updates like other edits. Otherwise the results
		/// and their parents leave the cache and delete commands are queued.
		/// </summary>
		public static CDocDataSet[] ForwardTasks(long accountID, CDocDataSet[] tasks, TaskForward[] forwardParams, ProgressNotifierDetails progressDetails)
		{
			CDocDataSet[] result = ConsumingService.ForwardTasks(accountID, tasks, forwardParams, progressDetails);

			if (forwardParams[0].AddCurrentOwnerToCC)
			{
				CacheHelper<CDocDataSet>.CacheEntities(accountID, result);
				foreach (CDocDataSet doc in tasks)
				{
					if (doc.DocParents != null && doc.DocParents.Count > 0)
					{
						foreach (CDocDataSet.DocParentsRow docParent in doc.DocParents)
						{
							CacheHelper<CDocDataSet>.UnCacheEntity(accountID, docParent.ParentID);
						}
					}
				}
				EnqueueUpdateCommand(accountID, result);
			}
			else
			{
				CacheHelper<CDocDataSet>.UnCacheEntities(accountID, GetEntityIDs(result));
				InboxQueueHelper.EnqueueDeleteCommand(accountID, result);
			}

			return result;
		}

		/// <summary>
		/// Rejected tasks are always removed locally: the returned docs and their parent IDs are
		/// uncached and delete commands are queued.
		/// </summary>
		public static CDocDataSet[] RejectTasks(long accountID, CDocDataSet[] tasks, TaskReject[] rejectParams, ProgressNotifierDetails progressDetails)
		{
			CDocDataSet[] result = ConsumingService.RejectTasks(accountID, tasks, rejectParams, progressDetails);

			CacheHelper<CDocDataSet>.UnCacheEntities(accountID, GetEntityIDs(result));
			InboxQueueHelper.EnqueueDeleteCommand(accountID, result);

			return result;
		}

		/// <summary>
		/// Follows the cache-then-uncache-parents pattern, using the parents of the input docs
		/// rather than those of the result.
		/// </summary>
		public static CDocDataSet[] ReopenTasks(long accountID, CDocDataSet[] docs, TaskReopen[] reopenParams, ProgressNotifierDetails progressDetails)
		{
			CDocDataSet[] result = ConsumingService.ReopenTasks(accountID, docs, reopenParams, progressDetails);

			CacheHelper<CDocDataSet>.CacheEntities(accountID, result);
			foreach (CDocDataSet doc in docs)
			{
				if (doc.DocParents != null && doc.DocParents.Count > 0)
				{
					foreach (CDocDataSet.DocParentsRow docParent in doc.DocParents)
					{
						CacheHelper<CDocDataSet>.UnCacheEntity(accountID, docParent.ParentID);
					}
				}
			}
			EnqueueUpdateCommand(accountID, result);
			return result;
		}
		#endregion

		/// <summary>
		/// The server call comes first, so if it throws, the cache and inbox are left as they were.
		/// The IDs are then uncached and one delete command is queued per ID. Only the given IDs
		/// are uncached; parent docs are not looked up.
		/// </summary>
		public static void MoveToRecycle(long accountID, long[] docIDs)
		{
			ConsumingService.MoveToRecycle(accountID, docIDs);
			CacheHelper<CDocDataSet>.UnCacheEntities(accountID, docIDs);
			foreach (long docID in docIDs)
				InboxQueueHelper.EnqueueDeleteCommand(accountID, docID);
		}

		/// <summary>
		/// The server call returns nothing, so the restored docs are brought back into the cache
		/// through RefreshEntities.
		/// </summary>
		public static void RestoreFromRecycle(long accountID, long[] docIDs)
		{
			ConsumingService.RestoreFromRecycle(accountID, docIDs);
			CacheHelper<CDocDataSet>.RefreshEntities(accountID, docIDs);
		}
		
		public static byte[] GetAttachmentData(long accountID, long attachID, ProgressNotifierDetails progressDetails)
		{
			return ConsumingService.GetAttachmentData(accountID, attachID, progressDetails);
		}

		#region Get Client Doc(s)
		/// <summary>
		/// Fetched docs are cached and queued for the inbox. SilentServerSync calls this to pull in
		/// docs whose timestamps moved.
		/// </summary>
		public static CDocDataSet[] GetClientDocs(long accountID, long[] docIDs)
		{
			CDocDataSet[] result = ConsumingService.GetClientDocs(accountID, docIDs);
			
			CacheHelper<CDocDataSet>.CacheEntities(accountID, result);
			EnqueueUpdateCommand(accountID, result);
			return result;
		}

        /// <summary>
        /// Get Client Docs - Items & Other Entities. It Returns entity with all approprivate details like : Fields & etc..
        /// </summary>
        /// <param name="accountID"></param>
        /// <param name="references"></param>
        /// <param name="docIDs"></param>
        /// <returns></returns>
        public static CDocDataSet[] GetClientDocsEx(long accountID, string[] references, long[] docIDs)
        {
            // Same caching and queuing as GetClientDocs; the references array goes straight to the
            // server call.
            CDocDataSet[] result = ConsumingService.GetClientDocsEx(accountID, references, docIDs);
            
            CacheHelper<CDocDataSet>.CacheEntities(accountID, result);
            EnqueueUpdateCommand(accountID, result);
            return result;
        }
        #endregion


		/// <summary>
		/// The rights check runs once per input doc, but each branch acts on the whole result
		/// array. With several input docs, the results may be cached and queued more than once, and
		/// the cache state left behind follows the last doc checked. If the account holds any right
		/// on a doc, the results are cached and that doc's parents uncached; if it holds none, the
		/// results and their parents are uncached.
		/// </summary>
		public static CDocDataSet[] UpdateDocs(long accountID, CDocDataSet[] cds, ProgressNotifierDetails progressDetails)
		{
			CDocDataSet[] result = ConsumingService.UpdateDocs(accountID, cds, progressDetails);

			foreach (CDocDataSet doc in cds)
			{
				if (doc.HasAnyRights(accountID))
				{
					CacheHelper<CDocDataSet>.CacheEntities(accountID, result);
					EnqueueUpdateCommand(accountID, result);
					if (doc.DocParents != null && doc.DocParents.Count > 0)
					{
						foreach (CDocDataSet.DocParentsRow docParent in doc.DocParents)
						{
							CacheHelper<CDocDataSet>.UnCacheEntity(accountID, docParent.ParentID);
						}
					}
				}
				else
				{
					CacheHelper<CDocDataSet>.UnCacheEntities(accountID, GetEntityIDs(result));
				}
			}

			return result;
		}

        /// <summary>
        /// Like UpdateDocs, but rights are checked on the returned docs and no parents are
        /// uncached.
        /// </summary>
        public static CDocDataSet[] UpdateDocsSheduling(long accountID, CalendarReferenceItem[] data)
        {
            CDocDataSet[] result = ConsumingService.UpdateDocsScheduling(accountID, data);

            foreach (CDocDataSet doc in result)
            {
                if (doc.HasAnyRights(accountID))
                {
                    CacheHelper<CDocDataSet>.CacheEntities(accountID, result);
                    EnqueueUpdateCommand(accountID, result);
                }
                else
                {
                    CacheHelper<CDocDataSet>.UnCacheEntities(accountID, GetEntityIDs(result));
                }
            }

            return result;
        }

        /// <summary>
        /// Caches all results before uncaching the parents of the input docs, then queues inbox
        /// updates once for the whole result.
        /// </summary>
        public static CDocDataSet[] PublishDocs(long accountID, CDocDataSet[] cds, ProgressNotifierDetails progressDetails)
		{
			CDocDataSet[] result = ConsumingService.PublishDocs(accountID, cds, progressDetails);
			
			CacheHelper<CDocDataSet>.CacheEntities(accountID, result);
			foreach (CDocDataSet doc in cds)
			{
				if (doc.DocParents != null && doc.DocParents.Count > 0)
				{
					foreach (CDocDataSet.DocParentsRow docParent in doc.DocParents)
					{
						CacheHelper<CDocDataSet>.UnCacheEntity(accountID, docParent.ParentID);
					}
				}
			}
			EnqueueUpdateCommand(accountID, result);
			
			return result;
		}

		public static InfluencingField GetInfluencingValues(long accountID, InfluencingField values, ProgressNotifierDetails progressDetails)
		{
			return ConsumingService.GetInfluencingValues(accountID, values, progressDetails);
		}

		#region GET

        /// <summary>
        /// Get newest versions of MTDs - uses syncEntity service for simpliest syncronisation. (Better then standard NewestExisting)
        /// </summary>
        /// <param name="accountID"></param>
        /// <param name="exisitingItemsAndTimeStamps"></param>
        /// <returns></returns>
        public static EntityIDDataSet GetNewestVersionsMTDs(long accountID, EntityIDDataSet exisitingItemsAndTimeStamps)
        {
            return ConsumingService.GetNewestVersionsMTDs(accountID, exisitingItemsAndTimeStamps);
        }

		/// <summary>
		/// The fetched MTDs are cached but, unlike GetClientDocs, no inbox commands are queued.
		/// </summary>
		public static CDocDataSet[] GetNewestMTDs(long accountID, long searchID, EntityIDDataSet results)
		{

			var entities = ConsumingService.GetNewestMTDs(accountID, searchID, results);
			CacheHelper<CDocDataSet>.CacheEntities(accountID, entities);

			return entities;
		}

		public static EntityIDDataSet UpdateTimestamps(long accountID, EntityIDDataSet entities)
		{
			return ConsumingService.UpdateTimestamps(accountID, entities);
		}

		public static EntityNameDataSet UpdateTimestamps(long accountID, EntityNameDataSet entities, bool details)
		{
			return ConsumingService.UpdateTimestamps(accountID, entities, details);
		}
		#endregion

		#region Others methods
		
		/// <summary>
		/// All operations should be published from client directlly (as this is using item attachment)
		/// </summary>
		/// <param name="accountID"></param>
		/// <param name="data"></param>
		/// <param name="progressDetails"></param>
		/// <returns></returns>
		public static CDocDataSet[] ImOnIt(long accountID, CDocDataSet data, ProgressNotifierDetails progressDetails)
		{
			// Caches the returned docs and queues inbox updates, the same way GetClientDocs does.
			CDocDataSet[] result = ConsumingService.ImOnIt(accountID, data, progressDetails);

			CacheHelper<CDocDataSet>.CacheEntities(accountID, result);
			EnqueueUpdateCommand(accountID, result);
			return result;
		}
		#endregion

		#region Offline methods
			
		public static CDocDataSet GetOfflineEntity(long accountID, long entityID)
		{
			return OfflineManager.Instance.GetEntity(accountID, entityID);
		}

		public static CDocDataSet DiscardChanges(long accountID, long entityID)
		{
			return OfflineManager.Instance.DiscardChanges(accountID, entityID);
		}
		#endregion

		public static EntityIDDataSet GetDelegates(long accountID, long principalID)
		{
			return ConsumingService.GetDelegates(accountID, principalID);
		}

		#region UserReminders
		/// <summary>
		/// Returns at once, and the work runs on a thread-pool thread in two independent steps.
		/// Each step has its own catch, so a failed file write is only logged at debug level and
		/// the server update still runs.
		/// </summary>
		public static void UpdateUserReminders(long accountID, UserReminderDetails[] userReminders)
		{
			ThreadPool.QueueUserWorkItem(delegate
			{
				try
				{
					// The reminders are written as XML to a fixed file name in the application
					// data folder, replacing any earlier copy.
					string filePath = Path.Combine(AddinHelper.GetSelraNiaAppDataFolder(), "MigratedUserReminders.rem");

					XmlSerializer serializer = new XmlSerializer(typeof(UserReminderDetails[]));
					using (TextWriter writer = new StreamWriter(filePath))
					{
						serializer.Serialize(writer, userReminders);
                        writer.Close();
					}
				}
				catch (Exception e)
				{
					Log.ClientLog.Debug("Error occured on 'UpdateUserReminders'. Serializaiton failed.", e);
				}

				try
				{
					ConsumingService.UpdateUserReminders(accountID, userReminders);
				}
				catch (Exception e)
				{
					Log.ClientLog.Error("Error occured on 'UpdateUserReminders'", e);
				}
                
			}, null);
		}
		#endregion

		public static CDocDataSet GetItemActivities(long accountID, long docID)
		{
			return ConsumingService.GetItemActivities(accountID, docID);
		}

		public static CDocDataSet GetUserActivities(long accountID, long docID)
		{
			return ConsumingService.GetUserActivities(accountID, docID);
		}

		public static CDocDataSet[] SendItemByEmail(long accountID, CDocDataSet[] items, SendEmailOptions[] options, ProgressNotifierDetails callback)
		{
			return ConsumingService.SendItemByEmail(accountID, items, options, callback);
		}

		#region Update Folder

		/// <summary>
		/// Adding to queue as 'UpdateFolderJob' to be disstrubuted later.
		/// </summary>
        /// <param name="accountID"></param>
		/// <param name="itemIDs"></param>
        /// <param name="fullPaths"></param>
        /// <param name="options"></param>
		/// <returns></returns>
		public static CDocDataSet[] UpdateItemsFolder(long accountID, long[] itemIDs, string[] fullPaths, UpdateFolderOptions options)
		{
            // Paths pair with item IDs by index, so the two arrays must match in length.
            if (itemIDs.Length != fullPaths.Length)
                throw new ArgumentException("Item and path arrays should have the same length.");

            for (int i = 0; i < itemIDs.Length; i++)
            {
                // A path is queued only if it contains an ActionBox folder segment somewhere in
                // it. Other paths are logged and skipped, and no error reaches the caller.
                if (!fullPaths[i].Contains("ActionBox" + '\x005c'))
                {
                    Log.ClientLog.Debug(string.Format("UpdateItemsFolder Failed due to folder outside of ActionBox, accountID: {0}, itemID: {1}, FullPath: {2}",
                         accountID, itemIDs[i], fullPaths[i]));
                    continue;
                }
                FolderJobList.Instance.Add(accountID, itemIDs[i], fullPaths[i]);
            }
            // Always null: the folder change runs later from FolderJobList, so callers get no
            // updated docs back.
            return null;
		}

		public static CDocDataSet[] MoveFolderItems(long accountID, string sourcePath, string targetPath, UpdateFolderOptions options)
		{
            // Only queues the move as a folder job keyed by source and target path, then returns
            // null.
            FolderJobList.Instance.Add(accountID, sourcePath, targetPath);
            return null;
		}
		#endregion

        /// <summary>
        /// Gets estimated reults based on key fields
        /// </summary>
        /// <param name="accountID"></param>
        /// <param name="docID"></param>
        /// <param name="typeID"></param>
        /// <param name="fieldID"></param>
        /// <param name="value"></param>
        /// <param name="lastXDays"></param>
        /// <returns></returns>
        public static List<LimitedDoc> GetDocsByKeyField(long accountID, long docID, long typeID, long fieldID, string value, long lastXDays)
        {
            return ConsumingService.GetDocsByKeyField(accountID, docID, typeID, fieldID, value, lastXDays);
        }


        public static List<CalendarReferenceItem> GetDocsByCalendarReference(long accountID, string calendarReference)
        {
            return ConsumingService.GetDocsByCalendarReference(accountID, calendarReference);
        }

        public static List<CalendarReferenceItem> GetDocsCalendarReferenceByUserID(long accountID)
        {
            return ConsumingService.GetDocsCalendarReferenceByUserID(accountID);
        }

		/// <summary>
		/// Sends the template list built at hash level from the application data folder and gets
		/// back the templates the server returns as updated. The result is true whenever the server
		/// sends at least one, even if all of them are then skipped.
		/// </summary>
		public static bool SynchronizeTemplates(long accountID)
		{
			bool result = false;

			DocumentTemplateWatcher watcher = new DocumentTemplateWatcher(new string[] { AddinHelper.GetSelraNiaAppDataFolder() }, DocumentTemplateInfoLevel.Hash);
			DocumentTemplateInfo[] updatedTemplates = ConsumingService.SynchronizeTemplates(accountID, watcher.List.ToArray());
			if (updatedTemplates.Length > 0)
			{
				result = true;

				foreach (DocumentTemplateInfo templateInfo in updatedTemplates)
				{
					string appDataFolder = AddinHelper.GetSelraNiaAppDataFolder();
					// Template names are relative paths: for the name Templates\a.dotx, the folder
					// is <appdata>\Templates and the file is <appdata>\Templates\a.dotx.
					string folder = appDataFolder + '\x005c' + Path.GetDirectoryName(templateInfo.Name);
					string filePath = folder + '\x005c' + Path.GetFileName(templateInfo.Name);
					// A name with .. segments, such as ..\x.dotx, can resolve outside the
					// application data folder. Such templates are logged and not written.
					if (!IsPathInsideFolder(appDataFolder, filePath))
					{
						Log.ClientLog.Error(string.Format("SynchronizeTemplates skipped template outside of the application data folder, accountID: {0}, Name: {1}",
							accountID, templateInfo.Name));
						continue;
					}
					if (!Directory.Exists(folder))
						Directory.CreateDirectory(folder);
					// An existing file at that path is overwritten with the bytes from the server.
					File.WriteAllBytes(filePath, templateInfo.Data);
				}
			}

			return result;
		}

		public static long AddUserActivity(long accountID, long entityID, string description, string richDescription, object[] parameters)
		{
			return ConsumingService.AddUserActivity(accountID, entityID, description, richDescription, parameters);
		}

        /// <summary>
        /// Looks the task up through CacheHelper, and the result is false when no doc comes back. A
        /// task counts as a parent when it has child rows and either is split to recipients or uses
        /// a FullLifeCycle custom template whose IsParentItem is set and not null.
        /// </summary>
        public static bool IsParentStatus(long accountID, long taskID)
        {
            bool result = false;
            var doc = CacheHelper<CDocDataSet>.GetEntity(accountID, taskID, false);
            if (doc != null)
            {
                // A CustomTemplateID of zero or less means no custom template, so only the
                // recipient split can make the task a parent.
                var customTemplate = (doc.PrimaryDoc.CustomTemplateID > 0) ? CacheHelper<CTemplateDataset>.GetEntity(accountID, doc.PrimaryDoc.CustomTemplateID, false) : null;

                var childDocRows = doc.GetChildDocRows();
                result = (childDocRows != null && childDocRows.Length > 0 &&
                        ((doc.SplitToRecipients == SplitItem.Recipients) ||
                         (customTemplate != null && customTemplate.FullLifeCycle && !customTemplate.Template[0].IsIsParentItemNull() && customTemplate.Template[0].IsParentItem)));
            }
            return result;
        }

		/// <summary>
		/// Runs on the thread pool, queued by Publish. Exceptions from StartPublish are caught and
		/// logged here, because an unhandled exception on a pool thread ends the process.
		/// </summary>
		private static void publish(object state)
		{
			// The pool thread that runs this publish is named unless it already has a name, which
			// can be set only once.
			if (System.Threading.Thread.CurrentThread.Name == null)
				System.Threading.Thread.CurrentThread.Name = "PublishDoc_THREAD";
			
			SelraNiaIpcProcess.SetCultureInfo();

			try
			{
				(state as DocumentPublishParams).Dialog.StartPublish();
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error("Error occured when trying to publish document", ex);
			}
		}

		/// <summary>
		/// Null or empty input queues nothing. Example for account 5: a doc created by 9 is queued;
		/// a doc created by 5 and sent from 9, with no recipient or viewer right for 5, is not
		/// queued; a doc created by 5 and sent from 5 is queued.
		/// </summary>
		private static void EnqueueUpdateCommand(long accountID, CDocDataSet[] dss)
		{
			if (dss == null || dss.Length == 0)
				return;

			foreach (var ds in dss)
			{
				// A doc is queued for the inbox if the account did not create it, or sent it, or
				// holds Recipient or Viewer rights on it.
				if (accountID != ds.PrimaryDoc.CreatedBy || 
					accountID == ds.PrimaryDoc.FromUser ||
					ds.Rights.FindByPrincipalIDRight(accountID, (int)DocRightsEnum.RECIPIENT) != null || ds.Rights.FindByPrincipalIDRight(accountID, (int)DocRightsEnum.VIEWER) != null)
				InboxQueueHelper.EnqueueUpdateCommand(accountID, ds);
			}
		}
		#region Silent Server Sync.
		/// <summary>
		/// Holds 0 when idle and 1 while a sync runs. It is shared by every caller of
		/// SilentServerSync and is changed only through Interlocked.
		/// </summary>
		private static int silentSyncExecuting = 0;
		public static void SilentServerSync(List<PollingDetails> pollingDetailsList)
		{
			#region check

			// Sets the flag and reads its old value in one atomic step, so a call that arrives
			// while another sync runs returns at once instead of waiting.
			if (Interlocked.Exchange(ref silentSyncExecuting, 1) != 0)
				return;

			#endregion

			foreach (var pollingDetails in pollingDetailsList)
			{
				Log.ClientLog.Info(string.Format("SilentServerSync started for userID={0}", pollingDetails.PrincipalID));

				try
				{
                    // A user with no IDs to check is skipped without any server call.
                    if (pollingDetails.EntityIDSet.IDS.Rows.Count > 0)
                    {
                        // Request server for the new versions
                        EntityIDDataSet newestEntities = ConsumingService.UpdateTimestamps(pollingDetails.PrincipalID, pollingDetails.EntityIDSet);

                        // Keeps only the IDs whose server timestamp is newer than the local one.
                        long[] missingAndUpdated = GetDeltasIDs(pollingDetails.EntityIDSet, newestEntities);

                        if (missingAndUpdated.Length > 0)
                        {
                            // Fetches in pages of NewDocPageSize, each taken from the front of the
                            // list and then removed. With a page size of 50 and 120 IDs, the
                            // requests hold 50, 50 and 20 IDs.
                            int pageSize = SelraNiaIpcProcess.ClientSettings.Data.PollingSettings.ServerSync.NewDocPageSize;
                            List<long> deltasToFetch = new List<long>(missingAndUpdated);
                            while (deltasToFetch.Count > 0)
                            {
                                int itemsToTake = pageSize > deltasToFetch.Count ? deltasToFetch.Count : pageSize;
                                long[] deltaToFetch = new long[itemsToTake];
                                deltasToFetch.CopyTo(0, deltaToFetch, 0, itemsToTake);

                                // request server for full MTDs
                                var updatedEntities = GetClientDocs(pollingDetails.PrincipalID, deltaToFetch);

                                deltasToFetch.RemoveRange(0, itemsToTake);
                            }
                        }
                    }    
				}
				catch (Exception e)
				{
					// A failure for one user is logged, and the loop moves on to the next user.
					Log.ClientLog.Error("Error occured on SilentServerSync.", e);
				}

				Log.ClientLog.Info(string.Format("SilentServerSync finished for userID={0}.", pollingDetails.PrincipalID));
			}

			#region check

			// Clears the flag so the next call can start a sync.
			Interlocked.Exchange(ref silentSyncExecuting, 0);

			#endregion
		}
		#endregion
    }
}
