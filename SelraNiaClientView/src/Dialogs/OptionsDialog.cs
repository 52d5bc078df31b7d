/*
 * Shows a document's option checkboxes for rejecting, skipping, forwarding, CC editing,
 * notifications and delegate privacy, and copies them between the form and the primary document
 * row. DataBind runs the base binding, fills the boxes through SetDataToControl, then narrows what
 * is enabled and, for meetings, rearranges the layout. The data, template, userID and
 * FullLifeCycle members these methods read are inherited. Edits stay in the controls until
 * OnButtonOkClick calls GetDataFromControl.
 */
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Shared.Resources;
using SelraNia.Common.Types;

namespace SelraNia.Client.View.Dialogs
{
    public class OptionsDialog : BaseOKCancelDialogNew
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpMailRecipients;
        private Janus.Windows.EditControls.UICheckBox checkBoxForward;
        private Janus.Windows.EditControls.UICheckBox checkBoxSkip;
        private Janus.Windows.EditControls.UICheckBox checkBoxReject;
        private System.Windows.Forms.GroupBox grpRecipientsAndCC;
        private Janus.Windows.EditControls.UICheckBox checkBoxModifyCC;
        private System.Windows.Forms.GroupBox grpPrivacy;
        private Janus.Windows.EditControls.UICheckBox checkBoxHideDelegates;
        private Janus.Windows.EditControls.UICheckBox checkBoxHideRecipients;
        private Janus.Windows.EditControls.UICheckBox CheckBoxSendNotifications;
        private Label label1;

        public OptionsDialog()
        {
            this.InitializeComponent();
        }

        #region Databinding
        /// <summary>
        /// SetDataToControl reads the inherited data, template and userID members rather than these
        /// parameters, so it is called after base.DataBind.
        /// </summary>
        public override void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
        {
            base.DataBind(userID, data, template);
            this.SetDataToControl();
            // Only a saved document (DocID above zero) that the user does not own locks both
            // groups, and disabling a group disables every checkbox in it, whatever
            // SetDataToControl chose.
            if (data.PrimaryDoc.DocID > 0 && !data.IsItemsOwner(userID))
            {
                grpMailRecipients.Enabled = false;
                grpRecipientsAndCC.Enabled = false;
            }

            this.checkBoxHideRecipients.Enabled = data.PrimaryDoc.IsDraftStatus;
            this.checkBoxHideDelegates.Enabled = (ClientProxy.Instance.DelegateAgentAPI.UserAccountId == userID);

            // Any MailOptionKey other than REQUESTED leaves the box unchecked, and OK then writes
            // NOBODY.
            this.CheckBoxSendNotifications.Checked = (data.PrimaryDoc.MailOptionKey == (int) SendMailEnum.REQUESTED);

            if (data.PrimaryDoc.DocType == (int)DocTypeEnum.Meeting)
                AdjustDialogForMeeting();
        }

        /// <summary>
        /// Hides grpMailRecipients (reject, forward, CC) and checkBoxSkip, shrinks
        /// grpRecipientsAndCC into the hidden group's place and puts grpPrivacy 10 pixels below it.
        /// Height is set before newLocation is computed: with the group at Y=12, privacy lands at
        /// 12+55+10=77.
        /// </summary>
        private void AdjustDialogForMeeting()
        {
            this.grpMailRecipients.Visible = false;
            this.checkBoxSkip.Visible = false;
            this.grpRecipientsAndCC.Height = 55;
            this.grpRecipientsAndCC.Location = this.grpMailRecipients.Location;
            Point newLocation = new Point(grpRecipientsAndCC.Location.X,
                                           grpRecipientsAndCC.Location.Y + grpRecipientsAndCC.Height + 10);
            this.grpPrivacy.Location = newLocation;
            this.Height = 260;
        }

