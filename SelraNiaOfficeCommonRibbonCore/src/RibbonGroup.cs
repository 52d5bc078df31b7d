/*
 * Describes a ribbon group that holds child components and writes them as nested elements after
 * its own attributes. Its settings live in PropertyStorage, except AutoScale, which is a field and
 * is written only when the extension's AppCapabilities reports support for it. Dispose disposes
 * each child and drops the list, so a later read of Items starts a fresh empty list.
 */
using System.Collections.Generic;
using System.Xml;
using System.Drawing;

namespace SelraNia.Office.Common.RibbonCore
{
    public class RibbonGroup : RibbonComponent
    {
        /// <summary>
        /// Created lazily by the Items getter, so a group that was never given items holds no list;
        /// Dispose sets it back to null.
        /// </summary>
        private List<RibbonComponent> _items;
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


        public string Id
        {
            get { return this.PropertyStorage.Id; }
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

        public RibbonPosition Position
        {
            get { return this.PropertyStorage.Position; }
            set { this.PropertyStorage.Position = value; }
        }

        public bool Visible
        {
            get { return this.PropertyStorage.Visible; }
            set { this.PropertyStorage.Visible = value; }
        }

        public Image Image
        {
            get { return this.PropertyStorage.Image; }
            set { this.PropertyStorage.Image = value; }
        }

        private bool _autoScale = true;
        public bool AutoScale
        {
            get { return _autoScale; }
            set
            {
                _autoScale = value;
            }
        }

        public RibbonGroup(RibbonExtension manager)
            : base(manager)
        {
        }

        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            writer.WriteStartElement("group");
        }

        internal override void WriteXmlAttributes(XmlWriter writer)
        {
            PropertyStorage.IdWriteXml(writer);
            PropertyStorage.KeyTipWriteXml(writer);
            PropertyStorage.LabelWriteXml(writer);
            PropertyStorage.PositionWriteXml(writer);
            PropertyStorage.VisibleWriteXml(writer);
            PropertyStorage.ImageWriteXml(writer);

            // When the capability flag is false, autoScale is left out entirely, whatever
            // AutoScale holds.
            if (_ribbonExtension.AppCapabilities.RibbonGroupAutoScaleSupport)
            {
                WriteAttribute(writer, "autoScale", _autoScale);
            }
        }

        internal override void WriteXmlChildElements(XmlWriter writer)
        {
            // Children are written in list order, each as a RibbonControl, nested inside the group
            // element; reading Items here creates an empty list if none exists.
            foreach (RibbonControl rc in Items)
            {
                rc.WriteXml(writer);
            }
        }

        public override void Dispose()
        {
            // The null guard makes a second Dispose call do nothing.
            if (_items != null)
            {
                foreach (RibbonControl rc in _items)
                {
                    rc.Dispose();
                }
                _items = null;
            }
        }
    }
}
