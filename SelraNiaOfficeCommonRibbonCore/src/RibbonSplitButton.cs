using Microsoft.Office.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace SelraNia.Office.Common.RibbonCore
{
    /// <summary>
    /// Represents a splitbutton that appears in a ribbon group.
    /// </summary>
    public sealed class RibbonSplitButton : RibbonControl
    {
        private RibbonButton _button;
        private RibbonButtonType _buttonType;
        private List<RibbonControl> _items;
        private RibbonMenu _menu;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the RibbonSplitButton.
        /// </summary>
        /// <param name="manager">RibbonExtension instance.</param>
        public RibbonSplitButton(RibbonExtension manager)
            :
            base(manager)
        {
            // The split button owns its inner menu and main button; shared settings are copied to
            // them by the setters below, so the parts must exist before ItemSize is set.
            _menu = new RibbonMenu(manager);
            _items = new List<RibbonControl>();
            _button = new RibbonButton(manager);
            // Going through the ItemSize property also copies the value to the inner menu.
            ItemSize = RibbonControlSize.RibbonControlSizeRegular;
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Occurs when the button is clicked.
        /// </summary>
        public event EventHandler<RibbonControlEventArgs> Click
        {
            // Click subscribes to the inner button, so handlers receive that button's events and
            // not this split button's.
            add { _button.Click += value; }
            remove { _button.Click -= value; }
        }

        #endregion Events

        #region Disposing

        /// <summary>
        /// Frees any associated resources.
        /// </summary>
        public override void Dispose()
        {
            // Each part is set to null after disposal, so a second Dispose does nothing; any
            // member used after Dispose throws.
            if (_button != null)
            {
                _button.Dispose();
                _button = null;
            }
            if (_menu != null)
            {
                _menu.Dispose();
                _menu = null;
            }
            if (_items != null)
            {
                // Items in the dropdown are owned by this split button and disposed with it.
                foreach (RibbonControl control in _items)
                {
                    control.Dispose();
                }
                _items = null;
            }
        }

        #endregion // Disposing

        #region Public Properties

        /// <summary>
        /// Gets or sets whether the user can activate the main button.
        /// </summary>
        public bool ButtonEnabled
        {
            get { return _button.Enabled; }
            set { _button.Enabled = value; }
        }

        /// <summary>
        /// Gets or sets the type of the main button.
        /// 0 - Default button.
        /// 1 - Toggle button.
        /// </summary>
        public RibbonButtonType ButtonType
        {
            get { return _buttonType; }
            // ButtonType only picks the element written for the main button, so a change shows
            // only once the XML is written again.
            set { PropertyStorage.SetStaticValue<RibbonButtonType>(ref _buttonType, value); }
        }

        /// <summary>
        /// Gets or sets the state of a toggle button in the main button.
        /// </summary>
        public bool Checked
        {
            get { return _button.PropertyStorage.Checked; }
            set { _button.PropertyStorage.Checked = value; }
        }

        /// <summary>
        /// Gets or sets the control size.
        /// </summary>
        public RibbonControlSize ControlSize
        {
            get { return PropertyStorage.Size; }
            set { PropertyStorage.Size = value; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description
        {
            get { return _button.Description; }
            set { _button.Description = value; }
        }

        /// <summary>
        /// Gets or sets whether the user has enabled this control.
        /// </summary>
        public override bool Enabled
        {
            get { return PropertyStorage.Enabled; }
            set
            {
                PropertyStorage.Enabled = value;
                // Enabled is copied to the menu so the dropdown half follows the split button;
                // ButtonEnabled controls the main button alone.
                _menu.Enabled = value;
            }
        }

        /// <summary>
        /// Gets or sets a System.Drawing.Image to display.
        /// Image has a higher priority than OfficeImageId.
        /// </summary>
        public Image Image
        {
            get { return _button.Image; }
            set { _button.Image = value; }
        }

        /// <summary>
        /// Gets or sets the name of the image to display that is
        /// registered with the ImageMapComponent.
        /// </summary>
        public string ImageName
        {
            get { return _button.ImageName; }
            set { _button.ImageName = value; }
        }

        /// <summary>
        /// Gets the collection of items in the dropdown menu.
        /// </summary>
        public List<RibbonControl> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Gets or sets the size of items in an RibbonComboBox,
        /// RibbonDropDown or RibbonGalleryClient.
        /// </summary>
        public RibbonControlSize ItemSize
        {
            get { return PropertyStorage.ItemSize; }
            set
            {
                PropertyStorage.ItemSize = value;
                _menu.ItemSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the Key Tip for accessibility ability.
        /// </summary>
        public string KeyTip
        {
            get { return PropertyStorage.KeyTip; }
            set
            {
                PropertyStorage.KeyTip = value;
                _menu.KeyTip = value;
            }
        }

        /// <summary>
        /// Gets or sets the primary text that appears within the main button.
        /// </summary>
        public string Label
        {
            get { return _button.Label; }
            set { _button.Label = value; }
        }

        /// <summary>
        /// Gets or sets a value that is the identifier
        /// for a Microsoft-provided graphic.
        /// RibbonOfficeUtils.GetOfficeImageIdList returns
        /// a string containing a list of Office image IDs.
        /// </summary>
        public string OfficeImageId
        {
            get { return _button.OfficeImageId; }
            set { _button.OfficeImageId = value; }
        }

        /// <summary>
        /// Gets or sets the position of the component in the ribbon.
        /// </summary>
        public RibbonPosition Position
        {
            get { return PropertyStorage.Position; }
            set { PropertyStorage.Position = value; }
        }

        /// <summary>
        /// Gets or sets the screen tip.
        /// </summary>
        public string ScreenTip
        {
            get { return PropertyStorage.ScreenTip; }
            set
            {
                PropertyStorage.ScreenTip = value;
                // The tip is kept on the split button and copied to both halves so they show the
                // same text.
                _button.ScreenTip = value;
                _menu.ScreenTip = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the label is visible.
        /// </summary>
        public bool ShowLabel
        {
            get { return PropertyStorage.ShowLabel; }
            set
            {
                PropertyStorage.ShowLabel = value;
                _button.ShowLabel = value;
                _menu.ShowLabel = value;
            }
        }

        /// <summary>
        /// Gets or sets the super tip.
        /// </summary>
        public string SuperTip
        {
            get { return PropertyStorage.SuperTip; }
            set
            {
                PropertyStorage.SuperTip = value;
                _button.SuperTip = value;
                _menu.SuperTip = value;
            }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title
        {
            get { return PropertyStorage.Title; }
            set
            {
                PropertyStorage.Title = value;
                _menu.Title = value;
            }
        }

        /// <summary>
        /// Gets or sets whether is the control visible or invisible.
        /// </summary>
        public override bool Visible
        {
            get { return PropertyStorage.Visible; }
            set
            {
                PropertyStorage.Visible = value;
                _menu.Visible = value;
            }
        }

        #endregion Public Properties

        #region XML

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal override void WriteXmlAttributes(XmlWriter writer)
        {
            // Order is important!
            PropertyStorage.EnabledWriteXml(writer);
            // The id written is the split button's own; the inner button and menu write their own
            // ids below.
            PropertyStorage.IdWriteXml(writer);
            PropertyStorage.KeyTipWriteXml(writer);
            PropertyStorage.PositionWriteXml(writer);
            PropertyStorage.ShowLabelWriteXml(writer);

            // Size is written only at the top level, because a split button inside a menu takes no
            // size.
            if (!IsSubItem)
            {
                PropertyStorage.SizeWriteXml(writer);
            }

            PropertyStorage.VisibleWriteXml(writer);
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal override void WriteXmlChildElements(XmlWriter writer)
        {
            // Main button
            string buttonTypeString = (_buttonType == RibbonButtonType.Button) ? "button" : "toggleButton";
            // Any value other than Button writes a toggleButton.
            writer.WriteStartElement(buttonTypeString);

            if (_buttonType == RibbonButtonType.ToggleButton)
            {
                // A toggle main button reports its pressed state and uses the check box click
                // callback, which stores the new state before raising the event.
                _button.PropertyStorage.CheckedWriteXml(writer);
                _button.PropertyStorage.CheckBoxClickWriteXml(writer);
            }
            else
            {
                _button.PropertyStorage.ButtonClickWriteXml(writer);
            }

            _button.PropertyStorage.DescriptionWriteXml(writer);
            _button.PropertyStorage.EnabledWriteXml(writer);
            _button.PropertyStorage.IdWriteXml(writer);
            _button.PropertyStorage.ImageWriteXml(writer);
            _button.PropertyStorage.LabelWriteXml(writer);
            _button.PropertyStorage.ScreenTipWriteXml(writer);
            _button.PropertyStorage.ShowLabelWriteXml(writer);
            _button.PropertyStorage.SuperTipWriteXml(writer);
            writer.WriteEndElement();

            // Child Menu
            writer.WriteStartElement("menu");
            _menu.PropertyStorage.EnabledWriteXml(writer);
            _menu.PropertyStorage.IdWriteXml(writer);
            _menu.PropertyStorage.ItemSizeWriteXml(writer);
            _menu.PropertyStorage.KeyTipWriteXml(writer);
            _menu.PropertyStorage.ScreenTipWriteXml(writer);
            _menu.PropertyStorage.ShowLabelWriteXml(writer);
            _menu.PropertyStorage.SuperTipWriteXml(writer);
            _menu.PropertyStorage.VisibleWriteXml(writer);
            // Each item is marked as a sub item before it writes itself, so it writes its menu
            // form, such as menuSeparator.
            foreach (RibbonControl ribbonComponent in _items)
            {
                ribbonComponent.IsSubItem = true;
                ribbonComponent.WriteXml(writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            writer.WriteStartElement("splitButton");
        }

        #endregion // XML
    }
}
