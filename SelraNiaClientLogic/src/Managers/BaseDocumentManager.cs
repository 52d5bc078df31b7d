/*
 * Manages document windows on top of the generic open-item bookkeeping of BaseManager, for
 * CDocDataSet items only. The base class keeps one controller per user and document ID. This class
 * supplies the loading of documents from the client cache, the timestamp comparison and the ID
 * lookup that the base class needs. It also pulls the newest document versions from the server in
 * pages and hands each page to a caller-supplied callback. Other helpers attach files, duplicate
 * documents, link parents to children and strip disallowed characters. Subclasses must provide the
 * real controllers and the Create overloads, since here these return null or throw.
 */
#region

using System;
using System.Data;
using System.Collections.Generic;
using System.IO;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.Logic.Controllers;
using SelraNia.Client.Logic.Controllers.Documents;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Client.Logic.ServiceAgents.ClientCache;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Client.UI.Utils;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities;
using SelraNia.Shared.Resources;
using DialogResultEx = SelraNia.Client.UI.MessageBoxExLib.DialogResultEx;
using Messages = SelraNia.Shared.Resources.Messages;

#endregion

namespace SelraNia.Client.Logic.Managers
{
    /// <summary>
    /// Implements the <see cref="SelraNia.Client.Common.Interfaces.Managers.IDocumentManager">IDocumentManager interface</see>.
    /// Provides functions for the *.Document namespace.
    /// </summary>
    internal class BaseDocumentManager : BaseManager, IDocumentManager
    {
        #region CTORs

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseDocumentManager"/> class.
        /// </summary>
        protected BaseDocumentManager()
        {
        }

        #endregion

        #region private Methods

        /// <summary>
        /// Cancels a cache removal when the document is still open for that user, so the cached
        /// dataset stays available to its open controller. An already-cancelled request is left
        /// untouched.
        /// </summary>
        private void Instance_BeforeRemoveItem(
            object sender, 
            BaseCacheAgent<DoubleKey, CDocDataSet>.BeforeCacheRemoveEventArgs args)
        {
            // Always true, so the OR below turns Cancel on whenever the document is open.
            bool noOp = true;
            if (!(args.Cancel) && Contains(args.ObjID.PrimaryKey, args.ObjID.SecondaryKey))
            {
                args.Cancel |= noOp;
            }
        }

        #endregion

        #region IDocumentManager INTERFACE METHODS

        /// <inheritdoc />
        virtual public void Init()
        {
        }

        /// <summary>
        /// Returns true only when the user has an entry, that entry holds the document ID, and the
        /// stored controller is not null.
        /// </summary>
        bool Contains(long userID, long docID)
        {
            if (this.openItems.ContainsKey(userID) &&
                this.openItems[userID].ContainsKey(docID) &&
                this.openItems[userID][docID] != null)
            { return true; }

            return false;
        }

        /// <inheritdoc />
        virtual public void PublishDocument(long userID, CDocDataSet doc)
        {
            /* Publish doc to server */
            BaseDocController.UpdateDocument(userID, doc, true);
        }
        /// <inheritdoc />
        virtual public void DeleteDocument(long userID, CDocDataSet doc)
        {
            // BaseManager.OnDeleted raises Deleted and then removes the document from the client
            // cache by its PrimaryDoc ID.
            OnDeleted(new DataSetEventArgs(userID, doc));
        }

        /// <inheritdoc />
        virtual public void OptionsDocument(long userID, CDocDataSet doc)
        {
            // CreateDocController returns null in this class, so this works only in subclasses
            // that return a real controller.
            CreateDocController(userID, doc).OpenOptionsDialog(doc);
        }

        /// <summary>
        /// Returns the ID of all latest <see cref="CDocDataSet"/> version TStamps
        /// </summary>
        /// <returns>All latest <see cref="CDocDataSet"/> with the following fields: ID, VersionTimestamp</returns>
        public EntityIDDataSet GetNewestVersionsMTDs(long userID, EntityIDDataSet exisitingItemsAndTimeStamps)
        {
            // Straight pass-through to the server; the returned set's TStamp column marks deleted
            // entries with values below zero.
            return ClientProxy.Instance.EntityAPI.GetNewestVersionsMTDs(userID, exisitingItemsAndTimeStamps);
        }

