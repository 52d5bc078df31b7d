/*
 * Root of the backstage XML tree. It writes a backstage element whose children are every fast
 * command button first and then every tab, each serialized through its own WriteXml.
 * ShouldWriteXml lets a caller skip the element entirely when both lists are empty.
 */
using System.Collections.Generic;
using System.Xml;

namespace SelraNia.Office.Common.RibbonCore.Backstage
{
    public class RibbonBackstage : RibbonComponent
    {
        public List<RibbonBackstageTab> Tabs { get; private set; }

        public List<RibbonBackstageFastCommandButton> FastCommandButtons { get; private set; }

        public RibbonBackstage(RibbonExtension re) : base(re)
        {
            Tabs = new List<RibbonBackstageTab>();
            FastCommandButtons = new List<RibbonBackstageFastCommandButton>();
        }

        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            writer.WriteStartElement("backstage");
        }

        internal override void WriteXmlChildElements(XmlWriter writer)
        {
            // Base children come first, so anything the base class emits precedes the fast command
            // buttons and the tabs.
            base.WriteXmlChildElements(writer);

            foreach (RibbonBackstageFastCommandButton fcb in FastCommandButtons)
            {
                fcb.WriteXml(writer);
            }

            foreach (RibbonBackstageTab tab in Tabs)
            {
                tab.WriteXml(writer);
            }
        }

        public bool ShouldWriteXml()
        {
            return Tabs.Count >= 1 || FastCommandButtons.Count >= 1;
        }
    }
}
