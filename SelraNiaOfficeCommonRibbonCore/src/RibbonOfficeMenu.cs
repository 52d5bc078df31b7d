/*
 * Describes an office menu that holds a list of controls, writes no attributes of its own, and
 * marks each child as a sub-item while writing it.
 */
using System.Xml;
using System.Collections.Generic;

namespace SelraNia.Office.Common.RibbonCore
{
    public class RibbonOfficeMenu : RibbonControl
    {
        private List<RibbonControl> _items;
        public List<RibbonControl> Items
        {
            get
            {
                return this._items;
            }
        }

        public string Label
        {
            get { return this.PropertyStorage.Label; }
            set { this.PropertyStorage.Label = value; }
        }

        public RibbonOfficeMenu(RibbonExtension manager)
            : base(manager)
        {
            this._items = new List<RibbonControl>();
        }

        public override void Dispose()
        {
            // After Dispose, _items is null, so Items returns null rather than a new list.
            if (_items != null)
            {
                foreach (RibbonControl rc in _items)
                {
                    rc.Dispose();
                }
                _items = null;
            }
        }

        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            writer.WriteStartElement("officeMenu");
        }

        internal override void WriteXmlChildElements(XmlWriter writer)
        {
            foreach (RibbonControl rc in this.Items)
            {
                // The flag is set on the child and left set, so a RibbonMenu child written here
                // keeps omitting its size attribute after this call.
                rc.IsSubItem = true;
                rc.WriteXml(writer);
            }
        }

        internal override void WriteXmlAttributes(XmlWriter writer) { }
    }
}
