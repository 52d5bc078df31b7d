using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.Common.View;
using SelraNia.Client.Presenters.Forms;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.View.Controls;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.Validation;

namespace SelraNia.Client.View.Forms
{
    /// <summary>
    /// The form of an item that sits in a Word document. The item is kept with the document, so
    /// the form only edits it: its head and the creator's fields, the format it is shown in, and
    /// whether to go on to the next or previous item. Its presenter handles the commands that reach
    /// the server.
    /// </summary>
    public class DocumentEntityForm : Form, IEntityView
    {
        private CDocBasicDetailsView basicDetails;
        private CreatorFieldsPanel creatorFields;
        private Panel buttonsPanel;
        private ComboBox cmbFormat;
        private Button btnPrevious;
        private Button btnNext;
        private Button btnOK;
        private Button btnCancel;

        private long m_userID;
        private CDocDataSet m_data;
        private CTemplateDataset m_template;
        private DocumentEntityFormPresenter m_presenter;
        private EntityViewOptions m_viewOptions = new EntityViewOptions();
        private EntityFormDialogResult m_formResult = EntityFormDialogResult.None;
        private string m_selectedFormatPath;
        private bool m_isFirstItem;
        private bool m_isLastItem;

        #region Events

        public event EventHandler OpenInOutlook;
        public event CDocHandler Publish;
        public event CDocHandler Save;
        public event CDocCompleteHandler Complete;
        public event CDocCompleteHandler CompleteAndArchive;
        public event CDocCompleteHandler Freeze;
        public event CDocCompleteHandler Cancel;
        public event EventHandler<SendMailEventArgs> SendMail;
        public event CDocReopenEventHandler Reopen;
        public event EventHandler<ForwardEventArgs> Forward;
        public event CDocCompleteHandler Decline;
        public event EventHandler Delete;
        public event EventHandler Archive;
        public event CDocEventHandler RefreshData;
        public event CDocEventHandler RefreshDescription;
        public event DuplicateEventHandler Duplicate;
        public event CDocHandler ImOnIt;
        public event EventHandler OpenConaintingFolder;
        public event EventHandler Print;
        public event EventHandler DiscardChanges;
        public event EventHandler EditUpdates;
        public event EventHandler CarryForward;
        public event EventHandler Schedule;
        public event EventHandler<EventArgs<EntityViewDetails>> ViewClosed;
        public event EventHandler<ExitPointCommandArgs> OnExitPointCommand;

        #endregion

        public DocumentEntityForm()
        {
            InitializeComponent();
        }

        #region Properties

        public bool CanComplete { get; set; }
        public bool CanDelete { get; set; }
        public bool CanReopen { get; set; }
        public bool CanEdit { get; set; }
        public bool CanRefresh { get; set; }
        public bool CanArchive { get; set; }
        public bool CanDecline { get; set; }
        public bool CanForward { get; set; }
        public bool CanFreeze { get; set; }
        public bool CanStart { get; set; }
        public bool CanResponsesView { get; set; }
        public bool CanCancel { get; set; }
        public bool CanChangePriority { get; set; }
        public bool UseBestPractice { get; set; }
        public bool CanViewAttachments { get; set; }
        public bool CanViewProcessExplorer { get; set; }
        public bool CanViewGraphicProcessExplorer { get; set; }
        public bool CanPublish { get; set; }

        public bool IsFirstItem
        {
            set { m_isFirstItem = value; UpdateButtons(); }
        }

        public bool IsLastItem
        {
            set { m_isLastItem = value; UpdateButtons(); }
        }

        public bool IsApprearsInDocument { private get; set; }

        public bool RtlOnStartUp
        {
            set { RightToLeft = value ? RightToLeft.Yes : RightToLeft.No; }
        }

        public CultureInfo Culture { private get; set; }

        public EntityFormDialogResult FormResult
        {
            get { return m_formResult; }
        }

