/*
 * Models one of a backstage tab's two columns. It maps the ColumnNumber enum to a firstColumn or
 * secondColumn element and writes its groups inside it in list order.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace SelraNia.Office.Common.RibbonCore.Backstage
{
    public enum BackstageColumnNumber { First, Second }

    public class RibbonBackstageColumn : RibbonComponent
    {
        /// <summary>
        /// The value can be set after construction, so the element name comes from the current
        /// value at write time, not at creation.
        /// </summary>
        public BackstageColumnNumber ColumnNumber { get; set; }

        public List<RibbonBackstageGroup> Groups { get; private set; }

        public RibbonBackstageColumn(RibbonExtension re, BackstageColumnNumber colNum) 
            : base(re)
        {
            this.ColumnNumber = colNum;
            Groups = new List<RibbonBackstageGroup>();
        }

        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            string elementStartCode = null;

            switch (ColumnNumber)
            {
                case BackstageColumnNumber.First:
                    elementStartCode = "firstColumn";
                    break;
                case BackstageColumnNumber.Second:
                    elementStartCode = "secondColumn";
                    break;
                // Reached only for a value outside the enum, for example a cast integer 2, which
                // throws before any element is started.
                default:
                    throw new NotSupportedException();
            }

            writer.WriteStartElement(elementStartCode);
        }

        internal override void WriteXmlChildElements(XmlWriter writer)
        {
            base.WriteXmlChildElements(writer);

            if (Groups != null)
            {
                foreach (RibbonBackstageGroup group in Groups)
                {
                    group.WriteXml(writer);
                }
            }
        }
    }
}