        /// <inheritdoc />
        public List<long> GetNewestVersionsMTDsThick(long userID, EntityIDDataSet exisitingItemsAndTimeStamps, ProcessCDocPage progressCallBack)
        {
            // Number of entity IDs sent per GetNewestMTDs call.
            int documentsPageSize;

            //Set the service call page size based on whether it was defined in the ini file
            documentsPageSize = ClientProxy.Instance.ABSettings.Data.PollingSettings.ServerSync.NewDocPageSize;
            // A value of 0 means the setting is absent, so pages fall back to 20 IDs each.
            if (documentsPageSize == 0) { documentsPageSize = 20; }  // if not defined in ini file, use the hard coded size of 20

            //if the callback function was not provided - return null - don't know what to do with data
            if (progressCallBack == null) { return null; } 

            // Timing values used only for the log messages below.
            DateTime callStartTime;
            TimeSpan callsTimeSpan;
            // Holds the documents of one page until they are handed to the callback, then it is
            // cleared.
            List<CDocDataSet> tempResults = new List<CDocDataSet>();

            Log.ClientLog.Debug("Initializing SelraNia Refresh operation");
            Log.ClientLog.Debug("==========================================");

            callStartTime = DateTime.Now;

            List<long> deletedDocsEntityIDs = new List<long>();

            // Gets the full list of entity IDs with their newest timestamps before any document
            // bodies are fetched.
            EntityIDDataSet entityIDLis = this.GetNewestVersionsMTDs(userID, exisitingItemsAndTimeStamps);

            //Looking for marked for deletion items and making a list of them
            foreach (DataRow singleEntityRow in entityIDLis.IDS.Select(entityIDLis.IDS.TStampColumn.ColumnName + "< 0"))
            {
                // Rows selected above have TStamp < 0; their IDs are returned to the caller as
                // deleted documents.
                long? id = ((EntityIDDataSet.IDSRow)(singleEntityRow)).EntityID;

                if (id != null)
                {
                    deletedDocsEntityIDs.Add(((EntityIDDataSet.IDSRow)(singleEntityRow)).EntityID);
                }
            }

            callsTimeSpan = DateTime.Now.Subtract(callStartTime);

            Log.ClientLog.Info("EntityIDLis was downloaded containing " + entityIDLis.IDS.Count.ToString() + " entries - recieved after " + callsTimeSpan.Seconds);

            // Example: 50 entries with 5 marked deleted gives 45 documents reported to the
            // progress callback.
            int activeDocCountToDownload = entityIDLis.IDS.Count - deletedDocsEntityIDs.Count;

            EntityIDDataSet entityIDPage = new EntityIDDataSet();

            // Reset to null after every page so a failed call cannot leave the previous page's
            // documents to be reported again.
            CDocDataSet[] resultPage = null;

            //Notify the process indicator of final docs count to be downloaded
            progressCallBack.Invoke(activeDocCountToDownload, 0, null);

            // Runs one step past the last row (index == Count), so the final partial page is still
            // sent. Example with 45 entries and page size 20: calls are made at index 20 (rows
            // 0-19), at index 40 (rows 20-39) and at index 45 (rows 40-44). With 40 entries, index
            // 40 meets both conditions but makes just one call. With no entries, one call is made
            // with an empty page.
            for (int index = 0; index <= (entityIDLis.IDS.Count); index++)
            {
                //make a service call for EVERY 20th entity (creates a packet of 20  entities+timestamps) AND (one additional iteration to finish the packet of  less than 20 entities) 
                if ((((entityIDPage.IDS.Count % documentsPageSize) == 0) && (entityIDPage.IDS.Count > 0)) || (index == entityIDLis.IDS.Count))
                {
                    // The finally block clears the page even if logging or the callback throws.
                    try
                    {
                        LoggingTimer timer = new LoggingTimer();
                        try
                        {
                            // A failure here is only logged; resultPage stays null, so the page is
                            // skipped and the loop moves to the next one.
                            resultPage = ClientProxy.Instance.EntityAPI.GetNewestMTDs(userID, 0, entityIDPage);
                        }
                        catch (Exception ex)
                        {
                            Log.ClientLog.Debug("Error in web service call 'EntityAPI.GetNewestMTDs'.", ex);
                        }

                        if (resultPage != null)
                        {
                            callsTimeSpan = DateTime.Now.Subtract(callStartTime);

                            Log.ClientLog.Debug(index + ": " + entityIDPage.IDS.Count + " docs requested, ");
                            Log.ClientLog.Debug(resultPage.Length + " results recieved");
                            Log.ClientLog.Debug(timer.End("Page downloaded"));

                            foreach (CDocDataSet singleDoc in resultPage)
                            {
                                tempResults.Add(singleDoc);
                            }

                            callStartTime = DateTime.Now;

                            // The callback gets the total active count, the current loop index and
                            // this page's documents. Returning false stops all further paging, but
                            // the deleted-ID list is still returned.
                            if (!progressCallBack(activeDocCountToDownload, index, tempResults.ToArray()))
                            {
                                Log.ClientLog.Info("Refresh operation was cancelled or encountered errors while processing mail items.");
                                break;
                            }

                            callsTimeSpan = DateTime.Now.Subtract(callStartTime);

                            Log.ClientLog.Debug("SelraNia generated mail items in " + callsTimeSpan.Seconds + " seconds");

                            tempResults.Clear();
                        }
                    }
                    finally
                    {
                        // we want to make it clear in the above try...finally that
                        // resultPage is not used beyond the finally block.
                        resultPage = null;
                        // Emptying the page here lets the modulo test above fire again after the
                        // next full set of rows.
                        entityIDPage.Clear();
                    }
                }

                // Every entry, including those marked deleted, is added to a page. Its timestamp
                // is sent as -1.
                if (index < entityIDLis.IDS.Count)
                {
                    entityIDPage.IDS.AddIDSRow(entityIDLis.IDS[index].EntityID, -1);
                }
            }
            return deletedDocsEntityIDs;
        }
        /// <inheritdoc />
        override public OpenResult Open(long userID, DataSet dsItem)
        {
            // Only document datasets are opened. Any other DataSet gets an empty result and no
            // controller is created or registered.
            if (dsItem is CDocDataSet)
            {
                return base.Open(userID, dsItem);
            }
            else
            {
                return new OpenResult(null);
            }
        }

