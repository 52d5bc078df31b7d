/*
 * Shows the rows of a CDocDataSet's Docs table in one grid and switches its column layout and
 * context menu between task, decision and meeting documents. Grid events are turned into this
 * control's Open and SelectionChange events, which carry the DataRow behind the current record. A
 * drag or Ctrl+C carries a list of 64-bit document ids instead. The document-action menu items are
 * exposed as events that forward to their Click, and as Enable properties that a host sets for
 * each selection; some of these properties drive the matching task and decision items together.
 * The constructor builds the menus, wires the handlers and disables every action, and Bind must be
 * called before any rows appear.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Janus.Windows.GridEX;

namespace SelraNia.Client.UI.Documents.UserControls
{
    /// <summary>
    /// List control that shows task, decision or meeting documents in one grid. Row actions are
    /// offered through a context menu per kind.
    /// </summary>
    public class DocListView : BaseDocList
    {
        /// <summary>
        /// Raised only for a double-clicked record row; the args carry the plain DataRow behind it.
        /// </summary>
        public event EventHandler<DataRowEventArgs> Open;
        /// <summary>
        /// Raised with the DocsRow of a newly current record, or with null when
        /// DisableAllDocumentActions resets the actions.
        /// </summary>
        public event EventHandler<DataRowEventArgs> SelectionChange;

        // column holding the document id of a row
        private const string sortByColumn = "DocID";
        private const Janus.Windows.GridEX.SortOrder sortOrder = Janus.Windows.GridEX.SortOrder.Ascending;

        public DocListView()
        {
            // The menu items must exist before the handlers below are attached and before the
            // actions are disabled.
            InitializeComponent();

            // Each grid event goes to a private handler that either re-raises it as this control's
            // own event or starts a drag or a copy.
            this.gridDocList.RowDoubleClick += new RowActionEventHandler(gridDocList_RowDoubleClick);
            this.gridDocList.SelectionChanged += new EventHandler(gridDocList_SelectionChanged);
            this.gridDocList.RowDrag += new RowDragEventHandler(gridDocList_RowDrag);
            this.gridDocList.KeyDown += new KeyEventHandler(gridDocList_KeyDown);

            // The Filter and Group By items in all three menus share two toggle handlers, so the
            // grid settings stay the same whichever menu is showing.
            SetClickEventsForContextMenuItems();
            // Every action starts disabled until a host enables the ones that fit the selection.
            DisableAllDocumentActions();
        }

        /// <summary>
        /// Picks one of the three designer layouts and its matching menu. For example, Meeting
        /// selects gridEXLayout3, keyed "Meeting", and a menu with only Group By and Filter, so no
        /// document actions are offered for meetings.
        /// </summary>
        public void SetLayout(SelraNia.Common.Types.DocTypeEnum docType)
        {
            switch (docType)
            {
                case SelraNia.Common.Types.DocTypeEnum.Decision:
                    gridDocList.DesignTimeLayout = gridEXLayout2;
                    gridDocList.ContextMenuStrip = contextMenuStripDecision;
                    break;

                case SelraNia.Common.Types.DocTypeEnum.Meeting:
                    gridDocList.DesignTimeLayout = gridEXLayout3;
                    gridDocList.ContextMenuStrip = contextMenuStripMeeting;
                    break;

                case SelraNia.Common.Types.DocTypeEnum.Task:
                    gridDocList.DesignTimeLayout = gridEXLayout1;
                    gridDocList.ContextMenuStrip = contextMenuStripTask;
                    break;
            }

            // This runs for whichever layout is now current. A docType with no case keeps the
            // previous layout and menu and still reaches this call.
            gridDocList.SetColumnSpecs();
        }

        // Event handling
        private void gridDocList_SelectionChanged(object sender, EventArgs e)

        {
            // With no current row the menu state is left untouched. A row that is not a record,
            // such as a group header, clears all actions instead.
            if (gridDocList.GetRow() == null) return;
            if (gridDocList.GetRow().RowType != RowType.Record)
            {
                // DisableAllDocumentActions also raises SelectionChange with null, so subscribers
                // treat a header row as no selection.
                DisableAllDocumentActions();
                return;
            }

            // The row is passed through 'as' casts, so a record whose underlying row is not a
            // DocsRow reaches subscribers as a null row, the same as the cleared state.
            OnSelectionChange(new DataRowEventArgs((gridDocList.GetRow().DataRow as System.Data.DataRowView).Row as SelraNia.Common.ClientDataSets.CDocDataSet.DocsRow));
        }

        /// <summary>
        /// Unlike the selection path, this uses a direct cast, so a DataRow that is not a
        /// DataRowView throws InvalidCastException instead of giving null.
        /// </summary>
        private void gridDocList_RowDoubleClick(object sender, RowActionEventArgs e)
        {
            if (e.Row == null || e.Row.RowType != RowType.Record) return;
            OnOpen(new DataRowEventArgs(((System.Data.DataRowView)e.Row.DataRow).Row));
        }

        /// <summary>
        /// Forwards with the grid as sender; the drag event args are not read.
        /// </summary>
        private void gridDocList_RowDrag(object sender, RowDragEventArgs e)
        {
            OnRowDrag(sender, e);
        }

        /// <summary>
        /// DoDragDrop does not return until the drop completes or is cancelled, so the id list is
        /// built in full before the drag starts.
        /// </summary>
        private void OnRowDrag(object sender, RowDragEventArgs e)
        {
            if (gridDocList.SelectedItems != null)
            {
                // A new list is built for each drag. If every id reads as 0, an empty list is
                // still offered.
                List<long> dragRows = new List<long>();

                for (int i = 0; i < gridDocList.SelectedDataRows.Count; i++)
                {
                    // The id is read from the cell's display text and converted to a 64-bit
                    // integer. Rows whose id comes out as 0 are left out of the dragged list.
                    long aDocID = Convert.ToInt64(gridDocList.SelectedItems[i].GetRow().Cells[sortByColumn].Text);

                    if (aDocID != 0)
                        dragRows.Add(aDocID);
                }

                // The payload is a List<long> of document ids, offered only as a copy, so the
                // source grid never loses rows on drop.
                DoDragDrop(dragRows, DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// Only forwards the event; the handler below does not set e.Handled.
        /// </summary>
        private void gridDocList_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDownPress(e);
        }

        /// <summary>
        /// Keys other than Ctrl+C are ignored here and pass on to the grid unchanged.
        /// </summary>
        private void OnKeyDownPress(KeyEventArgs e)
        {
            // Ctrl+C puts the same id list on the clipboard that a drag would carry.
            if (e.KeyCode == Keys.C && e.Control && gridDocList.SelectedItems != null)
            {
                // Built by the same loop as in OnRowDrag, so a paste gets the same ids as a drop;
                // any change to how ids are read must be made in both loops.
                List<long> dragRows = new List<long>();

                for (int i = 0; i < gridDocList.SelectedDataRows.Count; i++)
                {
                    long aDocID = Convert.ToInt64(gridDocList.SelectedItems[i].GetRow().Cells[sortByColumn].Text);

                    if (aDocID != 0)
                        dragRows.Add(aDocID);
                }

                // Passing true asks the clipboard to keep the data after this application exits.
                Clipboard.SetDataObject(dragRows, true);
            }
        }

        private void OnOpen(DataRowEventArgs args)
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot make the call hit null.
            EventHandler<DataRowEventArgs> tempOpen = Open;
            if (tempOpen != null)
            {
                // Handlers run synchronously, with this control as sender, before the grid event
                // that triggered them returns.
                tempOpen(this, args);
            }
        }

        /// <summary>
        /// Also called with null args from DisableAllDocumentActions, which covers the reset case
        /// as well as a real selection.
        /// </summary>
        private void OnSelectionChange(DataRowEventArgs args)
        {
            // Copied to a local for the same reason as in OnOpen.
            EventHandler<DataRowEventArgs> tempSelectionChange = SelectionChange;
            if (tempSelectionChange != null)
            {
                tempSelectionChange(this, args);
            }
        }

        public bool EnableGroupBy
        {
            // The designer sets GroupByBoxVisible to true, so the grouping box is shown until this
            // property or the Group By item turns it off.
            get { return this.gridDocList.GroupByBoxVisible; }
            set { this.gridDocList.GroupByBoxVisible = value; }
        }

        /// <summary>
        /// True only in automatic filter mode. Setting false switches filtering off rather than to
        /// any other mode.
        /// </summary>
        public bool EnableFilter
        {
            get { return this.gridDocList.FilterMode == FilterMode.Automatic; }
            // Example: if the grid was in some other filter mode, the getter reads false, so one
            // Filter click switches it to Automatic and the next turns filtering off.
            set { this.gridDocList.FilterMode = value ? FilterMode.Automatic : FilterMode.None; }
        }

        /// <summary>
        /// Hidden from the designer because the value depends on run-time data.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public System.Data.DataRow SelectedRow
        {
            // Handlers of the action events read the row from here, because they get the menu item
            // as sender.
            get
            {
                if (this.gridDocList.GetRow() == null)
                {
                    return null;
                }

                // Group header rows give null, the same rule that SelectionChanged and
                // RowDoubleClick apply.
                if (this.gridDocList.GetRow().RowType != RowType.Record)
                {
                    return null;
                }

                // The current grid row's DataRowView is unwrapped to its DataRow. Null is returned
                // when there is no row or the row is not a record.
                return (this.gridDocList.GetRow().DataRow as System.Data.DataRowView).Row;
            }
        }

        public override void Bind(object dataSource)
        {
            // dataSource must be a CDocDataSet, otherwise the cast throws InvalidCastException.
            // RetrieveStructure rebuilds the grid's columns from the Docs table.
            this.gridDocList.DataSource = ((SelraNia.Common.ClientDataSets.CDocDataSet)dataSource).Docs;
            this.gridDocList.RetrieveStructure();
        }

        /// <summary>
        /// Gets or sets the index of the current row.
        /// </summary>
        /// <value>The index of the current row.</value>
        [System.ComponentModel.Browsable(false)]
        public int SelectedIndex
        {
            // Reads and writes the grid's Row position directly, with no range check in this
            // class.
            get { return this.gridDocList.Row; }
            set { this.gridDocList.Row = value; }
        }

        #region internal events

        /// <summary>
        /// Only the Group By and Filter items get handlers here. The document-action items get
        /// their handlers only through the public events below.
        /// </summary>
        private void SetClickEventsForContextMenuItems()
        {
            tsiDecisionFilter.Click += new EventHandler(Filter_Click);
            tsiMeetingFilter.Click += new EventHandler(Filter_Click);
            tsiTaskFilter.Click += new EventHandler(Filter_Click);

            tsiDecisionGroupBy.Click += new EventHandler(GroupBy_Click);
            tsiMeetingGroupBy.Click += new EventHandler(GroupBy_Click);
            tsiTaskGroupBy.Click += new EventHandler(GroupBy_Click);
        }

        /// <summary>
        /// One handler serves the Group By item in all three menus, and each click flips the
        /// current state.
        /// </summary>
        private void GroupBy_Click(object sender, EventArgs e)
        {
            // Example: with the box visible, the getter returns true and the setter hides the box.
            EnableGroupBy = !EnableGroupBy;
        }

        /// <summary>
        /// One handler serves the Filter item in all three menus. Filtering is either automatic or
        /// switched off entirely.
        /// </summary>
        private void Filter_Click(object sender, EventArgs e)
        {
            // Reads the current filter state through EnableFilter and writes its opposite back.
            EnableFilter = !EnableFilter;
        }
        #endregion

        #region external events

        /// <summary>
        /// These events pass add and remove straight to the menu item's Click. Handlers therefore
        /// receive the ToolStripMenuItem as sender, not this control, and must read the row from
        /// SelectedRow.
        /// </summary>
        public event EventHandler DecisionDelete
        {
            add { contextDecisionDelete.Click += value; }
            remove { contextDecisionDelete.Click -= value; }
        }

        /// <summary>
        /// Publish exists only in the decision menu; no task item is linked to it.
        /// </summary>
        public event EventHandler DecisionPublish
        {
            add { contextDecisionPublish.Click += value; }
            remove { contextDecisionPublish.Click -= value; }
        }

        public event EventHandler DecisionFreeze
        {
            add { contextDecisionFreeze.Click += value; }
            remove { contextDecisionFreeze.Click -= value; }
        }

        public event EventHandler DecisionReopen
        {
            add { contextDecisionReopen.Click += value; }
            remove { contextDecisionReopen.Click -= value; }
        }

        /// <summary>
        /// Separate from DecisionDelete, so a host that handles deletion for both kinds must
        /// subscribe to both events.
        /// </summary>
        public event EventHandler TaskDelete
        {
            add { contextTaskDelete.Click += value; }
            remove { contextTaskDelete.Click -= value; }
        }

        public event EventHandler TaskFreeze
        {
            add { contextTaskFreeze.Click += value; }
            remove { contextTaskFreeze.Click -= value; }
        }

        public event EventHandler TaskForward
        {
            add { contextTaskForward.Click += value; }
            remove { contextTaskForward.Click -= value; }
        }

        /// <summary>
        /// Close is wired to the item named contextTaskComplete.
        /// </summary>
        public event EventHandler TaskClose
        {
            add { contextTaskComplete.Click += value; }
            remove { contextTaskComplete.Click -= value; }
        }

        public event EventHandler TaskReopen
        {
            add { contextTaskReopen.Click += value; }
            remove { contextTaskReopen.Click -= value; }
        }

        /// <summary>
        /// Reject exists only in the task menu.
        /// </summary>
        public event EventHandler TaskReject
        {
            add { contextTaskReject.Click += value; }
            remove { contextTaskReject.Click -= value; }
        }

        #endregion

        #region Context Menu Item Command Properties

        /// <summary>
        /// Runs from the constructor and for non-record rows, and hosts can also call it directly
        /// to reset the menus.
        /// </summary>
        public void DisableAllDocumentActions()
        {
            // The chained assignment runs every setter with false. Several setters drive both the
            // task and the decision menu, so both menus end up disabled.
            EnableDelete = EnablePublish = EnableClose = EnableForward = EnableFreeze = EnableReject = EnableReopen = false;

            // A null row is raised so that subscribers reset anything tied to the previous
            // selection. When this runs from the constructor no handler is attached yet, so only
            // the menu items change there.
            OnSelectionChange(new DataRowEventArgs(null));
        }

        /// <summary>
        /// The getter reads only the decision item. It matches the task item as long as both are
        /// changed through this setter.
        /// </summary>
        public bool EnableDelete
        {
            get { return contextDecisionDelete.Enabled; }
            set
            {
                contextDecisionDelete.Enabled = value;
                contextTaskDelete.Enabled = value;
            }
        }

        /// <summary>
        /// Drives only the decision menu item.
        /// </summary>
        public bool EnablePublish
        {
            get { return contextDecisionPublish.Enabled; }
            set { contextDecisionPublish.Enabled = value; }
        }

        /// <summary>
        /// Drives contextTaskComplete, whose Name and resource key are "contextTaskClose".
        /// </summary>
        public bool EnableClose
        {
            get { return contextTaskComplete.Enabled; }
            set { contextTaskComplete.Enabled = value; }
        }

        /// <summary>
        /// Forward exists only in the task menu, so this affects nothing while the decision layout
        /// is active.
        /// </summary>
        public bool EnableForward
        {
            get { return this.contextTaskForward.Enabled; }
            set { contextTaskForward.Enabled = value; }
        }

        /// <summary>
        /// The getter reads only the task item. The setter keeps it in step with the decision item.
        /// </summary>
        public bool EnableFreeze
        {
            get { return this.contextTaskFreeze.Enabled; }
            set
            {
                contextTaskFreeze.Enabled = value;
                contextDecisionFreeze.Enabled = value;
            }
        }

        /// <summary>
        /// Drives only the task menu's Reject item.
        /// </summary>
        public bool EnableReject
        {
            get { return contextTaskReject.Enabled; }
            set { contextTaskReject.Enabled = value; }
        }

        /// <summary>
        /// The getter reads only the task item. The setter keeps it in step with the decision item.
        /// </summary>
        public bool EnableReopen
        {
            get { return contextTaskReopen.Enabled; }
            set
            {
                contextTaskReopen.Enabled = value;
                contextDecisionReopen.Enabled = value;
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Builds three grid layouts, keyed Task, Decision and Meeting, with Task marked as
        /// current, and three context menus. Text and placement come from the resource file. The
        /// grid is made read-only with AllowEdit set to False.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocListView));
            this.gridEXLayout1 = new Janus.Windows.GridEX.GridEXLayout();
            this.gridEXLayout2 = new Janus.Windows.GridEX.GridEXLayout();
            this.gridEXLayout3 = new Janus.Windows.GridEX.GridEXLayout();
            this.contextMenuStripMeeting = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiMeetingGroupBy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiMeetingFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripTask = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiTaskGroupBy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiTaskFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.contextTaskDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.contextTaskFreeze = new System.Windows.Forms.ToolStripMenuItem();
            this.contextTaskForward = new System.Windows.Forms.ToolStripMenuItem();
            this.contextTaskComplete = new System.Windows.Forms.ToolStripMenuItem();
            this.contextTaskReopen = new System.Windows.Forms.ToolStripMenuItem();
            this.contextTaskReject = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripDecision = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiDecisionGroupBy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiDecisionFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.contextDecisionDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.contextDecisionFreeze = new System.Windows.Forms.ToolStripMenuItem();
            this.contextDecisionReopen = new System.Windows.Forms.ToolStripMenuItem();
            this.contextDecisionPublish = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.gridDocList)).BeginInit();
            this.contextMenuStripMeeting.SuspendLayout();
            this.contextMenuStripTask.SuspendLayout();
            this.contextMenuStripDecision.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridDocList
            // 
            this.gridDocList.AccessibleDescription = null;
            this.gridDocList.AccessibleName = null;
            this.gridDocList.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
            resources.ApplyResources(this.gridDocList, "gridDocList");
            this.gridDocList.BackgroundImage = null;
            this.gridDocList.ControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Regular;
            this.gridDocList.EditorsControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Regular;
            this.gridDocList.GroupByBoxVisible = true;
            this.gridDocList.HideSelection = Janus.Windows.GridEX.HideSelection.Highlight;
            this.gridEXLayout1.IsCurrentLayout = true;
            this.gridEXLayout1.Key = "Task";
            resources.ApplyResources(this.gridEXLayout1, "gridEXLayout1");
            this.gridEXLayout2.Key = "Decision";
            resources.ApplyResources(this.gridEXLayout2, "gridEXLayout2");
            this.gridEXLayout3.Key = "Meeting";
            resources.ApplyResources(this.gridEXLayout3, "gridEXLayout3");
            this.gridDocList.Layouts.AddRange(new Janus.Windows.GridEX.GridEXLayout[] {
            this.gridEXLayout1,
            this.gridEXLayout2,
            this.gridEXLayout3});
            this.gridDocList.SelectedDataRows = ((System.Collections.Generic.List<object>)(resources.GetObject("gridDocList.SelectedDataRows")));
            // 
            // contextMenuStripMeeting
            // 
            this.contextMenuStripMeeting.AccessibleDescription = null;
            this.contextMenuStripMeeting.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStripMeeting, "contextMenuStripMeeting");
            this.contextMenuStripMeeting.BackgroundImage = null;
            this.contextMenuStripMeeting.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiMeetingGroupBy,
            this.tsiMeetingFilter});
            this.contextMenuStripMeeting.Name = "contextMenuStrip1";
            // 
            // tsiMeetingGroupBy
            // 
            this.tsiMeetingGroupBy.AccessibleDescription = null;
            this.tsiMeetingGroupBy.AccessibleName = null;
            resources.ApplyResources(this.tsiMeetingGroupBy, "tsiMeetingGroupBy");
            this.tsiMeetingGroupBy.BackgroundImage = null;
            this.tsiMeetingGroupBy.Image = ((System.Drawing.Image)(SelraNia.Client.Resources.Binaries.Resx.Images.Group));
            this.tsiMeetingGroupBy.Name = "tsiMeetingGroupBy";
            this.tsiMeetingGroupBy.ShortcutKeyDisplayString = null;
            // 
            // tsiMeetingFilter
            // 
            this.tsiMeetingFilter.AccessibleDescription = null;
            this.tsiMeetingFilter.AccessibleName = null;
            resources.ApplyResources(this.tsiMeetingFilter, "tsiMeetingFilter");
            this.tsiMeetingFilter.BackgroundImage = null;
            this.tsiMeetingFilter.Image = ((System.Drawing.Image)(SelraNia.Client.Resources.Binaries.Resx.Images.Filter));
            this.tsiMeetingFilter.Name = "tsiMeetingFilter";
            this.tsiMeetingFilter.ShortcutKeyDisplayString = null;
            // 
            // contextMenuStripTask
            // 
            this.contextMenuStripTask.AccessibleDescription = null;
            this.contextMenuStripTask.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStripTask, "contextMenuStripTask");
            this.contextMenuStripTask.BackgroundImage = null;
            this.contextMenuStripTask.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiTaskGroupBy,
            this.tsiTaskFilter,
            this.toolStripSeparator1,
            this.contextTaskDelete,
            this.contextTaskFreeze,
            this.contextTaskForward,
            this.contextTaskComplete,
            this.contextTaskReopen,
            this.contextTaskReject});
            this.contextMenuStripTask.Name = "contextMenuStrip1";
            // 
            // tsiTaskGroupBy
            // 
            this.tsiTaskGroupBy.AccessibleDescription = null;
            this.tsiTaskGroupBy.AccessibleName = null;
            resources.ApplyResources(this.tsiTaskGroupBy, "tsiTaskGroupBy");
            this.tsiTaskGroupBy.BackgroundImage = null;
            this.tsiTaskGroupBy.Image = ((System.Drawing.Image)(SelraNia.Client.Resources.Binaries.Resx.Images.Group));
            this.tsiTaskGroupBy.Name = "tsiTaskGroupBy";
            this.tsiTaskGroupBy.ShortcutKeyDisplayString = null;
            // 
            // tsiTaskFilter
            // 
            this.tsiTaskFilter.AccessibleDescription = null;
            this.tsiTaskFilter.AccessibleName = null;
            resources.ApplyResources(this.tsiTaskFilter, "tsiTaskFilter");
            this.tsiTaskFilter.BackgroundImage = null;
            this.tsiTaskFilter.Image = ((System.Drawing.Image)(SelraNia.Client.Resources.Binaries.Resx.Images.Filter));
            this.tsiTaskFilter.Name = "tsiTaskFilter";
            this.tsiTaskFilter.ShortcutKeyDisplayString = null;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.AccessibleDescription = null;
            this.toolStripSeparator1.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // contextTaskDelete
            // 
            this.contextTaskDelete.AccessibleDescription = null;
            this.contextTaskDelete.AccessibleName = null;
            resources.ApplyResources(this.contextTaskDelete, "contextTaskDelete");
            this.contextTaskDelete.BackgroundImage = null;
            this.contextTaskDelete.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.ActivityType.StatusCancel;
            this.contextTaskDelete.Name = "contextTaskDelete";
            this.contextTaskDelete.ShortcutKeyDisplayString = null;
            // 
            // contextTaskFreeze
            // 
            this.contextTaskFreeze.AccessibleDescription = null;
            this.contextTaskFreeze.AccessibleName = null;
            resources.ApplyResources(this.contextTaskFreeze, "contextTaskFreeze");
            this.contextTaskFreeze.BackgroundImage = null;
            this.contextTaskFreeze.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.ActivityType.Frozen;
            this.contextTaskFreeze.Name = "contextTaskFreeze";
            this.contextTaskFreeze.ShortcutKeyDisplayString = null;
            // 
            // contextTaskForward
            // 
            this.contextTaskForward.AccessibleDescription = null;
            this.contextTaskForward.AccessibleName = null;
            resources.ApplyResources(this.contextTaskForward, "contextTaskForward");
            this.contextTaskForward.BackgroundImage = null;
            this.contextTaskForward.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.ActivityType.Forward;
            this.contextTaskForward.Name = "contextTaskForward";
            this.contextTaskForward.ShortcutKeyDisplayString = null;
            // 
            // contextTaskComplete
            // 
            this.contextTaskComplete.AccessibleDescription = null;
            this.contextTaskComplete.AccessibleName = null;
            resources.ApplyResources(this.contextTaskComplete, "contextTaskClose");
            this.contextTaskComplete.BackgroundImage = null;
            this.contextTaskComplete.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.ActivityType.StatusDone;
            this.contextTaskComplete.Name = "contextTaskClose";
            this.contextTaskComplete.ShortcutKeyDisplayString = null;
            // 
            // contextTaskReopen
            // 
            this.contextTaskReopen.AccessibleDescription = null;
            this.contextTaskReopen.AccessibleName = null;
            resources.ApplyResources(this.contextTaskReopen, "contextTaskReopen");
            this.contextTaskReopen.BackgroundImage = null;
            this.contextTaskReopen.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.ActivityType.Reopen;
            this.contextTaskReopen.Name = "contextTaskReopen";
            this.contextTaskReopen.ShortcutKeyDisplayString = null;
            // 
            // contextTaskReject
            // 
            this.contextTaskReject.AccessibleDescription = null;
            this.contextTaskReject.AccessibleName = null;
            resources.ApplyResources(this.contextTaskReject, "contextTaskReject");
            this.contextTaskReject.BackgroundImage = null;
            this.contextTaskReject.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.ActivityType.Rejected;
            this.contextTaskReject.Name = "contextTaskReject";
            this.contextTaskReject.ShortcutKeyDisplayString = null;
            // 
            // contextMenuStripDecision
            // 
            this.contextMenuStripDecision.AccessibleDescription = null;
            this.contextMenuStripDecision.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStripDecision, "contextMenuStripDecision");
            this.contextMenuStripDecision.BackgroundImage = null;
            this.contextMenuStripDecision.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiDecisionGroupBy,
            this.tsiDecisionFilter,
            this.toolStripSeparator2,
            this.contextDecisionDelete,
            this.contextDecisionFreeze,
            this.contextDecisionReopen,
            this.contextDecisionPublish});
            this.contextMenuStripDecision.Name = "contextMenuStrip1";
            // 
            // tsiDecisionGroupBy
            // 
            this.tsiDecisionGroupBy.AccessibleDescription = null;
            this.tsiDecisionGroupBy.AccessibleName = null;
            resources.ApplyResources(this.tsiDecisionGroupBy, "tsiDecisionGroupBy");
            this.tsiDecisionGroupBy.BackgroundImage = null;
            this.tsiDecisionGroupBy.Image = ((System.Drawing.Image)(SelraNia.Client.Resources.Binaries.Resx.Images.Group));
            this.tsiDecisionGroupBy.Name = "tsiDecisionGroupBy";
            this.tsiDecisionGroupBy.ShortcutKeyDisplayString = null;
            // 
            // tsiDecisionFilter
            // 
            this.tsiDecisionFilter.AccessibleDescription = null;
            this.tsiDecisionFilter.AccessibleName = null;
            resources.ApplyResources(this.tsiDecisionFilter, "tsiDecisionFilter");
            this.tsiDecisionFilter.BackgroundImage = null;
            this.tsiDecisionFilter.Image = ((System.Drawing.Image)(SelraNia.Client.Resources.Binaries.Resx.Images.Filter));
            this.tsiDecisionFilter.Name = "tsiDecisionFilter";
            this.tsiDecisionFilter.ShortcutKeyDisplayString = null;
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.AccessibleDescription = null;
            this.toolStripSeparator2.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // contextDecisionDelete
            // 
            this.contextDecisionDelete.AccessibleDescription = null;
            this.contextDecisionDelete.AccessibleName = null;
            resources.ApplyResources(this.contextDecisionDelete, "contextDecisionDelete");
            this.contextDecisionDelete.BackgroundImage = null;
            this.contextDecisionDelete.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.ActivityType.StatusCancel;
            this.contextDecisionDelete.Name = "contextDecisionDelete";
            this.contextDecisionDelete.ShortcutKeyDisplayString = null;
            // 
            // contextDecisionFreeze
            // 
            this.contextDecisionFreeze.AccessibleDescription = null;
            this.contextDecisionFreeze.AccessibleName = null;
            resources.ApplyResources(this.contextDecisionFreeze, "contextDecisionFreeze");
            this.contextDecisionFreeze.BackgroundImage = null;
            this.contextDecisionFreeze.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.ActivityType.Frozen;
            this.contextDecisionFreeze.Name = "contextDecisionFreeze";
            this.contextDecisionFreeze.ShortcutKeyDisplayString = null;
            // 
            // contextDecisionReopen
            // 
            this.contextDecisionReopen.AccessibleDescription = null;
            this.contextDecisionReopen.AccessibleName = null;
            resources.ApplyResources(this.contextDecisionReopen, "contextDecisionReopen");
            this.contextDecisionReopen.BackgroundImage = null;
            this.contextDecisionReopen.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.ActivityType.Reopen;
            this.contextDecisionReopen.Name = "contextDecisionReopen";
            this.contextDecisionReopen.ShortcutKeyDisplayString = null;
            // 
            // contextDecisionPublish
            // 
            this.contextDecisionPublish.AccessibleDescription = null;
            this.contextDecisionPublish.AccessibleName = null;
            resources.ApplyResources(this.contextDecisionPublish, "contextDecisionPublish");
            this.contextDecisionPublish.BackgroundImage = null;
            this.contextDecisionPublish.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.ActivityType.PublishDecision;
            this.contextDecisionPublish.Name = "contextDecisionPublish";
            this.contextDecisionPublish.ShortcutKeyDisplayString = null;
            // 
            // DocListView
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Name = "DocListView";
            this.Controls.SetChildIndex(this.gridDocList, 0);
            ((System.ComponentModel.ISupportInitialize)(this.gridDocList)).EndInit();
            this.contextMenuStripMeeting.ResumeLayout(false);
            this.contextMenuStripTask.ResumeLayout(false);
            this.contextMenuStripDecision.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Owns the three context menus, which are created with it as their container.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Task layout, and the current one until SetLayout picks another.
        /// </summary>
        private Janus.Windows.GridEX.GridEXLayout gridEXLayout1;
        /// <summary>
        /// Decision layout, chosen by SetLayout for DocTypeEnum.Decision.
        /// </summary>
        private Janus.Windows.GridEX.GridEXLayout gridEXLayout2;
        /// <summary>
        /// Meeting layout, chosen by SetLayout for DocTypeEnum.Meeting.
        /// </summary>
        private Janus.Windows.GridEX.GridEXLayout gridEXLayout3;
        /// <summary>
        /// Holds only Group By and Filter, with no document actions.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStripMeeting;
        private System.Windows.Forms.ToolStripMenuItem tsiMeetingGroupBy;
        private System.Windows.Forms.ToolStripMenuItem tsiMeetingFilter;
        /// <summary>
        /// Task menu: Group By, Filter, a separator, then the six task actions.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTask;
        private System.Windows.Forms.ToolStripMenuItem tsiTaskGroupBy;
        private System.Windows.Forms.ToolStripMenuItem tsiTaskFilter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        /// <summary>
        /// Shares EnableDelete with contextDecisionDelete, so both items are always set together.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem contextTaskDelete;
        private System.Windows.Forms.ToolStripMenuItem contextTaskFreeze;
        private System.Windows.Forms.ToolStripMenuItem contextTaskForward;
        /// <summary>
        /// The TaskClose event and the EnableClose property both go through this item.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem contextTaskComplete;
        private System.Windows.Forms.ToolStripMenuItem contextTaskReopen;
        private System.Windows.Forms.ToolStripMenuItem contextTaskReject;
        /// <summary>
        /// Decision menu: Group By, Filter, a separator, then the four decision actions.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStripDecision;
        private System.Windows.Forms.ToolStripMenuItem tsiDecisionGroupBy;
        private System.Windows.Forms.ToolStripMenuItem tsiDecisionFilter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem contextDecisionDelete;
        /// <summary>
        /// Set by EnableFreeze together with contextTaskFreeze.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem contextDecisionFreeze;
        /// <summary>
        /// Set by EnableReopen together with contextTaskReopen.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem contextDecisionReopen;
        /// <summary>
        /// Set only by EnablePublish.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem contextDecisionPublish;
    }
}