        /// <summary>
        /// The full path of the chosen format file.
        /// </summary>
        public string SelectedFormatPath
        {
            get { return m_selectedFormatPath; }
            set { m_selectedFormatPath = value; SelectFormat(); }
        }

        /// <summary>
        /// The format files offered, by their kind; only the item's own kind is listed.
        /// </summary>
        public Dictionary<string, List<KeyValuePair<string, string>>> Formats { private get; set; }

        public EntityViewOptions ViewOptions
        {
            get { return m_viewOptions; }
            set { m_viewOptions = value ?? new EntityViewOptions(); UpdateButtons(); }
        }

        public ValidationDelegate ValidationDelegate { get; set; }

        public bool AllowMinimize
        {
            get { return MinimizeBox; }
            set { MinimizeBox = value; }
        }

        #endregion

        #region ICDocBindable Members

        public void DataBind(long userID, CDocDataSet data, CTemplateDataset templateDataSet)
        {
            m_userID = userID;
            m_data = data;
            if (templateDataSet == null && data.PrimaryDoc.CustomTemplateID != 0)
            {
                templateDataSet = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, data.PrimaryDoc.CustomTemplateID);
            }
            m_template = templateDataSet;
            Text = data.PrimaryDoc.Subject;
            BaseForm.DataBind(userID, data, templateDataSet, Controls);
            FillFormats();

            if (m_presenter == null)
            {
                m_presenter = new DocumentEntityFormPresenter(this, userID, data, templateDataSet);
            }
        }

        public void UndoDataBind()
        {
            basicDetails.UndoDataBind();
        }

        #endregion

        #region Showing

        public DialogResult EditDialog()
        {
            Edit(false);
            return ShowDialog();
        }

        public DialogResult ViewDialog()
        {
            return ShowDialog();
        }

        public DialogResult RespondDialog()
        {
            return ViewDialog();
        }

        public DialogResult ShowOfflineDialog()
        {
            return ViewDialog();
        }

        public void Edit()
        {
            Edit(false);
            Show();
        }

        public void View()
        {
            Show();
        }

        public void Respond()
        {
            Show();
        }

        public void ShowOffline()
        {
            Show();
        }

        public void EditActionDoc()
        {
            Edit();
        }

        public void CloseView()
        {
            Close();
        }

        public void ShowNormal()
        {
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
            Show();
        }

        public void BringToFrontAndRestore()
        {
            ShowNormal();
            BringToFront();
        }

        /// <summary>
        /// The document keeps the form's size; there is no layout of its own to load.
        /// </summary>
        public void Loadlayout(CDocDataSet cdoc)
        {
        }

        #endregion

        public string GetEntityGuid()
        {
            return m_data == null ? string.Empty : m_data.PrimaryDoc.Reference;
        }

        /// <summary>
        /// The chosen format path without the install folder, as the document stores it.
        /// </summary>
        public string GetRelativeSelectedFormatPath()
        {
            if (string.IsNullOrEmpty(m_selectedFormatPath))
            {
                return m_selectedFormatPath;
            }
            return m_selectedFormatPath.Replace(ClientProxy.Instance.ABSettings.FilesAndFolders.InstallDir, string.Empty);
        }

        public void OnBeforeExitPoint()
        {
        }

        public void OnAfterExitPoint()
        {
            UndoDataBind();
            DataBind(m_userID, m_data, null);
        }

        private void Edit(bool isOpenedAsDocumentSubItem)
        {
            basicDetails.Edit(isOpenedAsDocumentSubItem);
            creatorFields.Edit(isOpenedAsDocumentSubItem);
        }

        private void FillFormats()
        {
            cmbFormat.Items.Clear();
            List<KeyValuePair<string, string>> formats;
            string kind = m_data.PrimaryDoc.DocType.ToString();
            if (Formats != null && Formats.TryGetValue(kind, out formats))
            {
                foreach (var format in formats)
                {
                    cmbFormat.Items.Add(format);
                }
            }
            cmbFormat.Visible = m_viewOptions.AllowFormats && cmbFormat.Items.Count > 0;
            SelectFormat();
        }

