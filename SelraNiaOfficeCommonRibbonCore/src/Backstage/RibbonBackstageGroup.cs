/*
 * Backstage group that writes a group element with id, label and optional helperText attributes,
 * followed by up to three child sections. Each section is a RibbonBackstageGroupItem built in the
 * constructor with a fixed node type, so the three properties are never null. A section is emitted
 * only when it holds a button or items.
 */
using System.Xml;

namespace SelraNia.Office.Common.RibbonCore.Backstage
{
    public class RibbonBackstageGroup : RibbonComponent
    {
        public RibbonBackstageGroupItem PrimaryItem { get; private set; }
        public RibbonBackstageGroupItem TopItems { get; private set; }
        public RibbonBackstageGroupItem BottomItems { get; private set; }
        
        public RibbonBackstageGroup(RibbonExtension re) : base(re)
        {
            PrimaryItem = new RibbonBackstageGroupItem(re, BackstageGroupItemNodeType.PrimaryItem);
            TopItems = new RibbonBackstageGroupItem(re, BackstageGroupItemNodeType.TopItems);
            BottomItems = new RibbonBackstageGroupItem(re, BackstageGroupItemNodeType.BottomItems);
        }

        /// <summary>
        /// Stored in the shared PropertyStorage rather than in a field, so LabelWriteXml serializes
        /// whatever is set here.
        /// </summary>
        public string Label
        {
            get { return PropertyStorage.Label; }
            set { PropertyStorage.Label = value; }
        }

        public string HelperText { get; set; }

        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            writer.WriteStartElement("group");
        }

        internal override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);

            PropertyStorage.IdWriteXml(writer);
            PropertyStorage.LabelWriteXml(writer);

            // Null and empty text both skip the attribute, so an empty helperText is never
            // written.
            if (!string.IsNullOrEmpty(HelperText))
            {
                writer.WriteAttributeString("helperText", HelperText);
            }
        }

        internal override void WriteXmlChildElements(XmlWriter writer)
        {
            base.WriteXmlChildElements(writer);

            // The order is fixed as primaryItem, topItems, bottomItems. For example, if only
            // BottomItems has items, just a bottomItems element is written.
            if (PrimaryItem.ShouldWriteXml())
            {
                PrimaryItem.WriteXml(writer);
            }

            if(TopItems.ShouldWriteXml())
            {
                TopItems.WriteXml(writer);
            }

            if(BottomItems.ShouldWriteXml())
            { 
                BottomItems.WriteXml(writer);
            }
        }
    }
}
