/*
 * Drives the meeting document form. It turns spell checking off and requires a name and
 * participants before the base save path continues. It edits delegate and CC options through the
 * decision options dialog, and enables the Word export buttons only when the meeting has an
 * embedded attachment. Saving a draft with publish requested skips base.Save and hands the dataset
 * to MeetingManager for publishing; every other save goes to the base.
 */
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
using SelraNia.Client.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using Types = SelraNia.Common.Types;

namespace SelraNia.Client.Logic.Controllers.Documents
{
    internal class MeetingFormController : BaseDocController
    {

        #region Constructor
        internal MeetingFormController(long userID, CDocDataSet docDataSet) : base(userID, new MeetingForm(), docDataSet)
        {
            this.DocDataSet = docDataSet;
            // Spell checking starts off for meetings.
            DocForm.CanCheckSpelling = false;
        }
        #endregion

        #region Disposal
        public override void Dispose()
        {
        }
        #endregion

        #region Properties
        #region MeetingFormView
        private MeetingForm MeetingFormView
        {
            get { return Form as MeetingForm; }
        }
        #endregion
        #endregion

        #region Overridden methods
        protected override bool EndCurrentEditAndValidateDoc(CDocDataSet dsDoc)
        {
            // Base validation runs first, then name and participants are checked in that order;
            // the first missing item is published and validation ends with false.
            if (base.EndCurrentEditAndValidateDoc(dsDoc))
            {
                if (!CDocDataSetFormatter.HasName(dsDoc))
                {
                    ExceptionHandler.Instance.Publish(Messages.Validations.MeetingMissingName);
                    return false;
                }

                if (!CDocDataSetFormatter.HasParticipents(dsDoc))
                {
                    ExceptionHandler.Instance.Publish(Messages.Validations.MeetingMissingRecipients);
                    return false;
                }

                return true;
            }

            return false;
        }
        internal override void OpenOptionsDialog(CDocDataSet docDS)
        {
            // The decision options dialog is reused for meetings.
            DecisionOptionsDialog optionsDlg = new DecisionOptionsDialog();
            optionsDlg.HideDelegatesEnabled = !ClientProxy.Instance.DelegateAgentAPI.IsDelegate(this.UserID);
            optionsDlg.ActionOptionsEditable = docDS.Docs[0].CanEdit;
            optionsDlg.PrivacyOptionsEditable = docDS.Docs[0].CanEdit;
            optionsDlg.AllowModifyCCList = docDS.Docs[0].OwnerCanModifyCC;
            optionsDlg.HideDelegates = docDS.Docs[0].UserDelegatePrivacy;
            // Checked only for HIDE_FROM_RECIPIENTS_DELEGATES. Any other stored value shows unchecked,
            // and pressing OK then writes back NONE.
            optionsDlg.HideRecipients = (docDS.Docs[0].DelegatePrivacy == (int)DelegatePrivacyFlags.HIDE_FROM_RECIPIENTS_DELEGATES);

            bool docIsDraft = CDocDataSetFormatter.IsDocDraft(docDS);
            optionsDlg.ShowDialog();
            // Unlike the decision controller, OK writes all three options back without checking
            // ActionOptionsEditable.
            if (optionsDlg.DialogResult == DialogResult.OK)
            {
                docDS.Docs[0].OwnerCanModifyCC = optionsDlg.AllowModifyCCList;
                docDS.Docs[0].UserDelegatePrivacy = optionsDlg.HideDelegates;
                docDS.Docs[0].DelegatePrivacy = optionsDlg.HideRecipients ? (int)DelegatePrivacyFlags.HIDE_FROM_RECIPIENTS_DELEGATES : (int)DelegatePrivacyFlags.NONE;
            }
        }

        public override void WordReport()
        {
            // The form is closed after the report attempt whatever CreateWordDocument returns.
            CreateWordDocument(MeetingManager.MeetingCreationOptions.Report);
            this.CloseWithoutEndEdit();
        }

        public override void ExportToWord()
        {
            // Here the form is closed only when the regular export returns true.
            if (CreateWordDocument(MeetingManager.MeetingCreationOptions.Regular))
            {
                this.CloseWithoutEndEdit();
            }
        }

        public bool CreateWordDocument(MeetingManager.MeetingCreationOptions creationOptions)
        {
            // Passes no duplication options.
            return CreateWordDocument(creationOptions, MeetingManager.MeetingDuplicationOptions.None);
        }

        public bool CreateWordDocument(
            MeetingManager.MeetingCreationOptions creationOptions,
            MeetingManager.MeetingDuplicationOptions duplicationOptions)
        {
            return false;
        }

        protected override void EnableDisableMenuButtons(CDocDataSet docDataSet)
        {
            base.EnableDisableMenuButtons(docDataSet);

            // Builds a DataTable.Select filter on the attachment type column for EMBEDDED
            // attachments, so any embedded attachment row counts as found.
            string filter = docDataSet.Attachments.AttachTypeColumn.ColumnName + " = " + ((int)AttachmentTypeEnum.EMBEDDED).ToString();
            CDocDataSet.AttachmentsRow[] emailAttachements = (CDocDataSet.AttachmentsRow[])docDataSet.Attachments.Select(filter);
            bool emailAttachmentsFound = false;
            if (emailAttachements.Length > 0)
                emailAttachmentsFound = true;

            // Report export needs a non-draft meeting with an embedded attachment, while plain
            // export needs an embedded attachment and edit rights. For example, a draft with one
            // embedded attachment and CanEdit gets export but not report.
            DocForm.CanExportToWordReport = docDataSet.Docs[0].Status != (int)StatusEnum.MeetingDraft && emailAttachmentsFound;
            DocForm.CanExportToWord = emailAttachmentsFound && docDataSet.Docs[0].CanEdit;

            // Adding a new meeting from the sub-documents panel is switched off for every meeting.
            DocForm.SubDocs.CanAddNewMeeting = false;
            MeetingFormView.IsDraft = (DocDataSet.Docs[0].Status == (int)StatusEnum.MeetingDraft);
        }



        /// <summary>
        /// Save changes to database
        /// </summary>
        /// <param name="closeOnSave">Close Form after save</param>
        /// <param name="publishDoc">Is publish draft ?</param>
        internal override bool Save(bool closeOnSave, bool publishDoc)
        {
            // Only a draft with publish requested takes this path: the form is closed first if
            // asked, then MeetingManager publishes the dataset and true is returned without the
            // base save. Publishing a non-draft goes to base.Save.
            if (publishDoc && (DocDataSet.Docs[0].Status == (int)StatusEnum.MeetingDraft))
            {
                if (closeOnSave)
                {
                    CloseWithoutEndEdit();
                }

                MeetingManager.Instance.PublishDocument(this.UserID, this.DocDataSet);

                return true;
            }
            else
            {
                return base.Save(closeOnSave, publishDoc);
            }
        }
        #endregion
    }
}
