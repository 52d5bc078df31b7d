/*
 * Publishes one document item on its own rather than the whole document. RunValidations adds a
 * type-permission check and a single-document validation for that item on top of the base checks.
 * CreateDataForPublish puts only that item's data into the publish data. Publish sends it, stores
 * the result back in the document's item list, re-renders its edit area and serializes changed
 * items, retrying while the server reports optimistic locking conflicts. The preparation, save and
 * end steps do nothing here.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelraNia.Client.Common.IPC.Exceptions;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.Types;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Document.Logic.Helpers;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using SelraNia.Document.Logic.Properties;
using SelraNia.Common.Helpers;

namespace SelraNia.Document.Logic.Publish
{
    public class SingleActionMailPublish : BaseActionMailPublish
    {
        /// <summary>
        /// Set once by the constructor and read by RunValidations and CreateDataForPublish.
        /// </summary>
        private DocumentItem _docToPublish;

        public SingleActionMailPublish(DocumentLogic documentLogic, DocumentItem docToPublish)
            : base(documentLogic)
        {
            _docToPublish = docToPublish;
        }

        protected override bool ValidateCDocs()
        {
            return true;
        }

        public override bool RunValidations(DocSendActionEnum sendAction)
        {
            if (!base.RunValidations(sendAction))
            {
                return false;
            }

            List<long> docsWithUnauthorizedTypes = new List<long>();
            List<DocumentItem> docs = new List<DocumentItem>();
            docs.Add(_docToPublish);
            // A true result means the user declined to drop the unauthorized type, so validation
            // fails; if the user accepted, the type has been removed and the checks go on.
            if (ValidateTypePermissions(docs, _docLogic.UserID, docsWithUnauthorizedTypes))
            {
                return false;
            }

            // Any custom template still on the item, after a possible removal, is checked here.
            if (!ValidateSingleCDoc(_docToPublish.Datasource))
            {
                return false;
            }

            return true;
        }

        protected override bool HandleUnauthorizedTypes(List<DocumentItem> docs, List<long> docsWithUnauthorizedTypes)
        {
            // Yes removes the types from the listed items and clears the list so publishing
            // continues; No returns true to stop it.
            if (LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Resources.InsufficienPrivilegesActionItem, Resources.InsufficienPrivileges, MessageBoxExButtons.YesNo, MessageBoxIcon.Warning) == DialogResultEx.Yes)
            {
                RemoveUnauthorizedTypes(docs, docsWithUnauthorizedTypes);
                docsWithUnauthorizedTypes.Clear();
                return false;
            }

            return true;
        }

        public override void PrepareForPublish(DocSendActionEnum sendAction)
        { /* NOT necessary */ }

        public override bool SaveDocument()
        {
            // NOT necessary
            return true;
        }

        public override void FixData()
        {
            base.FixData();
        }

        public override bool CreateDataForPublish()
        {
            // Replaces any previous ItemsToUpdate with a one-item list, which Publish reads at
            // index 0.
            _publishData.UserID = _docLogic.UserID;
            _publishData.ItemsToUpdate = new List<CDocDataSet>();
            _publishData.ItemsToUpdate.Add(_docToPublish.Datasource);

            return true;
        }

        public override void EndPublish()
        {
            /* Not Necessary */
        }

        public override void Publish(long userID, PublishMeetingData publishData)
        {
            bool retryPublish = true;
            // currentItem is passed by ref to the numbering, publish and error steps, so after
            // each one it may refer to a different data set.
            CDocDataSet currentItem = publishData.ItemsToUpdate[0];
            int recoveredCount = 0;
            int failedCount = 0;

            while (retryPublish)
            {
                try
                {
                    try
                    {
                        // Numerator bookmarks are filled only for items not yet saved (negative
                        // DocID).
                        if (currentItem.PrimaryDoc.DocID < 0)
                        {
                            CDocDataSet parentDoc = null;
                            CTemplateDataset template = null;

                            // Only the first parent row is used, and only when it points to a
                            // saved parent with a positive id; otherwise numbering runs with a
                            // null parent.
                            if (currentItem != null && currentItem.DocParents != null && currentItem.DocParents.Count > 0 && currentItem.DocParents[0].ParentID > 0)
                            {
                                parentDoc = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, currentItem.DocParents[0].ParentID);
                            }

                            if (currentItem.PrimaryDoc.CustomTemplateID > 0)
                            {
                                template = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, currentItem.PrimaryDoc.CustomTemplateID);
                            }

                            BookmarkHelper.Instance.ReplaceDocNumeratorBookmarks(ref currentItem, parentDoc, template);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A numbering failure is logged and the publish still goes ahead.
                        Log.ClientLog.Error(string.Format("Error in Replacing Numerator bookmarks for Doc {0}", currentItem.PrimaryDoc.Subject), ex);
                    }

                    // The publish call may replace currentItem; AcceptChanges then marks the
                    // returned data as unchanged, so later serialization starts from the published
                    // state.
                    EntityFormActionsHelper.Instance.Publish(userID, ref currentItem, null);
                    currentItem.AcceptChanges();

                    try
                    {
                        // Relations are recovered against all item docs; a failure is logged at
                        // debug level and does not fail the publish.
                        RelationHelper.RecoverBrokenRelationships(currentItem, _docLogic.GetAllItemDocs(), out recoveredCount, out failedCount);
                        currentItem.AcceptChanges();
                    }
                    catch (Exception ex)
                    {
                        Log.ClientLog.Debug("Error while recovering relation links.", ex);
                    }

                    // The published data replaces the old entry in the document's item list before
                    // rendering, so the edit area found by the primary doc's Reference renders the
                    // new values.
                    CDocHelper.ReplaceDocInList(_docLogic.DocExtender.DocVariableFacade.DocData.DocumentItems, currentItem);

                    EditAreaLogic editLogic = new EditAreaLogic(_docLogic, _docLogic.DocExtender.GetEditAreaByGuid(currentItem.PrimaryDoc.Reference));

                    if (editLogic != null)
                    {
                        editLogic.Render(false, false, false, -1, true);
                    }

                    _docLogic.DocExtender.DocVariableFacade.SerializeChangedItems();

                    // Cleared before the success message, so the loop ends after this pass.
                    retryPublish = false;

                    LocalizedMessageBox.Show(WindowHelper.GetWordWindow(), Messages.Information.ActionMailSentSuccessfully, Captions.SelraNia);
                }
                catch (Exception ex)
                {
                    // The handler decides whether the loop runs again and may update currentItem's
                    // timestamp first.
                    HandlePublishError(publishData.UserID, ref retryPublish, ref currentItem, ex);
                }
            }
        }

        private void HandlePublishError(long userID, ref bool retryPublish, ref CDocDataSet currentItem, Exception ex)
        {
            Log.ClientLog.Error("Failed to publish item : " + currentItem.PrimaryDoc.DocID + " as a part of ActionDoc publish ", ex);
            LogicException exLOGIC = ExceptionHandler.ExtractLogicException(ex);
            // On a locking conflict the server's valid timestamp is copied in and the loop retries
            // without a message; this repeats for as long as each attempt ends in such a conflict.
            if (exLOGIC != null && exLOGIC is OptimisiticLockingException)
            {
                currentItem.PrimaryDoc.TStamp = (exLOGIC as OptimisiticLockingException).ValidTimeStamp;
                retryPublish = true;

                return;
            }
            else
            {
                string mainText = Messages.Errors.DocumentPublishFailed;

                // For IPC or command unavailability the exception's own text is the main message,
                // and every other failure uses the generic publish-failed text; CreateErrorMessage
                // builds the final message from it.
                if (ex is IpcUnavailableException || ex is SelraNia.Client.Common.Commands.CommandUnavailableException)
                {
                    mainText = ex.Message;
                }

                string message = null;
                ExceptionHandler.Instance.CreateErrorMessage(ex, mainText, ref message);
                // Any error other than a locking conflict ends the loop, and the message box then
                // shows the error under the item's subject.
                retryPublish = false;
                LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), message, currentItem.PrimaryDoc.Subject, MessageBoxExButtons.OK, MessageBoxIcon.Error);
            }
        }

        public override void RenderDocumentAndUpdateDescription()
        {
        }
    }
}
