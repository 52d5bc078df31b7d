using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Common.View;
using SelraNia.Common;
using SelraNia.Common.Logging;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Common.Meeting;
using SelraNia.Common.Meeting.DocumentVariables;
using Aspose.Words;
using SelraNia.Common.ThirdPartyLicenses;

namespace SelraNia.Client.Logic.Document
{
    /// <summary>
    /// Client-side publish steps: trim the document and its attachments, send it, then detach
    /// attachments deleted during editing.
    /// </summary>
    public class DocumentPublishLogic
    {
        /// <summary>
        /// The Aspose.Words license is applied once per AppDomain, before any document is loaded by
        /// this class.
        /// </summary>
        static DocumentPublishLogic()
        {
            License license = new License();
            license.SetLicense(ThirdPartyLicenses.AsposeWordsLicense);
        }

        /// <summary>
        /// Publishes given item to upper level.
        /// </summary>
        /// <remarks>Do not modify args if the method throws exception.</remarks>
        /// <param name="publishData">Publish data to send with publish request.</param>
        /// <param name="currentItem">The new item.</param>
        /// <param name="failedItemGuids">Failed Guids</param>
        /// <returns>true if publish/save should break, false to continue.</returns>
        public static bool HandleDocumentPublish(PublishMeetingData publishData, ref CDocDataSet currentItem, List<string> failedItemGuids)
        {
            // Each preparation step is wrapped on its own, so a failed cleanup is logged and
            // publishing still goes ahead with the data untrimmed.
            try
            {
                // Remove unrelated users when publishing the meeting
                EntityFormActionsHelper.Instance.RemoveUnRelatedUsers(currentItem);
            }
            catch (System.Exception ex)
            {
                Log.ClientLog.Error("Failed to remove unrelated users from the document", ex);
            }

            // remove deleted attachments
            try
            {
                EntityFormActionsHelper.Instance.RemoveDeletedAttachmentsData(ref currentItem);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to remove deleted attachments data from the document", ex);
            }

            // remove useless attachments from each item to reduce size of file.
            try
            {
                if (publishData.DocumentFile != null)
                {
                    // Attachment data is stripped only for items whose Guid is not in
                    // failedItemGuids; items listed there keep their attachment table.
                    publishData.DocumentFile = RemoveUnnecessaryAttachments(publishData.DocumentFile, failedItemGuids);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Couldn't update document file before publish", ex);
            }

            // call publish
            try
            {
                // This is the only step whose failure reaches the caller. currentItem is replaced
                // only when the call returns, so it keeps its trimmed state if the call throws.
                currentItem = ClientProxy.Instance.EntityAPI.Document.PublishDocument(currentItem, publishData.CreateDocumentPublishData());
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to publish document. ID: " + currentItem.PrimaryDoc.DocID + " Subject: " + currentItem.PrimaryDoc.Subject, ex);
                throw;
            }

            // physically remove attachments that removed in shace after publishing. 
            List<string> detachableGuids = new List<string>();
            // Only the keys of DeletedGUIDs are sent to be detached. DetachFromDocument is still
            // called with an empty list when nothing was deleted.
            if (publishData.DeletedGUIDs != null && publishData.DeletedGUIDs.Count > 0)
            {
                foreach (KeyValuePair<string, string> item in publishData.DeletedGUIDs)
                {
                    detachableGuids.Add(item.Key);
                }
            }
            try
            {
                ClientProxy.Instance.EntityAPI.Document.DetachFromDocument(publishData.UserID, currentItem.PrimaryDoc.Reference, detachableGuids);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to remove deleted guids from ActionDoc", ex);
            }

            // Every path that does not throw returns false, so callers always continue.
            return false;
        }

        /// <summary>
        /// Publishes given single document.
        /// </summary>
        /// <remarks>Do not modify args if the method throws exception.</remarks>
        /// <param name="publishData">Publish data to send with publish request.</param>
        /// <param name="currentItem">The currentItem to publish in 'out' manner.</param>
        /// <param name="itemIndex">Position of current item.</param>
        /// <returns><c>true</c> if operation should break, <c>false</c> if it should continue.</returns>
        public static bool PublishSingleItem(PublishMeetingData publishData, ref CDocDataSet currentItem, int itemIndex)
        {
            try
            {
                // Remove unrelated users when publishing the meeting
                EntityFormActionsHelper.Instance.RemoveUnRelatedUsers(currentItem);
            }
            catch (System.Exception ex)
            {
                Log.ClientLog.Error("Failed to remove unrelated users from item " + currentItem.PrimaryDoc.DocID, ex);
            }

            // If either the publish data or the item has the Save action, the item is only saved,
            // not published.
            if (publishData.DocSendAction == DocSendActionEnum.Save || currentItem.SendAction == DocSendActionEnum.Save)
            {
                EntityFormActionsHelper.Instance.Save(publishData.UserID, ref currentItem, null);
            }
            else
            {
                EntityFormActionsHelper.Instance.Publish(publishData.UserID, ref currentItem, null);
            }

            // Marks the returned dataset as unchanged so the same edits are not treated as pending
            // again.
            currentItem.AcceptChanges();
            return false;
        }

        /// <summary>
        /// Removes unnecessary attachments from all items of document.
        /// Should be called before publishing.
        /// </summary>
        /// <param name="documentFile">File to update attachments.</param>
        /// <param name="failedItemGuids">Failed Document Item Guids</param>
        /// <returns>Updated document file.</returns>
        private static byte[] RemoveUnnecessaryAttachments(byte[] documentFile, List<string> failedItemGuids)
        {
            using (MemoryStream stream = new MemoryStream(documentFile))
            {
                // get file format
                SaveFormat format = FileFormatUtil.DetectFileFormat(stream).LoadFormat == LoadFormat.Doc ? SaveFormat.Doc : SaveFormat.Docx;

                //load document from stream
                Aspose.Words.Document doc = new Aspose.Words.Document(stream);


                // get operator for document variables
                DocumentVariableManager variableManager = new DocumentVariableManager(new AsposeVariablesReaderWriter(doc));

                // get document data from operator
                DocumentData documentData = variableManager.GetDocumentData();

                // rebuild document items without the attachment table.
                foreach (DocumentItem item in documentData.DocumentItems)
                {
                    // failedItemGuids must not be null whenever a document file is present, or
                    // Contains throws, and the outer catch skips the whole trim.
                    if (!failedItemGuids.Contains(item.ItemGuid))
                        RemoveUnnecessaryAttachmentsFromItem(item);
                }

                // store document data back to bookmarks
                variableManager.StoreDocumentData(documentData);

                // return document file as a byte array
                return GetDocumentAsBytes(doc, format);
            }
        }

        /// <summary>
        /// Clears the attachments table which contain attachments which should not be published.
        /// </summary>
        /// <param name="item">Item to be updated.</param>
        private static void RemoveUnnecessaryAttachmentsFromItem(DocumentItem item)
        {
            // clear attachment table
            item.Datasource.Attachments.Clear();

            // accept changes so, this shouldn't be recognized as a new data
            // calling read/store cycle will not insert the old attachments into bookmarks 
            item.Datasource.Attachments.AcceptChanges();
        }

        /// <summary>
        /// Saves document to byte array formatted in given format.
        /// </summary>
        /// <param name="document">Document to be saved.</param>
        /// <param name="saveFormat">File format.</param>
        /// <returns>Byte data of document file.</returns>
        private static byte[] GetDocumentAsBytes(Aspose.Words.Document document, SaveFormat saveFormat)
        {
            byte[] doc;

            using (MemoryStream stream = new MemoryStream())
            {
                document.Save(stream, saveFormat);
                doc = stream.ToArray();
            }

            return doc;
        }
    }
}
