/*
 * Presents per-action option check boxes in an OK/Cancel dialog. Each is exposed as a bool
 * property that reads or writes the control directly, so a caller sets values before showing the
 * dialog and reads them back after it closes. The two viewing-permission flags are not backed by
 * controls; they live in fields that start true and change only when the permissions sub-dialog is
 * confirmed. The privacy group is hidden at construction, so its check boxes take no input until
 * it is made visible.
 */
using System;
using System.Windows.Forms;
using SelraNia.Client.Common.Spelling;
using SelraNia.Shared.Resources;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SR = SelraNia.Shared.Resources;

namespace SelraNia.Client.UI.Documents.Dialogs
{
    public partial class OptionsDialog : BaseOkCancelDialog
    {
        /// <summary>
        /// Kept in fields because the permission choices are made in a separate dialog; both are
        /// set to true in the constructor.
        /// </summary>
        bool m_AllowInitiatorToView;
        bool m_AllowAllRecsToView;
        public OptionsDialog()
        {
            InitializeComponent();
            grbxPrivacy.Visible = false;

            grbxPrivacy.Visible = false;
          
            m_AllowInitiatorToView = true;
            m_AllowAllRecsToView = true;
        }

        public bool Forward
        {
            get { return chkForward.Checked; }
            set { chkForward.Checked = value; }
        }

        public bool ActionOptionsEditable
        {
            get { return this.grbxRecipients.Enabled; }
            // One value drives both group boxes, but the getter reports only the recipients group.
            // The Modify check box sits in a different group box, so this setting does not reach
            // it; CanChangeModify controls it.
            set { this.grbxRecipients.Enabled = this.grbxPrivacy.Enabled = value; }
        }

        public bool PermissionsButtonEnabled
        {
            get { return btnPremissions.Enabled; }
            set { btnPremissions.Enabled = value; }
        }

        public bool EnableHideRecipients
        {
            get { return chkHideRecipients.Enabled; }
            set { chkHideRecipients.Enabled = value; }
        }
        public bool ChkHideRecipientsVisible
        {
            get { return chkHideRecipients.Visible; }
            set { chkHideRecipients.Visible = value; }
        }

        public bool EnableHideDelegates
        {
            get { return chkHideDelegates.Enabled; }
            set { chkHideDelegates.Enabled = value; }
        }
        public bool HideDelegates
        {
            get { return chkHideDelegates.Checked; }
            set { chkHideDelegates.Checked = value; }
        }
        public bool HideRecipients
        {
            get { return chkHideRecipients.Checked; }
            set { chkHideRecipients.Checked = value; }
        }
        public bool Modify
        {
            get { return chkModify.Checked; }
            set { chkModify.Checked = value; }
        }
        public bool CanChangeModify
        {
            get { return this.chkModify.Enabled; }
            set { this.chkModify.Enabled = value; }
        }
        public bool Reject
        {
            get { return chkReject.Checked; }
            set { chkReject.Checked = value; }
        }

        public bool Skip
        {
            get { return chkSkip.Checked; }
            set { chkSkip.Checked = value; }
        }


        public bool AllowInitiatorToView
        {
            get { return m_AllowInitiatorToView; }
            set { m_AllowInitiatorToView = value; }
        }

        public bool AllowAllRecsToView
        {
            get { return m_AllowAllRecsToView; }
            set { m_AllowAllRecsToView = value; }
        }



        /// <summary>
        /// A new permissions dialog is created on each click, and the current flags are not passed
        /// into it. They are overwritten only when the user confirms with OK, so Cancel leaves them
        /// unchanged.
        /// </summary>
        private void btnPremissions_Click(object sender, EventArgs e)
        {
            SubDocsPermissionSettingDialog ssd = new SubDocsPermissionSettingDialog();
            if (ssd.ShowDialog() != DialogResult.OK)
                return;

            AllowInitiatorToView = ssd.AllowInitiatorToView;
            AllowAllRecsToView = ssd.AllowAllRecsToView;
            
        }

        private void cmbNotifyRecipients_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.A)
            {
                ComboBox cmbMultiple = (ComboBox)sender;
                cmbMultiple.SelectAll();
            }
        }
    }
}
