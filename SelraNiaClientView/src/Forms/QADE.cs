using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.Common.View;
using SelraNia.Client.Common.View.QADE;
using SelraNia.Client.Presenters.Controls.QADE;
using SelraNia.Client.Presenters.Forms;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.View.Controls.QADE;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;

namespace SelraNia.Client.View.Forms
{
    /// <summary>
    /// The quick action document form: a meeting's subject and participants above the list of its
    /// tasks, with commands to save, send, mail, print, delete and archive it. Its presenters
    /// publish the meeting with its tasks and keep the task list.
    /// </summary>
    public class QADE : Form, IQADEView, ISubItemGrid
    {
        private BasicDetails basicDetails;
        private ListView listSubItems;
        private CheckBox chkLinear;
        private FlowLayoutPanel commandsPanel;
        private Button btnSend;
        private Button btnSave;
        private Button btnNewTask;
        private Button btnEmail;
        private Button btnPrint;
        private Button btnDelete;
        private Button btnArchive;

        private long m_userID;
        private DocumentData m_docData;
        private QADEPresenter m_presenter;
        private SubItemGridPresenter m_gridPresenter;

        #region Events

        public event PublishCommandEventHandler PublishCommand;
        public event PublishCommandEventHandler SaveCommand;
        public event EventHandler DeleteCommand;
        public event EventHandler ArchiveCommand;
        public event EventHandler NewActionMailCommand;
        public event EventHandler<SendMailEventArgs> SendMailCommand;
        public event EventHandler Print;
        public event DocumentFlowChangedEventHandler DocumentFlowChanged;
        public event EventHandler<EventArgs<EntityViewDetails>> ViewClosed;
        public event EventHandler<ExitPointCommandArgs> OnExitPointCommand;

        public event AddSubItemEventHandler AddSubItemCommand;
        public event EventHandler<EventArgs<string>> OpenSubItemCommand;
        public event EventHandler<EventArgs<string>> RemoveSubItemCommand;
        public event EventHandler<EventArgs<string>> DuplicateSubItemCommand;
        public event EventHandler<EventArgs<string, int>> MoveSubItemCommand;

        #endregion

        public QADE()
        {
            InitializeComponent();
        }

        #region IQADEView Members

        public bool CanEmail
        {
            get { return btnEmail.Enabled; }
            set { btnEmail.Enabled = value; }
        }

        public bool CanArchive
        {
            get { return btnArchive.Enabled; }
            set { btnArchive.Enabled = value; }
        }

        public DocumentData DocData
        {
            get { return m_docData; }
        }

        public FlowType DocFlowType
        {
            get { return chkLinear.Checked ? FlowType.LinearProgress : FlowType.NoFlow; }
        }

        /// <summary>
        /// Shows the meeting with its tasks and gives the form its presenters.
        /// </summary>
        public void EditActionDoc(long userId, CDocDataSet ds, CTemplateDataset template)
        {
            m_userID = userId;
            m_docData = new DocumentData();
            m_docData.UserID = userId;
            m_docData.DocumentItems.Add(new DocumentItem(ds));

            Text = ds.PrimaryDoc.Subject;
            chkLinear.Checked = ds.FlowType == FlowType.LinearProgress;
            basicDetails.DataBind(userId, ds, template);

            m_gridPresenter = new SubItemGridPresenter(this, m_docData, ds, userId);
            m_presenter = new QADEPresenter(userId, this, m_docData, template);
            RefreshSubItems();
        }

        public void RefreshSubItems()
        {
            listSubItems.BeginUpdate();
            listSubItems.Items.Clear();
            foreach (DocumentItem item in m_docData.DocumentItems)
            {
                if (item != m_docData.GetMainItem() && item.Status != DocumentItemStatus.Deleted)
                {
                    listSubItems.Items.Add(CreateRow(item));
                }
            }
            listSubItems.EndUpdate();
        }

        public void ShowNormal()
        {
            if (!Visible)
            {
                Show();
            }
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
            BringToFront();
        }

        public void LoadWindowSize()
        {
            Size = new Size(640, 480);
        }

        /// <summary>
        /// Closes the form without saving.
        /// </summary>
        public void Dismiss()
        {
            Close();
        }

