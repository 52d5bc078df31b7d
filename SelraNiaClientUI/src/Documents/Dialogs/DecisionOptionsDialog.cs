using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Client.UI.Documents.Dialogs
{
    /// <summary>
    /// Options of a meeting or decision: whether recipients may change the CC list, and who the
    /// item is hidden from (the delegates of the sender, the delegates of the recipients).
    /// </summary>
    public class DecisionOptionsDialog : BaseOkCancelDialog
    {
        private CheckBox chkModifyCC;
        private CheckBox chkHideDelegates;
        private CheckBox chkHideRecipients;
        private bool m_hideDelegatesEnabled = true;
        private bool m_privacyOptionsEditable = true;

        public DecisionOptionsDialog()
        {
            this.chkModifyCC = NewCheckBox("chkModifyCC", "Recipients may change the CC list", 16);
            this.chkHideDelegates = NewCheckBox("chkHideDelegates", "Hide from my delegates", 48);
            this.chkHideRecipients = NewCheckBox("chkHideRecipients", "Hide from the recipients' delegates", 72);
            this.ClientSize = new Size(320, 150);
            this.Name = "DecisionOptionsDialog";
            this.Text = "Options";
        }

        public bool AllowModifyCCList
        {
            get { return this.chkModifyCC.Checked; }
            set { this.chkModifyCC.Checked = value; }
        }

        public bool HideDelegates
        {
            get { return this.chkHideDelegates.Checked; }
            set { this.chkHideDelegates.Checked = value; }
        }

        public bool HideRecipients
        {
            get { return this.chkHideRecipients.Checked; }
            set { this.chkHideRecipients.Checked = value; }
        }

        /// <summary>
        /// Whether the CC option may be changed.
        /// </summary>
        public bool ActionOptionsEditable
        {
            get { return this.chkModifyCC.Enabled; }
            set { this.chkModifyCC.Enabled = value; }
        }

        /// <summary>
        /// Whether the hiding options may be changed.
        /// </summary>
        public bool PrivacyOptionsEditable
        {
            get { return m_privacyOptionsEditable; }
            set
            {
                m_privacyOptionsEditable = value;
                UpdatePrivacyOptions();
            }
        }

        /// <summary>
        /// False for a delegate, who may not hide the item from the delegates.
        /// </summary>
        public bool HideDelegatesEnabled
        {
            get { return m_hideDelegatesEnabled; }
            set
            {
                m_hideDelegatesEnabled = value;
                UpdatePrivacyOptions();
            }
        }

        private void UpdatePrivacyOptions()
        {
            this.chkHideDelegates.Enabled = m_privacyOptionsEditable && m_hideDelegatesEnabled;
            this.chkHideRecipients.Enabled = m_privacyOptionsEditable;
        }

        private CheckBox NewCheckBox(string name, string text, int top)
        {
            CheckBox box = new CheckBox();
            box.Name = name;
            box.Text = text;
            box.AutoSize = true;
            box.Location = new Point(16, top);
            this.mainPanel.Controls.Add(box);
            return box;
        }
    }
}
