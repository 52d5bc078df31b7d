// Stands in for Janus.Windows.GridEX.EditControls (EditBox, NumericEditBox, IntegerUpDown,
// CheckedComboBox) on TextBox and NumericUpDown; the CheckedComboBox drops down a GridEX with a
// check box per row.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
    /// <summary>A text box with an optional button on its right that raises ButtonClick.</summary>
    public class EditBox : TextBox
    {
        private EditButtonStyle m_buttonStyle;
        private Button m_button;

        public event EventHandler ButtonClick;

        public EditButtonStyle ButtonStyle
        {
            get { return m_buttonStyle; }
            set
            {
                m_buttonStyle = value;
                if (value != EditButtonStyle.NoButton && m_button == null)
                {
                    m_button = new Button { Dock = DockStyle.Right, Width = 18, Text = value == EditButtonStyle.Ellipsis ? "..." : "v", Cursor = Cursors.Default, TabStop = false };
                    m_button.Click += delegate { OnButtonClick(EventArgs.Empty); };
                    Controls.Add(m_button);
                }
                if (m_button != null) m_button.Visible = value != EditButtonStyle.NoButton;
            }
        }

        protected virtual void OnButtonClick(EventArgs e)
        {
            if (ButtonClick != null) ButtonClick(this, e);
        }

        public Image Image { get; set; }
        public ImageVerticalAlignment ImageVerticalAlignment { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public Office2007ColorScheme Office2007ColorScheme { get; set; }
        public Color Office2007CustomColor { get; set; }
        public new BorderStyle BorderStyle { get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyle.None : BorderStyle.Flat; } set { base.BorderStyle = value == BorderStyle.None ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; } }

        public TextAlignment TextAlignment
        {
            get { return TextAlign == HorizontalAlignment.Right ? TextAlignment.Far : TextAlign == HorizontalAlignment.Center ? TextAlignment.Center : TextAlignment.Near; }
            set { TextAlign = value == TextAlignment.Far ? HorizontalAlignment.Right : value == TextAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left; }
        }
    }

    /// <summary>A text box holding a number of the ValueType; Value is the parsed number.</summary>
    public class NumericEditBox : EditBox
    {
        private object m_lastValue;

        public NumericEditBox()
        {
            ValueType = NumericEditValueType.Decimal;
            NullBehavior = NumericEditNullBehavior.ZeroValue;
            TextAlignment = TextAlignment.Far;
        }

        public event EventHandler ValueChanged;

        public NumericEditValueType ValueType { get; set; }
        public NumericEditNullBehavior NullBehavior { get; set; }
        public NumericEditMode EditMode { get; set; }
        public NumericEditFormatMask FormatMask { get; set; }

        /// <summary>The number shown, of the ValueType; DBNull or 0 when empty, per NullBehavior.</summary>
        public object Value
        {
            get
            {
                decimal d;
                if (!decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out d))
                {
                    if (NullBehavior == NumericEditNullBehavior.AllowDBNull) return DBNull.Value;
                    d = 0;
                }
                switch (ValueType)
                {
                    case NumericEditValueType.Int16: return (short)d;
                    case NumericEditValueType.Int64: return (long)d;
                    case NumericEditValueType.Double: return (double)d;
                    default: return d;
                }
            }
            set
            {
                decimal d;
                if (value == null || value == DBNull.Value || !decimal.TryParse(Convert.ToString(value, CultureInfo.CurrentCulture), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.CurrentCulture, out d))
                    Text = NullBehavior == NumericEditNullBehavior.AllowDBNull ? string.Empty : "0";
                else
                    Text = FormatMask == NumericEditFormatMask.Decimal ? d.ToString("F2", CultureInfo.CurrentCulture) : d.ToString(CultureInfo.CurrentCulture);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            string sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            bool integral = ValueType == NumericEditValueType.Int16 || ValueType == NumericEditValueType.Int64;
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '-' && (integral || e.KeyChar.ToString() != sep))
                e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            object v = Value;
            if (!Equals(v, m_lastValue))
            {
                m_lastValue = v;
                if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
            }
        }
    }

    public class IntegerUpDown : NumericUpDown
    {
        public IntegerUpDown()
        {
            Maximum = int.MaxValue;
            Minimum = int.MinValue;
        }

        public new int Value
        {
            get { return (int)base.Value; }
            set { base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }

        public VisualStyle VisualStyle { get; set; }
        public Office2007ColorScheme Office2007ColorScheme { get; set; }
        public Color Office2007CustomColor { get; set; }
        public TextAlignment TextAlignment { get; set; }
    }

    /// <summary>
    /// A read-only box that drops down a GridEX listing DropDownDataSource with a check box per row;
    /// the text joins the display members of the checked rows.
    /// </summary>
    public class CheckedComboBox : EditBox
    {
        private readonly GridEX m_list = new GridEX();
        private readonly ToolStripDropDown m_popup = new ToolStripDropDown();
        private object[] m_checked = new object[0];

        public CheckedComboBox()
        {
            ReadOnly = true;
            BackColor = SystemColors.Window;
            ButtonStyle = EditButtonStyle.DropDown;
            m_list.AllowEdit = InheritableBoolean.True;
            m_list.ColumnHeaders = InheritableBoolean.False;
            m_list.Size = new Size(200, 150);
            ToolStripControlHost host = new ToolStripControlHost(m_list) { Padding = Padding.Empty, Margin = Padding.Empty, AutoSize = false, Size = m_list.Size };
            m_popup.Padding = Padding.Empty;
            m_popup.Items.Add(host);
            m_popup.Closed += delegate { ReadChecks(); };
        }

        public event EventHandler DropDown;
        public event EventHandler CheckedValuesChanged;

        /// <summary>The grid the box drops down.</summary>
        public GridEX DropDownList { get { return m_list; } }

        public GridEXLayout DesignTimeLayout
        {
            get { return m_list.DesignTimeLayout; }
            set { m_list.DesignTimeLayout = value; }
        }

        public object DropDownDataSource
        {
            get { return m_list.DataSource; }
            set { m_list.DataSource = value; EnsureSelector(); WriteChecks(); }
        }

        public string DropDownDisplayMember { get; set; }
        public string DropDownValueMember { get; set; }
        public string ValueItemDataMember { get; set; }
        public string ValuesDataMember { get; set; }
        public ComboStyle ComboStyle { get; set; }
        public bool DropDownButtonsVisible { get; set; }
        public bool SaveSettings { get; set; }
        public bool UseCompatibleTextRendering { get; set; }

        /// <summary>The value members of the checked rows.</summary>
        public object[] CheckedValues
        {
            get { return m_checked; }
            set { m_checked = value ?? new object[0]; WriteChecks(); UpdateText(); }
        }

        /// <summary>The data items of the checked rows.</summary>
        public object[] CheckedItems
        {
            get { return m_list.GetRows().Where(r => r.IsChecked).Select(r => r.DataRow).ToArray(); }
            set
            {
                HashSet<object> items = new HashSet<object>(value ?? new object[0]);
                foreach (GridEXRow r in m_list.GetRows()) r.IsChecked = items.Contains(r.DataRow);
                ReadChecks();
            }
        }

        protected override void OnButtonClick(EventArgs e)
        {
            base.OnButtonClick(e);
            if (DropDown != null) DropDown(this, EventArgs.Empty);
            m_list.Width = Math.Max(Width, m_list.Width);
            m_popup.Items[0].Size = m_list.Size;
            m_popup.Show(this, new Point(0, Height));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left && !m_popup.Visible) OnButtonClick(EventArgs.Empty);
        }

        private void EnsureSelector()
        {
            if (m_list.RootTable == null || m_list.RootTable.Columns.Cast<GridEXColumn>().Any(c => c.ActAsSelector)) return;
            GridEXColumn selector = new GridEXColumn("selector", ColumnType.CheckBox, EditType.CheckBox) { ActAsSelector = true, BoundMode = ColumnBoundMode.UnboundFetch, Width = 20 };
            selector.StoredPosition = -1;
            m_list.RootTable.Columns.Add(selector);
        }

        private object ValueOf(GridEXRow row)
        {
            if (string.IsNullOrEmpty(DropDownValueMember)) return row.DataRow;
            return m_list.RootTable.Columns[DropDownValueMember] != null ? row.Cells[DropDownValueMember].Value
                : System.ComponentModel.TypeDescriptor.GetProperties(row.DataRow)[DropDownValueMember].GetValue(row.DataRow);
        }

        private string TextOf(GridEXRow row)
        {
            if (string.IsNullOrEmpty(DropDownDisplayMember)) return Convert.ToString(row.DataRow);
            return Convert.ToString(System.ComponentModel.TypeDescriptor.GetProperties(row.DataRow)[DropDownDisplayMember].GetValue(row.DataRow));
        }

        private void WriteChecks()
        {
            foreach (GridEXRow r in m_list.GetRows())
            {
                object v = ValueOf(r);
                r.IsChecked = m_checked.Any(c => GridEXValueListItemCollection.Compare(c, v) == 0);
            }
        }

        private void ReadChecks()
        {
            m_list.UpdateData();
            object[] now = m_list.GetRows().Where(r => r.IsChecked).Select(ValueOf).ToArray();
            bool changed = !now.SequenceEqual(m_checked);
            m_checked = now;
            UpdateText();
            if (changed && CheckedValuesChanged != null) CheckedValuesChanged(this, EventArgs.Empty);
        }

        private void UpdateText()
        {
            if (m_list.DataSource == null) return;
            Text = string.Join(", ", m_list.GetRows().Where(r => r.IsChecked).Select(TextOf).ToArray());
        }
    }

    public enum EditButtonStyle { NoButton, Ellipsis, DropDown, Image }
    public enum NumericEditFormatMask { Default, Decimal }
}
