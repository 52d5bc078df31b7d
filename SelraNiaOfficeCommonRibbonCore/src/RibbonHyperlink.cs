/*
 * Describes a hyperlink control that writes its own subset of control attributes instead of the
 * base set, adding a target only when one is set.
 */
using System.Xml;
using Office = Microsoft.Office.Core;

namespace SelraNia.Office.Common.RibbonCore
{
    public class RibbonHyperlink : RibbonControl
    {

        public RibbonHyperlink(RibbonExtension re)
            : base(re)
        {
        }

        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            writer.WriteStartElement("hyperlink");
        }

        public string Label
        {
            get { return this.PropertyStorage.Label; }
            set { this.PropertyStorage.Label = value; }
        }

        /// <summary>
        /// Plain auto-property, not kept in PropertyStorage; it is written directly as the target
        /// attribute.
        /// </summary>
        public string Target { get; set; }        

        /// <summary>
        /// Does not call base.WriteXmlAttributes, so image, show flags and supertip are never
        /// written for a hyperlink.
        /// </summary>
        internal override void WriteXmlAttributes(XmlWriter writer)
        {
            PropertyStorage.IdWriteXml(writer);
            PropertyStorage.EnabledWriteXml(writer);
            PropertyStorage.VisibleWriteXml(writer);
            PropertyStorage.KeyTipWriteXml(writer);
            PropertyStorage.LabelWriteXml(writer);
            PropertyStorage.ScreenTipWriteXml(writer);

            if (!string.IsNullOrEmpty(Target))
            {
                writer.WriteAttributeString("target", Target);
            }
        }
    }
}
