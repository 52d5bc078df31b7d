using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Common.Types;

namespace SelraNia.Client.UI.Documents.Dialogs.PendingMeetings
{
    /// <summary>
    /// What the pending meetings controller asks of its dialog.
    /// </summary>
    public interface IPendingMeetingDialog
    {
        event Action<PendingMeetingsDialogTabEventArgs> LoadList;
        event Action<PendingMeetingsDialogTabEventArgs> TabClicked;
        event Action<PendingMeetingsDialogTabEventArgs> RefreshView;
        event Action<OpenMeetingEventArgs> OpenMeeting;
        event Action<OpenMeetingEventArgs> PublishMeeting;
        event Action<DeleteMeetingEventArgs> DeleteMeeting;
        event Action<SelectedMeetingsChangedEventArgs> SelectedMeetingsChanged;

        bool EditMeetingButtonEnabled { get; set; }
        bool PublishMeetingButtonEnabled { get; set; }
        bool DeleteButtonEnabled { get; set; }

        void ChangeView(PendingMeetingDialogTab tab);
        void SetList(List<PendingMeetingDetails> meetings, PendingMeetingDialogTab tab);
        void CloseForm();
    }

    /// <summary>
    /// Lists the meeting files saved locally but not published (first tab) and those recovered
    /// after Word closed (second tab); the selected meetings can be opened, published or deleted.
    /// </summary>
    public class PendingMeetingsDialog : BaseForm, IPendingMeetingDialog
    {
        private TabControl tabs;
        private ListView lstMeetings;
        private FlowLayoutPanel buttonsPanel;
        private Button btnEdit;
        private Button btnPublish;
        private Button btnDelete;
        private Button btnRefresh;
        private Button btnClose;
        private PendingMeetingDialogTab m_currentTab = PendingMeetingDialogTab.PendingMeetings;
        private bool m_changingView;

        public event Action<PendingMeetingsDialogTabEventArgs> LoadList;
        public event Action<PendingMeetingsDialogTabEventArgs> TabClicked;
        public event Action<PendingMeetingsDialogTabEventArgs> RefreshView;
        public event Action<OpenMeetingEventArgs> OpenMeeting;
        public event Action<OpenMeetingEventArgs> PublishMeeting;
        public event Action<DeleteMeetingEventArgs> DeleteMeeting;
        public event Action<SelectedMeetingsChangedEventArgs> SelectedMeetingsChanged;

        public PendingMeetingsDialog()
        {
            InitializeComponent();
            ShowDelegateBar = false;
        }

        public bool EditMeetingButtonEnabled { get { return btnEdit.Enabled; } set { btnEdit.Enabled = value; } }
        public bool PublishMeetingButtonEnabled { get { return btnPublish.Enabled; } set { btnPublish.Enabled = value; } }
        public bool DeleteButtonEnabled { get { return btnDelete.Enabled; } set { btnDelete.Enabled = value; } }

        /// <summary>
        /// Shows the tab and asks for its meetings.
        /// </summary>
        public void ChangeView(PendingMeetingDialogTab tab)
        {
            m_currentTab = tab;
            m_changingView = true;
            tabs.SelectedIndex = (int)tab;
            tabs.SelectedTab.Controls.Add(lstMeetings);
            m_changingView = false;
            if (LoadList != null)
                LoadList(new PendingMeetingsDialogTabEventArgs(tab));
        }

        /// <summary>
        /// Lists the meetings of the tab (ignored when another tab is shown by now).
        /// </summary>
        public void SetList(List<PendingMeetingDetails> meetings, PendingMeetingDialogTab tab)
        {
            if (tab != m_currentTab)
                return;
            lstMeetings.BeginUpdate();
            lstMeetings.Items.Clear();
            foreach (PendingMeetingDetails meeting in meetings ?? new List<PendingMeetingDetails>())
            {
                ListViewItem item = new ListViewItem(new string[] {
                    meeting.Subject, meeting.Status, meeting.DateCreated.ToString("g"), meeting.FileName });
                item.Tag = meeting;
                lstMeetings.Items.Add(item);
            }
            lstMeetings.EndUpdate();
        }

        public void CloseForm()
        {
            Close();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (LoadList != null)
                LoadList(new PendingMeetingsDialogTabEventArgs(m_currentTab));
        }

