/*
 * A clickable ribbon button whose settings all live in the shared PropertyStorage; its properties
 * and Click event forward there. When written out, it produces a button element with the base
 * control attributes followed by click, position, description and, for top-level buttons, size
 * attributes.
 */
using System;
using Microsoft.Office.Core;
using System.Drawing;
using System.Xml;

namespace SelraNia.Office.Common.RibbonCore
{
    public class RibbonButton : RibbonControl
    {
        /// <summary>
        /// Handlers are kept in PropertyStorage.ControlAction, so adding or removing them here is
        /// the same as changing that event directly.
        /// </summary>
        public event EventHandler<RibbonControlEventArgs> Click
        {
            add
            {
                PropertyStorage.ControlAction += value;
            }
            remove
            {
                PropertyStorage.ControlAction -= value;
            }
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
            set 
            { 
                PropertyStorage.ScreenTip = value; 
            }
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

        /// <summary>
        /// RibbonComponent assigns the object id, creates the property storage and registers the
        /// button with the extension's OfficeRibbon if one exists.
        /// </summary>
        public RibbonButton(RibbonExtension manager)
            : base(manager)
        {
        }

        /// <summary>
        /// The normal path always includes the click attributes; the two-argument overload lets a
        /// caller leave them out.
        /// </summary>
        internal override void WriteXmlAttributes(XmlWriter writer)
        {
            WriteXmlAttributes(writer, true);
        }

        /// <summary>
        /// Base attributes are written first, then click, position and description, in that fixed
        /// order.
        /// </summary>
        internal void WriteXmlAttributes(XmlWriter writer,bool withButtonClick)
        {
            base.WriteXmlAttributes(writer);
            if (withButtonClick)
            {
                PropertyStorage.ButtonClickWriteXml(writer);
            }

            PropertyStorage.PositionWriteXml(writer);
            PropertyStorage.DescriptionWriteXml(writer);

            // Size is skipped for sub items, which RibbonContainerControl marks before writing
            // them, and for buttons without a parent.
            if (!IsSubItem && Parent != null)
            {
                Type parentType = Parent.GetType();

                //don't write as main control size if contained in a button group or gallery
                if (!parentType.Equals(typeof(RibbonButtonGroup)) && !parentType.Equals(typeof(RibbonGallery)))
                {
                    PropertyStorage.SizeWriteXml(writer);
                }
            }
        }

        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            writer.WriteStartElement("button");
        }
    }
}
