/*
 * Drives the decision document form. It builds the form and a details panel sub-controller, and
 * turns the document's permission flags into button states. Before the base save path continues,
 * it checks that the decision has a name and recipients, and it edits delegate and CC options
 * through a dialog. Delete, freeze and reopen are static routines that take a user ID and the
 * decision dataset, so they run without a form instance. They validate, show a dialog and call the
 * decision web API with one-element arrays, except where a delete is passed to the base
 * controller. The instance handlers end the current edit first, then merge the returned dataset
 * into the form and close it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using SelraNia.Client.Common;
using SelraNia.Client.UI.Documents.Forms;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Utilities;
using SelraNia.Common.Types;
using SelraNia.Client.UI.Documents.Dialogs;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Shared.Resources;
using SelraNia.Common.Validation.Document;

using SelraNia.Common;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Logic.Controllers.Documents.PanelControllers;
using SelraNia.Client.UI;
using SelraNia.Client.UI.Documents;
using SelraNia.Client.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using Types = SelraNia.Common.Types;
using MessageBoxExLib = SelraNia.Client.UI.MessageBoxExLib;

namespace SelraNia.Client.Logic.Controllers.Documents
{

    internal class DecisionFormController : BaseDocController
    {
        #region Members
        /// <summary>
        /// Created in the constructor around the form's DecisionDetails panel and added to
        /// subControllers; EditDetails_Handler uses it to add the details panel when the user asks
        /// to edit details.
        /// </summary>
        DecisionDetailsPanelController m_DetailsController;
        #endregion

        #region Constructors
        internal DecisionFormController(long userID, CDocDataSet docDataSet) : base(userID, new DecisionForm(), docDataSet)
        {
            m_DetailsController = new DecisionDetailsPanelController(userID, DecisionFormView.DecisionDetails);
            // Adding it to subControllers places the details controller in the base class's list
            // of sub-controllers.
            subControllers.Add(m_DetailsController);
            this.DocDataSet = docDataSet;
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Overridden with an empty body, so nothing is released here and the base Dispose is not
        /// called from this override.
        /// </summary>
        public override void Dispose()
        {
        }
        #endregion

        #region Properties
        private DecisionForm DecisionFormView
        {
            // An as-cast, so it yields null whenever Form is not a DecisionForm.
            get { return Form as DecisionForm; }
        }
        #endregion

        #region Overwritten

        // Set the buttons to appropriate positions 
        protected override void EnableDisableMenuButtons(CDocDataSet docDataSet)
        {
            // Base runs first to set the shared buttons, and the decision-specific flags below are
            // then set over them.
            base.EnableDisableMenuButtons(docDataSet);

            CDocDataSet.DocsRow currentDoc = docDataSet.Docs[0];
            // Details can be edited only for a published decision the user may edit; for example,
            // CanEdit true with Status DecisionDraft gives false.
            bool canEditDetails = (currentDoc.CanEdit && docDataSet.Docs[0].Status == (int)StatusEnum.DecisionPublished);

            DecisionFormView.CanEditDetails = canEditDetails;
            DecisionFormView.CanAddActivity = currentDoc.CanAddActivity;
            DecisionFormView.CanAddAttachments = currentDoc.CanAddAttachment;
            // Publish is offered when any one of the three holds; a published decision with
            // CanPublish false but CanAddActivity true still shows Publish.
            DecisionFormView.CanPublish = (currentDoc.CanPublish || canEditDetails || currentDoc.CanAddActivity);

            DecisionFormView.CanFreeze = currentDoc.CanFreeze;
            DecisionFormView.CanReopen = currentDoc.CanReopen;
            // The actions toolbar is only switched on here, never off, so when neither freeze nor
            // reopen is allowed its earlier value stays.
            if (currentDoc.CanFreeze || currentDoc.CanReopen)
                DecisionFormView.ActionsToolBar = true;

        }
        #region RegisterEvents
        protected override void RegisterEvents()
        {
            // Base events are wired first, and the four decision events are then added on top of
            // them.
            base.RegisterEvents();
            DecisionFormView.FreezeDecision += new EventHandler(DecisionFormView_FreezeDecision);
            DecisionFormView.ReopenDecision += new EventHandler(DecisionFormView_ReopenDecision);
            DecisionFormView.EditDetails += new EventHandler(EditDetails_Handler);
            DecisionFormView.EditCC += new EventHandler(Doc_EditCC);
        }

        /// <summary>
        /// Adds the details panel through the sub-controller. While details are edited, duplicate
        /// and print are switched off and spell check on, and focus moves to the general info tab.
        /// Nothing happens if the sub-controller is null.
        /// </summary>
        void EditDetails_Handler(object sender, EventArgs e)
        {
            if (m_DetailsController != null)
            {
                m_DetailsController.AddDetailsPanel();
                DecisionFormView.CanDuplicate = false;
                DecisionFormView.CanPrint = false;
                DecisionFormView.CanCheckSpelling = true;
                DecisionFormView.FocusGeneralInfoTab();
            }
        }
        #endregion RegisterEvents
        #region BindData
        protected override void BindData()
        {
            // Only defers to base; decisions add no binding of their own.
            base.BindData();

        }
        #endregion
        #endregion

        #region Overridden methods
        /// <summary>
        /// Base end-edit and validation run first, and only if they pass are the name and then the
        /// recipients checked. The first missing item is published and false returned, so a
        /// decision lacking both reports only the missing name.
        /// </summary>
        protected override bool EndCurrentEditAndValidateDoc(CDocDataSet docDs)
        {
            if (base.EndCurrentEditAndValidateDoc(docDs))
            {
                if (!CDocDataSetFormatter.HasName(docDs))
                {
                    ExceptionHandler.Instance.Publish(Messages.Validations.DecisionMissingName);
                    return false;
                }
                if (!CDocDataSetFormatter.HasRecipient(docDs))
                {
                    ExceptionHandler.Instance.Publish(Messages.Validations.DecisionMissingRecipients);
                    return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Open the options dialog and set the document options
        /// </summary>
        /// <param name="docDS"></param>
        internal override void OpenOptionsDialog(CDocDataSet docDS)
        {
            DecisionOptionsDialog optionsDlg = new DecisionOptionsDialog();

            // The hide-delegates option can be changed only when the current user is not acting as
            // a delegate.
            optionsDlg.HideDelegatesEnabled = !ClientProxy.Instance.DelegateAgentAPI.IsDelegate(this.UserID);
            // Both option groups follow the document's CanEdit flag as it stands when the dialog
            // opens.
            optionsDlg.ActionOptionsEditable = docDS.Docs[0].CanEdit;
            optionsDlg.PrivacyOptionsEditable = docDS.Docs[0].CanEdit;
            optionsDlg.AllowModifyCCList = docDS.Docs[0].OwnerCanModifyCC;
            optionsDlg.HideDelegates = docDS.Docs[0].UserDelegatePrivacy;
            // Checked only when DelegatePrivacy equals HIDE_FROM_RECIPIENTS_DELEGATES.
            optionsDlg.HideRecipients = (docDS.Docs[0].DelegatePrivacy == (int)DelegatePrivacyFlags.HIDE_FROM_RECIPIENTS_DELEGATES);
            bool docIsDraft = CDocDataSetFormatter.IsDocDraft(docDS);
            optionsDlg.ShowDialog();
            if (optionsDlg.DialogResult == DialogResult.OK)
            {
                // Changes are written back only on OK with editable action options, so a read-only
                // user pressing OK leaves the row unchanged. HideRecipients maps back to
                // HIDE_FROM_RECIPIENTS_DELEGATES or NONE.
                if (optionsDlg.ActionOptionsEditable)
                {
                    docDS.Docs[0].OwnerCanModifyCC = optionsDlg.AllowModifyCCList;
                    docDS.Docs[0].UserDelegatePrivacy = optionsDlg.HideDelegates;
                    docDS.Docs[0].DelegatePrivacy = optionsDlg.HideRecipients ? (int)DelegatePrivacyFlags.HIDE_FROM_RECIPIENTS_DELEGATES : (int)DelegatePrivacyFlags.NONE;
                }

            }

        }


        protected override void HandleDocDelete()
        {
            // The static delete works on this controller's dataset and form. On success,
            // m_closeWithoutEditEnd is set before Close, so the close path sees the flag for a
            // document that was just deleted.
            if (DecisionDelete(UserID, DocDataSet, DocForm))
            {
                m_closeWithoutEditEnd = true;
                Form.Close();
            }
        }
        /// <summary>
        /// Static function to handle delete , with questions as deleted draft, cancellation, moving to Recycle
        /// </summary>
        public static bool DecisionDelete(long userID, CDocDataSet dsDecision, BaseForm form)
        {
            // Starts true and is overwritten inside the status branches; a status not listed in
            // the switch returns it unchanged.
            bool success = true;

            // Manager means a Rights row exists for this user with the ADMINISTRATOR right.
            bool isUserDocManager = dsDecision.Rights.FindByPrincipalIDRight(userID, (int)DocRightsEnum.ADMINISTRATOR) != null;

            // A draft is deleted after a yes/no prompt, and a published decision deleted by a
            // manager goes through the delete dialog. The other published, frozen and cancelled
            // cases are passed to BaseDocController.DocDelete with the form.
            switch (dsDecision.Docs[0].Status)
            {
                case (int)StatusEnum.DecisionDraft:
                    // Verify user with manager rights
                    if (isUserDocManager)
                    {
                        // The prompt shows the decision's Subject. Only Yes deletes, through the
                        // local two-argument DocDelete, which moves the draft to recycle without
                        // mail.
                        if (MessagesHandler.Instance.ConfirmDeletion(string.Format(Messages.Confirmations.DeleteItem, dsDecision.Docs[0].Subject)) == MessageBoxExLib.DialogResultEx.Yes)
                        {
                            success = DocDelete(userID, dsDecision);
                        }
                        else
                        {
                            success = false;
                        }
                    }
                    break;

                case (int)StatusEnum.DecisionPublished:

                    if (isUserDocManager)
                    { //Open DeleteDialog
                        List<string> errors = new List<string>();
                        // The new list is replaced by the validator's result, and any error stops
                        // the delete before the dialog opens, with messages formatted for a DELETE
                        // of the document's type.
                        errors = ABDocumentValidator.IsValidForDelete(dsDecision);
                        if (errors.Count > 0)
                        {
                            ExceptionHandler.Instance.Publish(ErrorMessagesFormatter.GetErrorMessage(errors, DocActionsEnum.DELETE, (DocTypeEnum)dsDecision.Docs[0].DocType));
                            return false;
                        }
                        else
                        {
                            // The dialog's CancelDecision and DeleteDecision choices fill
                            // ChangeStatusToCancel and MoveToRecycle, and its comments go into the
                            // reason. On this path both To and CC recipients are mailed.
                            DeleteDecisionDialog deleteDialog = new DeleteDecisionDialog();
                            SetDelegateBar(deleteDialog, userID);

                            if (deleteDialog.ShowDialog() == DialogResult.OK)
                            {
                                Types.DecisionDelete deletionReason = new Types.DecisionDelete();
                                deletionReason.ChangeStatusToCancel = deleteDialog.CancelDecision;
                                deletionReason.Comment = deleteDialog.Comments;
                                deletionReason.MailToCcRecipients = true;
                                deletionReason.MailToToRecipients = true;
                                deletionReason.MoveToRecycle = deleteDialog.DeleteDecision;
                                long docId = dsDecision.Docs[0].DocID;
                                CDocDataSet[] updatedDecisions = null;
                                try
                                {
                                    // The host mail item is hidden before the server call only
                                    // when the decision is moved to recycle and host storage
                                    // exists.
                                    if (deleteDialog.DeleteDecision && ABClient.API.HostStorage != null)
                                    {
                                        ABClient.API.HostStorage.HideMailItem(userID, docId);
                                    }
                                    updatedDecisions = SelraNia.Client.Web.DecisionAPI.Instance.DeleteDecisions(userID, new CDocDataSet[] { dsDecision }, new Types.DecisionDelete[] { deletionReason });
                                }
                                catch (Exception exc)
                                {
                                    // On failure the item is unhidden whenever host storage
                                    // exists, and false is returned without raising any event.
                                    if (ABClient.API.HostStorage != null)
                                    {
                                        ABClient.API.HostStorage.UnHideMailItem(userID, docId);
                                    }
                                    ExceptionHandler.Instance.Publish(exc);
                                    return false;
                                }
                                // A decision moved to recycle raises Deleted with the local
                                // dataset. A cancelled one instead reports the server's first
                                // returned dataset as Modified, with its DocID, TStamp and the
                                // current UI culture, provided that element is non-null.
                                if (deleteDialog.DeleteDecision)
                                    DecisionManager.Instance.RaiseDeleted(userID, dsDecision);
                                else
                                {
                                    if (updatedDecisions != null && updatedDecisions.Length > 0 && updatedDecisions[0] != null)
                                    {
                                        ABClient.OnItemChanged(new DataSetEventArgs(userID, updatedDecisions[0], updatedDecisions[0].Docs[0].DocID, updatedDecisions[0].Docs[0].TStamp, DataSetEventArgs.DataSetOperation.Modified, string.Empty, System.Threading.Thread.CurrentThread.CurrentUICulture));
                                    }
                                }
                                success = true;
                            }
                            else
                            {
                                success = false;
                            }
                        }
                    }
                    else
                    { //NonManager 
                        // A non-manager deleting a published decision goes through the base
                        // controller's delete with the form.
                        success = BaseDocController.DocDelete(userID, dsDecision, form);
                    }
                    break;

                case (int)StatusEnum.DecisionFrozen:
                case (int)StatusEnum.DecisionCancelled:
                    // Frozen and cancelled decisions use the base delete for every user, manager
                    // or not.
                    success = BaseDocController.DocDelete(userID, dsDecision, form);
                    break;

            }

            return success;
        }

        /// <summary>
        /// Deletes one decision with no prompt. It validates, builds a reason that moves to recycle
        /// with no mail and no cancel, then hides the host item, calls the server and raises
        /// Deleted. It returns false after publishing either the validation errors or the failure.
        /// </summary>
        public static bool DocDelete(long userID, CDocDataSet dsDecision)
        {
            List<string> errors = ABDocumentValidator.IsValidForDelete(dsDecision);
            if (errors.Count > 0)
            {
                ExceptionHandler.Instance.Publish(ErrorMessagesFormatter.GetErrorMessage(errors, DocActionsEnum.DELETE, (DocTypeEnum)dsDecision.Docs[0].DocType));
                return false;
            }

            long docId = dsDecision.Docs[0].DocID;
            long[] docIds = new long[] { docId };
            CDocDataSet[] docsToDelete = new CDocDataSet[] { dsDecision };

            // The one-element reason array pairs by position with the one-element dataset array.
            Types.DecisionDelete[] deleteReson = new Types.DecisionDelete[1];
            deleteReson[0].ChangeStatusToCancel = false;
            deleteReson[0].Comment = "";
            deleteReson[0].MailToCcRecipients = false;
            deleteReson[0].MailToToRecipients = false;
            deleteReson[0].MoveToRecycle = true;

            // If the server delete or raising Deleted fails, the mail item is unhidden so the host
            // still shows a document that was not removed.
            try
            {
                if (ABClient.API.HostStorage != null)
                    ABClient.API.HostStorage.HideMailItem(userID, docId);
                SelraNia.Client.Web.DecisionAPI.Instance.DeleteDecisions(userID, docsToDelete, deleteReson);
                DecisionManager.Instance.RaiseDeleted(userID, dsDecision);
            }
            catch (Exception excpt)
            {
                if (ABClient.API.HostStorage != null)
                    ABClient.API.HostStorage.UnHideMailItem(userID, docId);
                ExceptionHandler.Instance.Publish(excpt, Messages.Errors.DocDraftDeleteFailed);
                return false;
            }
            return true;
        }
        #endregion

        #region Handle events

        private void DecisionFormView_FreezeDecision(object sender, EventArgs e)
        {
            this.HandleDecisionFreeze();
        }

        private void HandleDecisionFreeze()
        {
            // Ending the edit first moves pending control values into DocDataSet before it is
            // validated and sent.
            this.EndCurrentEdit();
            CDocDataSet[] freez = { DocDataSet };
            freez = DecisionFreeze(UserID, freez[0], DecisionFormView);
            // Null means nothing was frozen, so the form stays open; otherwise the first returned
            // dataset is merged into the form and the form is closed.
            if (freez != null)
            {
                MergeAndClose(freez[0]);
            }
        }

        /// <summary>
        /// Returns null when validation fails, the dialog is not confirmed with OK, or
        /// FreezeDecisions throws. On success, Closed is raised through DecisionManager for each
        /// returned dataset before the array is returned.
        /// </summary>
        public static CDocDataSet[] DecisionFreeze(long userID, CDocDataSet dsDecision, UI.Documents.BaseDocForm form)
        {
            CDocDataSet[] freez = null;
            List<string> errors = ABDecisionValidator.IsValidForFreeze(dsDecision);
            if (errors.Count > 0)
            {
                ExceptionHandler.Instance.Publish(ErrorMessagesFormatter.GetErrorMessage(errors, DocActionsEnum.FREEZE, DocTypeEnum.Decision));
                return freez;
            }
            FreezeDialog freezeDialog = new FreezeDialog();
            SetDelegateBar(freezeDialog, userID);

            freezeDialog.ShowDialog();
            if (freezeDialog.DialogResult == DialogResult.OK)
            {
                CDocDataSet[] decisionsLocal = { dsDecision };
               
                Types.DecisionFreeze[] freezeParam = new Types.DecisionFreeze[1];
                freezeParam[0].Comment = freezeDialog.Comments;
                freezeParam[0].CompleteAction = Types.CompleteActionEnum.FREEZE;
                // CompleteParam carries the dialog's ApplyToChildren choice, with FREEZE as the
                // completion action.
                freezeParam[0].CompleteParam = freezeDialog.ApplyToChildren;
                try
                {
                    freez = SelraNia.Client.Web.DecisionAPI.Instance.FreezeDecisions(userID, decisionsLocal, freezeParam);
                    foreach (CDocDataSet dsFrozen in freez)
                    {
                        DecisionManager.Instance.RaiseClosed(userID, dsFrozen);
                    }
                }
                catch (Exception excpt)
                {
                    // The form is released with the Show option before the error is published;
                    // freez stays null when the server call itself threw.
                    ReleaseUI(form, BaseForm.ReleaseOption.Show);
                    ExceptionHandler.Instance.Publish(excpt, Messages.Errors.TaskFreezeFailed);
                }

            }
            return freez;

        }

        private void DecisionFormView_ReopenDecision(object sender, EventArgs e)
        {

            this.HandleDecisionReopen();
        }

        private void HandleDecisionReopen()
        {

            // Follows the freeze handler's steps: end the edit, call the static reopen, and merge
            // and close only on a non-null result.
            this.EndCurrentEdit();
            CDocDataSet[] applicationWorkspaceDecisions = { DocDataSet };
            applicationWorkspaceDecisions = DecisionReopen(UserID, applicationWorkspaceDecisions[0]);
            if (applicationWorkspaceDecisions != null)
            {
                MergeAndClose(applicationWorkspaceDecisions[0]);
            }

        }

        /// <summary>
        /// Returns null when reopen validation fails, the dialog is not OK, or ReopenDecisions
        /// throws. The only parameter sent is the dialog comment, and unlike freeze a failure does
        /// not release the form.
        /// </summary>
        public static CDocDataSet[] DecisionReopen(long userID, CDocDataSet dsDecision)
        {
            CDocDataSet[] decisionsFromDB = null;
            List<string> errors = ABDecisionValidator.IsValidForReopen(dsDecision);
            if (errors.Count > 0)
            {
                ExceptionHandler.Instance.Publish(ErrorMessagesFormatter.GetErrorMessage(errors, DocActionsEnum.REOPEN, DocTypeEnum.Decision));
                return decisionsFromDB;
            }

            ReOpenDialog reopenDialog = new ReOpenDialog();
            SetDelegateBar(reopenDialog, userID);
            reopenDialog.ShowDialog();

            if (reopenDialog.DialogResult == DialogResult.OK)
            {
                CDocDataSet[] decisionsLocal = {dsDecision};
    
                Types.DecisionReopen[] reopenParam = new Types.DecisionReopen[1];
                reopenParam[0].Comment = reopenDialog.Comments;
                try
                {
                    decisionsFromDB = SelraNia.Client.Web.DecisionAPI.Instance.ReopenDecisions(userID, decisionsLocal, reopenParam);
                    // Closed is raised through DecisionManager for every dataset the server
                    // returns.
                    foreach (CDocDataSet dsReopened in decisionsFromDB)
                    {
                        DecisionManager.Instance.RaiseClosed(userID, dsReopened);
                    }
                }

                catch (Exception excpt)
                {
                    ExceptionHandler.Instance.Publish(excpt, Messages.Errors.TaskFreezeFailed);
                }
            }
            return decisionsFromDB;
        }
     
        #endregion
    }
}
