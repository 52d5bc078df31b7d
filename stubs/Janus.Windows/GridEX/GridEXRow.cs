// Stands in for the Janus GridEX row model: GridEXRow, GridEXCell, the selected items and value
// lists. A row is a view of one DataGridView row; cell values are read from and written to the
// bound data item.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
    public class GridEXRow
    {
        private readonly GridEX m_grid;
        private readonly int m_index;

        internal GridEXRow(GridEX grid, int index)
        {
            m_grid = grid;
            m_index = index;
        }

        internal DataGridViewRow Inner { get { return m_grid.Rows[m_index]; } }
        public GridEX GridEX { get { return m_grid; } }
        public int Position { get { return m_index; } }
        public int RowIndex { get { return m_index; } }
        public GridEXTable Table { get { return m_grid.RootTable; } }
        public RowType RowType { get { return RowType.Record; } }

        /// <summary>The bound item: a DataRowView for DataTable and DataView sources.</summary>
        public object DataRow { get { return Inner.DataBoundItem; } }

        public GridEXCellCollection Cells { get { return new GridEXCellCollection(this); } }

        /// <summary>The row's selector check box (the ActAsSelector column), or its checked mark.</summary>
        public bool IsChecked
        {
            get
            {
                GridEXColumn selector = Selector();
                if (selector == null) return m_grid.CheckedItems.Contains(Key());
                object v = Cells[selector].Value;
                return v is bool && (bool)v;
            }
            set
            {
                GridEXColumn selector = Selector();
                if (selector != null) Cells[selector].Value = value;
                else if (value) m_grid.CheckedItems.Add(Key());
                else m_grid.CheckedItems.Remove(Key());
                m_grid.InvalidateRow(m_index);
            }
        }

        private object Key() { return DataRow ?? (object)m_index; }

        private GridEXColumn Selector()
        {
            return m_grid.RootTable == null ? null : m_grid.RootTable.Columns.Cast<GridEXColumn>().FirstOrDefault(c => c.ActAsSelector);
        }

        /// <summary>Sets the colours and font of the row.</summary>
        public GridEXFormatStyle RowStyle
        {
            get { return m_grid.RowStyleOf(m_index); }
            set { m_grid.SetRowStyle(m_index, value); }
        }

        public void BeginEdit()
        {
            IEditableObject item = DataRow as IEditableObject;
            if (item != null) item.BeginEdit();
        }

        public void EndEdit()
        {
            IEditableObject item = DataRow as IEditableObject;
            if (item != null) item.EndEdit();
            m_grid.InvalidateRow(m_index);
        }
    }

    public class GridEXCell
    {
        private readonly GridEXRow m_row;

        internal GridEXCell(GridEXRow row, GridEXColumn column)
        {
            m_row = row;
            Column = column;
        }

        public GridEXColumn Column { get; private set; }
        public GridEXRow Row { get { return m_row; } }

        private DataGridViewCell Inner
        {
            get { return Column.Inner != null && Column.Inner.DataGridView != null ? m_row.Inner.Cells[Column.Inner.Index] : null; }
        }

        private PropertyDescriptor Bound()
        {
            object item = m_row.DataRow;
            if (item == null || string.IsNullOrEmpty(Column.DataMember)
                || Column.BoundMode == ColumnBoundMode.UnboundFetch) return null;
            return TypeDescriptor.GetProperties(item).Find(Column.DataMember, true);
        }

        /// <summary>The value, read from and written to the bound item when the column is bound.</summary>
        public object Value
        {
            get
            {
                PropertyDescriptor pd = Bound();
                if (pd != null) return pd.GetValue(m_row.DataRow);
                object v = Inner != null ? Inner.Value : null;
                // An unbound check box starts unchecked.
                return v == null && Column.IsCheckBox ? Column.CheckBoxFalseValue : v;
            }
            set
            {
                PropertyDescriptor pd = Bound();
                if (pd != null)
                {
                    pd.SetValue(m_row.DataRow, value ?? DBNull.Value);
                    m_row.GridEX.InvalidateRow(m_row.Position);
                }
                else if (Inner != null) Inner.Value = value;
            }
        }

        /// <summary>The text shown: as set, else the value-list text or the formatted value.</summary>
        public string Text
        {
            get
            {
                GridEX.CellState state = m_row.GridEX.StateOf(m_row.Position, Column, false);
                if (state != null && state.Text != null) return state.Text;
                object v = Value;
                if (v == null || v == DBNull.Value) return string.Empty;
                return Convert.ToString(Column.FormatValue(v));
            }
            set
            {
                GridEX.CellState state = m_row.GridEX.StateOf(m_row.Position, Column, true);
                if (state != null) state.Text = value;
            }
        }

        public string ToolTipText
        {
            get { return Inner != null ? Inner.ToolTipText : string.Empty; }
            set { if (Inner != null && Inner.ToolTipText != value) Inner.ToolTipText = value; }
        }

        /// <summary>An image shown in the cell instead of the value-list image.</summary>
        public Image Image
        {
            get { GridEX.CellState state = m_row.GridEX.StateOf(m_row.Position, Column, false); return state != null ? state.Image : null; }
            set { GridEX.CellState state = m_row.GridEX.StateOf(m_row.Position, Column, true); if (state != null) state.Image = value; }
        }
    }

    public class GridEXCellCollection : IEnumerable
    {
        private readonly GridEXRow m_row;

        internal GridEXCellCollection(GridEXRow row) { m_row = row; }

        private IEnumerable<GridEXColumn> Columns
        {
            get { return m_row.GridEX.RootTable == null ? Enumerable.Empty<GridEXColumn>() : m_row.GridEX.RootTable.Columns.Cast<GridEXColumn>(); }
        }

        public int Count { get { return Columns.Count(); } }
        public GridEXCell this[int index] { get { return new GridEXCell(m_row, m_row.GridEX.RootTable.Columns[index]); } }
        public GridEXCell this[GridEXColumn column] { get { return new GridEXCell(m_row, column); } }

        public GridEXCell this[string key]
        {
            get
            {
                GridEXColumn c = m_row.GridEX.RootTable.Columns[key];
                if (c == null) throw new ArgumentException("No column " + key);
                return new GridEXCell(m_row, c);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return Columns.Select(c => new GridEXCell(m_row, c)).ToList().GetEnumerator();
        }
    }

    public class GridEXSelectedItem
    {
        private readonly GridEX m_grid;

        internal GridEXSelectedItem(GridEX grid, int position)
        {
            m_grid = grid;
            Position = position;
        }

        public int Position { get; private set; }
        public GridEXRow GetRow() { return m_grid.GetRow(Position); }
    }

    /// <summary>The selected rows, in row order.</summary>
    public class GridEXSelectedItemCollection : IEnumerable
    {
        private readonly GridEX m_grid;

        internal GridEXSelectedItemCollection(GridEX grid) { m_grid = grid; }

        private List<int> Positions
        {
            get { return m_grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToList(); }
        }

        public int Count { get { return Positions.Count; } }
        public GridEXSelectedItem this[int index] { get { return new GridEXSelectedItem(m_grid, Positions[index]); } }

        public void Clear() { m_grid.ClearSelection(); }

        public void Add(int position)
        {
            if (position < 0 || position >= m_grid.Rows.Count) return;
            if (Count == 0) m_grid.Row = position;
            m_grid.Rows[position].Selected = true;
        }

        public IEnumerator GetEnumerator()
        {
            return Positions.Select(p => new GridEXSelectedItem(m_grid, p)).ToList().GetEnumerator();
        }
    }

    public class GridEXValueListItem
    {
        public GridEXValueListItem() { ImageIndex = -1; }

        public GridEXValueListItem(object value, string text) : this(value, text, -1) { }

        public GridEXValueListItem(object value, string text, int imageIndex)
        {
            Value = value;
            Text = text;
            ImageIndex = imageIndex;
        }

        public object Value { get; set; }
        public string Text { get; set; }
        public int ImageIndex { get; set; }
        public override string ToString() { return Text; }
    }

    /// <summary>Maps cell values to the texts and images a column shows.</summary>
    public class GridEXValueListItemCollection : IEnumerable
    {
        private readonly List<GridEXValueListItem> m_items = new List<GridEXValueListItem>();

        public int Count { get { return m_items.Count; } }
        public GridEXValueListItem this[int index] { get { return m_items[index]; } }

        public GridEXValueListItem Add(GridEXValueListItem item) { m_items.Add(item); return item; }
        public GridEXValueListItem Add(object value, string text) { return Add(new GridEXValueListItem(value, text)); }
        public GridEXValueListItem Add(object value, string text, int imageIndex) { return Add(new GridEXValueListItem(value, text, imageIndex)); }
        public void AddRange(GridEXValueListItem[] items) { m_items.AddRange(items); }
        public void Clear() { m_items.Clear(); }

        /// <summary>Fills the list from a data source: DataRows, DataRowViews or objects with the named members.</summary>
        public void PopulateValueList(object dataSource, string valueMember, string displayMember)
        {
            Clear();
            IEnumerable list = dataSource as IEnumerable;
            if (dataSource is IListSource) list = ((IListSource)dataSource).GetList();
            if (list == null) return;
            foreach (object item in list)
            {
                DataRow row = item as DataRow;
                if (row != null)
                    Add(row[valueMember], Convert.ToString(row[displayMember]));
                else
                {
                    PropertyDescriptorCollection props = TypeDescriptor.GetProperties(item);
                    Add(props[valueMember].GetValue(item), Convert.ToString(props[displayMember].GetValue(item)));
                }
            }
        }

        /// <summary>The first item whose value equals the given one (numbers compare by value).</summary>
        public GridEXValueListItem Find(object value)
        {
            return m_items.FirstOrDefault(i => Compare(i.Value, value) == 0);
        }

        internal static int Compare(object a, object b)
        {
            if (a == DBNull.Value) a = null;
            if (b == DBNull.Value) b = null;
            if (a == null || b == null) return a == null && b == null ? 0 : (a == null ? -1 : 1);
            if (Equals(a, b)) return 0;
            if (IsNumber(a) && IsNumber(b) || a is Enum || b is Enum)
            {
                try { return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b)); }
                catch (Exception) { }
            }
            IComparable ca = a as IComparable;
            if (ca != null && a.GetType() == b.GetType()) return ca.CompareTo(b);
            return string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.Ordinal);
        }

        private static bool IsNumber(object o)
        {
            return o is int || o is long || o is short || o is byte || o is decimal || o is double || o is float;
        }

        public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
    }

    /// <summary>Colours and font of a row, cell or header.</summary>
    public class GridEXFormatStyle
    {
        public GridEXFormatStyle() { }

        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public Color BackColorGradient { get; set; }
        public AlphaMode BackColorAlphaMode { get; set; }
        public BackgroundGradientMode BackgroundGradientMode { get; set; }
        public Font Font { get; set; }

        internal void ApplyTo(DataGridViewCellStyle style)
        {
            if (ForeColor != style.ForeColor) style.ForeColor = ForeColor;
            if (BackColor != style.BackColor) style.BackColor = BackColor;
            if (!Equals(Font, style.Font)) style.Font = Font;
        }
    }
}
