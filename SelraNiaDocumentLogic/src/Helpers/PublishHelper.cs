/*
 * Prepares a document's items and sends them to the server through a publish class chosen by
 * publish type, and offers helpers that build the lists of updated, deleted and ordered items a
 * publish works with. Publish first attaches plain sub-items to the parent items above them and
 * sets per-item send actions for linear-progress flows. It then runs the publish object's steps in
 * a fixed order: prepare, fix, save, validate, render, build data, mark deleted rows, send. Any
 * failing step returns early with a PublishResult describing the failure. Parent and
 * concurrent-publish checks read the template and user settings through the client API.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SelraNia.Client.API;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;
using SelraNia.Document.Common;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Document.Logic.Publish;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Document.Logic.Helpers
{
    public static class PublishHelper
    {
        /// <summary>
        /// The three shorter overloads all forward to the four-argument Publish, passing a null
        /// docToPublish, DocSendActionEnum.Publish, or both.
        /// </summary>
        public static PublishResult Publish(DocumentLogic document, DocumentPublishType publishType)
        {
            return Publish(document, publishType, null, DocSendActionEnum.Publish);
        }

        public static PublishResult Publish(DocumentLogic document, DocumentPublishType publishType, DocSendActionEnum sendAction)
        {
            return Publish(document, publishType, null, sendAction);
        }

        public static PublishResult Publish(DocumentLogic document, DocumentPublishType publishType, DocumentItem docToPublish)
        {
            return Publish(document, publishType, docToPublish, DocSendActionEnum.Publish);
        }

        public static PublishResult Publish(DocumentLogic document, DocumentPublishType publishType, DocumentItem docToPublish, DocSendActionEnum sendAction)
        {
            // ApplyParentItems and ApplyLinearProgress run before the publish class is created.
            // Their changes to relations, item statuses and send actions are therefore already in
            // the data when preparation, validation and CreateDataForPublish run.
            Log.ClientLog.Info("Parent items");
            ApplyParentItems(document);
            Log.ClientLog.Info("Linear progress");
            ApplyLinearProgress(document.DocData, document.UserID);

            PublishResult retVal = new PublishResult();

            Log.ClientLog.Info("Publish started");
            BasePublish publish = PublishFactory.GetPublishClass(publishType, document, docToPublish);

            Log.ClientLog.Debug("Preparing for publish");
            publish.PrepareForPublish(sendAction);

            Log.ClientLog.Debug("Fixing data");
            publish.FixData();

            document.DocExtender.DocVariableFacade.SerializeChangedItems();

            bool success = true;
            // Only an attachment publish saves, and only when the document is unsaved or has no path
            // yet. In every other case success stays true.
            if (publishType == DocumentPublishType.Attachment && (!document.DocExtender.IsSaved || string.IsNullOrEmpty(document.DocExtender.GetPath())))
            {
                Log.ClientLog.Debug("Saving document");
                success = publish.SaveDocument();
            }

            // SetDocumentSubject runs for every attachment publish, even when the save just above
            // failed, because the success check comes after it.
            if (publishType == DocumentPublishType.Attachment)
            {
                publish.SetDocumentSubject();
            }

            if (!success)
            {
                retVal.PublishedSuccessfully = false;
                return retVal;
            }

            Log.ClientLog.Debug("Run validations");
            // The && short-circuits, so the linear-progress confirmation prompt appears only when
            // RunValidations passes, and a Cancel there counts as a validation failure.
            success = publish.RunValidations(sendAction) && ConfirmLinearProgress(document.DocData, sendAction);

            if (!success)
            {
                retVal.PublishedSuccessfully = false;
                retVal.HasValidationErrors = true;
                return retVal;
            }

            Log.ClientLog.Debug("Updating status");
            // Reached only when saving, validation and confirmation all succeed, so an early
            // return leaves item statuses and the rendered description unchanged.
            document.UpdateItemStatuses();

            Log.ClientLog.Debug("Render and update description");
            publish.RenderDocumentAndUpdateDescription();

            Log.ClientLog.Debug("Creating data for publish");
            success = publish.CreateDataForPublish();
            if (!success)
            {
                retVal.PublishedSuccessfully = false;
                return retVal;
            }

            publish.PublishData.DocSendAction = sendAction;

            Log.ClientLog.Debug("Setting deleted rows");
            // Runs after CreateDataForPublish so it can work on the ItemsToUpdate and DeletedGUIDs
            // that PublishData now holds, just before the data is sent.
            SetDeletedRows(publish.PublishData);

            Log.ClientLog.Debug("Publishing to server");
            publish.Publish(publish.PublishData.UserID, publish.PublishData);
            
            Log.ClientLog.Info("Publish finished");
            // On success retVal is returned as constructed; its flags are set only on the
            // early-return failure paths above.
            return retVal;
        }

        /// <summary>
        /// Any exception from the entity publish is caught and logged with the item's subject, and
        /// reported as PublishedSuccessfully = false instead of propagating.
        /// </summary>
        public static PublishResult PublishSingleItem(long userID, CDocDataSet cDoc)
        {
            PublishResult retVal = new PublishResult();
            try
            {
                EntityFormActionsHelper.Instance.Publish(userID, ref cDoc, null);
            }
            catch (Exception ex)
            {
                retVal.PublishedSuccessfully = false;
                Log.ClientLog.Error("Error in publishing single item: " + cDoc.PrimaryDoc.Subject, ex);
            }

            return retVal;
        }

        /// <summary>
        /// Marks as deleted, inside each dataset being sent, every Docs row whose Reference matches
        /// a key in DeletedGUIDs. If either list is null or empty, nothing is touched.
        /// </summary>
        private static void SetDeletedRows(PublishMeetingData data)
        {
            if (data.ItemsToUpdate == null || data.ItemsToUpdate.Count == 0)
            {
                return;
            }

            if (data.DeletedGUIDs == null || data.DeletedGUIDs.Count == 0)
            {
                return;
            }

            // Matching rows are collected first and deleted after the inner loop. Calling Delete
            // while enumerating could change the Docs collection, because an Added row is removed
            // outright.
            List<DataRow> toDelete = new List<DataRow>();
            foreach (var item in data.ItemsToUpdate)
            {
                foreach (CDocDataSet.DocsRow row in item.Docs)
                {
                    // Rows already Deleted or with a null Reference are skipped. For example, with
                    // DeletedGUIDs keys A and B, a row whose Reference is B is deleted and one
                    // whose Reference is C is left alone.
                    if (row.RowState != DataRowState.Deleted
                    && !row.IsReferenceNull()
                    && data.DeletedGUIDs.Exists(x => row.Reference.Equals(x.Key)))
                    {
                        toDelete.Add(row);
                    }
                }

                // The list is cleared after each item, so rows from one dataset are never deleted
                // again while handling the next.
                if (toDelete.Count > 0)
                {
                    toDelete.ForEach(x => x.Delete());
                    toDelete.Clear();
                }
            }
        }

        /// <summary>
        /// Returns the datasets that need sending. Every item of type None is included, after a
        /// possible template assignment. Any other item is included only when its status is Dirty.
        /// </summary>
        public static List<CDocDataSet> GetUpdatedList(long userID, List<DocumentItem> items)
        {
            var list = new List<CDocDataSet>();

            for (int i = 0; i < items.Count; i++)
            {
                DocumentItem item = items[i];
                if (item.ItemType == DocTypeEnum.None)
                {
                    // The settings are fetched again for each None item inside the loop, not once
                    // per call.
                    var userSettings = ABClientAPI.IpcProxy.DelegateAgentAPI.GetSettingsByUser(userID);

                    // When the user's settings forbid untyped items and none has a template yet,
                    // the first favorite NonType template is assigned. An empty favorites table
                    // leaves the item without a template.
                    if (!userSettings.AllowNonTypeItems && item.Datasource.PrimaryDoc.CustomTemplateID == 0)
                    {
                        var favoriteTemplates = ClientProxy.Instance.DelegateAgentAPI.GetFavoriteTemplatesTableFromSettings(userID, DocTypeEnum.None).Rows;
                        if (favoriteTemplates != null && favoriteTemplates.Count > 0)
                        {
                            // Only a first row of type FavoriteTemplatesRow is used. A row of
                            // another type leaves the item's template ID at 0, and the item is
                            // still added.
                            if (favoriteTemplates[0] is CSettingsDataSet.FavoriteTemplatesRow favoriteTemplate)
                            {
                                item.Datasource.PrimaryDoc.CustomTemplateID = favoriteTemplate.TemplateID;
                                item.Datasource.PrimaryDoc.CustomTemplateName = favoriteTemplate.Name;
                            }
                        }
                    }
                    
                    list.Add(item.Datasource);
                }
                else if (item.Status == DocumentItemStatus.Dirty)
                {
                    list.Add(item.Datasource);
                }
            }

            return list;
        }
        
        /// <summary>
        /// Builds (Reference, Subject) pairs from the primary doc of each item whose status is
        /// Deleted. It returns an empty list when DocData is null or has no items.
        /// </summary>
        public static List<KeyValuePair<string, string>> GetDeletedList(DocumentLogic documentLogic)
        {
            var retVal = new List<KeyValuePair<string, string>>();
            if (documentLogic.DocData == null || documentLogic.DocData.DocumentItems.Count == 0)
            {
                return retVal;
            }
            
            foreach (var item in documentLogic.DocData.DocumentItems)
            {
                if (item.Status == DocumentItemStatus.Deleted)
                {
                    retVal.Add(new KeyValuePair<string, string>(item.Datasource.PrimaryDoc.Reference, item.Datasource.PrimaryDoc.Subject));
                }
            }

            return retVal;
        }

        /// <summary>
        /// Collects the primary-doc Reference of every item, deleted ones included. It returns an
        /// empty list when DocData is null or has no items.
        /// </summary>
        public static List<string> GetItemsOnDocument(DocumentLogic documentLogic)
        {
            var retVal = new List<string>();
            if (documentLogic.DocData == null || documentLogic.DocData.DocumentItems.Count == 0)
            {
                return retVal;
            }

            foreach (var item in documentLogic.DocData.DocumentItems)
            {
                retVal.Add(item.Datasource.PrimaryDoc.Reference);
            }

            return retVal;
        }

        /// <summary>
        /// Returns a list of DocumentItem where the main item is the first element, other items follow in the order they appear in the document
        /// Note: this is relevant doc type
        /// </summary>
        /// <param name="docLogic"></param>
        /// <returns></returns>
        public static List<DocumentItem> GetOrderedDocumentItems(DocumentLogic docLogic)
        {
            ExceptionHelper.ThrowIfArgumentNull(docLogic, "docLogic");

            var retVal = new List<DocumentItem>();
            // The header edit area's item is always placed first and is added without a null
            // check. The other entries follow the order GetAllEditAreas returns.
            retVal.Add(docLogic.HeaderEditArea.DocItem);
            foreach (var edit in docLogic.DocExtender.GetAllEditAreas())
            {
                var item = CDocHelper.FindItemInList(docLogic.DocExtender.DocVariableFacade.DocData.DocumentItems, edit.DocGuid);
                // Edit areas with no matching item, or whose item's datasource is a document, are
                // skipped.
                if (item != null && !item.Datasource.IsDocument)
                {
                    retVal.Add(item);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Sets the correct ordinal for all of the subitems on the main item
        /// </summary>
        /// <param name="cdocsToUpdate"></param>
        /// <param name="docItems"></param>
        public static void SetPrimaryDocOrdinals(ref List<CDocDataSet> cdocsToUpdate, List<DocumentItem> docItems)
        {
            Log.ClientLog.Debug(@"Entering SetPrimaryDocOrdinals");
            var ordinal = 1;

            Log.ClientLog.Debug(@"SetPrimaryDocOrdinals - getting primary doc");
            //get primary doc from the docItems list
            CDocDataSet primaryDoc = cdocsToUpdate.Find(cdoc => cdoc.IsDocument);
            // When no dataset in cdocsToUpdate is a document, nothing changes. The list itself is
            // never replaced; only Ordinal values in the found dataset's Docs rows are changed.
            if (primaryDoc != null)
            {
                Log.ClientLog.Debug(@"SetPrimaryDocOrdinals - primary doc found, guid: " + primaryDoc.PrimaryDoc.Reference);
                foreach (DocumentItem itm in docItems)
                {
                    if (itm.Datasource.IsDocument) continue; //we are only interested in the subitems

                    var docId = itm.ItemID;
                    var subject = itm.Datasource.PrimaryDoc.Subject;

                    Log.ClientLog.Debug(@"SetPrimaryDocOrdinals - setting ordinal: " + ordinal + @" to item: " + subject);
                    //find the item's CDocs row in the primary doc's CDocs dataset
                    var itmRow = primaryDoc.Docs.FindByDocID(docId);
                    // The ordinal advances only when a row is found. For sub-items B, C, D where C
                    // has no row in the primary doc, B gets 1 and D gets 2.
                    if (itmRow != null)
                    {
                        Log.ClientLog.Debug(@"SetPrimaryDocOrdinals - found item " + subject + @" in primary doc's DS, setting new ordinal: " + ordinal);
                        itmRow.Ordinal = ordinal;
                        ordinal++;
                    }
                }
            }
            Log.ClientLog.Debug(@"Exiting SetPrimaryDocOrdinals");
        }

        /// <summary>
        /// Asks for confirmation only when the main item uses the linear-progress flow and the
        /// document holds more than one item; otherwise it returns true. A Save action shows the
        /// save wording, and only OK returns true.
        /// </summary>
        private static bool ConfirmLinearProgress(DocumentData data, DocSendActionEnum sendAction)
        {
            if (data.GetMainItem().Datasource.FlowType == FlowType.LinearProgress && data.DocumentItems.Count > 1)
            {
                string message = Messages.Information.ConfirmLinearProgress;
                if (sendAction == DocSendActionEnum.Save)
                {
                    message = Messages.Information.ConfirmLinearProgressSave;
                }
                
                return LocalizedMessageBox.Show(message, Captions.SelraNia, MessageBoxExButtons.OKCancel) == DialogResultEx.OK;
            }

            return true;
        }

        /// <summary>
        /// For a linear-progress main item, gives each sub-item a send action, walking the ordered
        /// sub-items. New items (DocID &lt; 0) get Publish until a parent item appears after the
        /// first found item; every other item gets Save. For example, with P1 (parent, new), T1
        /// (new), T2 (existing), P2 (parent, new) and T3 (new): P1 and T1 get Publish, and T2, P2
        /// and T3 get Save.
        /// </summary>
        private static void ApplyLinearProgress(DocumentData data, long userID)
        {
            DocumentItem main = data.GetMainItem();
            if (main.Datasource.FlowType != FlowType.LinearProgress)
                return;

            List<CDocDataSet.DocsRow> list = main.Datasource.GetOrderedSubItems();

            bool first = true;
            bool isParentAlreadyApplied = true; //sets to false after a parent has been found

            for (int i = 0; i < list.Count; i++)
            {
                // Deleted rows are skipped, and a row with no matching item changes neither first
                // nor the flag.
                if (list[i].RowState == DataRowState.Deleted)
                    continue;

                DocumentItem item = data.GetItemByRef(list[i].Reference);
                if (item != null && isParentAlreadyApplied)
                {
                    // The first found item may itself be a parent without stopping the run. Any
                    // later parent clears isParentAlreadyApplied, so it and every following item
                    // fall through to Save.
                    if (isParentAlreadyApplied && !first && isParentItem(userID, item)) //stops LinearProgress After a parent has been found
                        isParentAlreadyApplied = false;
                    
                    if (isParentAlreadyApplied)
                    {
                        first = false;
                        
                        if (isParentItem(userID, item)) // for Parent with a Concurrent Publish
                            IsConcurrentPublish(userID, item.Datasource);

                        // The continue skips the Save assignment below, so the new item keeps
                        // Publish.
                        if (item.Datasource.PrimaryDoc.DocID < 0)
                        {
                            item.Datasource.SendAction = DocSendActionEnum.Publish; //a new doc should always be sent, since its in progress and the next one wont be sent
                            continue;
                        }
                    }
                }

                if (item != null)
                {
                    item.Datasource.SendAction = DocSendActionEnum.Save;
                }
            }
        }

        private static bool isParentItem(long userID, DocumentItem item)
        {
            return IsParentItem(userID, item.Datasource);
        }

        /// <summary>
        /// Returns true only when the item's custom template is found, has at least one template
        /// row, and that first row's IsParentItem is non-null and true. A missing template or a
        /// null value gives false.
        /// </summary>
        public static bool IsParentItem(long userID, CDocDataSet item)
        {
            bool isParent = false;
            var template = ABClientAPI.TemplateManager.GetTemplate(userID, item.PrimaryDoc.CustomTemplateID);

            if (template != null && template.Template != null && template.Template.Rows.Count > 0
                && !template.Template[0].IsIsParentItemNull() && template.Template[0].IsParentItem)
            {
                isParent = true;
            }

            return isParent;
        }

        /// <summary>
        /// Returns true only when the user's LinearProgressConcurrentPublishFieldID setting is
        /// above -1 and the item holds exactly one custom field row for that field with IntValue 1.
        /// </summary>
        public static bool IsConcurrentPublish(long userID, CDocDataSet item)
        {
            Log.ClientLog.Debug("IsConcurrentPublish - Checking if doc " + item.PrimaryDoc.DocID + " with a true concurrent publish field");
            bool isConcurrentPublish = false;

            if (item != null)
            {
                var userSettings = ABClientAPI.IpcProxy.DelegateAgentAPI.GetSettingsByUser(userID);
                long LinearProgressConcurrentPublishFieldID = userSettings.LinearProgressConcurrentPublishFieldID;
                Log.ClientLog.Debug("IsConcurrentPublish - setting for LinearProgressConcurrentPublishFieldID :" + LinearProgressConcurrentPublishFieldID);
                // A setting of -1 or lower turns the check off, so the result stays false.
                if (LinearProgressConcurrentPublishFieldID > -1)
                {
                    var concurrentPublishFields = item.GetCustomFieldRowsByFieldId(LinearProgressConcurrentPublishFieldID);
                    // Zero rows, or more than one row, for the field also give false, whatever
                    // their values.
                    if (concurrentPublishFields.Length == 1)
                    {
                        if (concurrentPublishFields[0].IntValue == 1)
                        {
                            isConcurrentPublish = true;
                        }
                    }
                }
            }

            Log.ClientLog.Debug("IsConcurrentPublish - concurrentPublishField is " + isConcurrentPublish.ToString());
            return isConcurrentPublish;
        }

        /// <summary>
        /// sets the main item as parent of any child items
        /// checks if parent item changed fields of the subitems that childs to it.
        /// add subitem to document using main item to call add sub item.
        /// </summary>
        /// <param name="data"></param>
        private static void ApplyParentItems(DocumentLogic data)
        {
            if (data == null || data.DocData == null)
            {
                Log.ClientLog.Debug("ApplyParentItems - data is not valid");
                return;
            }

            // The main item is skipped in the walk below and is used later as the source when
            // sub-item fields are compared with and copied from it.
            DocumentItem main = data.DocData.GetMainItem();
            Log.ClientLog.Debug("ApplyParentItems - got main item with guid: " + main.ItemGuid);
            CTemplateDataset template;

            DocumentItem parentItem = null;

            // A fresh dictionary is built on every call, so references gathered in one publish
            // never carry into the next.
            var FieldsFromDocParentEntitiesDic = GetFieldsFromDocParentEntitiesDic();
            
            // Edit areas are walked in document order, and parentItem keeps the most recent
            // parent. Each non-parent item is therefore attached to the nearest parent above it,
            // and items before any parent are not attached.
            foreach (IEditArea edit in data.DocExtender.GetAllEditAreas())
            {
                if (edit.DocGuid == main.ItemGuid)
                    continue; // this is the main item

                Log.ClientLog.Debug("ApplyParentItems - getting item with guid: " + edit.DocGuid);
                DocumentItem item = data.DocData.GetItemByRef(edit.DocGuid);
                Log.ClientLog.Debug("ApplyParentItems - got item with guid: " + edit.DocGuid);
                if (item == null)
                    continue;

                if (item.Status == DocumentItemStatus.Deleted)
                    continue; // no reason to set a parent to an item that wont be sent
                
                Log.ClientLog.Debug("ApplyParentItems - check parent item " + item.Datasource.PrimaryDoc.CustomTemplateID);
                if (isParentItem(data.UserID, item))
                {
                    Log.ClientLog.Debug("ApplyParentItems - found parent item " + item.Datasource.PrimaryDoc.DocID);
                    parentItem = item;
                }
                else
                {
                    if (parentItem != null)
                    {
                        Log.ClientLog.Debug("ApplyParentItems - getting template " + item.Datasource.PrimaryDoc.CustomTemplateID);
                        template = ABClientAPI.TemplateManager.GetTemplate(data.UserID, item.Datasource.PrimaryDoc.CustomTemplateID); // if parent is found move the current item to it
                        Log.ClientLog.Debug("ApplyParentItems - updating parent found to item " + item.Datasource.PrimaryDoc.DocID);
                        // When the parent relation is added, the item's TO users are also added as
                        // recipients of the parent. The item is marked Dirty so GetUpdatedList
                        // includes it.
                        if (RelationHelper.AddDocumentAsParent(item.Datasource, parentItem.Datasource))
                        {
                            Log.ClientLog.Debug("ApplyParentItems - added succesfully");
                            foreach (CDocDataSet.UsersRow as_ in item.Datasource.GetTOUsersRows())
                            {
                                Log.ClientLog.Debug("ApplyParentItems - setting as to: " + as_.Email);
                                CDocHelper.SetAsToUser(parentItem.Datasource, as_); // add the subItem as a parent item recipient
                            }
                            
                            item.Status = DocumentItemStatus.Dirty; // even if the parent item wasnt modified, since TO user has been changed, it needs to be published
                        }
                        
                        Log.ClientLog.Debug("ApplyParentItems - updating child to parent: " + item.Datasource.PrimaryDoc.DocID);
                        // The item is added as a sub-item of the parent, and global fields are
                        // copied, whether or not AddDocumentAsParent returned true.
                        RelationHelper.AddSubItemToDocument(parentItem.Datasource, item.Datasource); // add it as subitem

                        Log.ClientLog.Debug("ApplyParentItems - Copy Global Fields From Parent");
                        CopyGlobalFieldsFromParent(template, item, parentItem); // copy custom fields from parent to subitem
                    }

                    // Applies to any non-parent task under a meeting main item, whether or not a
                    // parent was found, but only when the task is new, Draft or Rejected.
                    if (main != null && main.Datasource.PrimaryDoc.DocType == (int)DocTypeEnum.Meeting && item.Datasource.PrimaryDoc.DocType == (int)DocTypeEnum.Task)
                    {
                        if (item.Datasource.PrimaryDoc.DocID < 0 || item.Datasource.PrimaryDoc.Status == (int)StatusEnum.Draft || item.Datasource.PrimaryDoc.Status == (int)StatusEnum.Rejected)
                        {
                            // An exception in one comparison is logged and skips that item's
                            // remaining comparisons, but the walk goes on to the next edit area.
                            try
                            {
                                if (DocFactory.Instance.StartDateFromDocParentDifferent(item.Datasource, main.Datasource))
                                {
                                    FieldsFromDocParentEntitiesDic["StartDate"].References.Add(edit.DocGuid);
                                }

                                if (DocFactory.Instance.RecipientsFromDocParentDifferent(item.Datasource, main.Datasource))
                                {
                                    FieldsFromDocParentEntitiesDic["Recipients"].References.Add(edit.DocGuid);
                                }

                                if (DocFactory.Instance.CreatorFromDocParentDifferent(item.Datasource, main.Datasource))
                                {
                                    FieldsFromDocParentEntitiesDic["Creator"].References.Add(edit.DocGuid);
                                }
                            }
                            catch (Exception exc)
                            {
                                Log.ClientLog.Error($"Error in Checking for Fields from parent for doc: {item.Datasource.PrimaryDoc.Subject}", exc);
                            }
                        }
                    }
                }
            }
            if (main != null)
            {
                foreach (var key in FieldsFromDocParentEntitiesDic.Keys)
                {
                    try
                    {
                        // The Yes/No prompt is shown once per field kind that has at least one
                        // differing item, not once per item. An exception in one kind is logged,
                        // and the loop moves on to the next key.
                        if(FieldsFromDocParentEntitiesDic[key].References.Count > 0 
                           && LocalizedMessageBox.Show(FieldsFromDocParentEntitiesDic[key].Msg, 
                               Captions.SelraNia, MessageBoxExButtons.YesNo ) == DialogResultEx.Yes)
                        {
                            foreach (var reference in FieldsFromDocParentEntitiesDic[key].References)
                            {
                                DocumentItem subItem = data.DocData.GetItemByRef(reference);
                                // On Yes, each referenced item's Datasource is replaced by the
                                // dataset the update delegate returns for it and the main item.
                                subItem.Datasource = FieldsFromDocParentEntitiesDic[key].UpdateFunc.Invoke(subItem.Datasource, main.Datasource);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Log.ClientLog.Error($"Error while Updating {key} from Parent Doc", e);
                    }
                }


            }

        }

        /// <summary>
        /// The keys StartDate, Recipients and Creator must match the strings indexed in
        /// ApplyParentItems. Each entry pairs an empty reference list with the prompt text and the
        /// delegate that copies that field from the main item.
        /// </summary>
        private static Dictionary<string, SelraNia.Client.Common.Document.FieldsFromDocParentEntity> GetFieldsFromDocParentEntitiesDic()
        {
            return new Dictionary<string, Client.Common.Document.FieldsFromDocParentEntity>
            {
                {
                    "StartDate", new Client.Common.Document.FieldsFromDocParentEntity()
                    {
                        References = new List<string>(),
                        Msg = Messages.Validations.StartDateFromDocParentDiffernetInSubItems,
                        UpdateFunc = DocFactory.Instance.StartDateFromDocParent
                    }
                },
                {
                    "Recipients", new Client.Common.Document.FieldsFromDocParentEntity()
                    {
                        References = new List<string>(),
                        Msg = Messages.Validations.RecipientsFromDocParentDiffernetInSubItems,
                        UpdateFunc = DocFactory.Instance.RecipientsFromDocParent
                    }
                },
                {
                    "Creator", new Client.Common.Document.FieldsFromDocParentEntity()
                    {
                        References = new List<string>(),
                        Msg = Messages.Validations.CreatorFromDocParentDiffernetInSubItems,
                        UpdateFunc = DocFactory.Instance.CreatorFromDocParent
                    }
                }
            };
        }

        private static void CopyGlobalFieldsFromParent(CTemplateDataset template, DocumentItem item, DocumentItem parentItem)
        {
            // The DontCopyGlobalFieldsFromParentItem document setting turns this copying off
            // entirely.
            if (ClientProxy.Instance.ABSettings.Document.DontCopyGlobalFieldsFromParentItem)
            {
                return;
            }

            var nonEmptyCreatorFields = item.Datasource.GetCreatorFields(template);
            if (nonEmptyCreatorFields == null || nonEmptyCreatorFields.Length == 0)
            {
                return;
            }

            foreach (CDocDataSet.CustomFieldsRow customField in nonEmptyCreatorFields)
            {
                // Only the fields GetCreatorFields returns whose display string is null or empty
                // are filled from the parent.
                if (customField.IsFieldDisplayStringNull() || string.IsNullOrEmpty(customField.FieldDisplayString))
                {
                    // The parent's value is looked up by the DocID of the parent's first Docs row,
                    // the same FieldID, and principal 0.
                    CDocDataSet.CustomFieldsRow parentField = parentItem.Datasource.CustomFields.FindByDocIDFieldIDPrincipalID(parentItem.Datasource.Docs[0].DocID, customField.FieldID, 0);
                    if (parentField != null)
                    {
                        try
                        {
                            // ItemArray returns a new array, so overwriting index 0 with the
                            // child's DocID re-targets the values at the child without changing
                            // the parent row.
                            var array = parentField.ItemArray;
                            array[0] = customField.DocID;
                            // With acceptChanges true, LoadDataRow updates the child's row that
                            // has the same key, or adds one, and leaves it Unchanged. A load
                            // failure is logged and the next field is tried.
                            item.Datasource.CustomFields.LoadDataRow(array, true);
                        }
                        catch (Exception exc)
                        {
                            Log.ClientLog.Error("Error in loading data row", exc);
                        }
                    }
                }
            }
        }
    }
}