        private List<PendingMeetingDetails> SelectedMeetings
        {
            get
            {
                List<PendingMeetingDetails> selected = new List<PendingMeetingDetails>();
                foreach (ListViewItem item in lstMeetings.SelectedItems)
                    selected.Add((PendingMeetingDetails)item.Tag);
                return selected;
            }
        }

        private void tabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_changingView)
                return;
            PendingMeetingDialogTab tab = (PendingMeetingDialogTab)tabs.SelectedIndex;
            tabs.SelectedTab.Controls.Add(lstMeetings);
            if (TabClicked != null)
                TabClicked(new PendingMeetingsDialogTabEventArgs(tab));
        }

        private void lstMeetings_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedMeetingsChanged != null)
                SelectedMeetingsChanged(new SelectedMeetingsChangedEventArgs(lstMeetings.SelectedItems.Count, m_currentTab));
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (OpenMeeting != null && lstMeetings.SelectedItems.Count == 1)
                OpenMeeting(new OpenMeetingEventArgs(SelectedMeetings[0], m_currentTab));
        }

        private void btnPublish_Click(object sender, EventArgs e)
        {
            if (PublishMeeting != null && lstMeetings.SelectedItems.Count == 1)
                PublishMeeting(new OpenMeetingEventArgs(SelectedMeetings[0], m_currentTab));
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (DeleteMeeting != null && lstMeetings.SelectedItems.Count > 0)
                DeleteMeeting(new DeleteMeetingEventArgs(SelectedMeetings, m_currentTab));
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            if (RefreshView != null)
                RefreshView(new PendingMeetingsDialogTabEventArgs(m_currentTab));
        }

        private Button CreateButton(string name, string text, EventHandler click)
        {
            Button button = new Button();
            button.Name = name;
            button.Text = text;
            button.Size = new Size(80, 24);
            button.Click += click;
            buttonsPanel.Controls.Add(button);
            return button;
        }

        private void InitializeComponent()
        {
            this.tabs = new TabControl();
            this.lstMeetings = new ListView();
            this.buttonsPanel = new FlowLayoutPanel();
            this.SuspendLayout();
            this.tabs.Dock = DockStyle.Fill;
            this.tabs.Name = "tabs";
            this.tabs.TabPages.Add("tabPending", "Pending meetings");
            this.tabs.TabPages.Add("tabRecovered", "Recovered meetings");
            this.tabs.SelectedIndexChanged += new EventHandler(this.tabs_SelectedIndexChanged);
            this.lstMeetings.Columns.Add("Subject", 220);
            this.lstMeetings.Columns.Add("Status", 90);
            this.lstMeetings.Columns.Add("Created", 110);
            this.lstMeetings.Columns.Add("File", 200);
            this.lstMeetings.Dock = DockStyle.Fill;
            this.lstMeetings.FullRowSelect = true;
            this.lstMeetings.HideSelection = false;
            this.lstMeetings.Name = "lstMeetings";
            this.lstMeetings.View = View.Details;
            this.lstMeetings.SelectedIndexChanged += new EventHandler(this.lstMeetings_SelectedIndexChanged);
            this.lstMeetings.DoubleClick += new EventHandler(this.btnEdit_Click);
            this.tabs.TabPages[0].Controls.Add(this.lstMeetings);
            this.buttonsPanel.Dock = DockStyle.Bottom;
            this.buttonsPanel.FlowDirection = FlowDirection.RightToLeft;
            this.buttonsPanel.Height = 34;
            this.buttonsPanel.Name = "buttonsPanel";
            this.btnClose = CreateButton("btnClose", "Close", (s, e) => Close());
            this.btnRefresh = CreateButton("btnRefresh", "Refresh", new EventHandler(this.btnRefresh_Click));
            this.btnDelete = CreateButton("btnDelete", "Delete", new EventHandler(this.btnDelete_Click));
            this.btnPublish = CreateButton("btnPublish", "Publish", new EventHandler(this.btnPublish_Click));
            this.btnEdit = CreateButton("btnEdit", "Open", new EventHandler(this.btnEdit_Click));
            this.Controls.Add(this.tabs);
            this.Controls.Add(this.buttonsPanel);
            this.Controls.SetChildIndex(this.tabs, 0);
            this.ClientSize = new Size(640, 360);
            this.Name = "PendingMeetingsDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Pending meetings";
            this.ResumeLayout(false);
        }
    }
}
