using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.UI.Search.UserControls
{
    /// <summary>
    /// The documents a search found, in a grid with a toolbar of the actions on the selected
    /// document. Each action raises the event of the document's type (TaskClose, DecisionPublish
    /// ...) with the selected Docs row; the controller decides which actions are enabled.
    /// Documents listed in the result IDs but missing from the result data set are fetched through
    /// DocumentRequest.
    /// </summary>
    public class SearchResultsPanel : BaseUserControl
    {
        #region Nested types

        /// <summary>
        /// Asks the handler for the documents whose IDs are in RequestedDocuments.
        /// </summary>
        public class DocumentRequestEventArgs : EventArgs
        {
            private long[] m_requestedDocuments;
            private CDocDataSet m_requestResults;

            public DocumentRequestEventArgs(long[] requestedDocuments)
            {
                m_requestedDocuments = requestedDocuments;
            }

            public long[] RequestedDocuments
            {
                get { return m_requestedDocuments; }
            }

            /// <summary>
            /// Set by the handler to the requested documents.
            /// </summary>
            public CDocDataSet RequestResults
            {
                get { return m_requestResults; }
                set { m_requestResults = value; }
            }
        }

        public delegate void DocumentRequestEventHandler(object sender, ref DocumentRequestEventArgs e);

        #endregion

        private ToolStrip toolStrip;
        private ToolStripButton btnOpen;
        private ToolStripButton btnClose;
        private ToolStripButton btnForward;
        private ToolStripButton btnReject;
        private ToolStripButton btnReopen;
        private ToolStripButton btnFreeze;
        private ToolStripButton btnPublish;
        private ToolStripButton btnDelete;
        private ToolStripButton btnRestore;
        private ToolStripButton btnContainingFolder;
        private DataGridView gridResults;
        private CDocDataSet m_results;
        private EntityIDDataSet m_resultsIDs;
        private int m_selectedIndex = -1;

        #region Events

        public event EventHandler<DataRowEventArgs> SelectionChanged;
        public event EventHandler<DataRowEventArgs> DocumentOpen;
        public event EventHandler<DataRowEventArgs> TaskClose;
        public event EventHandler<DataRowEventArgs> TaskForward;
        public event EventHandler<DataRowEventArgs> TaskReject;
        public event EventHandler<DataRowEventArgs> TaskReopen;
        public event EventHandler<DataRowEventArgs> TaskFreeze;
        public event EventHandler<DataRowEventArgs> TaskDelete;
        public event EventHandler<DataRowEventArgs> DecisionPublish;
        public event EventHandler<DataRowEventArgs> DecisionReopen;
        public event EventHandler<DataRowEventArgs> DecisionFreeze;
        public event EventHandler<DataRowEventArgs> DecisionDelete;
        public event EventHandler<DataRowEventArgs> DecisionRestore;
        public event EventHandler<DataRowEventArgs> MeetingRestore;
        public event EventHandler<DataRowEventArgs> DocRestore;
        public event EventHandler<DataRowEventArgs> ContainingFolder;
        public event DocumentRequestEventHandler DocumentRequest;

        #endregion

        public SearchResultsPanel()
        {
            InitializeComponent();
        }

        #region Properties

        public bool EnableClose { get { return btnClose.Enabled; } set { btnClose.Enabled = value; } }
        public bool EnableDelete { get { return btnDelete.Enabled; } set { btnDelete.Enabled = value; } }
        public bool EnableForward { get { return btnForward.Enabled; } set { btnForward.Enabled = value; } }
        public bool EnableFreeze { get { return btnFreeze.Enabled; } set { btnFreeze.Enabled = value; } }
        public bool EnablePublish { get { return btnPublish.Enabled; } set { btnPublish.Enabled = value; } }
        public bool EnableReject { get { return btnReject.Enabled; } set { btnReject.Enabled = value; } }
        public bool EnableReopen { get { return btnReopen.Enabled; } set { btnReopen.Enabled = value; } }
        public bool EnableRestore { get { return btnRestore.Enabled; } set { btnRestore.Enabled = value; } }
        public bool EnableOpenContainingFolder { get { return btnContainingFolder.Enabled; } set { btnContainingFolder.Enabled = value; } }

        /// <summary>
        /// Hides the actions toolbar (when the search dialog is used only to pick a document).
        /// </summary>
        [DefaultValue(false)]
        public bool HideResultsToolbars
        {
            get { return !toolStrip.Visible; }
            set { toolStrip.Visible = !value; }
        }

        /// <summary>
        /// The IDs of every document the search found.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EntityIDDataSet ResultsIDs
        {
            get { return m_resultsIDs; }
            set { m_resultsIDs = value; }
        }

        /// <summary>
        /// Position of the selected document in the grid, -1 for none.
        /// </summary>
        [Browsable(false)]
        public int SelectedIndex
        {
            get { return m_selectedIndex; }
            set { m_selectedIndex = value; }
        }

        /// <summary>
        /// The selected document, or null.
        /// </summary>
        [Browsable(false)]
        public CDocDataSet.DocsRow GetSelectedRow
        {
            get
            {
                if (gridResults.CurrentRow == null)
                    return null;
                DataRowView view = gridResults.CurrentRow.DataBoundItem as DataRowView;
                return view == null ? null : view.Row as CDocDataSet.DocsRow;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows the found documents. Documents named in resultIDs but missing from results are
        /// asked for through DocumentRequest. With append the documents are added to those shown.
        /// </summary>
        public void SetResultsDataSet(CDocDataSet results, EntityIDDataSet resultIDs, bool append)
        {
            if (append && m_results != null && results != null)
                m_results.Merge(results);
            else
                m_results = results ?? new CDocDataSet();
            m_resultsIDs = resultIDs;

            RequestMissingDocuments();
            gridResults.DataSource = new DataView(m_results.Docs);
            if (m_selectedIndex >= 0 && m_selectedIndex < gridResults.Rows.Count)
                gridResults.CurrentCell = gridResults.Rows[m_selectedIndex].Cells[0];
            OnSelectionChanged();
        }

        /// <summary>
        /// Replaces the shown copy of each document of item (after it was changed elsewhere).
        /// </summary>
        public void UpdateRow(CDocDataSet item)
        {
            if (m_results == null || item == null)
                return;
            m_results.Merge(item.Docs);
            gridResults.Refresh();
            OnSelectionChanged();
        }

        /// <summary>
        /// Forgets the selected position (before new results are shown).
        /// </summary>
        public void ResetIndex()
        {
            m_selectedIndex = -1;
        }

        public void FocusDocList()
        {
            gridResults.Focus();
        }

        #endregion

        #region Private methods

        private void RequestMissingDocuments()
        {
            if (m_resultsIDs == null || DocumentRequest == null)
                return;

            List<long> missing = new List<long>();
            foreach (EntityIDDataSet.IDSRow idRow in m_resultsIDs.IDS)
            {
                if (m_results.Docs.FindByDocID(idRow.EntityID) == null)
                    missing.Add(idRow.EntityID);
            }
            if (missing.Count == 0)
                return;

            DocumentRequestEventArgs args = new DocumentRequestEventArgs(missing.ToArray());
            DocumentRequest(this, ref args);
            if (args.RequestResults != null)
                m_results.Merge(args.RequestResults);
        }

        private void OnSelectionChanged()
        {
            m_selectedIndex = gridResults.CurrentRow == null ? -1 : gridResults.CurrentRow.Index;
            CDocDataSet.DocsRow row = GetSelectedRow;
            if (row != null && SelectionChanged != null)
                SelectionChanged(this, new DataRowEventArgs(row));
        }

        private void Raise(EventHandler<DataRowEventArgs> handler)
        {
            CDocDataSet.DocsRow row = GetSelectedRow;
            if (row != null && handler != null)
                handler(this, new DataRowEventArgs(row));
        }

        private DocTypeEnum SelectedDocType
        {
            get { return (DocTypeEnum)GetSelectedRow.DocType; }
        }

        private void btn_Click(object sender, EventArgs e)
        {
            if (GetSelectedRow == null)
                return;

            bool isDecision = SelectedDocType == DocTypeEnum.Decision;
            if (sender == btnOpen)
                Raise(DocumentOpen);
            else if (sender == btnClose)
                Raise(TaskClose);
            else if (sender == btnForward)
                Raise(TaskForward);
            else if (sender == btnReject)
                Raise(TaskReject);
            else if (sender == btnPublish)
                Raise(DecisionPublish);
            else if (sender == btnReopen)
                Raise(isDecision ? DecisionReopen : TaskReopen);
            else if (sender == btnFreeze)
                Raise(isDecision ? DecisionFreeze : TaskFreeze);
            else if (sender == btnDelete)
                Raise(isDecision ? DecisionDelete : TaskDelete);
            else if (sender == btnContainingFolder)
                Raise(ContainingFolder);
            else if (sender == btnRestore)
            {
                Raise(DocRestore);
                if (isDecision)
                    Raise(DecisionRestore);
                else if (SelectedDocType == DocTypeEnum.Meeting)
                    Raise(MeetingRestore);
            }
        }

        private ToolStripButton CreateButton(string name, string text)
        {
            ToolStripButton button = new ToolStripButton(text);
            button.Name = name;
            button.DisplayStyle = ToolStripItemDisplayStyle.Text;
            button.Click += new EventHandler(btn_Click);
            toolStrip.Items.Add(button);
            return button;
        }

        private DataGridViewTextBoxColumn CreateColumn(string column, string header, int width)
        {
            DataGridViewTextBoxColumn gridColumn = new DataGridViewTextBoxColumn();
            gridColumn.DataPropertyName = column;
            gridColumn.HeaderText = header;
            gridColumn.Name = column;
            gridColumn.Width = width;
            return gridColumn;
        }

        private void InitializeComponent()
        {
            this.toolStrip = new ToolStrip();
            this.gridResults = new DataGridView();
            ((ISupportInitialize)(this.gridResults)).BeginInit();
            this.SuspendLayout();
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Name = "toolStrip";
            this.btnOpen = CreateButton("btnOpen", "Open");
            this.btnClose = CreateButton("btnClose", "Close");
            this.btnForward = CreateButton("btnForward", "Forward");
            this.btnReject = CreateButton("btnReject", "Reject");
            this.btnReopen = CreateButton("btnReopen", "Reopen");
            this.btnFreeze = CreateButton("btnFreeze", "Freeze");
            this.btnPublish = CreateButton("btnPublish", "Publish");
            this.btnDelete = CreateButton("btnDelete", "Delete");
            this.btnRestore = CreateButton("btnRestore", "Restore");
            this.btnContainingFolder = CreateButton("btnContainingFolder", "Open containing folder");
            this.gridResults.AllowUserToAddRows = false;
            this.gridResults.AllowUserToDeleteRows = false;
            this.gridResults.AutoGenerateColumns = false;
            this.gridResults.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridResults.Columns.Add(CreateColumn("Subject", "Subject", 260));
            this.gridResults.Columns.Add(CreateColumn("StartDate", "Start date", 110));
            this.gridResults.Columns.Add(CreateColumn("DueDate", "Due date", 110));
            this.gridResults.Columns.Add(CreateColumn("FolderName", "Folder", 120));
            this.gridResults.Dock = DockStyle.Fill;
            this.gridResults.MultiSelect = false;
            this.gridResults.Name = "gridResults";
            this.gridResults.ReadOnly = true;
            this.gridResults.RowHeadersVisible = false;
            this.gridResults.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridResults.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) Raise(DocumentOpen); };
            this.gridResults.SelectionChanged += (s, e) => OnSelectionChanged();
            this.Controls.Add(this.gridResults);
            this.Controls.Add(this.toolStrip);
            this.Name = "SearchResultsPanel";
            this.Size = new System.Drawing.Size(600, 400);
            ((ISupportInitialize)(this.gridResults)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
