/*
 * Edits a set of editing preferences in a dialog that hands loading and saving to an
 * EditingPrefrencesDialogPresenter, which is given this form as its view. Init must run before the
 * form is shown, because it creates the presenter and has it load the data. The Load handler then
 * settles the format selection and clears the dirty flag. Every control change sets ChangesMade,
 * which enables Apply. Apply, OK and a Yes at the closing prompt all go through ApplyChanges,
 * which saves, clears the flag and raises DocumentDataModified only when the presenter reports
 * that document data changed. Handler exceptions are published to ExceptionHandler instead of
 * propagating.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Common.View;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Presenters.Document;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common.Meeting;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using Janus.Windows.EditControls;
using VisualStyle = Janus.Windows.UI.VisualStyle;

namespace SelraNia.Client.View.Document
{
    public partial class EditingPrefrencesDialog : BaseDocumentForm, IEditingPrefrencesDialog
    {
        private EditingPrefrencesDialogPresenter m_presenter;
        private bool m_changesMade;
        /// <summary>
        /// Format key requested through SelectedFormat, kept so SetSelectedFormat can be run again
        /// in Load once the combo's items are in place.
        /// </summary>
        private string m_selectedFormat = string.Empty;

        public bool ShowCustomFields
        {
            get
            {
                return cbShowCustomFields.Checked;
            }
            set
            {
                cbShowCustomFields.Checked = value;
            }
        }

        public bool UseScratchPad
        {
            get
            {
                return cbScratchPad.Checked;
            }
            set
            {
                cbScratchPad.Checked = value;
            }
        }

        public bool IsUserListVertical
        {
            get
            {
                return radioVertical.Checked;
            }
            set
            {
                radioVertical.Checked = value;
                // Both radios are set explicitly, so false selects horizontal instead of leaving
                // neither checked; either assignment can fire a CheckedChanged handler that sets
                // ChangesMade.
                radioHorizontal.Checked = !value;
            }
        }

        public string SelectedFormat
        {
            get
            {
                // Yields the Key of the selected pair, because ValueMember is "Key", or null when
                // nothing is selected; Load relies on that null.
                return (string) cbFormat.SelectedValue;
            }
            set
            {
                // Stored before matching, so a value set before the items exist can still be
                // applied later by Load.
                m_selectedFormat = value;
                SetSelectedFormat();
            }
        }

        public bool ValidateItemsOnSave
        {
            get
            {
                return cbValidateItemOnSave.Checked;
            }
            set
            {
                cbValidateItemOnSave.Checked = value;
            }
        }

        public List<KeyValuePair<string, string>> AvailableFormats
        {
            get
            {
                return (List<KeyValuePair<string, string>>) cbFormat.DataSource;
            }
            set
            {
                // Binding makes each item show the pair's Value and return its Key as
                // SelectedValue; binding can move the selection and so fire
                // cbFormat_SelectedIndexChanged.
                cbFormat.DataSource = value;
                cbFormat.DisplayMember = "Value";
                cbFormat.ValueMember = "Key";
            }
        }

        public bool ChangesMade
        {
            get
            {
                return m_changesMade;
            }
            set
            {
                m_changesMade = value;
                // Apply is enabled exactly while there are unsaved changes.
                btnApply.Enabled = value;
            }
        }

        public IWin32Window WindowHandle
        {
            get
            {
                // Serves as the owner window for the save prompt.
                return this;
            }
        }

        public event EventHandler DocumentDataModified;

        public EditingPrefrencesDialog()
        {
            InitializeComponent();
        }

        public void Init(List<KeyValuePair<string, string>> actionMailFormats, DocumentData docData)
        {
            // The presenter is created here, not in the constructor, so ApplyChanges and anything
            // else using m_presenter needs Init to have run first.
            m_presenter = new EditingPrefrencesDialogPresenter(this);
            m_presenter.LoadData(actionMailFormats, docData);
            // Without DocumentData the validate-on-save option is greyed out.
            EnableDocumentSpecificFeatures(docData != null);
        }

        private void EnableDocumentSpecificFeatures(bool enabled)
        {
            cbValidateItemOnSave.Enabled = enabled;
        }

        private void SetSelectedFormat()
        {
            // Matching ignores case and compares suffixes: with m_selectedFormat "HTML", a key
            // "Mail.Html" matches. The loop never stops early, so when several keys match the last
            // one wins, and with no match the selection is left as it was.
            foreach (UIComboBoxItem uiComboBoxItem in cbFormat.Items)
            {
                if (uiComboBoxItem.Value.ToString().ToLower().EndsWith(m_selectedFormat.ToLower()))
                {
                    cbFormat.SelectedValue = uiComboBoxItem.Value;
                }
            }
        }

        protected void OnDocumentDataModified(EventArgs args)
        {
            if (DocumentDataModified != null)
            {
                DocumentDataModified(this, args);
            }
        }

        private void ApplyChanges()
        {
            bool documentDataModified;
            // The out flag tells whether document data changed, not only preferences.
            m_presenter.SaveData(out documentDataModified);
            // Cleared before the event is raised, so a FormClosing that follows, as after OK,
            // finds nothing pending and does not prompt.
            ChangesMade = false;
            if (documentDataModified)
            {
                OnDocumentDataModified(EventArgs.Empty);
            }
        }

        private DialogResultEx ShowSavePrompt()
        {
            // FormClosing maps Cancel to keeping the form open, Yes to saving and No to closing
            // without saving.
            return LocalizedMessageBox.Show(WindowHandle, Messages.Confirmations.SaveChanges, Captions.Confirmation, MessageBoxExButtons.YesNoCancel, MessageBoxIcon.Exclamation);
        }

        private void pictureVertical_Click(object sender, EventArgs e)
        {
            try
            {
                // The picture is a second click target for the same choice, and it marks a change
                // even when the radio was already checked.
                radioVertical.Checked = true;
                ChangesMade = true;
            }
            catch (Exception exception)
            {
                ExceptionHandler.Instance.Publish(exception);
            }
        }

        private void pictureHorizontal_Click(object sender, EventArgs e)
        {
            try
            {
                radioHorizontal.Checked = true;
                ChangesMade = true;
            }
            catch (Exception exception)
            {
                ExceptionHandler.Instance.Publish(exception);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Saving first leaves ChangesMade false, so the closing handler shows no prompt.
                ApplyChanges();
                Close();
            }
            catch (Exception exception)
            {
                ExceptionHandler.Instance.Publish(exception);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Pending changes are handled in FormClosing, which can prompt and cancel this
                // close.
                Close();
            }
            catch (Exception exception)
            {
                ExceptionHandler.Instance.Publish(exception);
            }
        }

        private void EditingPrefrencesDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (ChangesMade)
                {
                    var result = ShowSavePrompt();
                    if (result == DialogResultEx.Cancel)
                    {
                        // Keeps the dialog open with the changes still pending.
                        e.Cancel = true;
                    }
                    else if (result == DialogResultEx.Yes)
                    {
                        // If saving throws, the exception is published and the form still closes,
                        // since e.Cancel stays false.
                        ApplyChanges();
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.Instance.Publish(exception);
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                ApplyChanges();
            }
            catch (Exception exception)
            {
                ExceptionHandler.Instance.Publish(exception);
            }
        }

        private void cbShowCustomFields_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Each change handler only marks the dialog dirty; nothing is saved until Apply,
                // OK, or Yes at the closing prompt.
                ChangesMade = true;
            }
            catch (Exception exception)
            {
                ExceptionHandler.Instance.Publish(exception);
            }
        }

        private void cbScratchPad_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ChangesMade = true;
            }
            catch (Exception exception)
            {
                ExceptionHandler.Instance.Publish(exception);
            }
        }

        private void cbFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ChangesMade = true;
            }
            catch (Exception exception)
            {
                ExceptionHandler.Instance.Publish(exception);
            }
        }

        private void radioVertical_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ChangesMade = true;
            }
            catch (Exception exception)
            {
                ExceptionHandler.Instance.Publish(exception);
            }
        }

        private void radioHorizontal_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ChangesMade = true;
            }
            catch (Exception exception)
            {
                ExceptionHandler.Instance.Publish(exception);
            }
        }

        private void cbValidateItemOnSave_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ChangesMade = true;
            }
            catch (Exception exception)
            {
                ExceptionHandler.Instance.Publish(exception);
            }
        }

        private void EditingPrefrencesDialog_Load(object sender, EventArgs e)
        {
            try
            {
                SetSelectedFormat();
                // SelectedFormat is null when no key matched. The first item's key is then
                // assigned, which runs it through the suffix match in SetSelectedFormat.
                if (SelectedFormat == null && cbFormat.Items.Count > 0)
                {
                    SelectedFormat = cbFormat.Items[0].Value.ToString();
                }
                // Cleared last, because the selection changes above and the values filled in
                // before Load can fire change handlers that set it.
                ChangesMade = false;
                cbShowCustomFields.Focus();
            }
            catch (Exception exception)
            {
                ExceptionHandler.Instance.Publish(exception);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, applies the localized resources, and wires each control's change
        /// event to a handler that sets ChangesMade; it also attaches the Load and FormClosing
        /// handlers and makes OK and Cancel the accept and cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof (EditingPrefrencesDialog));
            prefrencesPanelControl1 = new PrefrencesPanelControl();
            groupHeaderControl2 = new GroupHeaderControl();
            groupHeaderControl1 = new GroupHeaderControl();
            pictureHorizontal = new PictureBox();
            radioHorizontal = new UIRadioButton();
            pictureVertical = new PictureBox();
            radioVertical = new UIRadioButton();
            cbFormat = new UIComboBox();
            label2 = new Label();
            cbScratchPad = new UICheckBox();
            cbShowCustomFields = new UICheckBox();
            btnApply = new UIButton();
            btnOK = new UIButton();
            btnCancel = new UIButton();
            cbValidateItemOnSave = new UICheckBox();
            ((ISupportInitialize) pictureHorizontal).BeginInit();
            ((ISupportInitialize) pictureVertical).BeginInit();
            SuspendLayout();
            prefrencesPanelControl1.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(prefrencesPanelControl1, "prefrencesPanelControl1");
            prefrencesPanelControl1.HeaderIcon = Properties.Resources.WordOptions;
            prefrencesPanelControl1.Name = "prefrencesPanelControl1";
            prefrencesPanelControl1.TabStop = false;
            resources.ApplyResources(groupHeaderControl2, "groupHeaderControl2");
            groupHeaderControl2.Name = "groupHeaderControl2";
            groupHeaderControl2.TabStop = false;
            resources.ApplyResources(groupHeaderControl1, "groupHeaderControl1");
            groupHeaderControl1.Name = "groupHeaderControl1";
            groupHeaderControl1.TabStop = false;
            pictureHorizontal.BackColor = Color.White;
            pictureHorizontal.BorderStyle = BorderStyle.FixedSingle;
            pictureHorizontal.Image = Properties.Resources.Horizontal;
            resources.ApplyResources(pictureHorizontal, "pictureHorizontal");
            pictureHorizontal.Name = "pictureHorizontal";
            pictureHorizontal.TabStop = false;
            pictureHorizontal.Click += new EventHandler(pictureHorizontal_Click);
            radioHorizontal.BackColor = Color.White;
            resources.ApplyResources(radioHorizontal, "radioHorizontal");
            radioHorizontal.Name = "radioHorizontal";
            radioHorizontal.TabStop = true;
            radioHorizontal.VisualStyle = VisualStyle.Office2007;
            radioHorizontal.CheckedChanged += new EventHandler(radioHorizontal_CheckedChanged);
            pictureVertical.BackColor = Color.White;
            pictureVertical.BorderStyle = BorderStyle.FixedSingle;
            pictureVertical.Image = Properties.Resources.Vertical;
            resources.ApplyResources(pictureVertical, "pictureVertical");
            pictureVertical.Name = "pictureVertical";
            pictureVertical.TabStop = false;
            pictureVertical.Click += new EventHandler(pictureVertical_Click);
            radioVertical.BackColor = Color.White;
            resources.ApplyResources(radioVertical, "radioVertical");
            radioVertical.Name = "radioVertical";
            radioVertical.TabStop = true;
            radioVertical.VisualStyle = VisualStyle.Office2007;
            radioVertical.CheckedChanged += new EventHandler(radioVertical_CheckedChanged);
            cbFormat.ComboStyle = ComboStyle.DropDownList;
            resources.ApplyResources(cbFormat, "cbFormat");
            cbFormat.Name = "cbFormat";
            cbFormat.VisualStyle = VisualStyle.Office2007;
            cbFormat.SelectedIndexChanged += new EventHandler(cbFormat_SelectedIndexChanged);
            resources.ApplyResources(label2, "label2");
            label2.BackColor = Color.White;
            label2.Name = "label2";
            cbScratchPad.BackColor = Color.White;
            resources.ApplyResources(cbScratchPad, "cbScratchPad");
            cbScratchPad.Name = "cbScratchPad";
            cbScratchPad.VisualStyle = VisualStyle.Office2007;
            cbScratchPad.CheckedChanged += new EventHandler(cbScratchPad_CheckedChanged);
            cbShowCustomFields.BackColor = Color.White;
            resources.ApplyResources(cbShowCustomFields, "cbShowCustomFields");
            cbShowCustomFields.Name = "cbShowCustomFields";
            cbShowCustomFields.VisualStyle = VisualStyle.Office2007;
            cbShowCustomFields.CheckedChanged += new EventHandler(cbShowCustomFields_CheckedChanged);
            resources.ApplyResources(btnApply, "btnApply");
            btnApply.HighlightActiveButton = false;
            btnApply.Name = "btnApply";
            btnApply.VisualStyle = VisualStyle.Office2007;
            btnApply.Click += new EventHandler(btnApply_Click);
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.HighlightActiveButton = false;
            btnOK.Name = "btnOK";
            btnOK.VisualStyle = VisualStyle.Office2007;
            btnOK.Click += new EventHandler(btnOK_Click);
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.HighlightActiveButton = false;
            btnCancel.Name = "btnCancel";
            btnCancel.VisualStyle = VisualStyle.Office2007;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            cbValidateItemOnSave.BackColor = Color.White;
            resources.ApplyResources(cbValidateItemOnSave, "cbValidateItemOnSave");
            cbValidateItemOnSave.Name = "cbValidateItemOnSave";
            cbValidateItemOnSave.VisualStyle = VisualStyle.Office2007;
            cbValidateItemOnSave.CheckedChanged += new EventHandler(cbValidateItemOnSave_CheckedChanged);
            AcceptButton = btnOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.WhiteSmoke;
            CancelButton = btnCancel;
            Controls.Add(cbValidateItemOnSave);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(btnApply);
            Controls.Add(groupHeaderControl2);
            Controls.Add(groupHeaderControl1);
            Controls.Add(pictureHorizontal);
            Controls.Add(radioHorizontal);
            Controls.Add(pictureVertical);
            Controls.Add(radioVertical);
            Controls.Add(cbFormat);
            Controls.Add(label2);
            Controls.Add(cbScratchPad);
            Controls.Add(cbShowCustomFields);
            Controls.Add(prefrencesPanelControl1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EditingPrefrencesDialog";
            Load += new EventHandler(EditingPrefrencesDialog_Load);
            FormClosing += new FormClosingEventHandler(EditingPrefrencesDialog_FormClosing);
            ((ISupportInitialize) pictureHorizontal).EndInit();
            ((ISupportInitialize) pictureVertical).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