        /// <inheritdoc />
        virtual public void AttachFile(
            long userID, ref CDocDataSet cDocDataSet, byte[] binFile, string fileName, string description)
        {
            // Any exception is swallowed, so a failure leaves the dataset without the new row and
            // the caller is not told.
            try
            {
                CDocDataSet.AttachmentsRow drAttachments = cDocDataSet.Attachments.NewAttachmentsRow();

                drAttachments.AttachedBy = userID;
                // Unlike the file-path overload, this one does not set AttachedOn.
                drAttachments.AttachType = (int)AttachmentTypeEnum.EMBEDDED;
                drAttachments.Notes = description;
                drAttachments.Name = fileName;
                drAttachments.BinaryData = binFile;

                cDocDataSet.Attachments.AddAttachmentsRow(drAttachments);

            }
            catch (Exception)
            {
            }
        }
        /// <inheritdoc />
        virtual public void AttachFile(
            long userID, ref CDocDataSet cDocDataSet, string fileName, string description)
        {
            // A missing file, or any exception during reading, adds no row and reports nothing.
            try
            {
                if (File.Exists(fileName))
                {
                    CDocDataSet.AttachmentsRow drAttachments = cDocDataSet.Attachments.NewAttachmentsRow();

                    drAttachments.AttachedBy = userID;
                    drAttachments.AttachType = (int)AttachmentTypeEnum.EMBEDDED;
                    drAttachments.Notes = description;
                    // The full path as given is stored as the attachment name.
                    drAttachments.Name = fileName;
                    drAttachments.AttachedOn = System.DateTime.Now;

                    using (FileStream sourceStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    {
                        // read from file into the byte array
                        drAttachments.BinaryData = new byte[sourceStream.Length];
                        // Convert.ToInt32 throws for lengths above int range; the catch below then
                        // drops the attachment.
                        sourceStream.Read(drAttachments.BinaryData, 0, Convert.ToInt32(sourceStream.Length));

                        // close input stream
                        sourceStream.Close();
                    }

                    cDocDataSet.Attachments.AddAttachmentsRow(drAttachments);

                }
            }
            catch (Exception)
            {
            }
        }

        /// <inheritdoc />
        public void RefreshDocument(long userID, CDocDataSet dsUpdatedDoc)
        {
            // Precondition: the document must already be open for this user, because the
            // dictionary indexer is used directly. The merge happens only if the stored controller
            // is a BaseDocController.
            BaseDocController ctrlDoc = this.openItems[userID][dsUpdatedDoc.Docs[0].DocID] as BaseDocController;
            if (ctrlDoc != null)
            {
                ctrlDoc.MergeDataSource(dsUpdatedDoc);
            }
        }

        /// <inheritdoc />
        virtual public CDocDataSet Create(long userID, long templateId)
        {
            // All four Create overloads throw here; concrete document managers must override them.
            throw new NotImplementedException("BaseDocumentManager can not create a document!!!");
        }
        /// <inheritdoc />
        virtual public CDocDataSet Create(long userID, long templateId, CDocDataSet parentDoc)
        {
            throw new NotImplementedException("BaseDocumentManager can not create a document!!!");
        }
        /// <inheritdoc />
        virtual public CDocDataSet Create(long userID, CTemplateDataset templateDataSet)
        {
            throw new NotImplementedException("BaseDocumentManager can not create a document!!!");
        }
        /// <inheritdoc />
        virtual public CDocDataSet Create(long userID, CTemplateDataset templateDataSet, CDocDataSet parentDoc)
        {
            throw new NotImplementedException("BaseDocumentManager can not create a document!!!");
        }

        #endregion

        #region BaseManager OVERRIDES

        /// <summary>
        /// Sealed so that BaseManager.Open(userID, itemID) always loads through LoadDocument, which
        /// subclasses may override instead.
        /// </summary>
        sealed protected override DataSet LoadItemDataSet(long userID, long itemID)
        {
            return this.LoadDocument(userID, itemID);
        }

        /// <summary>
        /// Loads the document.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="docID">The doc ID.</param>
        /// <returns></returns>
        virtual protected CDocDataSet LoadDocument(long userID, long docID)
        {
            // Reads through the client cache API rather than calling the server directly.
            return ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, docID);
        }
        /// <summary>
        /// Removes the cached document.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="docID">The doc ID.</param>
        public static void RemoveCachedDocument(long userID, long docID)
        {
            // Static so callers can evict a cached document without a manager instance.
            ClientProxy.Instance.CacheAPI.RemoveObject<CDocDataSet>(userID, docID);
        }