        private void SelectFormat()
        {
            foreach (KeyValuePair<string, string> format in cmbFormat.Items)
            {
                if (string.Equals(format.Key, m_selectedFormatPath, StringComparison.OrdinalIgnoreCase)
                    || (m_selectedFormatPath != null && format.Key.EndsWith(m_selectedFormatPath, StringComparison.OrdinalIgnoreCase)))
                {
                    cmbFormat.SelectedItem = format;
                }
            }
        }

        private void UpdateButtons()
        {
            btnPrevious.Enabled = m_viewOptions.AllowPreviousItem && !m_isFirstItem;
            btnNext.Enabled = m_viewOptions.AllowNextItem && !m_isLastItem;
        }

        /// <summary>
        /// Validates the item through the document's delegate, keeps the chosen format and closes
        /// with the given result. A failed validation is shown and keeps the form open.
        /// </summary>
        private void CloseWith(EntityFormDialogResult result)
        {
            if (ValidationDelegate != null)
            {
                var info = new ValidationInfo { UserId = m_userID, ValidatedData = m_data, DataTemplate = m_template, PartOfDocument = true, ValidatorType = ValidatorType.Runtime };
                try
                {
                    ValidationDelegate(info);
                }
                catch (ValidationException ex)
                {
                    SelraNia.Client.UI.MessageBoxExLib.LocalizedMessageBox.Show(ex.Message);
                    return;
                }
            }
            if (cmbFormat.SelectedItem != null)
            {
                m_selectedFormatPath = ((KeyValuePair<string, string>)cmbFormat.SelectedItem).Key;
            }
            m_formResult = result;
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (m_presenter != null)
            {
                m_presenter.Dispose();
                m_presenter = null;
            }
            if (ViewClosed != null && m_data != null)
            {
                ViewClosed(this, new EventArgs<EntityViewDetails>(new EntityViewDetails(m_userID, m_data.PrimaryDoc.DocID, ViewType.Word)));
            }
        }

        private void InitializeComponent()
        {
            this.basicDetails = new CDocBasicDetailsView();
            this.creatorFields = new CreatorFieldsPanel();
            this.buttonsPanel = new Panel();
            this.cmbFormat = new ComboBox();
            this.btnPrevious = new Button();
            this.btnNext = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            this.basicDetails.Dock = DockStyle.Top;
            this.basicDetails.Name = "basicDetails";
            this.creatorFields.Dock = DockStyle.Fill;
            this.creatorFields.Name = "creatorFields";
            this.cmbFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbFormat.DisplayMember = "Value";
            this.cmbFormat.Location = new Point(8, 8);
            this.cmbFormat.Size = new Size(150, 21);
            this.cmbFormat.Name = "cmbFormat";
            this.btnPrevious.Text = "< Previous";
            this.btnPrevious.Location = new Point(170, 7);
            this.btnPrevious.Click += delegate { CloseWith(EntityFormDialogResult.SaveAndPreviousItem); };
            this.btnNext.Text = "Next >";
            this.btnNext.Location = new Point(250, 7);
            this.btnNext.Click += delegate { CloseWith(EntityFormDialogResult.SaveAndNextItem); };
            this.btnOK.Text = "OK";
            this.btnOK.Location = new Point(330, 7);
            this.btnOK.Click += delegate { CloseWith(EntityFormDialogResult.SaveAndClose); };
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(410, 7);
            this.buttonsPanel.Controls.AddRange(new Control[] { cmbFormat, btnPrevious, btnNext, btnOK, btnCancel });
            this.buttonsPanel.Dock = DockStyle.Bottom;
            this.buttonsPanel.Height = 38;
            this.buttonsPanel.Name = "buttonsPanel";
            this.Controls.Add(this.creatorFields);
            this.Controls.Add(this.basicDetails);
            this.Controls.Add(this.buttonsPanel);
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(500, 420);
            this.Name = "DocumentEntityForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
