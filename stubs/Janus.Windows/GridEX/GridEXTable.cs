// Stands in for the Janus GridEX table model: GridEXTable, GridEXColumn and their collections,
// sort keys and filter conditions. Each GridEXColumn drives one DataGridView column of its grid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
    public class GridEXTable
    {
        private GridEXFilterCondition m_filter;

        public GridEXTable()
        {
            Columns = new GridEXColumnCollection(this);
            SortKeys = new GridEXSortKeyCollection(this);
            AllowEdit = InheritableBoolean.Default;
        }

        internal GridEX Grid { get; set; }
        public GridEX GridEX { get { return Grid; } }
        public string Key { get; set; }
        public GridEXColumnCollection Columns { get; private set; }
        public GridEXSortKeyCollection SortKeys { get; private set; }
        public InheritableBoolean AllowEdit { get; set; }
        public string PreviewRowMember { get; set; }

        /// <summary>Rows failing the condition are hidden; null shows every row.</summary>
        public GridEXFilterCondition FilterCondition
        {
            get { return m_filter; }
            set { m_filter = value; if (Grid != null) Grid.ApplyFilter(); }
        }
    }

    public class GridEXTableCollection : IEnumerable
    {
        private readonly List<GridEXTable> m_tables = new List<GridEXTable>();

        internal GridEXTableCollection(GridEXTable root)
        {
            if (root != null) m_tables.Add(root);
        }

        public int Count { get { return m_tables.Count; } }
        public GridEXTable this[int index] { get { return m_tables[index]; } }
        public IEnumerator GetEnumerator() { return m_tables.GetEnumerator(); }
    }

    public class GridEXColumn
    {
        private string m_caption = string.Empty;
        private int m_width = 100;
        private bool m_visible = true;
        private int m_position = -1;
        private ColumnType m_columnType = ColumnType.Text;
        private EditType m_editType = EditType.TextBox;
        private string m_dataMember = string.Empty;
        private string m_formatString = string.Empty;
        private bool m_allowSize = true;
        private bool m_selectable = true;
        private GridEXValueListItemCollection m_valueList;

        public GridEXColumn() : this(string.Empty) { }

        public GridEXColumn(string key)
        {
            Key = key;
            AllowSort = true;
            AllowDrag = true;
            ImageIndex = -1;
            BoundMode = ColumnBoundMode.Bound;
            CheckBoxTrueValue = true;
            CheckBoxFalseValue = false;
        }

        public GridEXColumn(string key, ColumnType columnType, EditType editType) : this(key)
        {
            m_columnType = columnType;
            m_editType = editType;
        }

        internal DataGridViewColumn Inner { get; set; }
        public GridEXTable Table { get; internal set; }
        public string Key { get; set; }
        public object Tag { get; set; }
        public Type Type { get; set; }
        public bool AllowSort { get; set; }
        public bool AllowDrag { get; set; }
        public bool LimitToList { get; set; }
        public bool ActAsSelector { get; set; }
        public bool UseHeaderSelector { get; set; }
        public bool HasValueList { get; set; }
        public int ImageIndex { get; set; }
        public Image HeaderImage { get; set; }
        public CellToolTip CellToolTip { get; set; }
        public ColumnBoundMode BoundMode { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public object CheckBoxTrueValue { get; set; }
        public object CheckBoxFalseValue { get; set; }
        public GridEXValueListItemCollection EditValueList { get; set; }
        public int MaxLines { get; set; }
        public int MinLines { get; set; }
        public object DefaultValue { get; set; }
        public InheritableBoolean AllowRemove { get; set; }
        public InheritableBoolean HideWhenGrouped { get; set; }
        public SelectableCells SelectableCells { get; set; }
        public SortIndicator SortIndicator { get; set; }
        public bool ShowInFieldChooser { get; set; }
        public bool WordWrap { get; set; }

        public string Caption { get { return m_caption; } set { if (m_caption != (value ?? string.Empty)) { m_caption = value ?? string.Empty; ApplyInner(); } } }
        public int Width { get { return Inner != null && Inner.DataGridView != null ? Inner.Width : m_width; } set { m_width = value; if (Inner != null && Inner.DataGridView != null && value > 0) Inner.Width = value; } }
        public bool Visible { get { return m_visible; } set { if (m_visible != value) { m_visible = value; ApplyInner(); } } }
        public string DataMember { get { return m_dataMember; } set { if (m_dataMember != (value ?? string.Empty)) { m_dataMember = value ?? string.Empty; ApplyInner(); } } }
        public string FormatString { get { return m_formatString; } set { if (m_formatString != (value ?? string.Empty)) { m_formatString = value ?? string.Empty; ApplyInner(); } } }
        public bool AllowSize { get { return m_allowSize; } set { if (m_allowSize != value) { m_allowSize = value; ApplyInner(); } } }
        public bool Selectable { get { return m_selectable; } set { if (m_selectable != value) { m_selectable = value; ApplyInner(); } } }
        public EditType EditType { get { return m_editType; } set { if (m_editType == value) return; bool check = IsCheckBox; m_editType = value; Changed(check != IsCheckBox); } }
        public ColumnType ColumnType { get { return m_columnType; } set { if (m_columnType == value) return; m_columnType = value; Changed(true); } }

        /// <summary>The value list; created on first use.</summary>
        public GridEXValueListItemCollection ValueList
        {
            get { return m_valueList ?? (m_valueList = new GridEXValueListItemCollection()); }
        }

        /// <summary>The display position among the grid's columns.</summary>
        public int Position
        {
            get { return Inner != null && Inner.DataGridView != null ? Inner.DisplayIndex : m_position; }
            set
            {
                m_position = value;
                if (Inner != null && Inner.DataGridView != null)
                    Inner.DisplayIndex = Math.Max(0, Math.Min(value, Inner.DataGridView.Columns.Count - 1));
            }
        }

        public int Index { get { return Table != null ? Table.Columns.IndexOf(this) : -1; } }

        public GridEX GridEX { get { return Table != null ? Table.Grid : null; } }

        internal int StoredPosition { get { return m_position; } set { m_position = value; } }

        private void Changed(bool rebuild)
        {
            if (rebuild && Table != null && Table.Grid != null) Table.Grid.RebuildColumns();
            else ApplyInner();
        }

        internal bool IsCheckBox { get { return m_columnType == ColumnType.CheckBox || m_editType == EditType.CheckBox; } }

        internal DataGridViewColumn CreateInner()
        {
            if (IsCheckBox) return new DataGridViewCheckBoxColumn();
            if (m_columnType == ColumnType.Image)
            {
                DataGridViewImageColumn c = new DataGridViewImageColumn();
                c.DefaultCellStyle.NullValue = null;
                return c;
            }
            if (m_columnType == ColumnType.Link) return new DataGridViewLinkColumn();
            return new DataGridViewTextBoxColumn();
        }

        /// <summary>Copies the settings onto the DataGridView column.</summary>
        internal void ApplyInner()
        {
            ApplyInner(false);
        }

        internal void ApplyInner(bool created)
        {
            DataGridViewColumn c = Inner;
            if (c == null || Table == null || Table.Grid == null || c.DataGridView == null) return;
            c.Name = Key ?? string.Empty;
            c.HeaderText = m_caption;
            c.DataPropertyName = BoundMode == ColumnBoundMode.Bound || BoundMode == ColumnBoundMode.DataValue ? m_dataMember : string.Empty;
            c.Visible = m_visible;
            c.Resizable = m_allowSize ? DataGridViewTriState.True : DataGridViewTriState.False;
            c.AutoSizeMode = m_allowSize ? DataGridViewAutoSizeColumnMode.NotSet : DataGridViewAutoSizeColumnMode.None;
            if (created && m_width > 0) c.Width = m_width;
            c.SortMode = DataGridViewColumnSortMode.Programmatic;
            c.ReadOnly = !Table.Grid.IsEditable(this);
            c.DefaultCellStyle.Format = m_formatString;
            c.DefaultCellStyle.WrapMode = WordWrap ? DataGridViewTriState.True : DataGridViewTriState.NotSet;
            DataGridViewCheckBoxColumn check = c as DataGridViewCheckBoxColumn;
            if (check != null) { check.TrueValue = CheckBoxTrueValue; check.FalseValue = CheckBoxFalseValue; }
        }

        /// <summary>The text a value shows: its value-list text, else the value formatted.</summary>
        internal object FormatValue(object value)
        {
            if (HasValueList && m_valueList != null)
            {
                GridEXValueListItem item = m_valueList.Find(value);
                if (item != null) return item.Text;
            }
            IFormattable f = value as IFormattable;
            if (f != null && !string.IsNullOrEmpty(m_formatString)) return f.ToString(m_formatString, null);
            return value;
        }

        public override string ToString() { return Key; }
    }

    public class GridEXColumnCollection : IEnumerable
    {
        private readonly List<GridEXColumn> m_columns = new List<GridEXColumn>();
        private readonly GridEXTable m_table;

        internal GridEXColumnCollection(GridEXTable table) { m_table = table; }

        public int Count { get { return m_columns.Count; } }
        public GridEXColumn this[int index] { get { return m_columns[index]; } }

        /// <summary>The column with the key, or null.</summary>
        public GridEXColumn this[string key]
        {
            get
            {
                return m_columns.FirstOrDefault(c => c.Key == key)
                    ?? m_columns.FirstOrDefault(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
            }
        }

        public bool Contains(string key) { return this[key] != null; }
        public bool Contains(GridEXColumn column) { return m_columns.Contains(column); }
        public int IndexOf(GridEXColumn column) { return m_columns.IndexOf(column); }

        public GridEXColumn Add(GridEXColumn column)
        {
            column.Table = m_table;
            if (column.StoredPosition < 0) column.StoredPosition = m_columns.Count;
            m_columns.Add(column);
            Changed();
            return column;
        }

        public GridEXColumn Add(string key) { return Add(new GridEXColumn(key)); }

        public GridEXColumn Add(string key, ColumnType columnType, EditType editType)
        {
            return Add(new GridEXColumn(key, columnType, editType));
        }

        public void AddRange(GridEXColumn[] columns)
        {
            foreach (GridEXColumn c in columns) Add(c);
        }

        public void Remove(GridEXColumn column)
        {
            if (m_columns.Remove(column)) { column.Table = null; Changed(); }
        }

        public void Clear()
        {
            m_columns.Clear();
            Changed();
        }

        private void Changed()
        {
            if (m_table != null && m_table.Grid != null) m_table.Grid.RebuildColumns();
        }

        public IEnumerator GetEnumerator() { return m_columns.GetEnumerator(); }
    }

    public class GridEXSortKey
    {
        public GridEXSortKey() { }

        public GridEXSortKey(GridEXColumn column, SortOrder sortOrder)
        {
            Column = column;
            SortOrder = sortOrder;
        }

        public GridEXColumn Column { get; set; }
        public SortOrder SortOrder { get; set; }
    }

    public class GridEXSortKeyCollection : IEnumerable
    {
        private readonly List<GridEXSortKey> m_keys = new List<GridEXSortKey>();
        private readonly GridEXTable m_table;

        internal GridEXSortKeyCollection(GridEXTable table) { m_table = table; }

        public int Count { get { return m_keys.Count; } }
        public GridEXSortKey this[int index] { get { return m_keys[index]; } }

        public GridEXSortKey Add(GridEXSortKey key)
        {
            m_keys.Add(key);
            if (m_table.Grid != null) m_table.Grid.ApplySort();
            return key;
        }

        public void Clear() { m_keys.Clear(); }
        public IEnumerator GetEnumerator() { return m_keys.GetEnumerator(); }
    }

    /// <summary>A condition on one column's value, used to filter the grid's rows.</summary>
    public class GridEXFilterCondition
    {
        public GridEXFilterCondition() { }

        public GridEXFilterCondition(GridEXColumn column, ConditionOperator conditionOperator, object value1)
        {
            Column = column;
            ConditionOperator = conditionOperator;
            Value1 = value1;
        }

        public GridEXColumn Column { get; set; }
        public ConditionOperator ConditionOperator { get; set; }
        public object Value1 { get; set; }

        internal bool Matches(object value)
        {
            int cmp = GridEXValueListItemCollection.Compare(value, Value1);
            switch (ConditionOperator)
            {
                case ConditionOperator.Equal: return cmp == 0;
                case ConditionOperator.IsEmpty: return value == null || value == DBNull.Value || value.ToString().Length == 0;
                default: return true;
            }
        }
    }
}
