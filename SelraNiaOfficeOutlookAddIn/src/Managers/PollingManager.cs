/*
 * Turns server polling results into mail-item work for the account user and their delegators.
 * UpdateEntities and RemoveEntities take a chunk, compare each document with the locally stored
 * item by timestamp and folder, and queue adds, updates, moves or deletes on MailItemsManager.
 * They return the acknowledged user and ID pairs. Polling tables and sync requests are not handled
 * inline: an Enqueue method puts a handler on the shared processing queue, and that handler
 * validates its argument array before running. PollingDataTable holds the table being worked
 * through, and CanProcessUpdates reports whether it has been drained.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SelraNia.Client.Common.Interfaces.IpcProcess;
using SelraNia.Client.Common.Interfaces.IpcProcess.Polling;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Logic;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using Log = SelraNia.Common.Logging.Log;
using SelraNia.Common.Types;
using SelraNia.Office.Common.Ribbon;
using SelraNia.Office.OutlookAddIn.Helpers;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;
using Microsoft.Office.Interop.Outlook;
using SelraNia.Client.UI;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Office.Common.RibbonCore;
using SelraNia.Client.Resources;
using SelraNia.Client.Common;
using SelraNia.Client.View;
using SelraNia.Office.OutlookAddIn.ABObjects;
using SelraNia.Client.Process.Proxy;
using SelraNia.Office.OutlookAddIn.Properties;

namespace SelraNia.Office.OutlookAddIn.Managers
{
    class PollingManager : BaseManager
    {

        /// <summary>
        /// Set at the start of each processing pass. Handled rows are deleted in place and then
        /// committed with AcceptChanges, so any rows left afterward are the ones that pass did not
        /// handle.
        /// </summary>
        PollingDataSet.ABPollingQueueDataTable pollingDataTable;

        public PollingDataSet.ABPollingQueueDataTable PollingDataTable
        {
            get
            {
                return pollingDataTable;
            }
            protected set
            {
                pollingDataTable = value;

            }
        }

        /// <summary>
        /// False while a pass has left rows behind. These can be rows for other delegates,
        /// duplicate rows skipped by ProcessUpdatesGetUpdateDetails, or rows not reached before an
        /// exception.
        /// </summary>
        internal bool CanProcessUpdates
        {
            get { return pollingDataTable == null || pollingDataTable.Rows.Count == 0; }
        }


        /// <summary>
        /// Only queues the delete; DeleteEntity below performs it immediately. Note that the
        /// manager takes the type as its first argument.
        /// </summary>
        private void EnqueueDeleteEntity(long principalID, long entityID, ABMailType type)
        {
            _am.MailItemsManager.EnqueueHandleDeleteOrder(type, principalID, entityID);

        }

        private void DeleteEntity(long principalID, long entityID, ABMailType type)
        {
            _am.MailItemsManager.HandleDeleteOrder(type, principalID, entityID);
        }

        /// <summary>
        /// Queues creation of a mail item from the document. The document's own folder name is used
        /// only when it is set, non-empty, and folder support is enabled in settings; otherwise the
        /// item goes to "ActionBox". Unlike the other entity helpers, a null document is logged as
        /// an error.
        /// </summary>
        private void EnqueueAddEntity(long principalID, long entityID, ABMailType type, CDocDataSet cDoc)
        {
            if (cDoc == null)
            {
                Log.ClientLog.Error(string.Format("Error occured on EnqueueAddUpdateEntity, userID='{0}', docID='{1}'. CDoc is NULL", principalID, entityID));
                return;
            }
            string folderName;
            if (cDoc.PrimaryDoc.IsFolderNameNull() || string.IsNullOrEmpty(cDoc.PrimaryDoc.FolderName) || !AddInManager.Instance.Proxy.ABSettings.Data.EnableFoldersSupport)
            {

                Log.ClientLog.Debug(string.Format("EnqueueAddEntity--> folder name is empty. UserID={0}, EntityID={1}", principalID, entityID));
                folderName = "ActionBox";
            }
            else
            {
                folderName = cDoc.PrimaryDoc.FolderName;
            }


            bool displayNotification = true;
            // A notification is shown only when the document records a modifier other than the
            // principal. For example, ModifiedBy 7 for principal 7 gives no notification, and so
            // does a null ModifiedBy.
            if (cDoc.PrimaryDoc.IsModifiedByNull() || cDoc.PrimaryDoc.ModifiedBy == principalID)
            {
                displayNotification = false;
            }

            _am.MailItemsManager.EnqueueCreateMailItemFromDS(principalID, cDoc, entityID, displayNotification, folderName, true);
        }

        /// <summary>
        /// A null document is dropped without logging. forceUpdate arrives unchanged from the
        /// entry's ForceRefresh in UpdateEntities and is passed straight on.
        /// </summary>
        private void EnqueueUpdateEntity(long principalID, long entityID, int TStamp, ABMailType type, CDocDataSet cDoc, bool forceUpdate)
        {
            if (cDoc == null)
                return;
            _am.MailItemsManager.EnqueueUpdateMailItem(principalID, cDoc, entityID, TStamp, forceUpdate);
        }

        /// <summary>
        /// Queues a folder move with the manager's last argument set to false; a null document is
        /// dropped without logging.
        /// </summary>
        private void EnqueueMoveEntity(long principalID, long entityID, ABMailType type, CDocDataSet cDoc)
        {
            if (cDoc == null)
            {
                return;
            }
            _am.MailItemsManager.EnqueueMoveEntity(principalID, cDoc, entityID, false);
        }

        /// <summary>
        /// Creates the item immediately rather than queueing it. The target folder comes from the
        /// folder manager for the principal, not from the document. "ActionBox" is used as is; any
        /// other name is joined under Consts.DELEGATE_FOLDER_FULL_PATH with a backslash, so name X
        /// becomes that path followed by "\X". No notification is requested.
        /// </summary>
        private void AddEntity(long principalID, long entityID, ABMailType type, CDocDataSet cDoc)
        {
            if (cDoc == null)
                return;

            string outputFolderName = _am.OutlookFolderManager.GetDedicatedFolderNameForUserID(principalID);
            string correctFolderName;
            if (outputFolderName.Equals("ActionBox"))
            {
                correctFolderName = outputFolderName;
            }
            else
            {
                correctFolderName = string.Join("\\", Consts.DELEGATE_FOLDER_FULL_PATH, outputFolderName);
            }

            _am.MailItemsManager.CreateNewMailItemFromDS(principalID, cDoc, entityID, false, correctFolderName, true);
        }

        /// <summary>
        /// Immediate counterpart of EnqueueUpdateEntity, always without force.
        /// </summary>
        private void UpdateEntity(long principalID, long entityID, int tStamp, ABMailType type, CDocDataSet cDoc)
        {
            if (cDoc == null)
                return;
            _am.MailItemsManager.UpdateMailItem(principalID, cDoc, entityID, tStamp, false);
        }

        /// <summary>
        /// Immediate counterpart of EnqueueMoveEntity; a null document does nothing.
        /// </summary>
        private void MoveEntity(long principalID, long entityID, ABMailType type, CDocDataSet cDoc)
        {
            if (cDoc == null)
                return;
            _am.MailItemsManager.MoveEntity(principalID, cDoc, entityID, false);
        }

        private CDocDataSet GetNewCDoc(long principalID, long entityID)
        {

            throw new NotSupportedException();


        }

        private bool? IsEntityUpdated(long principalID, long entityID, ABMailType type, int TStamp, ref bool deletedByUser)
        {
            // Non-SelraNia and task items are always reported as up to date, so timestamp checks never
            // trigger an add or update for them.
            if (type == ABMailType.NonAB || type == ABMailType.Task)
                return true;


            // Callers read the result three ways: null means the item is not stored locally, so it
            // is added; false means it is stale, so it is updated; true means it is current. The
            // manager may also set deletedByUser.
            return _am.MailItemsManager.IsEntityTStampUpToDate(principalID, entityID, type, TStamp, ref deletedByUser);
        }

        private bool? IsEntityMoved(long principalID, long entityID, ABMailType type, string folderName, ref bool deletedByUser)
        {
            // Non-SelraNia and task items always report "moved" here, even though their timestamps are
            // never checked.
            if (type == ABMailType.NonAB || type == ABMailType.Task)
                return true;

            // Inverts the manager's folder check: a folder that is up to date (true) becomes "not
            // moved" (false), and false becomes true.
            bool? res;
            try
            {
                res = _am.MailItemsManager.IsEntityFolderUpToDate(principalID, entityID, type, folderName, ref deletedByUser);
            }
            catch (Exception ex)
            {
                // A failed check is logged and reported as null, which callers treat as neither
                // moved nor unmoved.
                Log.ClientLog.Error("Failed to check IsEntityMoved", ex);
                return null;
            }
            // Null from the manager passes through as null; only a definite answer is negated.
            if (res.HasValue)
            {
                bool? res1 = res;
                return res1.HasValue ? !res.GetValueOrDefault() : (bool?)null;
            }
            res = null;
            return res;

        }

        private void Polling(bool checkConnectivity)
        {

            throw new NotSupportedException();

        }

        /// <summary>
        /// Syncs one principal. It collects the IDs and timestamps of the items held locally, asks
        /// the server which are newer, turns the answer into UPDATE rows in a fresh polling table,
        /// and runs that table through ProcessUpdates. A null table from either helper throws
        /// ArgumentException to the queue handler.
        /// </summary>
        private void ProcessSilentServerSync(long principalID)
        {
            Log.ClientLog.Info(string.Format("SilentServerSync started for userID={0}", principalID));

            // SILENT_SCYNC__STEP01: Get the principalExistingMTD which are the most recent ecisting items.
            // Select only the IDs and TStamps
            EntityIDDataSet existingDS = GetPrincipalExistingMTDs(principalID);

            if (existingDS == null)
            {
                throw new ArgumentException("Argument cannot be null", "existingMTDs");
            }
            // An empty local list is only logged; the server is still queried with it.
            if (existingDS.IDS.Count == 0)
            {
                Log.ClientLog.Debug(string.Format("SilentServerSync, exsisting MTD list is empty for userID={0}.", principalID));
            }

            // SILENT_SCYNC__STEP02: Get from the server the list of IDs with the most recent TStamps
            EntityIDDataSet updatedMTDs = AddInManager.Instance.Proxy.EntityAPI.UpdateTimestamps(principalID, existingDS);

            // A null result and a null IDS table both end the sync quietly; the log message covers
            // both up-to-date data and an unreachable server.
            if (updatedMTDs == null || updatedMTDs.IDS == null)
            {
                Log.ClientLog.Info(string.Format("SilentServerSync, MTDs are up to date or Server not available for userID={0}", principalID));
                return;
            }

            // SILENT_SCYNC__STEP03.1: For each new/updated item, add to the polling queue shadow mail items (like the existing MTDs list) 
            // with the most recent tstamp.

            PollingDataSet.ABPollingQueueDataTable pollingTable = GetPollingDataTableForSilentServerSync(principalID, updatedMTDs);


            if (pollingTable == null)
            {
                throw new ArgumentException("Argument cannot be null", "pollingTable");
            }
            // No rows means the server listed no IDs, so nothing is processed.
            if (pollingTable.Count == 0)
            {
                Log.ClientLog.Debug(string.Format("SilentServerSync, Polling table is empty for userID={0}. No action will be taken", principalID));
                return;
            }

            // SILENT_SCYNC__STEP05: Call ProcessUpdates:
            //			For updated shadow items, update the actual item.
            //			For new items, create a new item from the instance.

            int itemsCount = pollingTable.Count;

            // The count was read beforehand because ProcessUpdates deletes rows and accepts
            // changes on this same table, which shrinks Count.
            ProcessUpdates(pollingTable);

            Log.ClientLog.Info(string.Format("SilentServerSync finished for userID={0}. {1} entitys updated", principalID, itemsCount));
        }

        /// <summary>
        /// This method calls PollingAPI.SilentServerSync() once with all polling queues info.
        /// </summary>
        private void ProcessSilentServerSync2()
        {
            // Builds one PollingDetails for the account user and then one for each delegator known
            // to OutlookFolderManager. Any principal with no stored items is left out, and the API
            // is not called at all when every list is empty.
            List<PollingDetails> pollingDetails = new List<PollingDetails>();

            // Uses GetPrincipalExistingMTDs2, which reads each item through
            // GetABMailItemStoredLocally rather than directly from UserMTDs.
            EntityIDDataSet existingDS = GetPrincipalExistingMTDs2(AddInManager.Instance.UserAccountID);
            var pollDetails = new PollingDetails(AddInManager.Instance.UserAccountID, existingDS);
            if(pollDetails.Collection.Count > 0)
                pollingDetails.Add(pollDetails);

            foreach (long delegatorPrincipalId in _am.OutlookFolderManager.DelegatorsIDs)
            {
                existingDS = GetPrincipalExistingMTDs2(delegatorPrincipalId);
                pollDetails = new PollingDetails(delegatorPrincipalId, existingDS);
                if (pollDetails.Collection.Count > 0)
                    pollingDetails.Add(pollDetails);
            }

            if (pollingDetails.Count > 0)
            {
                AddInManager.Instance.Proxy.PollingAPI.SilentServerSync(pollingDetails);
            }
        }

        /// <summary>
        /// Creates one DOC/UPDATE row per ID returned by the server. PrincipalID is the account
        /// user, DelegateID is the principal being synced, and TStamp is the server's timestamp.
        /// </summary>
        PollingDataSet.ABPollingQueueDataTable GetPollingDataTableForSilentServerSync(long principalID, EntityIDDataSet updatedMTDs)
        {
            PollingDataSet.ABPollingQueueDataTable table = new PollingDataSet.ABPollingQueueDataTable();
            foreach (EntityIDDataSet.IDSRow row in updatedMTDs.IDS)
            {
                // The Select skips an entity ID already added for this principal pair, so a
                // repeated ID keeps its first row and timestamp.
                if (table.Select(table.PrincipalIDColumn + "=" + AddInManager.Instance.UserAccountID + " and " + table.DelegateIDColumn + "=" + principalID + " and " + table.EntityIDColumn + "=" + row.EntityID).Length == 0)
                {
                    table.AddABPollingQueueRow(
                    AddInManager.Instance.UserAccountID,
                    principalID,
                    row.EntityID,
                    (int)DistributionEntityTypeEnum.DOC,
                    (int)DistributionEventTypeEnum.UPDATE,
                    row.TStamp);
                }
            }
            // Marking the new rows unchanged makes later Delete calls only flag them. An Added row
            // would instead be removed at once from the collection that ProcessUpdates is
            // enumerating.
            table.AcceptChanges();
            return table;
        }
        /// <summary>
        /// Walks the table row by row. Unsupported types are dropped, and negative timestamps
        /// delete the item directly. Items that are current or deleted by the user are skipped;
        /// anything else is fetched, then added if absent locally or updated if stale. Every
        /// handled row is deleted, and an exception is logged at Info level and ends the loop
        /// early.
        /// </summary>
        [Obsolete]
        private void ProcessUpdates(PollingDataSet.ABPollingQueueDataTable pollingData)
        {

            // Becomes true only after a document fetch; a skipped row resets it. As a result, the
            // 250 ms pause separates back-to-back fetches only, not every row.
            bool first = false;
            long delegateID = 0;
            long entityID = 0;
            try
            {
                this.PollingDataTable = pollingData;
                foreach (PollingDataSet.ABPollingQueueRow row in this.PollingDataTable)
                {
                    delegateID = row.DelegateID; entityID = row.EntityID;
                    ABMailType type = GetABMailTypeByDistributionEntityType(row.EntityType);
                    if (type == ABMailType.NonAB)
                    {
                        Log.ClientLog.Info(string.Format("ProcessUpdates, unsupported DistributionEntityType = '{0}'. No action will be taken for entityID = '{1}', principalID='{2}'", (DistributionEntityTypeEnum)row.EntityType, row.EntityID, row.DelegateID));
                        row.Delete();
                        continue;
                    }

                    // A negative timestamp marks a removal, so the item is deleted immediately
                    // without any timestamp check.
                    if (row.TStamp < 0)
                    {
                        DeleteEntity(delegateID, entityID, type);
                        row.Delete();
                        continue;

                    }



                    bool deletedByUser = false;
                    bool? updated = IsEntityUpdated(delegateID, entityID, type, row.TStamp, ref deletedByUser);
                    if (deletedByUser || updated == true)
                    {
                        first = false;
                        row.Delete();
                        continue;
                    }

                    if (first)
                        System.Threading.Thread.Sleep(250);


                    CDocDataSet cDoc = GetNewCDoc(delegateID, entityID);


                    first = true;

                    // A null result means the item is not stored locally, so it is created; false
                    // means a stale local copy, so it is updated in place.
                    if (updated == null)
                        AddEntity(delegateID, entityID, type, cDoc);
                    else
                        UpdateEntity(delegateID, entityID, row.TStamp, type, cDoc);

                    row.Delete();
                }
                return;
            }
            catch (Exception ex)
            {
                Log.ClientLog.Info(string.Format("Error occured while trying to ProcessUpdates. DocID={0}, UserID={1}", entityID, delegateID), ex);
            }
            finally
            {
                // Commits the deletions so handled rows leave the table even after an exception.
                // Rows not yet reached stay behind and keep CanProcessUpdates false.
                if (this.PollingDataTable != null)
                {
                    this.PollingDataTable.AcceptChanges();

                }

            }
        }

        /// <summary>
        /// Decides whether an event for an entity already seen in this pass can be ignored. After
        /// FOLDER_CHANGE, any event other than REMOVE with a positive timestamp counts as a
        /// duplicate. After NEW or UPDATE, a following UPDATE counts too. Otherwise only an
        /// identical event does. For example, NEW then NEW is a duplicate, while UPDATE then NEW is
        /// not.
        /// </summary>
        private bool IsDuplicatedPolling(DistributionEventTypeEnum previousEvent, DistributionEventTypeEnum currentEvent, long timeStamp)
        {
            if ((previousEvent == DistributionEventTypeEnum.FOLDER_CHANGE))
            {
                if (currentEvent != DistributionEventTypeEnum.REMOVE)
                {
                    if (timeStamp > 0)
                    {
                        return true;
                    }
                }
            }
            if (((previousEvent == DistributionEventTypeEnum.NEW) ||
                (previousEvent == DistributionEventTypeEnum.UPDATE)) &&
                (currentEvent == DistributionEventTypeEnum.UPDATE))
            {
                return true;
            }
            return currentEvent == previousEvent;
        }

        /// <summary>
        /// Handles only rows whose DelegateID equals principalID, in table order, remembering the
        /// last event seen for each entity ID. Deletes are queued at once. The IDs that need a
        /// fresh document are returned in UpdateDetails rather than being fetched here.
        /// </summary>
        internal UpdateDetails ProcessUpdatesGetUpdateDetails(long principalID, PollingDataSet.ABPollingQueueDataTable pollingData)
        {
            Dictionary<long, DistributionEventTypeEnum> processed = new Dictionary<long, DistributionEventTypeEnum>();
            UpdateDetails updateDetails = new UpdateDetails(principalID);

            long delegateID = 0;
            long entityID = 0;
            try
            {
                PollingDataTable = pollingData;
                List<DataRow> removeRowList = new List<DataRow>();
                foreach (PollingDataSet.ABPollingQueueRow row in PollingDataTable)
                {
                    delegateID = row.DelegateID; entityID = row.EntityID;
                    if (delegateID == principalID)
                    {
                        DistributionEventTypeEnum currentEvent = (DistributionEventTypeEnum)row.EventType;
                        DistributionEventTypeEnum previousEvent;
                        // A skipped duplicate is never added to the removal list, so its row stays
                        // in the table after the pass.
                        if (processed.TryGetValue(entityID, out previousEvent) && IsDuplicatedPolling(previousEvent, currentEvent, row.TStamp))
                        {
                            Log.ClientLog.DebugFormat("Duplicate polling of item #{0} is ignored for user #{1}: previous was '{2}', current is '{3}'.",
                                        entityID, delegateID, previousEvent, currentEvent);
                            continue;
                        }
                        // Recorded before the type check, so rows of unsupported type still count
                        // when spotting later duplicates.
                        processed[entityID] = currentEvent;
                        ABMailType type = GetABMailTypeByDistributionEntityType(row.EntityType);
                        if (type == ABMailType.NonAB)
                        {
                            Log.ClientLog.Info(string.Format("ProcessUpdates, unsupported DistributionEntityType = '{0}'. No action will be taken for entityID = '{1}', principalID='{2}'", (DistributionEntityTypeEnum)row.EntityType, row.EntityID, row.DelegateID));
                        }
                        else if (row.TStamp < 0)
                        {
                            EnqueueDeleteEntity(row.DelegateID, row.EntityID, type);
                        }
                        else
                        {
                            bool deletedByUser = false;
                            bool? updated = IsEntityUpdated(delegateID, entityID, type, row.TStamp, ref deletedByUser);
                            // An item is listed when it is stale or absent locally and not deleted
                            // by the user, and on any FOLDER_CHANGE regardless of its state. Only
                            // items that are current and not deleted fall through unlisted.
                            if ((deletedByUser == false && updated != true) ||
                                currentEvent == DistributionEventTypeEnum.FOLDER_CHANGE)
                            {
                                updateDetails.AddItem(entityID);
                            }
                            else if (deletedByUser == true)
                            {
                                Log.ClientLog.Debug(string.Format("Deleted by user: docID={0}, userID={1}.", entityID, delegateID));
                                // Items the user deleted are listed as well, so they are fetched
                                // again and recovered.
                                updateDetails.AddItem(entityID);
                                Log.ClientLog.Debug(string.Format("Previous docID={0}, userID={1} recovered.", entityID, delegateID));
                            }
                        }
                        removeRowList.Add(row);
                    }
                }


                // Deletion waits until the loop has finished, so the table is not altered while it
                // is being enumerated.
                removeRowList.ForEach(
                    delegate(DataRow x)
                    {
                        x.Delete();
                    });
                return updateDetails;
            }
            catch (Exception ex)
            {
                Log.ClientLog.Info(string.Format("Error occured while trying to ProcessUpdatesGetUpdateDetails. DocID={0}, UserID={1}", entityID, delegateID), ex);
            }
            finally
            {
                if (PollingDataTable != null)
                {
                    PollingDataTable.AcceptChanges();

                }

            }

            // Reached only after an exception. It returns the IDs gathered so far; no rows were
            // deleted, because the removal list is applied only on success.
            return updateDetails;
        }

        /// <summary>
        /// Dispatches each chunk entry by data type. Document data sets become queued adds, updates
        /// or moves, checked as MTD items. A polling data set queues ProcessUpdates for its first
        /// table, and an entity-ID data set queues a silent sync. Every non-document entry is
        /// acknowledged with ID -2 for a polling table, -1 for a sync, or 0 for any other type.
        /// </summary>
        internal List<UserData<long>> UpdateEntities(ChunkUpdate chunkUpdate)
        {
            long docID;
            int itemsUpdated = 0;
            int itemsAdded = 0;

            List<UserData<long>> succesfulUpdates = new List<UserData<long>>();
            foreach (UserData<DataSet> userEntityData in chunkUpdate.EntitiesToUpdate)
            {
                if (userEntityData.Data is CDocDataSet)
                {
                    CDocDataSet data = userEntityData.Data as CDocDataSet;
                    if (data != null)
                    {
                        CDocDataSet.DocsRow docRow = data.PrimaryDoc;

                        docID = docRow.DocID;

                        bool deletedByUser = false;
                        bool? updated;
                        if (userEntityData.ForceRefresh)
                        {
                            // ForceRefresh skips the local timestamp check and forces the update
                            // path. In that case deletedByUser can only come from the folder
                            // check.
                            updated = false;
                        }
                        else
                        {
                            updated = IsEntityUpdated(userEntityData.UserID, docID, ABMailType.MTD, docRow.TStamp, ref deletedByUser);
                        }

                        // The folder check runs for every document, whatever the timestamp result,
                        // and can also set deletedByUser.
                        bool? moved = IsEntityMoved(userEntityData.UserID, docID, ABMailType.MTD, data.PrimaryDoc.FolderName, ref deletedByUser);
                        // For the account user's own items, an item that is current, deleted or
                        // moved is acknowledged and skipped, after queuing a move where needed.
                        // For a delegator's item, processing continues to the add or update below,
                        // so that pair can be appended twice.
                        if (updated == true || deletedByUser == true || moved == true)
                        {
                            if (moved == true)
                            {
                                EnqueueMoveEntity(userEntityData.UserID, docID, ABMailType.MTD, data);
                                itemsUpdated++;
                            }
                            succesfulUpdates.Add(new UserData<long>(userEntityData.UserID, docID));
                            if (AddInManager.Instance.UserAccountID == userEntityData.UserID)
                            {
                                continue;
                            }
                        }

                        // Null means the item is not stored locally, so it is created with the
                        // folder and notification rules of EnqueueAddEntity; any other value takes
                        // the update path.
                        if (updated == null)
                        {
                            EnqueueAddEntity(userEntityData.UserID, docID, ABMailType.MTD, data);
                            itemsAdded++;
                        }
                        else
                        {
                            EnqueueUpdateEntity(userEntityData.UserID, docID, docRow.TStamp, ABMailType.MTD, data, userEntityData.ForceRefresh);
                            itemsUpdated++;
                        }
                        succesfulUpdates.Add(new UserData<long>(userEntityData.UserID, docID));
                    }
                }
                else
                {
                    long eventType = 0;
                    if (userEntityData.Data is PollingDataSet)
                    {
                        // The whole first table is queued; its rows are handled later on the
                        // processing queue through UpdatesAvailable.
                        EnqueueProcessUpdates((PollingDataSet.ABPollingQueueDataTable)userEntityData.Data.Tables[0]);
                        eventType = -2;
                    }
                    else if (userEntityData.Data is EntityIDDataSet)
                    {
                        Log.ClientLog.Debug("-->SilentSync Enqueued");
                        // The entry's user is not passed on; the queued sync covers the account
                        // user and every delegator.
                        EnqueueSilentServerSync();
                        eventType = -1;
                    }
                    succesfulUpdates.Add(new UserData<long>(userEntityData.UserID, eventType));
                }

            }
            Log.ClientLog.Debug(string.Format("---> ItemsUpdated. (updated={0}, added={1})/{2}", itemsUpdated, itemsAdded, chunkUpdate.EntitiesToUpdate.Length));
            return succesfulUpdates;
        }

        /// <summary>
        /// Queues an MTD delete for every entry, using Data as the entity ID, and acknowledges each
        /// entry as given without checking that it exists locally.
        /// </summary>
        internal List<UserData<long>> RemoveEntities(ChunkUpdate chunkUpdate)
        {
            List<UserData<long>> succesfulUpdates = new List<UserData<long>>();
            int itemsDeleted = 0;
            foreach (UserData<long> userEntityData in chunkUpdate.EntitiesToDelete)
            {
                EnqueueDeleteEntity(userEntityData.UserID, userEntityData.Data, ABMailType.MTD);
                itemsDeleted++;
                succesfulUpdates.Add(userEntityData);
            }
            Log.ClientLog.Debug(string.Format("---> ItemsUpdated. (deleted={0})/{1}", itemsDeleted, chunkUpdate.EntitiesToDelete.Length));
            return succesfulUpdates;
        }

        private EntityIDDataSet GetPrincipalExistingMTDs(long principalID)
        {
            // Returned empty, never null, when the principal has no entry in UserMTDs.
            EntityIDDataSet senitizedPopUpdateDetails = new EntityIDDataSet();

            if (!_am.MailItemsManager.UserMTDs.ContainsKey(principalID))
                return senitizedPopUpdateDetails;

            // The keys are copied into an array first so the loop reads by key from a snapshot
            // rather than enumerating the dictionary; null items are skipped.
            long[] keys = new long[_am.MailItemsManager.UserMTDs[principalID].Values.Count];
            _am.MailItemsManager.UserMTDs[principalID].Keys.CopyTo(keys, 0);

            for (int i = 0; i < keys.Length; i++)
            {
                ABMailItem mail = _am.MailItemsManager.UserMTDs[principalID][keys[i]];
                if (mail != null)
                {
                    senitizedPopUpdateDetails.IDS.AddIDSRow(mail.EntityID, mail.TimeStamp);
                }
            }

            return senitizedPopUpdateDetails;
        }


        /// <summary>
        /// Differs from GetPrincipalExistingMTDs in two ways. It reads each item through
        /// GetABMailItemStoredLocally and ignores the deletedByUser result. It also accepts
        /// changes, so the rows are unchanged when the set is sent to the server.
        /// </summary>
        private EntityIDDataSet GetPrincipalExistingMTDs2(long principalID)
        {
            EntityIDDataSet senitizedPopUpdateDetails = new EntityIDDataSet();

            if (!_am.MailItemsManager.UserMTDs.ContainsKey(principalID))
                return senitizedPopUpdateDetails;

            long[] keys = new long[_am.MailItemsManager.UserMTDs[principalID].Values.Count];
            _am.MailItemsManager.UserMTDs[principalID].Keys.CopyTo(keys, 0);

            for (int i = 0; i < keys.Length; i++)
            {
                bool deletedByUser = false;
                ABMailItem mail = _am.MailItemsManager.GetABMailItemStoredLocally(principalID, keys[i], ABMailType.MTD, ref deletedByUser);
                if (mail != null)
                {
                    senitizedPopUpdateDetails.IDS.AddIDSRow(mail.EntityID, mail.TimeStamp);
                }
            }

            senitizedPopUpdateDetails.AcceptChanges();
            return senitizedPopUpdateDetails;
        }

        private static ABMailType GetABMailTypeByDistributionEntityType(int DistributionEntityType)
        {
            ABMailType retVal = ABMailType.NonAB;

            // Only DOC (and ALERT, as non-SelraNia) types map to a mail type; the others
            // give NonAB and are skipped by callers.
            switch ((DistributionEntityTypeEnum)DistributionEntityType)
            {
                case DistributionEntityTypeEnum.TEMPLATE:
                    break;
                case DistributionEntityTypeEnum.ALERT:
                    retVal = ABMailType.NonAB;
                    break;
                case DistributionEntityTypeEnum.DOC:
                    retVal = ABMailType.MTD;
                    break;
                case DistributionEntityTypeEnum.REMINDER:
                    break;
                case DistributionEntityTypeEnum.AUTOREMINDER:
                    break;
            }
            return retVal;
        }



        /// <summary>
        /// Queues the ProcessUpdates(object[]) overload with the table as its single argument. When
        /// that handler runs, it hands the table to the add-in manager's UpdatesAvailable.
        /// </summary>
        private void EnqueueProcessUpdates(PollingDataSet.ABPollingQueueDataTable aBPollingQueueDataTable)
        {
            _am.ProcessingQueueManager.ProcessQueue.Enqueue(
                new MailItemProcessQueueManager.ProcessRequestEntry(
                    this,
                    new object[] { aBPollingQueueDataTable },
                    null,
                    new MailItemProcessQueueManager.ProcessRequestHandler(ProcessUpdates)));
        }

        /// <summary>
        /// Queue handler. It does nothing unless the arguments hold exactly the expected polling
        /// table type.
        /// </summary>
        internal void ProcessUpdates(object[] args)
        {
            if (!MailItemProcessQueueHelper.ArgsValidation(args, new Type[] { typeof(PollingDataSet.ABPollingQueueDataTable) }))
            {
                Log.ClientLog.Debug("The previous validation failed before UpdateMailItem");
                return;
            }
            _am.UpdatesAvailable((PollingDataSet.ABPollingQueueDataTable)args[0]);
        }

        /// <summary>
        /// Queue handler for EnqueuePolling. It checks for one bool argument and then calls the
        /// private overload.
        /// </summary>
        internal void Polling(object[] args)
        {
            if (!MailItemProcessQueueHelper.ArgsValidation(args, new Type[] { typeof(bool) }))
            {
                Log.ClientLog.Debug("The previous validation failed before Polling");
                return;
            }
            Polling((bool)args[0]);
        }

        internal void EnqueuePolling(bool checkConnectivity)
        {
            _am.ProcessingQueueManager.ProcessQueue.Enqueue(
                new MailItemProcessQueueManager.ProcessRequestEntry(
                    this,
                    new object[] { checkConnectivity },
                    null,
                    new MailItemProcessQueueManager.ProcessRequestHandler(Polling)));
        }

        /// <summary>
        /// Expects one long principal ID and runs the per-principal sync. EnqueueSilentServerSync
        /// queues SilentServerSync2 instead.
        /// </summary>
        internal void SilentServerSync(object[] args)
        {
            if (!MailItemProcessQueueHelper.ArgsValidation(args, new Type[] { typeof(long) }))
            {
                Log.ClientLog.Debug("The previous validation failed before SilentServerSync");
                return;
            }
            ProcessSilentServerSync((long)args[0]);
        }

        /// <summary>
        /// Ignores its arguments, matching the empty array that EnqueueSilentServerSync queues.
        /// </summary>
        internal void SilentServerSync2(object[] args)
        {
            ProcessSilentServerSync2();
        }

        internal void EnqueueSilentServerSync()
        {
            _am.ProcessingQueueManager.ProcessQueue.Enqueue(
                 new MailItemProcessQueueManager.ProcessRequestEntry(
                     this,
                     new object[] { },
                     null,
                     new MailItemProcessQueueManager.ProcessRequestHandler(SilentServerSync2)));
        }

        #region IDisposable methods

        /// <summary>
        /// The class holds no unmanaged resources, so there is nothing to release.
        /// </summary>
        protected override void ReleaseUnmanagedResources()
        {
        }

        #endregion IDisposable methods
    }

    /// <summary>
    /// Pairs a principal ID with an entity ID. Both setters are protected, so values can only be
    /// assigned from this class or a derived one.
    /// </summary>
    class PrincipalEntity
    {
        long principalID;
        public long PrincipalID
        {
            get
            {
                return principalID;
            }
            protected set
            {
                principalID = value;
            }
        }

        long entityID;

        public long EntityID
        {
            get
            {
                return entityID;
            }
            protected set
            {
                entityID = value;
            }
        }
    }
}