        /// <summary>
        /// The meeting was saved or sent: the form closes.
        /// </summary>
        public void EndSend(DocumentPublishOperationInfo info, DocSendActionEnum sendAction)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate { EndSend(info, sendAction); }));
                return;
            }
            Enabled = true;
            Close();
        }

        public void EndSendWithError(Exception ex)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate { EndSendWithError(ex); }));
                return;
            }
            Enabled = true;
            LocalizedMessageBox.Show(ex.Message, Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Error);
        }

        public void CancelSend()
        {
            Enabled = true;
        }

        public void OnBeforeExitPoint()
        {
        }

        public void OnAfterExitPoint()
        {
            RefreshSubItems();
        }

        #endregion

        #region ISubItemGrid Members

        public void UpdateGridRow(DocumentItem item)
        {
            ListViewItem row = FindRow(item.Datasource.PrimaryDoc.Reference);
            if (row == null)
            {
                listSubItems.Items.Add(CreateRow(item));
            }
            else
            {
                row.Text = item.Datasource.PrimaryDoc.Subject;
            }
        }

        public void SelectGridRow(string refNum)
        {
            ListViewItem row = FindRow(refNum);
            if (row != null)
            {
                row.Selected = true;
            }
        }

        public void RemoveGridRow(string refNum)
        {
            ListViewItem row = FindRow(refNum);
            if (row != null)
            {
                listSubItems.Items.Remove(row);
            }
        }

        public void ChangeDefaultType(long typeId, string typeName)
        {
            btnNewTask.Tag = typeId;
        }

        public void ItemMoved(string refNum)
        {
            SelectGridRow(refNum);
        }

        #endregion

        private static ListViewItem CreateRow(DocumentItem item)
        {
            return new ListViewItem(item.Datasource.PrimaryDoc.Subject) { Name = item.Datasource.PrimaryDoc.Reference, Tag = item };
        }

        private ListViewItem FindRow(string refNum)
        {
            ListViewItem[] rows = listSubItems.Items.Find(refNum, false);
            return rows.Length > 0 ? rows[0] : null;
        }

        private string SelectedRef()
        {
            return listSubItems.SelectedItems.Count == 1 ? listSubItems.SelectedItems[0].Name : null;
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void RaisePublish(PublishCommandEventHandler handler)
        {
            if (handler != null)
            {
                Enabled = false;
                handler(this, new PublishCommandEventArgs(null));
            }
        }

        private void btnNewTask_Click(object sender, EventArgs e)
        {
            if (AddSubItemCommand != null)
            {
                AddSubItemCommand(this, new AddSubItemEventArgs(btnNewTask.Tag as long?, null, null));
            }
            Raise(NewActionMailCommand);
        }

        private void listSubItems_DoubleClick(object sender, EventArgs e)
        {
            string refNum = SelectedRef();
            if (refNum != null && OpenSubItemCommand != null)
            {
                OpenSubItemCommand(this, new EventArgs<string>(refNum));
            }
        }

        private void listSubItems_KeyDown(object sender, KeyEventArgs e)
        {
            string refNum = SelectedRef();
            if (refNum != null && e.KeyCode == Keys.Delete && RemoveSubItemCommand != null)
            {
                RemoveSubItemCommand(this, new EventArgs<string>(refNum));
            }
        }

        private void chkLinear_CheckedChanged(object sender, EventArgs e)
        {
            if (DocumentFlowChanged != null)
            {
                DocumentFlowChanged(this, new DocumentFlowEventArgs(DocFlowType));
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (m_presenter != null)
            {
                m_presenter.Dispose();
            }
            if (ViewClosed != null && m_docData != null)
            {
                ViewClosed(this, new EventArgs<EntityViewDetails>(new EntityViewDetails(m_userID, m_docData.GetMainItem().Datasource.PrimaryDoc.DocID, ViewType.Outlook)));
            }
        }

        private Button CreateCommand(string text, EventHandler handler)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += handler;
            commandsPanel.Controls.Add(button);
            return button;
        }

        private void InitializeComponent()
        {
            this.commandsPanel = new FlowLayoutPanel();
            this.basicDetails = new BasicDetails();
            this.chkLinear = new CheckBox();
            this.listSubItems = new ListView();
            this.SuspendLayout();
            this.commandsPanel.Dock = DockStyle.Top;
            this.commandsPanel.Height = 32;
            this.commandsPanel.Name = "commandsPanel";
            this.btnSend = CreateCommand("Send", delegate { RaisePublish(PublishCommand); });
            this.btnSave = CreateCommand("Save", delegate { RaisePublish(SaveCommand); });
            this.btnNewTask = CreateCommand("New task", this.btnNewTask_Click);
            this.btnEmail = CreateCommand("Email", delegate { if (SendMailCommand != null) SendMailCommand(this, new SendMailEventArgs(SelraNia.Client.Common.Interfaces.Managers.MailDistribution.Everyone)); });
            this.btnPrint = CreateCommand("Print", delegate { Raise(Print); });
            this.btnDelete = CreateCommand("Delete", delegate { Raise(DeleteCommand); });
            this.btnArchive = CreateCommand("Archive", delegate { Raise(ArchiveCommand); });
            this.basicDetails.Dock = DockStyle.Top;
            this.basicDetails.Name = "basicDetails";
            this.chkLinear.Dock = DockStyle.Top;
            this.chkLinear.Name = "chkLinear";
            this.chkLinear.Text = "Tasks are done one after the other";
            this.chkLinear.CheckedChanged += new EventHandler(this.chkLinear_CheckedChanged);
            this.listSubItems.Dock = DockStyle.Fill;
            this.listSubItems.FullRowSelect = true;
            this.listSubItems.HideSelection = false;
            this.listSubItems.Name = "listSubItems";
            this.listSubItems.View = System.Windows.Forms.View.List;
            this.listSubItems.DoubleClick += new EventHandler(this.listSubItems_DoubleClick);
            this.listSubItems.KeyDown += new KeyEventHandler(this.listSubItems_KeyDown);
            this.Controls.Add(this.listSubItems);
            this.Controls.Add(this.chkLinear);
            this.Controls.Add(this.basicDetails);
            this.Controls.Add(this.commandsPanel);
            this.ClientSize = new Size(640, 480);
            this.Name = "QADE";
            this.ResumeLayout(false);
        }
    }
}
