/*
 * Drives the client-side save or publish of an action document: it validates and prompts, prepares
 * data, saves the Word file, sends the data to the server and refreshes afterwards. RunValidations
 * runs a fixed chain of checks and prompts, and any of them can stop the operation; ownership
 * changes, subject defaulting and recipient defaulting add flags to the inherited _reloadState as
 * they go. CreateDataForPublish fills the inherited _publishData from the document's items, sets
 * which items are published or only saved in a linear-progress flow, and fills numbering bookmarks
 * on new items. Publish hands that data to the server and watches its status; on completion
 * EndPublish reloads metadata from the cache, repairs relations and saves the file again.
 * RenderDocumentAndUpdateDescription re-renders only when a reload flag was set, then copies the
 * document's HTML and text into the header description.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Data;

using SelraNia.Client.Common.View;

using Word = Microsoft.Office.Interop.Word;

using SelraNia.Document.Common.Interfaces.Host;

using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;

using SelraNia.Client.API;
using SelraNia.Client.Process.Proxy;

using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.Common.Document;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Document.Logic.Publish;
using SelraNia.Document.Logic.Helpers;
using Microsoft.Office.Interop.Word;
using SelraNia.Document.Logic.Properties;

namespace SelraNia.Document.Logic.Publish
{
    public abstract class BaseActionDocPublish : BasePublish
    {
        /// <summary>
        /// When a subclass returns true, SaveDocument writes the file silently to the path from
        /// GetTempSavePath instead of doing a normal save. It is only used when the file is neither
        /// read-only nor under the internet cache folder, since those cases go to SaveAs first.
        /// </summary>
        protected virtual bool SaveDocToTempPath
        {
            get { return false; }
        }

        public BaseActionDocPublish(DocumentLogic documentLogic)
            : base(documentLogic)
        {
        }

        public override bool CreateDataForPublish()
        {
            // The ordered item list feeds both the update list and SetPrimaryDocOrdinals, so each
            // item's ordinal follows its order in the document.
            List<DocumentItem> orderedItems = PublishHelper.GetOrderedDocumentItems(_docLogic);
            List<KeyValuePair<string, string>> deletedGUIDs = PublishHelper.GetDeletedList(_docLogic);
            List<CDocDataSet> itemsToUpdate = PublishHelper.GetUpdatedList(_docLogic.UserID, orderedItems);
            List<string> currentItemsOnDocument = PublishHelper.GetItemsOnDocument(_docLogic);
            PublishHelper.SetPrimaryDocOrdinals(ref itemsToUpdate, orderedItems);
            // This must run after the ordinals are set, because ApplyLinearProgress sorts the main
            // document's Docs rows by Ordinal to decide each item's send action.
            ApplyLinearProgress(ref itemsToUpdate, _docLogic.UserID);

            _publishData.UserID = _docLogic.UserID;
            _publishData.DeletedGUIDs = deletedGUIDs;
            _publishData.ItemsToUpdate = itemsToUpdate;
            _publishData.CurrentItemsOnDocument = currentItemsOnDocument;

            // This walks _publishData.ItemsToUpdate, which refers to the same list as
            // itemsToUpdate. Only items with a negative DocID (not yet stored) get their numerator
            // bookmarks filled. An exception for one item is logged and the loop moves on to the
            // next.
            for (int i = 0; i < _publishData.ItemsToUpdate.Count; i++)
            {
                CDocDataSet cdoc = _publishData.ItemsToUpdate[i];
                try
                {
                    if (cdoc.PrimaryDoc.DocID < 0)
                    {
                        CDocDataSet parentCdoc = null;
                        CTemplateDataset cTemplateDataset = null;

                        if (cdoc != null
                            && cdoc.DocParents != null
                            && cdoc.DocParents.Count > 0)
                        {
                            // The parent is first looked up among the items in this same batch.
                            // This finds a new parent, which has a negative ID and so cannot be
                            // fetched from the cache.
                            List<CDocDataSet> parentDatasets = itemsToUpdate
                                .Where(d => d.PrimaryDoc.DocID == cdoc.DocParents[0].ParentID).ToList();

                            if (parentDatasets.Count > 0)
                                parentCdoc = parentDatasets[0];
                            else
                            {
                                // Try to get the parent dataset from the cache.
                                if (cdoc.DocParents[0].ParentID > 0)
                                    parentCdoc = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(_docLogic.UserID, cdoc.DocParents[0].ParentID);
                            }

                        }

                        // A CustomTemplateID of zero or less means no custom template, and
                        // cTemplateDataset stays null.
                        if (cdoc.PrimaryDoc.CustomTemplateID > 0)
                        {
                            cTemplateDataset = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(_docLogic.UserID, cdoc.PrimaryDoc.CustomTemplateID);
                        }

                        BookmarkHelper.Instance.ReplaceDocNumeratorBookmarks(ref cdoc, parentCdoc, cTemplateDataset);
                    }
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error(string.Format("Error in Replacing Numerator bookmarks for Doc {0}",cdoc.PrimaryDoc.Subject), ex);
                }
            }

            // The method returns true whenever it runs to the end, because errors inside the loop
            // are only logged.
            return true;
        }

        /// <summary>
        /// Sets SendAction on the datasets in cdocs when the main document (the one with IsDocument
        /// set) uses the LinearProgress flow; for any other flow it changes nothing. Items are
        /// visited in Ordinal order. The first matching item is always entered. After that, an item
        /// is entered only while the previous entered item was a parent item or a concurrent parent
        /// was seen. An entered item with a negative DocID is set to Publish, and every other item
        /// is set to Save. Once a parent item is met after the first step, every later item is set
        /// to Save.
        /// </summary>
        private void ApplyLinearProgress(ref List<CDocDataSet> cdocs, long userID)
        {
            Log.ClientLog.Debug("Entering ApplyLinearProgress");
            Log.ClientLog.Debug("ApplyLinearProgress - getting primary doc");
            CDocDataSet showOrgDoc = cdocs.Find(cdoc => cdoc.IsDocument);
            if (showOrgDoc != null)
            {
                Log.ClientLog.Debug("ApplyLinearProgress - primary doc found, guid: " + showOrgDoc.PrimaryDoc.Reference);
                if (showOrgDoc.FlowType != FlowType.LinearProgress)
                {
                    return;
                }
                List<CDocDataSet.DocsRow> docsList = new List<CDocDataSet.DocsRow>();
                Log.ClientLog.Debug("ApplyLinearProgress - Getting docs list");

                foreach (CDocDataSet.DocsRow doc in showOrgDoc.Docs.Rows)
                {
                    try
                    {
                        // Rows with a null Ordinal are left out of the ordering entirely, so no
                        // send action is set for them here.
                        if (!doc.IsOrdinalNull())
                        {
                            Log.ClientLog.Debug("ApplyLinearProgress - Adding doc " + (doc.IsReferenceNull() ? "null": doc.Reference) + " to docs list");
                            docsList.Add(doc);
                        }
                        else
                        {
                            Log.ClientLog.Debug("ApplyLinearProgress - doc " + (doc.IsReferenceNull() ? "null" : doc.Reference) + " has no ordinal");
                        }
                            
                    }
                    catch (Exception ex)
                    {
                        Log.ClientLog.Error("Error adding doc " + (doc.IsReferenceNull() ? "null" : doc.Reference) + " to docsList", ex);
                    }

                }
                Log.ClientLog.Debug("ApplyLinearProgress - Getting docs ID list");
                // Example: rows with ordinals 3, 1, 2 and DocIDs -7, -5, -6 give the order -5, -6,
                // -7.
                List<long> docIDList = docsList.OrderBy(d => d.Ordinal).Select(d => d.DocID).ToList();
                // approveChecked stays true only until the first item is entered. readOnlyChecked
                // turns false for good when a later item is itself a parent item. isParentItem and
                // isConcurrentParent carry facts about the last entered item into the next
                // iteration.
                bool approveChecked = true;
                bool readOnlyChecked = true;
                bool isParentItem = false;
                bool isConcurrentParent = false;
                foreach (long docID in docIDList)
                {
                    try
                    {
                        Log.ClientLog.Debug("ApplyLinearProgress - Getting doc:" + docID);
                        CDocDataSet cdoc = cdocs.Find(c => c.PrimaryDoc.DocID == docID);
                        Log.ClientLog.Debug("ApplyLinearProgress - doc: " + docID + (cdoc != null ? " found" : " not found"));
                        if (cdoc != null && readOnlyChecked)
                        {
                            Log.ClientLog.Debug("ApplyLinearProgress - Checking if doc " + docID + " is a parent item");
                            // This only applies after the first item has been entered. A parent
                            // item found at that point ends the published run, and it and every
                            // item after it are set to Save.
                            if(readOnlyChecked && (!approveChecked && PublishHelper.IsParentItem(userID, cdoc)))
                            {
                                readOnlyChecked = false;
                            }
                            // Trace with new items A (parent, not concurrent), B (not a parent),
                            // C. A is entered because approveChecked is true, so A is set to
                            // Publish and isParentItem becomes true. B is entered because of
                            // isParentItem, so B is set to Publish and isParentItem becomes false.
                            // C is not entered, so C is set to Save.
                            if (readOnlyChecked && (approveChecked || isParentItem || isConcurrentParent))
                            {
                                approveChecked = false;
                                isParentItem = PublishHelper.IsParentItem(userID, cdoc);
                                Log.ClientLog.Debug("ApplyLinearProgress - doc " + docID + (isParentItem ? " is a parent item" : " is not a parent item"));
                            
                                if (isParentItem)
                                {
                                    // isConcurrentParent is only recomputed for parent items. Once
                                    // it is true it stays true, and later non-parent items keep
                                    // being entered.
                                    isConcurrentParent = PublishHelper.IsConcurrentPublish(userID, cdoc);
                                    Log.ClientLog.Debug("ApplyLinearProgress - doc " + docID + (isConcurrentParent ? " is a concurrent publish parent" : " is not a concurrent publish parent"));
                                }

                                if (cdoc.PrimaryDoc.DocID < 0)
                                {
                                    Log.ClientLog.Debug("ApplyLinearProgress - Setting doc " + docID + " status to publish");
                                    cdoc.SendAction = DocSendActionEnum.Publish;
                                    // continue skips the Save assignment below. An entered item
                                    // that already has a stored ID (DocID of zero or more) is
                                    // still set to Save.
                                    continue;
                                }
                            }
                        }
                        cdoc.SendAction = DocSendActionEnum.Save;
                    }
                    catch (Exception ex)
                    {
                        Log.ClientLog.Error("Error setting status to doc: " + docID, ex);
                    }
                }
            }
            Log.ClientLog.Debug("Exiting ApplyLinearProgress");
        }

        /// <summary>
        /// Every check below can end the operation by returning false, and they run in a fixed
        /// order. The order is: base validations, an optional publish warning, an empty-document
        /// prompt, permission, archive state, ownership, type permissions for items and header,
        /// per-item validation, sender and admin defaults, and last the timestamp check.
        /// docsWithUnauthorizedTypes is shared by the type checks and the ownership change, so
        /// items collected there are skipped when ownership changes.
        /// </summary>
        public override bool RunValidations(DocSendActionEnum sendAction)
        {
            List<long> docsWithUnauthorizedTypes = new List<long>();

            if (!base.RunValidations(sendAction))
            {
                return false;
            }

            if (sendAction == DocSendActionEnum.Publish && ClientProxy.Instance.ABSettings.Document.WarnBeforePublish)
            {
                if (LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Properties.Resources.DocumentPublishWarning,
                                             Properties.Resources.ConfirmationCaption, MessageBoxExButtons.YesNo,
                                             MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResultEx.No)
                {
                    return false;
                }
            }

            // An empty document does not block the operation on its own; it only stops when the
            // user answers No to the warning.
            if (_docLogic.GetItemsAmountInDocument() == 0)
            {
                string msg = (sendAction == DocSendActionEnum.Publish)
                    ? Properties.Resources.NoActionsPublishWarning
                    : Properties.Resources.NoActionsSaveWarning;
                if (LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), msg, Properties.Resources.ConfirmationCaption, MessageBoxExButtons.YesNo, MessageBoxIcon.Warning) == DialogResultEx.No)
                    return false;
            }

            //Check if have permissions to save the document
            if (!ValidatePublishPermission())
                return false;

            //Check if the document is archived
            if (!ValidateArchivedDocument())
                return false;

            // Cancel stops the operation, and Yes makes the current user the sender of the new
            // items. No, and None (no other owner found), carry on without changing ownership.
            var ownershipResult = ValidateOwnership();

            if (ownershipResult == DialogResultEx.Cancel)
                return false;

            if (ownershipResult == DialogResultEx.Yes)
            {
                if (ValidateTypePermissions(_docLogic.DocExtender.DocVariableFacade.DocData.DocumentItems, _docLogic.UserID, docsWithUnauthorizedTypes))
                {
                    return false;
                }
                // This runs only after the type check passes. Items still listed in
                // docsWithUnauthorizedTypes keep their owner, because ChangeOwnershipForDocs skips
                // them.
                ChangeOwnershipForDocs(_docLogic.DocExtender.DocVariableFacade.DocData.DocumentItems, _docLogic.UserID, docsWithUnauthorizedTypes);
                Log.ClientLog.Debug("Settling 'All' reload state for document preview since there are changes in ownership that require it");
                _reloadState |= ReloadState.All;
            }

            // The header item gets its own type check, whatever the ownership answer was.
            List<DocumentItem> docs = new List<DocumentItem>();
            docs.Add(_docLogic.HeaderEditArea.DocItem);

            if (ValidateTypePermissions(docs, _docLogic.UserID, docsWithUnauthorizedTypes))
            {
                return false;
            }
            
            if (!ValidateCDocs())
            {
                return false;
            }

            //validate - when not updating the sender of the document and changing it at least to "user" type.
            if (_docLogic.HeaderEditArea.Datasource.PrimaryDoc.FromUser != _docLogic.UserID)
            {
                CDocHelper.SetFromUser(_docLogic.HeaderEditArea.Datasource, _docLogic.UserID);
                Log.ClientLog.Debug("Settling 'Header' reload state for document preview since there are changes in document ownership that require it");
                _reloadState |= ReloadState.Header;
            }

            //validate
            foreach (DocumentItem item in _docLogic.DocExtender.DocVariableFacade.DocData.DocumentItems)
            {
                // Meeting items are skipped here, and every other item gets the current user set
                // as admin.
                if (item.ItemType != DocTypeEnum.Meeting)
                {
                    CDocHelper.SetAsAdmin(item.Datasource, _docLogic.UserID);
                }
            }

            //validate that the document is the latest version
            if (!EnsureUpdatedDocTimestamp())
                return false;

            return true;
        }

        /// <summary>
        /// Sends the main item's DocID and its local TStamp to UpdateTimestamps and compares the
        /// first returned timestamp with the local one. Example: local 5 and server 7 lead to a
        /// Yes/No prompt, where only Yes returns true. Local 7 and server 5, or no result at all,
        /// return true with no prompt.
        /// </summary>
        private bool EnsureUpdatedDocTimestamp()
        {
            EntityIDDataSet set = new EntityIDDataSet();
            EntityIDDataSet.IDSRow row = set.IDS.NewIDSRow();

            long docid = _docLogic.DocData.GetMainItem().Datasource.PrimaryDoc.DocID;
            int timestamp = _docLogic.DocData.GetMainItem().Datasource.PrimaryDoc.TStamp;

            row.EntityID = docid;
            row.TStamp = timestamp;
            set.IDS.AddIDSRow(row);

            EntityIDDataSet result = ABClientAPI.IpcProxy.EntityAPI.UpdateTimestamps(0, set);

            //if we weren't able to update the timestamps or, we are the last to have edited the doc - return true
            if (result == null || result.IDS.Count <= 0 || timestamp >= result.IDS[0].TStamp)
                return true;

            //if the document being published is not the latest version, warn to be sure if really wants to publish this document
            if (LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Properties.Resources.PublishedDocumentNotUpToDate, Properties.Resources.ConfirmationCaption, MessageBoxExButtons.YesNo, MessageBoxIcon.Warning) != DialogResultEx.Yes)
                return false;

            return true;
        }

        /// <summary>
        /// Asks the server whether the user may publish, passing the header item's GUID and custom
        /// template. Only Allowed returns true. Every other result returns false, and each known
        /// refusal first shows its own message. If the query throws, the base validations run
        /// again: when they pass the exception is thrown again, and when they fail the method
        /// returns false.
        /// </summary>
        private bool ValidatePublishPermission()
        {
            PublushPermissionsReturnData permission;
            try
            {
                permission = ABClientAPI.IpcProxy.EntityAPI.Document.HasPermissionsToPublish(_docLogic.UserID,
                                           _docLogic.HeaderEditArea.DocItem.ItemGuid, _docLogic.HeaderEditArea.DocItem.Datasource.PrimaryDoc.CustomTemplateID);
            }
            catch (Exception ex)
            {
                if (base.RunValidations(DocSendActionEnum.Publish))
                {
                    throw ex;
                }
                return false;
            }

            switch (permission.Permission)
            {
                case PublushPermissionsResult.Allowed:
                    return true;
                // HasNoType chooses between a message with no type and one that names the type the
                // permission is based on.
                case PublushPermissionsResult.BasedOnType:
                    if (permission.HasNoType)
                    {
                        LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Properties.Resources.NoPermissionToPublishNoType, Shared.Resources.Captions.SelraNia);
                    }
                    else
                    {
                        LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), string.Format(Properties.Resources.NoPermissionToPublishWithType, permission.TypeName), Shared.Resources.Captions.SelraNia);
                    }
                    return false;
                case PublushPermissionsResult.Offline:
                    LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Shared.Resources.Messages.Errors.PublishOffline, Shared.Resources.Captions.SelraNia);
                    return false;
                case PublushPermissionsResult.OriginalPublisher:
                    LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), string.Format(Properties.Resources.NoPermissionsToPublish, permission.PrublisherName), Shared.Resources.Captions.SelraNia);
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Blocks the operation when the document is in the recycle folder, either in its cached
        /// copy or in its local header data. A new document (negative DocID) is skipped, since it
        /// has no cached copy. If the check itself fails, it is logged and the method returns true,
        /// so the operation goes on.
        /// </summary>
        private bool ValidateArchivedDocument()
        {
            try
            {
                if (_docLogic.HeaderEditArea.Datasource.PrimaryDoc.DocID < 0) //new doc
                    return true;

                CDocDataSet[] cdocs = ClientProxy.Instance.CacheAPI.GetObjects<CDocDataSet>(_docLogic.UserID,
                                                                                            new long[] { _docLogic.HeaderEditArea
                                                                                                .Datasource.PrimaryDoc.
                                                                                                DocID });

                //check if the cdoc is archived
                if (cdocs.Length > 0 && cdocs[0] != null && cdocs[0].PrimaryDoc != null
                    && !cdocs[0].PrimaryDoc.IsFolderIDNull() && cdocs[0].PrimaryDoc.FolderID == FolderConstants.RECYCLE_FOLDER)
                {
                    LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Shared.Resources.Messages.Errors.CannotPublishArchivedActionDoc, Shared.Resources.Captions.SelraNia);
                    return false;
                }

                if (_docLogic.HeaderEditArea.Datasource.PrimaryDoc.FolderID == FolderConstants.RECYCLE_FOLDER)
                {
                    LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Shared.Resources.Messages.Errors.CannotPublishArchivedActionDoc, Shared.Resources.Captions.SelraNia);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to check if ActionDoc with id: " + _docLogic.HeaderEditArea.Datasource.PrimaryDoc.DocID + " is archived.", ex);
                return true;
            }
        }

        /// <summary>
        /// Items with status Unchanged are not validated. At the first changed item that fails,
        /// that item is selected in the document and false is returned, so later items are not
        /// checked.
        /// </summary>
        protected override bool ValidateCDocs()
        {
            foreach (DocumentItem item in _docLogic.DocExtender.DocVariableFacade.DocData.DocumentItems)
            {
                if (item.Status != DocumentItemStatus.Unchanged && !ValidateSingleCDoc(item.Datasource))
                { 
                    _docLogic.SelectItem(item.ItemGuid);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Statuses and relations are updated from every edit area before anything is sent. Draft
        /// items are marked dirty only for Publish, so a plain Save leaves drafts as they are.
        /// </summary>
        public override void PrepareForPublish(DocSendActionEnum sendAction)
        {
            List<IEditArea> allEditAreas = _docLogic.DocExtender.GetAllEditAreas();
            _docLogic.UpdateItemStatuses(allEditAreas);
            _docLogic.UpdateItemRelations(allEditAreas);

            if (sendAction == DocSendActionEnum.Publish)
            {
                _docLogic.MarkDraftItemsDirty(allEditAreas);
            }
        }

        /// <summary>
        /// The save route is chosen by where the file lives. A file under the internet cache
        /// folder, or a read-only file, has no usable path, so it goes through SaveAs, and
        /// declining there counts as cancelled. After that, the file must be writable, saved and
        /// have a path. If not, false is returned, and an error message is shown only when the user
        /// did not cancel.
        /// </summary>
        public override bool SaveDocument()
        {
            _docLogic.DocExtender.DeleteVSTOCustomProperties();

            bool cancelled = false;
            if (_docLogic.DocExtender.GetPath().StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.InternetCache)) || _docLogic.DocExtender.IsReadOnly)
            {
                cancelled = !_docLogic.SaveAs(false);
            }
            else if (SaveDocToTempPath)
            {
                _docLogic.DocExtender.SaveSilently(_docLogic.GetTempSavePath());
            }
            else
            {
                _docLogic.DocExtender.Save(out cancelled);
            }

            if (_docLogic.DocExtender.IsReadOnly || !_docLogic.DocExtender.IsSaved || string.IsNullOrEmpty(_docLogic.DocExtender.GetPath()))
            {
                if (!cancelled)
                {
                    LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Properties.Resources.SaveDuringPublishFailed, Shared.Resources.Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// The subject is defaulted first, then recipients are added or defaulted, and then hidden
        /// attachments are removed.
        /// </summary>
        public override void FixData()
        {
            SetDocumentSubject();
            SetDocumentRecipients();
            DeleteHiddenAttachments();
        }

        /// <summary>
        /// The parameterless override does nothing. The real completion work is in the overload
        /// below, which is called when the server reports the publish as complete.
        /// </summary>
        public override void EndPublish()
        {
        }

        /// <summary>
        /// The refresh-started and refresh-completed notifications always come in pairs, because
        /// the completed one sits in finally, where SaveInProcess is also cleared even on failure.
        /// Metadata is refreshed from the cache once before and once after broken relations are
        /// recovered. This lets the recovery work on current data, and then lets the repaired data
        /// reach the items. Changed items are then serialized into the document and the file is
        /// saved. A file in the internet cache is only marked as saved.
        /// </summary>
        public void EndPublish(long[] ids, string publishOperationGuid)
        {
            RefreshHelper.RefreshOperationStarted();
            ClientProxy.Instance.EntityAPI.Document.SendRefreshStartedNotificationAfterDocPublish(publishOperationGuid);
            try
            {
                bool cancelled;
                CDocDataSet[] updatedCDocs = UpdateFetcher.GetUpdatedCDocsFromCache(_docLogic.UserID, ids);

                _docLogic.RefreshMetaData(updatedCDocs);
                CDocDataSet[] allCDocs = _docLogic.DocExtender.DocVariableFacade.DocData.getUnderlyingDataSets();
                RelationBuilder.RecoverBrokenRelationshipsInCache(_docLogic.UserID, allCDocs, updatedCDocs, ClientProxy.Instance.CacheAPI);
                _docLogic.RefreshMetaData(updatedCDocs);

                _docLogic.DocExtender.DocVariableFacade.SerializeChangedItems();                               
                if (_docLogic.DocExtender.GetPath().StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.InternetCache)))
                {
                    _docLogic.DocExtender.IsSaved = true;
                }
                else
                {
                    Log.ClientLog.Debug("Saving document");
                    _docLogic.DocExtender.Save(out cancelled);
                }

                Globals.ToolbarLogic.RefreshLoadedDocumentToolbar();
            }
            catch (Exception ex)
            {
                // Errors at this stage are logged only, so the publish is still treated as
                // finished.
                Log.ClientLog.Debug("Error while ending the publish operation.", ex);
            }
            finally
            {
                RefreshHelper.RefreshOperationEnded();
                ClientProxy.Instance.EntityAPI.Document.SendRefreshCompletedNotificationAfterDocPublish(publishOperationGuid);
                _docLogic.SaveInProcess = false;
            }
        }

        /// <summary>
        /// Only an empty or null subject is replaced, and the document's file name minus its
        /// extension is used. Example: "Minutes.docx" gives "Minutes". A name with no extension is
        /// used as it is.
        /// </summary>
        public override void SetDocumentSubject()
        {
            if (_docLogic.HeaderEditArea.DocItem == null)
            {
                return;
            }

            if (_docLogic.HeaderEditArea.Datasource.PrimaryDoc.IsSubjectNull() || _docLogic.HeaderEditArea.Datasource.PrimaryDoc.Subject == string.Empty)
            {
                string documentName = _docLogic.DocExtender.GetName();
                if (!String.IsNullOrEmpty(Path.GetExtension(documentName)))
                {
                    documentName = documentName.Replace(Path.GetExtension(documentName), "");
                }
                _docLogic.HeaderEditArea.Datasource.PrimaryDoc.Subject = documentName;
                Log.ClientLog.Debug("4 settling Header reload");
                _reloadState |= ReloadState.Header;
            }
        }

        /// <summary>
        /// Deletes every attachment row of the hidden type. The index moves on only for rows that
        /// stay in the table. Deleting an Added row detaches it, so on the next pass the same index
        /// is seen as Detached and falls to the last branch, which moves on. Unchanged or Modified
        /// rows become Deleted and the index moves on at once.
        /// </summary>
        protected void DeleteHiddenAttachments()
        {
            string selectString = string.Format("{0} = {1}", _docLogic.HeaderEditArea.Datasource.Attachments.AttachTypeColumn.ColumnName, ((int)AttachmentTypeEnum.HIDDEN));
            CDocDataSet.AttachmentsRow[] hiddenAttachments = (CDocDataSet.AttachmentsRow[])
                                                            _docLogic.HeaderEditArea.Datasource.Attachments.Select(selectString);

            if (hiddenAttachments != null && hiddenAttachments.Length > 0)
            {
                for (int i = 0; i < hiddenAttachments.Length; )
                {
                    if (hiddenAttachments[i].RowState == DataRowState.Added)
                    {
                        hiddenAttachments[i].Delete();
                    }
                    else if (hiddenAttachments[i].RowState == DataRowState.Unchanged || hiddenAttachments[i].RowState == DataRowState.Modified)
                    {
                        hiddenAttachments[i].Delete();
                        i++;
                    }
                    else
                        i++;
                }
            }
        }

        /// <summary>
        /// Task recipients are offered first. Then, if the header has no TO right at all, the
        /// current user is made the TO recipient and the header is marked for reload. A document
        /// that already has a TO recipient is left as it is.
        /// </summary>
        protected void SetDocumentRecipients()
        {
            Log.ClientLog.Debug("SetDocumentRecipients entered!");
            if (_docLogic.HeaderEditArea.DocItem == null)
                return;

            AddRecipientsFromTasks(_docLogic);

            string selectStr = string.Format("{0}={1}", _docLogic.HeaderEditArea.Datasource.Rights.RightColumn.ColumnName, (long)SelraNia.Common.ClientDataSets.CDocDataSet.TORight);
            CDocDataSet.RightsRow[] rights = (CDocDataSet.RightsRow[])_docLogic.HeaderEditArea.Datasource.Rights.Select(selectStr);
            
            if (rights.Length > 0)
                return;

            CDocHelper.SetAsToUser(_docLogic.HeaderEditArea.DocItem.Datasource, _docLogic.UserID);

            Log.ClientLog.Debug("1 settling Header reload");
            _reloadState |= ReloadState.Header;
        }

        /// <summary>
        /// Runs only when the AllowTaskRecipientsWatchDocument setting is on. Names already on the
        /// main item as TO or CC are collected first. Then the TO recipients of each sub-item that
        /// is not deleted, and not already on the main item, become CC candidates; each name is
        /// kept once. If there are any candidates, the user is asked once, and Yes adds all of them
        /// as CC on the main item. Any failure is logged and publishing goes on.
        /// </summary>
        private void AddRecipientsFromTasks(DocumentLogic docLogic)
        {
            try
            {
                if (!ClientProxy.Instance.ABSettings.Document.AllowTaskRecipientsWatchDocument)
                    return;

                List<string> fcRecipientNames = new List<string>();
                Dictionary<string, CDocDataSet.UsersRow> ccRecipients = new Dictionary<string, CDocDataSet.UsersRow>();
                DocumentItem mainItem = docLogic.DocData.GetMainItem();

                string selectStr = string.Format("{0}={1} OR {0}={2}", mainItem.Datasource.Rights.RightColumn.ColumnName, (long)SelraNia.Common.ClientDataSets.CDocDataSet.TORight, (long)SelraNia.Common.ClientDataSets.CDocDataSet.CCRight);
                CDocDataSet.RightsRow[] itemRights = (CDocDataSet.RightsRow[])mainItem.Datasource.Rights.Select(selectStr);

                // Read main item rights
                foreach (CDocDataSet.RightsRow virtualRightsRow in itemRights)
                {
                    var user = mainItem.Datasource.Users.FindByPrincipalID(virtualRightsRow.PrincipalID);
                    if (user != null && !fcRecipientNames.Contains(user.PrincipalName))
                    {
                        fcRecipientNames.Add(user.PrincipalName);
                    }
                }

                // Read subdocs rights
                var subitems = mainItem.Datasource.GetOrderedSubItems();
                selectStr = string.Format("{0}={1}", mainItem.Datasource.Rights.RightColumn.ColumnName, (long)SelraNia.Common.ClientDataSets.CDocDataSet.TORight);

                for (int i = 0; i < subitems.Count; i++)
                {
                    if (subitems[i].RowState != DataRowState.Deleted)
                    {
                        DocumentItem item = docLogic.DocData.GetItemByRef(subitems[i].Reference);
                        if (item != null)
                        {
                            // Only TO rights are read from sub-items, because selectStr was
                            // narrowed just above.
                            CDocDataSet.RightsRow[] virtualRightRows = (CDocDataSet.RightsRow[])item.Datasource.Rights.Select(selectStr);
                            foreach (CDocDataSet.RightsRow virtualRightsRow in virtualRightRows)
                            {
                                var user = item.Datasource.Users.FindByPrincipalID(virtualRightsRow.PrincipalID);
                                if (user != null && !fcRecipientNames.Contains(user.PrincipalName) && !ccRecipients.ContainsKey(user.PrincipalName))
                                {
                                    ccRecipients.Add(user.PrincipalName, user);
                                }
                            }
                        }
                    }
                }

                if (ccRecipients.Count > 0)
                {
                    string msg = Properties.Resources.AddTaskRecipientsToDoc;
                    if (LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), msg, Properties.Resources.ConfirmationCaption, MessageBoxExButtons.YesNo, MessageBoxIcon.Question) == DialogResultEx.Yes)
                    {
                        foreach (var item in ccRecipients)
                        {
                            SelraNia.Common.Helpers.CDocHelper.SetAsCcUser(mainItem.Datasource, item.Value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("AddRecipientsFromTasks has failed!!!", ex);
            }
        }

        /// <summary>
        /// Copies the rendered document's HTML and plain text into the header's description fields.
        /// It is skipped when the IsDOD setting is on or the header has no item.
        /// </summary>
        private void SetDocumentDescription()
        {
            if (_docLogic.HeaderEditArea.DocItem == null)
            {
                return;
            }

            if (ClientProxy.Instance.ABSettings.Document.IsDOD)
            {
                return;
            }

            _docLogic.HeaderEditArea.Datasource.PrimaryDoc.DescriptionHTML = _docLogic.DocExtender.DocumentHTML;
            _docLogic.HeaderEditArea.Datasource.PrimaryDoc.DescriptionText = _docLogic.DocExtender.DocumentText;
        }

        /// <summary>
        /// The server call returns an operation GUID right away. Completion is reported through the
        /// status checker's PublishComplete event, which leads to EndPublish.
        /// </summary>
        public override void Publish(long userID, PublishMeetingData publishData)
        {
            string operationGuid;
            ClientProxy.Instance.EntityAPI.Document.Publish(userID, publishData, out operationGuid);

            SelraNia.Client.Logic.Document.PublishStatusChecker psChecker = new SelraNia.Client.Logic.Document.PublishStatusChecker(operationGuid);
            psChecker.ItemComplete += new EventHandler(this.PublishStatusChecker_ItemComplete);
            psChecker.PublishComplete += new DocumentPublishEventHandler(this.PublishStatusChecker_PublishComplete);
            psChecker.StartCheckingStatus();
        }

        private void PublishStatusChecker_ItemComplete(object sender, EventArgs e)
        { 

        }

        /// <summary>
        /// Only items reported as Saved or Sent are passed on to EndPublish. Items in any other
        /// status are not refreshed from the cache.
        /// </summary>
        private void PublishStatusChecker_PublishComplete(object sender, DocumentPublishEventArgs e)
        {
            List<long> successfullyUpdatedDocs = new List<long>();
            foreach (List<ItemDataForPublish> pData in e.OperationInfo.Items)
            {
                foreach (ItemDataForPublish idp in pData)
                {
                    if (idp.Status == PublishedItemStatus.Saved
                        || idp.Status == PublishedItemStatus.Sent)
                    {
                        successfullyUpdatedDocs.Add(idp.ID);
                    }
                }
            }
            EndPublish(successfullyUpdatedDocs.ToArray(), e.OperationInfo.OperationGuid);
        }

        #region Validation

        /// <summary>
        /// Returning true stops the operation. Cancel always stops it. Yes removes the unauthorized
        /// items, empties the list and carries on. No stops only when the single selected item is a
        /// meeting (the action document itself); otherwise the operation carries on and the list is
        /// kept, so ChangeOwnershipForDocs skips those items.
        /// </summary>
        protected override bool HandleUnauthorizedTypes(List<DocumentItem> docs, List<long> docsWithUnauthorizedTypes)
        {
            DialogResultEx resultCode;
            bool actionDocSelected = (docs.Count == 1 && docs[0].ItemType == DocTypeEnum.Meeting);
            
            if (actionDocSelected)
            {
                resultCode = LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Properties.Resources.InsufficienPrivilegesActionDoc,
                                                      Properties.Resources.InsufficienPrivileges,
                                                      MessageBoxExButtons.YesNoCancel,
                                                      MessageBoxIcon.Warning);
            }
            else
            {
                resultCode = LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Properties.Resources.InsufficienPrivilegesActionItemsOnDocument,
                                                              Properties.Resources.InsufficienPrivileges,
                                                              MessageBoxExButtons.YesNoCancel,
                                                              MessageBoxIcon.Warning);                
            }
            if (resultCode == DialogResultEx.Cancel)
            {
                return true;
            }
            if (resultCode == DialogResultEx.Yes)
            {
                RemoveUnauthorizedTypes(docs, docsWithUnauthorizedTypes);
                docsWithUnauthorizedTypes.Clear();
            }
            if (resultCode == DialogResultEx.No && actionDocSelected)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only new items (negative ItemID) get the current user set as sender, and items whose
        /// DocID is in docIDsToIgnore are left unchanged.
        /// </summary>
        private void ChangeOwnershipForDocs(List<DocumentItem> docs, long userID, List<long> docIDsToIgnore)
        {
            foreach (DocumentItem item in docs)
            {
                if (item.ItemID < 0 && !docIDsToIgnore.Contains(item.Datasource.PrimaryDoc.DocID))
                {
                    CDocHelper.SetFromUser(item.Datasource, userID);
                }
            }
        }

        /// <summary>
        /// Prompts when any owner differs from the current user. Example: owners {current user,
        /// another user}, or just {another user}, make a prompt that lists only the other names,
        /// one per line. When the current user is the only owner, or there are none, None is
        /// returned without a prompt.
        /// </summary>
        private DialogResultEx ValidateOwnership()
        {
            Dictionary<long, string> userNames = CDocHelper.GetUserNamesFromDocItems(_docLogic.DocExtender.DocVariableFacade.DocData.DocumentItems);

            if (userNames.Count > 1 || (userNames.Count == 1 && !userNames.ContainsKey(_docLogic.UserID)))
            {
                string docOwners = string.Empty;
                foreach (KeyValuePair<long, string> userName in userNames)
                {
                    if (userName.Key != _docLogic.UserID)
                        docOwners += userName.Value + Environment.NewLine;
                }

                docOwners = string.Format(Properties.Resources.OwnershipChange, docOwners);
                return LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), docOwners, Properties.Resources.ConfirmationCaption,
                                                MessageBoxExButtons.YesNoCancel, MessageBoxIcon.Warning);
            }
            return DialogResultEx.None;
        }

        #endregion

        /// <summary>
        /// _reloadState holds the flags collected during validation and FixData; with no flag set,
        /// rendering is skipped. The description is set after rendering, so it takes the document's
        /// latest HTML and text.
        /// </summary>
        public override void RenderDocumentAndUpdateDescription()
        {
            if (_reloadState > 0)
            {
                Log.ClientLog.Debug("Refreshing document preview");
                _docLogic.Render(_reloadState);
            }
            SetDocumentDescription();
        }
    }
}