        /// <summary>
        /// Returning null makes BaseManager.Open register nothing and return an OpenResult with a
        /// null controller.
        /// </summary>
        override internal BaseController CreateController(long userID, DataSet ds)
        {
            return null;
        }

        /// <inheritdoc />
        virtual internal BaseDocController CreateDocController(long userID, CDocDataSet ds)
        {
            // Subclasses override this to supply the controller used by OptionsDocument.
            return null;
        }

        /// <inheritdoc />
        virtual public CDocDataSet GetDocument(long userID, long docID)
        {
            return ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, docID);
        }
        /// <inheritdoc />
        virtual public CDocDataSet Duplicate(long userID, CDocDataSet dsDoc)
        {
            // Links and responsibles are never copied by this method; only attachments depend on
            // the user's answer.
            bool copyAttachments = false;
            bool copyLinks = false;
            bool copyResponsibles = false;

            // The user is asked only when the document has attachments; otherwise attachments are
            // not copied.
            if (dsDoc.Attachments.Rows.Count > 0)
            {
                switch (MessagesHandler.Instance.AskYesNoCancel(Messages.Confirmations.CopyAttachments))
                {
                    case DialogResultEx.Yes:
                        copyAttachments = true;
                        break;
                    case DialogResultEx.No:
                        copyAttachments = false;
                        break;
                    // Cancel or any other answer aborts and returns null without duplicating.
                    default:
                        return null;
                }
            }

            CDocDataSet duplicatedDocDataSet = DocFactory.Instance.Duplicate(
                userID, dsDoc, copyAttachments, copyLinks, copyResponsibles, false);

            // A null result from the factory is reported to the user, and the null is still
            // returned to the caller.
            if (duplicatedDocDataSet == null)
            {
                ExceptionHandler.Instance.Publish(Messages.Errors.UnexpectedError);
            }
            return duplicatedDocDataSet;
        }
        /// <inheritdoc />
        public void SetParentChildRelation(CDocDataSet parentDoc, CDocDataSet childDoc, bool childCanViewParent)
        {
            // check if the parent is already known by the child
            if (childDoc.DocParents.FindByParentID(parentDoc.Docs[0].DocID) != null)
            { return; }

            // Records the parent on the child with the current time and a new reference value from
            // GuidHelper.
            childDoc.DocParents.AddDocParentsRow(
                parentDoc.Docs[0].DocID,
                parentDoc.Docs[0].Subject,
                childCanViewParent,
                DateTime.Now,
                parentDoc.Docs[0].DocType,
                SelraNia.Common.GuidHelper.CreateReference());

            // Parent fields are copied down only when the child may view the parent and has a
            // negative DocID. controller_Closed below treats a negative DocID as a document that
            // may be evicted from the cache on close.
            if (childCanViewParent && (childDoc.Docs[0].DocID < 0))
            {
                if (childDoc.Docs[0].IsSubjectNull() || childDoc.Docs[0].Subject == string.Empty)
                {
                    // Only an empty subject is filled. Example: parent subject "Budget" gives
                    // child subject "Budget>>". A null parent subject gives an empty string,
                    // without the ">>" suffix.
                    childDoc.Docs[0].Subject =
                        parentDoc.Docs[0].IsSubjectNull() ? string.Empty : parentDoc.Docs[0].Subject + ">>";
                }

                // Meeting parents pass no description to their children.
                if (parentDoc.Docs[0].DocType != (int)DocTypeEnum.Meeting)
                {
                    if (childDoc.Docs[0].IsDescriptionHTMLNull()
                        || childDoc.Docs[0].DescriptionHTML == string.Empty)
                    {
                        childDoc.Docs[0].DescriptionHTML = parentDoc.Docs[0].IsDescriptionHTMLNull()
                                                               ? string.Empty
                                                               : parentDoc.Docs[0].DescriptionHTML;
                    }

                    if (childDoc.Docs[0].IsDescriptionTextNull()
                        || childDoc.Docs[0].DescriptionText == string.Empty)
                    {
                        childDoc.Docs[0].DescriptionText = parentDoc.Docs[0].IsDescriptionTextNull()
                                                               ? string.Empty
                                                               : parentDoc.Docs[0].DescriptionText;
                    }
                }

                // Start and due dates are inherited only for a task under a task.
                if (parentDoc.Docs[0].DocType == (int)DocTypeEnum.Task && childDoc.Docs[0].DocType == (int)DocTypeEnum.Task)
                {
                    childDoc.Docs[0].StartDate = parentDoc.Docs[0].StartDate;
                    childDoc.Docs[0].DueDate = parentDoc.Docs[0].DueDate;
                }
            }

        }