        private void SetDataToControl()
        {
            // A null template or an empty Template table gives a null row, which every rule below
            // treats as allowing the option.
            CTemplateDataset.TemplateRow templateRow = template?.Template.Count > 0 ? template.Template[0] : null;
            if (data.PrimaryDoc.DocType != (int)DocTypeEnum.Meeting)
            {

                // Checked needs the template to allow it, FullLifeCycle, the document's
                // OwnerCanReject flag and, only when DocID is negative, the delegate agent's
                // default for this user; skip and forward follow the same pattern.
                checkBoxReject.Checked =
                    ((templateRow == null) || templateRow.AllowReject) &&
                    ((data.PrimaryDoc.DocID >= 0) || ClientProxy.Instance.DelegateAgentAPI.DefaultTaskOwnerCanReject(userID))
                    && FullLifeCycle
                    &&
                    data.PrimaryDoc.OwnerCanReject;

                // Enabled ignores the document flag and the user default, so a box can be
                // unchecked yet editable.
                checkBoxReject.Enabled = ((templateRow == null) || templateRow.AllowReject) && FullLifeCycle;


                checkBoxSkip.Checked = ((templateRow == null) || templateRow.AllowSkipPendingApproval) &&
                                       ((data.PrimaryDoc.DocID >= 0) || ClientProxy.Instance.DelegateAgentAPI.DefaultTaskOwnerCanClose(userID))
                                       && FullLifeCycle
                                       &&
                                       data.PrimaryDoc.OwnerCanClose;
                checkBoxSkip.Enabled = ((templateRow == null) || templateRow.AllowSkipPendingApproval) && FullLifeCycle;

                checkBoxForward.Checked = ((templateRow == null) || templateRow.AllowForward) &&
                                          ((data.PrimaryDoc.DocID >= 0) || ClientProxy.Instance.DelegateAgentAPI.DefaultTaskOwnerCanForward(userID))
                                          && FullLifeCycle
                                          &&
                                          data.PrimaryDoc.OwnerCanForward;
                checkBoxForward.Enabled = ((templateRow == null) || templateRow.AllowForward) && FullLifeCycle;

                checkBoxModifyCC.Checked = ((templateRow == null) || templateRow.AllowModifyCCList) &&
                                           ((data.PrimaryDoc.DocID >= 0) || ClientProxy.Instance.DelegateAgentAPI.DefaultTaskOwnerCanEditCC(userID)) &&
                                           data.PrimaryDoc.OwnerCanModifyCC;
                // Unlike the other three, CC ignores FullLifeCycle; it is editable unless a
                // template row exists and disallows CC edits.
                checkBoxModifyCC.Enabled = !((templateRow != null) && !templateRow.AllowModifyCCList);
            }
            // DelegatePrivacy is a bit field: 1 hides delegates and 2 hides recipients, so a
            // stored 3 checks both boxes.
            this.checkBoxHideDelegates.Checked = (data.PrimaryDoc.DelegatePrivacy & 1) != 0;
            this.checkBoxHideRecipients.Checked = (data.PrimaryDoc.DelegatePrivacy & 2) != 0;
        }

        private void GetDataFromControl()
        {

            if (data.PrimaryDoc.DocType != (int)DocTypeEnum.Meeting)
            {

                data.PrimaryDoc.OwnerCanReject = checkBoxReject.Checked;
                data.PrimaryDoc.OwnerCanClose = checkBoxSkip.Checked;
                data.PrimaryDoc.OwnerCanForward = checkBoxForward.Checked;
                // The single CC checkbox sets both the owner and the CC permission.
                data.PrimaryDoc.OwnerCanModifyCC = data.PrimaryDoc.CcCanModifyCc = checkBoxModifyCC.Checked;

            }
            // Each bit is set or cleared alone so other bits survive: 6 with delegates checked and
            // recipients unchecked becomes 6|1=7, then 7&~2=5.
            if (this.checkBoxHideDelegates.Checked)
            {
                data.PrimaryDoc.DelegatePrivacy |= 1;
            }
            else
            {
                data.PrimaryDoc.DelegatePrivacy &= ~1;
            }

            if (this.checkBoxHideRecipients.Checked)
            {
                data.PrimaryDoc.DelegatePrivacy |= 2;
            }
            else
            {
                data.PrimaryDoc.DelegatePrivacy &= ~2;
            }
            data.PrimaryDoc.MailOptionKey = CheckBoxSendNotifications.Checked ? (int) SendMailEnum.REQUESTED : (int) SendMailEnum.NOBODY;
        }
        #endregion

