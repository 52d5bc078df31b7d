// Stands in for Janus.Windows.GridEX.GridEX (Janus GridEX grid control), built on the framework's
// DataGridView: binds DataSource/DataMember, shows the columns of its RootTable, maps value lists to
// text and images, and raises the Janus events the callers handle.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
    public class GridEX : DataGridView
    {
        private object m_dataSource;
        private string m_dataMember = string.Empty;
        private GridEXTable m_rootTable;
        private GridEXLayout m_designTimeLayout;
        private GridEXSelectedItemCollection m_selectedItems;
        private bool m_rebuilding;
        private Control m_editor;
        private GridEXColumn m_editColumn;
        private int m_editRow = -1;

        public GridEX()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            RowHeadersVisible = false;
            base.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            BackgroundColor = SystemColors.Window;
            m_selectedItems = new GridEXSelectedItemCollection(this);
            Layouts = new GridEXLayoutCollection();
            AllowEdit = InheritableBoolean.True;
            AutomaticSort = true;
            GroupByBoxVisible = true;
        }

        #region Events

        public event RowActionEventHandler RowDoubleClick;
        public event RowLoadEventHandler FormattingRow;
        public event ColumnActionEventHandler ColumnHeaderClick;
        public event ColumnActionEventHandler LinkClicked;
        public event ColumnActionEventHandler CellEdited;
        public new event ColumnActionEventHandler CellValueChanged;
        public event EditingCellEventHandler EditingCell;
        public event InitCustomEditEventHandler InitCustomEdit;
        public event EndCustomEditEventHandler EndCustomEdit;
        public event DropDownHideEventHandler DropDownHide;
        public event RowDragEventHandler RowDrag;
        public event EventHandler RecordAdded;
        public event EventHandler RecordUpdated;
        public event EventHandler RecordsDeleted;
        public event EventHandler RowCountChanged;
        public event GetNewRowEventHandler GetNewRow;
        public event CancelEventHandler AddingRecord;

        #endregion

        #region Appearance and behaviour settings

        private InheritableBoolean m_allowEdit;

        public InheritableBoolean AllowEdit
        {
            get { return m_allowEdit; }
            set
            {
                m_allowEdit = value;
                if (m_rootTable != null) foreach (GridEXColumn c in m_rootTable.Columns) c.ApplyInner();
            }
        }
        public InheritableBoolean AllowAddNew { get { return AllowUserToAddRows ? InheritableBoolean.True : InheritableBoolean.False; } set { AllowUserToAddRows = value == InheritableBoolean.True; } }
        public InheritableBoolean AllowDelete { get { return AllowUserToDeleteRows ? InheritableBoolean.True : InheritableBoolean.False; } set { AllowUserToDeleteRows = value == InheritableBoolean.True; } }
        public InheritableBoolean RowHeaders { get { return RowHeadersVisible ? InheritableBoolean.True : InheritableBoolean.False; } set { RowHeadersVisible = value == InheritableBoolean.True; } }
        public InheritableBoolean ColumnHeaders { get { return ColumnHeadersVisible ? InheritableBoolean.True : InheritableBoolean.False; } set { ColumnHeadersVisible = value != InheritableBoolean.False; } }
        public InheritableBoolean ColumnSetHeaders { get; set; }
        public bool AllowCardSizing { get; set; }
        public bool AllowColumnDrag { get { return AllowUserToOrderColumns; } set { AllowUserToOrderColumns = value; } }
        public bool AutomaticSort { get; set; }
        public bool ColumnAutoResize { get { return AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill; } set { AutoSizeColumnsMode = value ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None; } }
        public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }
        public bool GroupByBoxVisible { get; set; }
        public bool AlternatingColors { get; set; }
        public GridLines GridLines { get { return CellBorderStyle == DataGridViewCellBorderStyle.None ? GridLines.None : GridLines.Both; } set { CellBorderStyle = value == GridLines.None ? DataGridViewCellBorderStyle.None : DataGridViewCellBorderStyle.Single; } }
        public GridLineStyle GridLineStyle { get; set; }
        public new BorderStyle BorderStyle { get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyle.None : BorderStyle.Flat; } set { base.BorderStyle = value == BorderStyle.None ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; } }
        public new ScrollBars ScrollBars { get { return (ScrollBars)(int)base.ScrollBars; } set { base.ScrollBars = (System.Windows.Forms.ScrollBars)(int)value; } }
        public new SelectionMode SelectionMode { get { return MultiSelect ? SelectionMode.MultipleSelection : SelectionMode.SingleSelection; } set { MultiSelect = value == SelectionMode.MultipleSelection; } }
        public HideSelection HideSelection { get; set; }
        public FocusStyle FocusStyle { get; set; }
        public FilterMode FilterMode { get; set; }
        public TabKeyBehavior TabKeyBehavior { get { return StandardTab ? TabKeyBehavior.ControlToControl : TabKeyBehavior.ColumnNavigation; } set { StandardTab = value == TabKeyBehavior.ControlToControl; } }
        public CellToolTip CellToolTip { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public Office2007ColorScheme Office2007ColorScheme { get; set; }
        public Color Office2007CustomColor { get; set; }
        public Color BlendColor { get; set; }
        public BackgroundImageDrawMode BackgroundImageDrawMode { get; set; }
        public ImageList ImageList { get; set; }
        public bool SaveSettings { get; set; }
        public ControlStyle ControlStyle { get; } = new ControlStyle();
        public ControlStyle EditorsControlStyle { get; } = new ControlStyle();
        public GridEXFormatStyle HeaderFormatStyle { get; } = new GridEXFormatStyle();
        public GridEXFormatStyle AlternatingRowFormatStyle { get; } = new GridEXFormatStyle();
        public GridEXFormatStyle PreviewRowFormatStyle { get; } = new GridEXFormatStyle();
        public GridEXLayoutCollection Layouts { get; private set; }

        #endregion

        #region Data binding and structure

        /// <summary>The bound list: a DataSet (with DataMember), DataTable, DataView or IList.</summary>
        public new object DataSource
        {
            get { return m_dataSource; }
            set { m_dataSource = value; Bind(); }
        }

        public new string DataMember
        {
            get { return m_dataMember; }
            set { m_dataMember = value ?? string.Empty; if (m_dataSource != null) Bind(); }
        }

        /// <summary>The table shown; null until a layout, RetrieveStructure or binding makes one.</summary>
        public GridEXTable RootTable
        {
            get { return m_rootTable; }
            set
            {
                m_rootTable = value;
                if (value != null) value.Grid = this;
                RebuildColumns();
            }
        }

        public GridEXTableCollection Tables
        {
            get { return new GridEXTableCollection(m_rootTable); }
        }

        public GridEXLayout DesignTimeLayout
        {
            get { return m_designTimeLayout; }
            set { m_designTimeLayout = value; if (value != null) LoadLayout(value); }
        }

        public GridEXLayout GetLayout()
        {
            GridEXLayout layout = new GridEXLayout();
            layout.LayoutString = GridEXLayout.Write(m_rootTable);
            return layout;
        }

        public void LoadLayout(GridEXLayout layout)
        {
            GridEXTable table = GridEXLayout.Read(layout.LayoutString, this);
            if (table != null) RootTable = table;
        }

        /// <summary>Builds RootTable with one column per field of the bound list.</summary>
        public void RetrieveStructure()
        {
            GridEXTable table = new GridEXTable();
            table.Key = ListName();
            PropertyDescriptorCollection props = ItemProperties();
            if (props != null)
            {
                foreach (PropertyDescriptor pd in props)
                {
                    if (typeof(IList).IsAssignableFrom(pd.PropertyType)) continue;
                    GridEXColumn c = new GridEXColumn(pd.Name);
                    c.Caption = pd.DisplayName;
                    c.DataMember = pd.Name;
                    c.Type = pd.PropertyType;
                    if (pd.PropertyType == typeof(bool)) c.ColumnType = ColumnType.CheckBox;
                    table.Columns.Add(c);
                }
            }
            RootTable = table;
        }

        public void Refetch()
        {
            if (m_dataSource != null) Bind();
        }

        /// <summary>Commits the edit in progress to the data source.</summary>
        public bool UpdateData()
        {
            CloseEditor(true);
            if (IsCurrentCellInEditMode) EndEdit();
            CurrencyManager cm = Manager();
            if (cm != null && cm.Position >= 0)
            {
                try { cm.EndCurrentEdit(); } catch (Exception) { return false; }
            }
            return true;
        }

        private bool m_ownContext;

        private void Bind()
        {
            CloseEditor(false);
            if (BindingContext == null)
            {
                // A grid not yet on a form binds through its own context, as the Janus grid does.
                BindingContext = new BindingContext();
                m_ownContext = true;
            }
            base.DataSource = null;
            base.DataMember = m_dataMember;
            if (m_rootTable == null || m_rootTable.Columns.Count == 0 && ItemProperties() != null && ItemProperties().Count > 0)
            {
                RetrieveStructure();
            }
            else
            {
                RebuildColumns();
            }
            base.DataSource = m_dataSource;
            ApplySort();
            ApplyFilter();
        }

        private string ListName()
        {
            if (!string.IsNullOrEmpty(m_dataMember)) return m_dataMember;
            DataTable dt = m_dataSource as DataTable;
            if (dt == null && m_dataSource is DataView) dt = ((DataView)m_dataSource).Table;
            return dt != null ? dt.TableName : string.Empty;
        }

        /// <summary>The fields of the bound list's items, following DataMember (e.g. a DataSet's table).</summary>
        private PropertyDescriptorCollection ItemProperties()
        {
            object list = m_dataSource is IListSource ? ((IListSource)m_dataSource).GetList() : m_dataSource;
            if (list == null) return null;
            ITypedList typed = list as ITypedList;
            PropertyDescriptorCollection props = typed != null ? typed.GetItemProperties(null) : ItemProperties(list.GetType(), list as IList);
            System.Collections.Generic.List<PropertyDescriptor> path = new System.Collections.Generic.List<PropertyDescriptor>();
            foreach (string part in m_dataMember.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                PropertyDescriptor pd = props != null ? props.Find(part, true) : null;
                if (pd == null) return null;
                path.Add(pd);
                props = typed != null ? typed.GetItemProperties(path.ToArray()) : ItemProperties(pd.PropertyType, null);
            }
            return props;
        }

        private static PropertyDescriptorCollection ItemProperties(Type listType, IList list)
        {
            System.Reflection.PropertyInfo indexer = listType.GetProperty("Item", new[] { typeof(int) });
            if (indexer != null && indexer.PropertyType != typeof(object)) return TypeDescriptor.GetProperties(indexer.PropertyType);
            if (list != null && list.Count > 0) return TypeDescriptor.GetProperties(list[0]);
            return TypeDescriptor.GetProperties(listType);
        }

        internal CurrencyManager Manager()
        {
            if (m_dataSource == null || BindingContext == null) return null;
            try { return BindingContext[m_dataSource, m_dataMember] as CurrencyManager; }
            catch (ArgumentException) { return null; }
        }

        /// <summary>Recreates the DataGridView columns from RootTable.</summary>
        internal void RebuildColumns()
        {
            if (m_rebuilding) return;
            m_rebuilding = true;
            try
            {
                CloseEditor(false);
                Columns.Clear();
                if (m_rootTable == null) return;
                foreach (GridEXColumn c in m_rootTable.Columns.Cast<GridEXColumn>().OrderBy(x => x.Position))
                {
                    c.Inner = c.CreateInner();
                    Columns.Add(c.Inner);
                }
                PropertyDescriptorCollection props = ItemProperties();
                foreach (GridEXColumn c in m_rootTable.Columns)
                {
                    PropertyDescriptor pd = props != null && c.Type == null && c.DataMember.Length > 0 ? props.Find(c.DataMember, true) : null;
                    if (pd != null) c.Type = pd.PropertyType;
                    c.ApplyInner(true);
                }
            }
            finally { m_rebuilding = false; }
        }

        internal void ApplySort()
        {
            if (m_rootTable == null || m_rootTable.SortKeys.Count == 0) return;
            DataView dv = Manager() != null ? Manager().List as DataView : null;
            string sort = string.Join(", ", m_rootTable.SortKeys.Cast<GridEXSortKey>()
                .Where(k => k.Column != null && !string.IsNullOrEmpty(k.Column.DataMember))
                .Select(k => "[" + k.Column.DataMember + "]" + (k.SortOrder == Janus.Windows.GridEX.SortOrder.Descending ? " DESC" : string.Empty)));
            if (dv != null) dv.Sort = sort;
            else
            {
                GridEXSortKey k = (GridEXSortKey)m_rootTable.SortKeys[0];
                if (k.Column != null && k.Column.Inner != null && DataSource != null)
                    Sort(k.Column.Inner, k.SortOrder == Janus.Windows.GridEX.SortOrder.Descending ? ListSortDirection.Descending : ListSortDirection.Ascending);
            }
        }

        /// <summary>Hides the rows that fail RootTable.FilterCondition.</summary>
        internal void ApplyFilter()
        {
            GridEXFilterCondition f = m_rootTable != null ? m_rootTable.FilterCondition : null;
            if (f == null && Rows.Cast<DataGridViewRow>().All(r => r.Visible)) return;
            // Rows cannot be hidden while the current one is bound, so binding is suspended meanwhile.
            CurrencyManager cm = Manager();
            if (cm != null) cm.SuspendBinding();
            try
            {
                foreach (DataGridViewRow r in Rows)
                    if (!r.IsNewRow) r.Visible = f == null || f.Matches(GetRow(r.Index).Cells[f.Column].Value);
            }
            finally { if (cm != null) cm.ResumeBinding(); }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            if (m_ownContext && Parent != null)
            {
                m_ownContext = false;
                BindingContext = null;
            }
            base.OnParentChanged(e);
        }

        public void AutoSizeColumns()
        {
            AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
        }

        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            base.OnDataBindingComplete(e);
            if (m_rootTable != null && m_rootTable.FilterCondition != null) ApplyFilter();
            if (e.ListChangedType == ListChangedType.ItemAdded && RecordAdded != null) RecordAdded(this, EventArgs.Empty);
            if (e.ListChangedType == ListChangedType.ItemDeleted && RecordsDeleted != null) RecordsDeleted(this, EventArgs.Empty);
            if (e.ListChangedType == ListChangedType.ItemChanged && RecordUpdated != null) RecordUpdated(this, EventArgs.Empty);
        }

        protected override void OnRowsAdded(DataGridViewRowsAddedEventArgs e)
        {
            base.OnRowsAdded(e);
            if (RowCountChanged != null) RowCountChanged(this, EventArgs.Empty);
        }

        protected override void OnRowsRemoved(DataGridViewRowsRemovedEventArgs e)
        {
            base.OnRowsRemoved(e);
            if (RowCountChanged != null) RowCountChanged(this, EventArgs.Empty);
        }

        #endregion

        #region Rows and selection

        public new int RowCount { get { return Rows.Cast<DataGridViewRow>().Count(r => r.Visible && !r.IsNewRow); } }

        public int RecordCount { get { return RowCount; } }

        /// <summary>The current row position; -3 when there is none.</summary>
        public int Row
        {
            get { return CurrentCell != null ? CurrentCell.RowIndex : -3; }
            set
            {
                if (value >= 0 && value < Rows.Count)
                {
                    DataGridViewCell cell = Rows[value].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                    if (cell != null) CurrentCell = cell;
                    if (!MultiSelect) ClearSelection();
                    Rows[value].Selected = true;
                }
                else
                {
                    CurrentCell = null;
                    ClearSelection();
                }
            }
        }

        public GridEXSelectedItemCollection SelectedItems { get { return m_selectedItems; } }

        /// <summary>
        /// Raised for a grid with a window only: one not shown yet gets its selection when it shows (it binds again then),
        /// so a hidden list sharing its table with a shown one, or bound from a worker thread, hands on no rows.
        /// </summary>
        protected override void OnSelectionChanged(EventArgs e)
        {
            if (IsHandleCreated) base.OnSelectionChanged(e);
        }

        /// <summary>The current row, or null.</summary>
        public GridEXRow GetRow()
        {
            return CurrentCell != null ? GetRow(CurrentCell.RowIndex) : null;
        }

        public GridEXRow GetRow(int position)
        {
            return position >= 0 && position < Rows.Count ? new GridEXRow(this, position) : null;
        }

        /// <summary>The row showing the given data item (a DataRowView, DataRow or list item).</summary>
        public GridEXRow GetRow(object dataItem)
        {
            foreach (DataGridViewRow r in Rows)
            {
                object item = r.DataBoundItem;
                if (Equals(item, dataItem) || item is DataRowView && ((DataRowView)item).Row == dataItem)
                    return new GridEXRow(this, r.Index);
            }
            return null;
        }

        public GridEXRow[] GetRows()
        {
            return Rows.Cast<DataGridViewRow>().Where(r => r.Visible && !r.IsNewRow).Select(r => new GridEXRow(this, r.Index)).ToArray();
        }

        public object GetValue(string columnKey)
        {
            return GetValue(m_rootTable.Columns[columnKey]);
        }

        /// <summary>The value of the column in the current row.</summary>
        public object GetValue(GridEXColumn column)
        {
            if (m_editor != null && column == m_editColumn) return EditorValue();
            GridEXRow row = GetRow();
            return row != null ? row.Cells[column].Value : null;
        }

        public void SetValue(string columnKey, object value)
        {
            SetValue(m_rootTable.Columns[columnKey], value);
        }

        public void SetValue(GridEXColumn column, object value)
        {
            GridEXRow row = GetRow();
            if (row != null) row.Cells[column].Value = value;
        }

        /// <summary>Deletes the selected records from the data source.</summary>
        public void Delete()
        {
            UpdateData();
            foreach (GridEXRow row in SelectedItems.Cast<GridEXSelectedItem>().Select(i => i.GetRow()).Where(r => r != null).ToList())
            {
                DataRowView drv = row.DataRow as DataRowView;
                if (drv != null) drv.Delete();
                else if (row.DataRow != null && Manager() != null && !Manager().List.IsFixedSize) Manager().List.Remove(row.DataRow);
            }
        }

        public bool MoveNext() { return MoveTo(Row + 1); }
        public bool MovePrevious() { return MoveTo(Row - 1); }

        private bool MoveTo(int position)
        {
            if (position < 0 || position >= Rows.Count) return false;
            UpdateData();
            Row = position;
            return true;
        }

        /// <summary>The area under the mouse pointer.</summary>
        public GridArea HitTest()
        {
            Point p = PointToClient(Control.MousePosition);
            HitTestInfo hit = HitTest(p.X, p.Y);
            switch (hit.Type)
            {
                case DataGridViewHitTestType.Cell: return GridArea.Record;
                case DataGridViewHitTestType.ColumnHeader: return GridArea.ColumnHeader;
                default: return GridArea.NoWhere;
            }
        }

        #endregion

        #region Display

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            GridEXColumn c = ColumnOf(e.ColumnIndex);
            if (c == null || e.RowIndex < 0) return;
            if (c.ColumnType == ColumnType.Image)
            {
                GridEXValueListItem item = c.HasValueList ? c.ValueList.Find(e.Value) : null;
                int index = item != null ? item.ImageIndex : c.ImageIndex;
                CellState state = StateOf(e.RowIndex, c, false);
                e.Value = state != null && state.Image != null ? state.Image
                    : ImageList != null && index >= 0 && index < ImageList.Images.Count ? ImageList.Images[index] : null;
                e.FormattingApplied = true;
            }
            else if (c.ColumnType != ColumnType.CheckBox && StateOf(e.RowIndex, c, false) != null && StateOf(e.RowIndex, c, false).Text != null)
            {
                e.Value = StateOf(e.RowIndex, c, false).Text;
                e.FormattingApplied = true;
            }
            else if (c.ColumnType != ColumnType.CheckBox && e.Value != null && e.Value != DBNull.Value)
            {
                e.Value = c.FormatValue(e.Value);
                e.FormattingApplied = true;
            }
        }

        private int m_formattingRow = -1;
        private GridEXFormatStyle m_pendingStyle;

        /// <summary>Raises FormattingRow as a row is painted; what the handlers set is applied once afterwards.</summary>
        protected override void OnRowPrePaint(DataGridViewRowPrePaintEventArgs e)
        {
            if (FormattingRow != null && e.RowIndex >= 0 && e.RowIndex < Rows.Count && !Rows[e.RowIndex].IsNewRow)
            {
                foreach (DataGridViewCell cell in Rows[e.RowIndex].Cells) cell.Tag = null;
                m_formattingRow = e.RowIndex;
                m_pendingStyle = null;
                try { FormattingRow(this, new RowLoadEventArgs(GetRow(e.RowIndex))); }
                finally { m_formattingRow = -1; }
                SetRowStyle(e.RowIndex, m_pendingStyle);
            }
            base.OnRowPrePaint(e);
        }

        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
        {
            // Values that fail to format or parse show as they are, as in the Janus grid.
            e.ThrowException = false;
        }

        internal readonly System.Collections.Generic.HashSet<object> CheckedItems = new System.Collections.Generic.HashSet<object>();

        internal GridEXFormatStyle RowStyleOf(int index)
        {
            return Rows[index].Tag as GridEXFormatStyle;
        }

        internal void SetRowStyle(int index, GridEXFormatStyle style)
        {
            if (index == m_formattingRow) { m_pendingStyle = style; return; }
            DataGridViewRow row = Rows[index];
            row.Tag = style;
            (style ?? new GridEXFormatStyle()).ApplyTo(row.DefaultCellStyle);
        }

        /// <summary>What FormattingRow set on a cell: its image and shown text.</summary>
        internal class CellState
        {
            public Image Image;
            public string Text;
        }

        internal CellState StateOf(int index, GridEXColumn column, bool create)
        {
            if (column.Inner == null || column.Inner.DataGridView != this) return null;
            DataGridViewCell cell = Rows[index].Cells[column.Inner.Index];
            if (cell.Tag == null && create) cell.Tag = new CellState();
            return cell.Tag as CellState;
        }

        internal GridEXColumn ColumnOf(int index)
        {
            if (m_rootTable == null || index < 0 || index >= Columns.Count) return null;
            return m_rootTable.Columns.Cast<GridEXColumn>().FirstOrDefault(c => c.Inner == Columns[index]);
        }

        #endregion

        #region Mouse and keyboard

        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            base.OnCellDoubleClick(e);
            if (e.RowIndex >= 0 && RowDoubleClick != null) RowDoubleClick(this, new RowActionEventArgs(GetRow(e.RowIndex)));
        }

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            GridEXColumn c = ColumnOf(e.ColumnIndex);
            if (c != null && ColumnHeaderClick != null) ColumnHeaderClick(this, new ColumnActionEventArgs(c));
            if (AutomaticSort && c != null && c.AllowSort && m_rootTable != null)
            {
                Janus.Windows.GridEX.SortOrder order = m_rootTable.SortKeys.Count > 0 && ((GridEXSortKey)m_rootTable.SortKeys[0]).Column == c
                    && ((GridEXSortKey)m_rootTable.SortKeys[0]).SortOrder == Janus.Windows.GridEX.SortOrder.Ascending ? Janus.Windows.GridEX.SortOrder.Descending : Janus.Windows.GridEX.SortOrder.Ascending;
                m_rootTable.SortKeys.Clear();
                m_rootTable.SortKeys.Add(new GridEXSortKey(c, order));
            }
        }

        protected override void OnCellContentClick(DataGridViewCellEventArgs e)
        {
            base.OnCellContentClick(e);
            GridEXColumn c = ColumnOf(e.ColumnIndex);
            if (c == null || e.RowIndex < 0) return;
            if (c.ColumnType == ColumnType.Link && LinkClicked != null) LinkClicked(this, new ColumnActionEventArgs(c));
        }

        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
        {
            // A right click selects the row under the pointer before a context menu shows.
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.RowIndex < Rows.Count && !Rows[e.RowIndex].Selected)
                Row = e.RowIndex;
            base.OnCellMouseDown(e);
            if (e.Button == MouseButtons.Left && e.RowIndex >= 0 && RowDrag != null && e.Clicks == 1)
                m_dragRow = e.RowIndex;
        }

        private int m_dragRow = -1;

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left && m_dragRow >= 0 && RowDrag != null)
            {
                int row = m_dragRow;
                m_dragRow = -1;
                RowDrag(this, new RowDragEventArgs(GetRow(row)));
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            m_dragRow = -1;
            base.OnMouseUp(e);
        }

        #endregion

        #region Editing

        internal bool IsEditable(GridEXColumn c)
        {
            return AllowEdit != InheritableBoolean.False && c.EditType != EditType.NoEdit && c.Selectable;
        }

        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            base.OnCellBeginEdit(e);
            GridEXColumn c = ColumnOf(e.ColumnIndex);
            if (c == null || e.Cancel) return;
            if (!IsEditable(c)) { e.Cancel = true; return; }
            if (EditingCell != null)
            {
                EditingCellEventArgs args = new EditingCellEventArgs(c, GetRow(e.RowIndex).Cells[c].Value);
                EditingCell(this, args);
                if (args.Cancel || !IsEditable(c)) { e.Cancel = true; return; }
            }
            Control editor = CreateEditor(c, e.RowIndex);
            if (editor != null)
            {
                e.Cancel = true;
                OpenEditor(editor, c, e.RowIndex, e.ColumnIndex);
            }
        }

        /// <summary>The hosted editor for columns the DataGridView cannot edit itself.</summary>
        private Control CreateEditor(GridEXColumn c, int row)
        {
            object value = GetRow(row).Cells[c].Value;
            switch (c.EditType)
            {
                case EditType.Custom:
                    if (InitCustomEdit == null) return null;
                    InitCustomEditEventArgs args = new InitCustomEditEventArgs(c, value);
                    InitCustomEdit(this, args);
                    return args.EditControl;
                case EditType.Combo:
                case EditType.DropDownList:
                    GridEXValueListItemCollection list = c.EditValueList ?? (c.HasValueList ? c.ValueList : null);
                    if (list == null || c.ColumnType == ColumnType.Image) return null;
                    ComboBox combo = new ComboBox();
                    combo.DropDownStyle = c.EditType == EditType.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
                    combo.Items.AddRange(list.Cast<object>().ToArray());
                    combo.SelectedItem = list.Find(value);
                    combo.SelectionChangeCommitted += delegate { CloseEditor(true); };
                    return combo;
                case EditType.CalendarCombo:
                    DateTimePicker picker = new DateTimePicker();
                    DateTime d;
                    if (value is DateTime) picker.Value = (DateTime)value;
                    else if (value != null && DateTime.TryParse(value.ToString(), out d)) picker.Value = d;
                    picker.CloseUp += delegate { CloseEditor(true); };
                    return picker;
                default:
                    return null;
            }
        }

        private void OpenEditor(Control editor, GridEXColumn c, int row, int column)
        {
            m_editor = editor;
            m_editColumn = c;
            m_editRow = row;
            editor.Bounds = GetCellDisplayRectangle(column, row, false);
            Controls.Add(editor);
            editor.Leave += delegate { CloseEditor(true); };
            editor.Focus();
        }

        private object EditorValue()
        {
            ComboBox combo = m_editor as ComboBox;
            if (combo != null && m_editColumn.EditType != EditType.Custom)
            {
                GridEXValueListItem item = combo.SelectedItem as GridEXValueListItem;
                return item != null ? item.Value : combo.Text;
            }
            DateTimePicker picker = m_editor as DateTimePicker;
            if (picker != null && m_editColumn.EditType != EditType.Custom) return picker.Value;
            return m_editor.Text;
        }

        /// <summary>Ends the hosted edit, writing its value into the cell when commit is true.</summary>
        private void CloseEditor(bool commit)
        {
            if (m_editor == null) return;
            Control editor = m_editor;
            GridEXColumn c = m_editColumn;
            int row = m_editRow;
            object value = EditorValue();
            m_editor = null;
            m_editColumn = null;
            if (commit && row < Rows.Count)
            {
                if (c.EditType == EditType.Custom)
                {
                    EndCustomEditEventArgs args = new EndCustomEditEventArgs(c, editor, value);
                    if (EndCustomEdit != null) EndCustomEdit(this, args);
                    if (!args.Cancel && !Equals(GetRow(row).Cells[c].Value, args.Value)) GetRow(row).Cells[c].Value = args.Value;
                }
                else
                {
                    GetRow(row).Cells[c].Value = value;
                    if (DropDownHide != null) DropDownHide(this, new DropDownHideEventArgs(c, true));
                }
            }
            Controls.Remove(editor);
            if (commit && row < Rows.Count)
            {
                if (CellValueChanged != null) CellValueChanged(this, new ColumnActionEventArgs(c));
                if (CellEdited != null) CellEdited(this, new ColumnActionEventArgs(c));
            }
        }

        protected override void OnUserAddedRow(DataGridViewRowEventArgs e)
        {
            base.OnUserAddedRow(e);
            // The row being typed into is the one above the new-row placeholder.
            int index = e.Row.Index - 1;
            if (index < 0 || m_rootTable == null) return;
            GridEXRow row = GetRow(index);
            foreach (GridEXColumn c in m_rootTable.Columns)
                if (c.DefaultValue != null && !IsSet(row.Cells[c].Value)) row.Cells[c].Value = c.DefaultValue;
            if (GetNewRow != null) GetNewRow(this, new GetNewRowEventArgs(row));
        }

        private static bool IsSet(object value)
        {
            return value != null && value != DBNull.Value && !(value is string && ((string)value).Length == 0);
        }

        protected override void OnRowValidating(DataGridViewCellCancelEventArgs e)
        {
            base.OnRowValidating(e);
            DataRowView drv = e.RowIndex >= 0 && e.RowIndex < Rows.Count ? Rows[e.RowIndex].DataBoundItem as DataRowView : null;
            if (!e.Cancel && drv != null && drv.IsNew && AddingRecord != null)
            {
                CancelEventArgs args = new CancelEventArgs();
                AddingRecord(this, args);
                e.Cancel = args.Cancel;
            }
        }

        protected override void OnCurrentCellDirtyStateChanged(EventArgs e)
        {
            base.OnCurrentCellDirtyStateChanged(e);
            GridEXColumn c = CurrentCell != null ? ColumnOf(CurrentCell.ColumnIndex) : null;
            if (c == null || !IsCurrentCellDirty) return;
            // Check boxes take effect at once; text cells as they are typed.
            if (c.ColumnType == ColumnType.CheckBox) CommitEdit(DataGridViewDataErrorContexts.Commit);
            if (CellValueChanged != null) CellValueChanged(this, new ColumnActionEventArgs(c));
        }

        protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
        {
            base.OnCellEndEdit(e);
            GridEXColumn c = ColumnOf(e.ColumnIndex);
            if (c == null) return;
            if (CellEdited != null) CellEdited(this, new ColumnActionEventArgs(c));
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            CloseEditor(true);
            base.OnCurrentCellChanged(e);
        }

        #endregion
    }
}