        /// <summary>
        /// Returns an empty string for null or empty input, so callers never get null back.
        /// </summary>
        static public string ClearInvalidCharacters(string stringToClear)
        {
            if (string.IsNullOrEmpty(stringToClear))
            {
                return string.Empty;
            }

            // Replace the vertical tab with space (one, not two)
            stringToClear = stringToClear.Replace("\v", " ");

            //Split by the disallowed characters and then join (the disallowed ones missing)
            string[] lines = stringToClear.Split(new string[]{"\a","\x01", "&#x1;", "&#x2;", "&#x3;", "&#x4;", "&#x5;", "&#x6;", "&#x7;", "&#x8;", "&#x01;", "&#x02;", "&#x03;", "&#x04;", "&#x05;", "&#x06;", "&#x07;", "&#x08;"},StringSplitOptions.RemoveEmptyEntries);
            // Joining with a null separator just concatenates the pieces, which drops every listed
            // sequence. Example: "A&#x1;B" becomes "AB". RemoveEmptyEntries does not change the
            // joined result.
            return String.Join(null, lines);
        }

        override protected void controller_IDChange(object sender, ConrollerIdChangeEventArgs e)
        {
            base.controller_IDChange(sender, e);
        }

        /// <summary>
        /// The base handler runs first; it disposes and unregisters the controller and raises
        /// Closed.
        /// </summary>
        override protected void controller_Closed(object sender, DataSetEventArgs e)
        {
            base.controller_Closed(sender, e);

            CDocDataSet dsDoc = e.Data as CDocDataSet;

            // Documents with a negative ID are evicted from the cache. The base handler returns
            // early for IDs 0 and -1, but this eviction still runs afterwards.
            if ((dsDoc != null) && (dsDoc.Docs.Rows.Count > 0) && (dsDoc.Docs[0].DocID < 0))
            {
                ClientProxy.Instance.CacheAPI.RemoveObject<CDocDataSet>(e.UserID, dsDoc.Docs[0].DocID);
            }
        }