        /// <summary>
        /// Only this override copies the controls back into the document.
        /// </summary>
        protected override void OnButtonOkClick()
        {
            //Get the properties from the control
            this.GetDataFromControl();
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsDialog));
            this.grpMailRecipients = new System.Windows.Forms.GroupBox();
            this.checkBoxModifyCC = new Janus.Windows.EditControls.UICheckBox();
            this.checkBoxForward = new Janus.Windows.EditControls.UICheckBox();
            this.checkBoxReject = new Janus.Windows.EditControls.UICheckBox();
            this.checkBoxSkip = new Janus.Windows.EditControls.UICheckBox();
            this.grpRecipientsAndCC = new System.Windows.Forms.GroupBox();
            this.CheckBoxSendNotifications = new Janus.Windows.EditControls.UICheckBox();
            this.grpPrivacy = new System.Windows.Forms.GroupBox();
            this.checkBoxHideRecipients = new Janus.Windows.EditControls.UICheckBox();
            this.checkBoxHideDelegates = new Janus.Windows.EditControls.UICheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.grpMailRecipients.SuspendLayout();
            this.grpRecipientsAndCC.SuspendLayout();
            this.grpPrivacy.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.VisualStyle = Janus.Windows.UI.VisualStyle.VS2005;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            // 
            // grpMailRecipients
            // 
            resources.ApplyResources(this.grpMailRecipients, "grpMailRecipients");
            this.grpMailRecipients.Controls.Add(this.checkBoxModifyCC);
            this.grpMailRecipients.Controls.Add(this.checkBoxForward);
            this.grpMailRecipients.Controls.Add(this.checkBoxReject);
            this.grpMailRecipients.Name = "grpMailRecipients";
            this.grpMailRecipients.TabStop = false;
            // 
            // checkBoxModifyCC
            // 
            resources.ApplyResources(this.checkBoxModifyCC, "checkBoxModifyCC");
            this.checkBoxModifyCC.Name = "checkBoxModifyCC";
            this.checkBoxModifyCC.VisualStyle = Janus.Windows.UI.VisualStyle.VS2005;
            // 
            // checkBoxForward
            // 
            resources.ApplyResources(this.checkBoxForward, "checkBoxForward");
            this.checkBoxForward.Name = "checkBoxForward";
            this.checkBoxForward.VisualStyle = Janus.Windows.UI.VisualStyle.VS2005;
            // 
            // checkBoxReject
            // 
            resources.ApplyResources(this.checkBoxReject, "checkBoxReject");
            this.checkBoxReject.Name = "checkBoxReject";
            this.checkBoxReject.VisualStyle = Janus.Windows.UI.VisualStyle.VS2005;
            // 
            // checkBoxSkip
            // 
            resources.ApplyResources(this.checkBoxSkip, "checkBoxSkip");
            this.checkBoxSkip.Name = "checkBoxSkip";
            this.checkBoxSkip.VisualStyle = Janus.Windows.UI.VisualStyle.VS2005;
            // 
            // grpRecipientsAndCC
            // 
            resources.ApplyResources(this.grpRecipientsAndCC, "grpRecipientsAndCC");
            this.grpRecipientsAndCC.Controls.Add(this.CheckBoxSendNotifications);
            this.grpRecipientsAndCC.Controls.Add(this.checkBoxSkip);
            this.grpRecipientsAndCC.Name = "grpRecipientsAndCC";
            this.grpRecipientsAndCC.TabStop = false;
            // 
            // CheckBoxSendNotifications
            // 
            resources.ApplyResources(this.CheckBoxSendNotifications, "CheckBoxSendNotifications");
            this.CheckBoxSendNotifications.Name = "CheckBoxSendNotifications";
            this.CheckBoxSendNotifications.VisualStyle = Janus.Windows.UI.VisualStyle.VS2005;
            // 
            // grpPrivacy
            // 
            resources.ApplyResources(this.grpPrivacy, "grpPrivacy");
            this.grpPrivacy.Controls.Add(this.checkBoxHideRecipients);
            this.grpPrivacy.Controls.Add(this.checkBoxHideDelegates);
            this.grpPrivacy.Name = "grpPrivacy";
            this.grpPrivacy.TabStop = false;
            // 
            // checkBoxHideRecipients
            // 
            resources.ApplyResources(this.checkBoxHideRecipients, "checkBoxHideRecipients");
            this.checkBoxHideRecipients.Name = "checkBoxHideRecipients";
            this.checkBoxHideRecipients.VisualStyle = Janus.Windows.UI.VisualStyle.VS2005;
            // 
            // checkBoxHideDelegates
            // 
            resources.ApplyResources(this.checkBoxHideDelegates, "checkBoxHideDelegates");
            this.checkBoxHideDelegates.Name = "checkBoxHideDelegates";
            this.checkBoxHideDelegates.VisualStyle = Janus.Windows.UI.VisualStyle.VS2005;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // OptionsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.grpPrivacy);
            this.Controls.Add(this.grpRecipientsAndCC);
            this.Controls.Add(this.grpMailRecipients);
            this.Name = "OptionsDialog";
            this.Controls.SetChildIndex(this.grpMailRecipients, 0);
            this.Controls.SetChildIndex(this.grpRecipientsAndCC, 0);
            this.Controls.SetChildIndex(this.grpPrivacy, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.panel1.ResumeLayout(false);
            this.grpMailRecipients.ResumeLayout(false);
            this.grpRecipientsAndCC.ResumeLayout(false);
            this.grpPrivacy.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
