// Stands in for Janus.Windows.EditControls (UIButton, UICheckBox, UIRadioButton, UIComboBox,
// UIGroupBox, UIProgressBar), each on the nearest framework control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.EditControls
{
    public class UIButton : Button
    {
        private const int ArrowWidth = 16;
        private bool m_menuShown;

        public UIButton()
        {
            ButtonStyle = ButtonStyle.Button;
            HighlightActiveButton = true;
            ShowFocusRectangle = true;
            // Its visual style draws the caption in the control text colour, not in its parent's.
            ForeColor = SystemColors.ControlText;
        }

        public ButtonStyle ButtonStyle { get; set; }

        /// <summary>The menu a DropDown button opens from its arrow.</summary>
        public UIContextMenu DropDownContextMenu { get; set; }

        public Janus.Windows.UI.Appearance Appearance { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public bool HighlightActiveButton { get; set; }
        public bool ShowFocusRectangle { get; set; }
        public bool UseThemes { get; set; }
        public Color Office2007CustomColor { get; set; }
        public ImageHorizontalAlignment ImageHorizontalAlignment { get; set; }
        public TextAlignment TextHorizontalAlignment { get; set; }
        public TextAlignment TextVerticalAlignment { get; set; }
        public Icon Icon { get; set; }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // A click on the arrow part opens the drop-down menu instead of clicking the button.
            if (e.Button == MouseButtons.Left && DropDownContextMenu != null && ButtonStyle != ButtonStyle.Button
                && e.X >= Width - ArrowWidth)
            {
                m_menuShown = true;
                DropDownContextMenu.Show(this, new Point(0, Height));
            }
            base.OnMouseUp(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (m_menuShown) { m_menuShown = false; return; }
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (ButtonStyle != ButtonStyle.Button && DropDownContextMenu != null)
            {
                int x = Width - ArrowWidth / 2 - 3, y = Height / 2 - 1;
                pevent.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(x - 3, y), new Point(x + 4, y), new Point(x, y + 4) });
            }
        }
    }

    public class UICheckBase : CheckBox
    {
        public VisualStyle VisualStyle { get; set; }
        public bool ShowFocusRectangle { get; set; }
        public Icon Icon { get; set; }
        public Color Office2007CustomColor { get; set; }
    }

    public class UICheckBox : UICheckBase
    {
    }

    public class UIRadioButton : RadioButton
    {
        public VisualStyle VisualStyle { get; set; }
        public bool ShowFocusRectangle { get; set; }
        public Color Office2007CustomColor { get; set; }
    }

    public class UIGroupBox : GroupBox, ISupportInitialize
    {
        public Janus.Windows.UI.Dock.PanelVisualStyle VisualStyle { get; set; }
        public BackgroundStyle BackgroundStyle { get; set; }
        public Image Image { get; set; }
        public Icon Icon { get; set; }
        public Color Office2007CustomColor { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UIProgressBar : ProgressBar
    {
        public VisualStyle VisualStyle { get; set; }
    }

    /// <summary>An item of a UIComboBox: shown text and the value it stands for.</summary>
    public class UIComboBoxItem
    {
        internal UIComboBoxItemCollection Owner;

        public UIComboBoxItem() { }

        public UIComboBoxItem(string text, object value)
        {
            Text = text;
            Value = value;
        }

        public string Text { get; set; }
        public object Value { get; set; }
        public object Tag { get; set; }
        public Image Image { get; set; }
        public int ImageIndex { get; set; }

        public void Remove()
        {
            if (Owner != null) Owner.Remove(this);
        }

        public override string ToString() { return Text; }
    }

    /// <summary>The items of a UIComboBox; items of a bound combo are given as UIComboBoxItems of their text and value.</summary>
    public class UIComboBoxItemCollection : IEnumerable
    {
        private readonly UIComboBox m_combo;

        internal UIComboBoxItemCollection(UIComboBox combo) { m_combo = combo; }

        private ComboBox.ObjectCollection Inner { get { return m_combo.BaseItems; } }

        public int Count { get { return Inner.Count; } }

        public UIComboBoxItem this[int index] { get { return m_combo.Wrap(Inner[index]); } }

        public UIComboBoxItem Add(UIComboBoxItem item)
        {
            item.Owner = this;
            Inner.Add(item);
            return item;
        }

        public UIComboBoxItem Add(string text, object value) { return Add(new UIComboBoxItem(text, value)); }

        public UIComboBoxItem Add(object value) { return Add(value as UIComboBoxItem ?? new UIComboBoxItem(Convert.ToString(value), value)); }

        public void Remove(UIComboBoxItem item) { Inner.Remove(item); item.Owner = null; }

        public void Clear() { Inner.Clear(); }

        /// <summary>True when the item, or an item with that value, is in the list.</summary>
        public bool Contains(object itemOrValue)
        {
            return Inner.Contains(itemOrValue) || this.Cast<UIComboBoxItem>().Any(i => Equals(i.Value, itemOrValue));
        }

        public IEnumerator GetEnumerator()
        {
            return Inner.Cast<object>().Select(m_combo.Wrap).ToList().GetEnumerator();
        }
    }

    /// <summary>A ComboBox whose items are UIComboBoxItems with a text and a value.</summary>
    public class UIComboBox : ComboBox
    {
        private readonly UIComboBoxItemCollection m_items;

        public UIComboBox()
        {
            m_items = new UIComboBoxItemCollection(this);
            AutoComplete = true;
        }

        public event EventHandler SelectedItemChanged;

        public new UIComboBoxItemCollection Items { get { return m_items; } }

        public ComboStyle ComboStyle
        {
            get { return DropDownStyle == ComboBoxStyle.DropDownList ? ComboStyle.DropDownList : ComboStyle.Combo; }
            set { DropDownStyle = value == ComboStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }

        internal ObjectCollection BaseItems { get { return base.Items; } }

        /// <summary>The item itself, or for a bound combo an item of its display text and value member.</summary>
        internal UIComboBoxItem Wrap(object item)
        {
            if (item == null || item is UIComboBoxItem) return item as UIComboBoxItem;
            object value = string.IsNullOrEmpty(ValueMember) ? item : FilterItemOnProperty(item, ValueMember);
            return new UIComboBoxItem(GetItemText(item), value);
        }

        public new UIComboBoxItem SelectedItem
        {
            get { return Wrap(base.SelectedItem); }
            set { base.SelectedItem = value; }
        }

        /// <summary>The value of the selected item; setting it selects the item with an equal value.</summary>
        public new object SelectedValue
        {
            get
            {
                if (DataSource != null) return base.SelectedValue;
                return SelectedItem != null ? SelectedItem.Value : null;
            }
            set
            {
                // A bound combo without a value member selects the list's item itself.
                if (DataSource != null && string.IsNullOrEmpty(ValueMember)) { base.SelectedItem = value; return; }
                if (DataSource != null) { base.SelectedValue = value; return; }
                SelectedItem = m_items.Cast<UIComboBoxItem>().FirstOrDefault(i => Equals(i.Value, value)
                    || i.Value != null && value != null && i.Value.ToString() == value.ToString());
            }
        }


        public bool AutoComplete { get; set; }
        public ImageList ImageList { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public Color Office2007CustomColor { get; set; }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (SelectedItemChanged != null) SelectedItemChanged(this, e);
        }
    }

    public enum BackgroundStyle { Default, Panel, Transparent }
    public enum ButtonStyle { Button, DropDown }
    public enum ComboStyle { Combo, DropDownList }
    public enum ImageHorizontalAlignment { Empty, Near, Center, Far, Right }
    public enum TextAlignment { Empty, Near, Center, Far }
}
