// Stands in for the Janus GridEX event arguments, delegates and enumerations.
using System;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
    public class RowLoadEventArgs : EventArgs
    {
        public RowLoadEventArgs(GridEXRow row) { Row = row; }
        public GridEXRow Row { get; private set; }
    }

    public delegate void RowLoadEventHandler(object sender, RowLoadEventArgs e);

    public class RowActionEventArgs : EventArgs
    {
        public RowActionEventArgs(GridEXRow row) { Row = row; }
        public GridEXRow Row { get; private set; }
    }

    public delegate void RowActionEventHandler(object sender, RowActionEventArgs e);

    public class RowDragEventArgs : EventArgs
    {
        public RowDragEventArgs(GridEXRow row) { Row = row; }
        public GridEXRow Row { get; private set; }
    }

    public delegate void RowDragEventHandler(object sender, RowDragEventArgs e);

    public class GetNewRowEventArgs : EventArgs
    {
        public GetNewRowEventArgs(GridEXRow newRow) { NewRow = newRow; }
        public GridEXRow NewRow { get; private set; }
    }

    public delegate void GetNewRowEventHandler(object sender, GetNewRowEventArgs e);

    public class ColumnActionEventArgs : EventArgs
    {
        public ColumnActionEventArgs(GridEXColumn column) { Column = column; }
        public GridEXColumn Column { get; private set; }
    }

    public delegate void ColumnActionEventHandler(object sender, ColumnActionEventArgs e);

    public class EditingCellEventArgs : EventArgs
    {
        public EditingCellEventArgs(GridEXColumn column, object value) { Column = column; Value = value; }
        public GridEXColumn Column { get; private set; }
        public object Value { get; private set; }
        public bool Cancel { get; set; }
    }

    public delegate void EditingCellEventHandler(object sender, EditingCellEventArgs e);

    public class InitCustomEditEventArgs : EventArgs
    {
        public InitCustomEditEventArgs(GridEXColumn column, object value) { Column = column; Value = value; }
        public GridEXColumn Column { get; private set; }
        public object Value { get; set; }
        public Control EditControl { get; set; }
    }

    public delegate void InitCustomEditEventHandler(object sender, InitCustomEditEventArgs e);

    public class EndCustomEditEventArgs : EventArgs
    {
        public EndCustomEditEventArgs(GridEXColumn column, Control editControl, object value)
        {
            Column = column;
            EditControl = editControl;
            Value = value;
        }

        public GridEXColumn Column { get; private set; }
        public Control EditControl { get; private set; }
        public object Value { get; set; }
        public bool Cancel { get; set; }
    }

    public delegate void EndCustomEditEventHandler(object sender, EndCustomEditEventArgs e);

    public class DropDownHideEventArgs : EventArgs
    {
        public DropDownHideEventArgs(GridEXColumn column, bool valueSelected) { Column = column; ValueSelected = valueSelected; }
        public GridEXColumn Column { get; private set; }
        public bool ValueSelected { get; private set; }
    }

    public delegate void DropDownHideEventHandler(object sender, DropDownHideEventArgs e);

    /// <summary>Settings of the grid's own look; kept, with no effect.</summary>
    public class ControlStyle
    {
        public ButtonAppearance ButtonAppearance { get; set; }
    }

    public enum AlphaMode { UseAlpha }
    public enum BackgroundGradientMode { ForwardDiagonal }
    public enum BackgroundImageDrawMode { Tile }
    public enum BorderStyle { None, Flat }
    public enum ButtonAppearance { Regular, Standard }
    public enum CellToolTip { Default, NoTooltip, Preview }
    public enum ColumnAutoSizeMode { Default, AllCellsAndHeader, DisplayedCellsAndHeader }
    public enum ColumnBoundMode { Bound, UnboundFetch, DataValue }
    public enum ColumnType { Text, Image, ImageAndText, CheckBox, Link }
    public enum ConditionOperator { Equal, IsEmpty }
    public enum ComboStyle { Combo, DropDownList }
    public enum EditType { NoEdit, TextBox, Combo, DropDownList, CalendarCombo, CheckBox, Custom }
    public enum FilterMode { None, Automatic, Advanced }
    public enum FocusStyle { None, Solid }
    public enum GridArea { NoWhere, Record, ColumnHeader }
    public enum GridLines { None, Both }
    public enum GridLineStyle { Solid }
    public enum HideSelection { Highlight, HighlightInactive }
    public enum ImageVerticalAlignment { Near, Center }
    public enum InheritableBoolean { Default, False, True }
    public enum NumericEditMode { Value }
    public enum NumericEditNullBehavior { ZeroValue, AllowDBNull }
    public enum NumericEditValueType { Decimal, Double, Int16, Int64 }
    public enum Office2007ColorScheme { Default, Blue, Black }
    public enum RowType { Record }
    public enum ScrollBars { None, Horizontal, Vertical, Both }
    public enum SelectableCells { None }
    public enum SelectionMode { SingleSelection, MultipleSelection }
    public enum SortIndicator { None, Ascending }
    public enum SortOrder { Ascending, Descending }
    public enum TabKeyBehavior { ColumnNavigation, ControlToControl }
    public enum TextAlignment { Empty, Near, Center, Far }
    public enum VisualStyle { Standard, Office2003, Office2007, Office2010, OfficeXP, VS2005 }
}
