/*
 * Base for ribbon controls that hold other components, such as button groups. Display settings
 * forward to PropertyStorage, and the child list is created on first access to Items. Writing the
 * XML emits each child after flagging it as a sub item. Disposal cascades to every child and then
 * drops the list.
 */
using System.Collections.Generic;
using Microsoft.Office.Core;
using System.Drawing;
using System.Xml;

namespace SelraNia.Office.Common.RibbonCore
{
    public abstract class RibbonContainerControl : RibbonControl
    {
        /// <summary>
        /// Stays null until Items is read, which lets writing and disposal skip containers that
        /// never had children.
        /// </summary>
        protected List<RibbonComponent> _items;

        protected RibbonContainerControl(RibbonExtension manager)
            : base(manager)
        {
        }


        public RibbonControlSize ControlSize
        {
            get { return PropertyStorage.Size; }
            set { PropertyStorage.Size = value; }
        }

        public string Description
        {
            get { return PropertyStorage.Description; }
            set { PropertyStorage.Description = value; }
        }

        public Image Image
        {
            get { return PropertyStorage.Image; }
            set { PropertyStorage.Image = value; }
        }

        public string ImageName
        {
            get { return PropertyStorage.ImageName; }
            set { PropertyStorage.ImageName = value; }
        }

        /// <summary>
        /// Creates the list lazily, so even reading Items on an empty container allocates it.
        /// </summary>
        public List<RibbonComponent> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new List<RibbonComponent>();
                }
                return _items;
            }
        }

        public RibbonControlSize ItemSize
        {
            get { return PropertyStorage.ItemSize; }
            set { PropertyStorage.ItemSize = value; }
        }

        public string KeyTip
        {
            get { return PropertyStorage.KeyTip; }
            set { PropertyStorage.KeyTip = value; }
        }

        public string Label
        {
            get { return PropertyStorage.Label; }
            set { PropertyStorage.Label = value; }
        }

        public string OfficeImageId
        {
            get { return PropertyStorage.OfficeImageId; }
            set { PropertyStorage.OfficeImageId = value; }
        }

        public RibbonPosition Position
        {
            get { return PropertyStorage.Position; }
            set { PropertyStorage.Position = value; }
        }

        public string ScreenTip
        {
            get { return PropertyStorage.ScreenTip; }
            set { PropertyStorage.ScreenTip = value; }
        }

        public bool ShowImage
        {
            get { return PropertyStorage.ShowImage; }
            set { PropertyStorage.ShowImage = value; }
        }

        public bool ShowLabel
        {
            get { return PropertyStorage.ShowLabel; }
            set { PropertyStorage.ShowLabel = value; }
        }

        public string SuperTip
        {
            get { return PropertyStorage.SuperTip; }
            set { PropertyStorage.SuperTip = value; }
        }

        public string Title
        {
            get { return PropertyStorage.Title; }
            set { PropertyStorage.Title = value; }
        }

        #region RibbonComponent explicit overrides

        /// <summary>
        /// Setting _items to null afterwards means a second Dispose finds nothing to dispose, and a
        /// later Items read starts a fresh empty list.
        /// </summary>
        public override void Dispose()
        {
            if (_items != null)
            {
                foreach (RibbonComponent component in _items)
                {
                    component.Dispose();
                }
                _items = null;
            }
        }

        #endregion

        internal override void WriteXmlChildElements(XmlWriter writer)
        {
            if (_items != null)
            {
                // The foreach casts each item to RibbonControl, so an item that is only a
                // RibbonComponent throws InvalidCastException here.
                foreach (RibbonControl c in _items)
                {
                    //All child items of a RibbonContainerControl are "sub items"
                    c.IsSubItem = true;
                    // RibbonButton reads IsSubItem to leave out its size attribute, so the flag
                    // must be set before the child is written.
                    c.WriteXml(writer);
                }
            }
        }
    }
}
