/*
 * Writes a buttonGroup element whose children are emitted by RibbonContainerControl.
 */
using System.Xml;

namespace SelraNia.Office.Common.RibbonCore
{
    public class RibbonButtonGroup : RibbonContainerControl
    {
        public RibbonButtonGroup(RibbonExtension manager) : base(manager) 
        {
        }

        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            writer.WriteStartElement("buttonGroup");
        }

        /// <summary>
        /// Replaces the inherited attribute writing instead of extending it, so the group element
        /// carries only its id.
        /// </summary>
        internal override void WriteXmlAttributes(XmlWriter writer)
        {
            PropertyStorage.IdWriteXml(writer); //uses the internal id property
        }
    }
}