        #endregion

        #region MAIL FUNCTIONS

        #region DECLARATIONS

        /// <inheritdoc />
        public event EventHandler<DataSetEventArgs> SendMail;

        #endregion

        #region ONTRIGGERS

        /// <summary>
        /// Raises the <see cref="E:SendMail"/> event.
        /// </summary>
        /// <param name="args">The <see cref="SelraNia.Client.Common.DataSetEventArgs"/>.</see></param>
        virtual protected void OnSendMail(DataSetEventArgs args)
        {
            // Copy-free null check; a handler removed on another thread between the test and the
            // call is not guarded against here.
            if (SendMail != null)
            {
                SendMail(this, args);
            }
        }

        #endregion

        #region RAISERS

        /// <summary>
        /// Raises the send mail event.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="ds">The data set.</param>
        internal void RaiseSendMailEvent(long userID, DataSet ds)
        {
            // Internal entry point so controllers in this assembly can trigger SendMail with a
            // user and dataset.
            OnSendMail(new DataSetEventArgs(userID, ds));
        }

        #endregion

        #endregion

        #region STATICS

        /// <summary>
        /// Gets the user status.
        /// </summary>
        /// <param name="docDataSet">The doc data set.</param>
        /// <returns></returns>
        internal static StatusEnum GetDocumentStatusForCurrentUser(CDocDataSet docDataSet)
        {
            // Assumes at least one Docs row; an empty table makes the indexer throw.
            return (StatusEnum)docDataSet.Docs[0].UserStatus;
        }

        /// <summary>
        /// Gets the creator id.
        /// </summary>
        /// <param name="docDataSet">The doc data set.</param>
        /// <returns></returns>
        internal static long GetCreatorId(CDocDataSet docDataSet)
        {
            // -1 is returned when the dataset has no Docs rows.
            long creatorId = -1;
            if (docDataSet.Docs.Rows.Count != 0)
            {
                creatorId = docDataSet.Docs[0].CreatedBy;
            }

            return creatorId;
        }
        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Used by BaseManager.Open when an item is already open: a differing TStamp replaces the
        /// controller's DataSource. Both arguments must be CDocDataSet with at least one Docs row.
        /// </summary>
        override protected bool AreTimeStampsDifferent(DataSet dataSet, DataSet dsItem)
        {
            return !((dataSet as CDocDataSet).Docs[0].TStamp == (dsItem as CDocDataSet).Docs[0].TStamp);
        }

        override internal long GetID(DataSet dataSet)
        {
            return CDocDataSetFormatter.GetID(dataSet as CDocDataSet);
        }

        #endregion
    }
}
