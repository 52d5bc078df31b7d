/*
 * One section of a backstage group. Its NodeType picks both the element name and which content
 * gets written: a primaryItem section writes only PrimaryButton, while topItems and bottomItems
 * sections write only the Items list. ShouldWriteXml checks both kinds of content whatever the
 * type.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace SelraNia.Office.Common.RibbonCore.Backstage
{
    public enum BackstageGroupItemNodeType { PrimaryItem, TopItems, BottomItems }

    public class RibbonBackstageGroupItem : RibbonComponent
    {
        public BackstageGroupItemNodeType NodeType { get; set; }
        public RibbonBackstageButton PrimaryButton { get; set; }
        public List<RibbonComponent> Items { get; private set; }

        public RibbonBackstageGroupItem(RibbonExtension re, BackstageGroupItemNodeType nodeType) 
            : base(re)
        {
            this.NodeType = nodeType;
            Items = new List<RibbonComponent>();
        }

        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            string nodeString = null;
            switch(NodeType)
            {
                case BackstageGroupItemNodeType.PrimaryItem:
                    nodeString = "primaryItem";
                    break;
                case BackstageGroupItemNodeType.TopItems:
                    nodeString = "topItems";
                    break;
                case BackstageGroupItemNodeType.BottomItems:
                    nodeString = "bottomItems";
                    break;
                default:
                    throw new NotSupportedException();
            }

            writer.WriteStartElement(nodeString);
        }

        internal override void WriteXmlChildElements(XmlWriter writer)
        {
            base.WriteXmlChildElements(writer);

            // PrimaryButton is written only for the primaryItem node type, and Items are skipped
            // for that type.
            if (PrimaryButton != null
                && NodeType == BackstageGroupItemNodeType.PrimaryItem)
            {
                PrimaryButton.WriteXml(writer);
            }

            if (Items != null
                && NodeType != BackstageGroupItemNodeType.PrimaryItem)
            {
                foreach (RibbonComponent item in Items)
                {
                    item.WriteXml(writer);
                }
            }
        }

        /// <summary>
        /// Returns true when either kind of content is present, whatever NodeType is. For example,
        /// a TopItems section with only PrimaryButton set returns true and writes a topItems
        /// element with no children.
        /// </summary>
        public bool ShouldWriteXml()
        {
            return (PrimaryButton != null || Items.Count >= 1);
        }
    }
}
