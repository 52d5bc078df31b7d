/*
 * Base for list-style ribbon controls such as galleries. Item data sits in the Items list, and the
 * selection is kept in two separate fields, an index and an id. Presentation settings go through
 * PropertyStorage. Serialization adds the drop-down callback names to the common control
 * attributes and writes each extra button as a child element. The items themselves are not written
 * here; they are only reached through the named callbacks.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using Microsoft.Office.Core;
using SelraNia.Office.Common.CommandBar;

namespace SelraNia.Office.Common.RibbonCore
{
    public abstract class RibbonListControl : RibbonControl, IListControl
    {
        #region Fields
        /// <summary>
        /// Changed through SelectedItemID and independent of _selectedItemIndex; setting one does
        /// not change the other.
        /// </summary>
        protected string _selectedItemId;

        /// <summary>
        /// Both lists are readonly and created with the object, so Items and Buttons never return
        /// null; callers change their contents, not the lists themselves.
        /// </summary>
        protected readonly List<ListItem> _items = new List<ListItem>();
        protected readonly List<RibbonButton> _buttons = new List<RibbonButton>();

        /// <summary>
        /// -1 means nothing is selected.
        /// </summary>
        protected int _selectedItemIndex = -1;
        #endregion
        protected RibbonListControl(RibbonExtension re)
            : base(re)
        {
        }

        /// <summary>
        /// No delegate field of its own: add and remove go straight to
        /// PropertyStorage.ControlAction, so handlers run whenever that storage raises
        /// ControlAction.
        /// </summary>
        public event EventHandler<RibbonControlEventArgs> SelectionChanged
        {
            add { PropertyStorage.ControlAction += value; }
            remove { PropertyStorage.ControlAction -= value; }
        }

        public RibbonControlSize ControlSize
        {
            get { return PropertyStorage.Size; }
            set { PropertyStorage.Size = value; }
        }

        public string Description
        {
            get { return this.PropertyStorage.Description; }
            set { this.PropertyStorage.Description = value; }
        }

        public Image Image
        {
            get { return this.PropertyStorage.Image; }
            set { this.PropertyStorage.Image = value; }
        }

        public string ImageName
        {
            get { return this.PropertyStorage.ImageName; }
            set { this.PropertyStorage.ImageName = value; }
        }

        public RibbonControlSize ItemSize
        {
            get { return this.PropertyStorage.ItemSize; }
            set { this.PropertyStorage.ItemSize = value; }
        }

        public string KeyTip
        {
            get { return this.PropertyStorage.KeyTip; }
            set { this.PropertyStorage.KeyTip = value; }
        }

        public string Label
        {
            get { return this.PropertyStorage.Label; }
            set { this.PropertyStorage.Label = value; }
        }

        public string OfficeImageId
        {
            get { return this.PropertyStorage.OfficeImageId; }
            set { PropertyStorage.OfficeImageId = value; }
        }

        public RibbonPosition Position
        {
            get { return this.PropertyStorage.Position; }
            set { this.PropertyStorage.Position = value; }
        }

        public string ScreenTip
        {
            get { return this.PropertyStorage.ScreenTip; }
            set { this.PropertyStorage.ScreenTip = value; }
        }

        public bool ShowImage
        {
            get { return this.PropertyStorage.ShowImage; }
            set { this.PropertyStorage.ShowImage = value; }
        }

        public bool ShowLabel
        {
            get { return this.PropertyStorage.ShowLabel; }
            set { this.PropertyStorage.ShowLabel = value; }
        }

        public string SuperTip
        {
            get { return this.PropertyStorage.SuperTip; }
            set { this.PropertyStorage.SuperTip = value; }
        }

        public string Title
        {
            get { return this.PropertyStorage.Title; }
            set { this.PropertyStorage.Title = value; }
        }

        public List<ListItem> Items
        {
            get { return _items; }
        }

        public List<RibbonButton> Buttons
        {
            get { return _buttons; }
        }

        public int SelectedItemIndex
        {
            get { return _selectedItemIndex; }
            // Accepts any value and, unlike SelectedItemID, does not call Invalidate; range checks
            // happen only in GetSelectedItem.
            set
            {
                _selectedItemIndex = value;
            }
        }

        public string SelectedItemID
        {
            get { return _selectedItemId; }
            set
            {
                // Invalidate runs after the new id is stored, so it sees the new value.
                _selectedItemId = value;
                Invalidate();
            }
        }

        public virtual ListItem GetSelectedItem()
        {
            // Returns null when the index is out of range. Count >= index + 1 is the bounds test:
            // with 3 items, index 2 passes (3 >= 3) and index 3 fails (3 >= 4 is false); -1 fails
            // the first test.
            return ((_selectedItemIndex >= 0) && (_items.Count >= _selectedItemIndex + 1)) ? _items[_selectedItemIndex] : null;
        }

        internal override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            WriteDropDownAttributes(writer);
        }

        internal override void WriteXmlChildElements(XmlWriter writer)
        {
            if (_buttons != null)
            {
                // Buttons are written in list order after the attributes; an empty list writes no
                // child elements.
                foreach (RibbonButton b in _buttons)
                {
                    b.WriteXml(writer);
                }
            }
        }
    }
}
