/*
 * Base for every XML-writing component. WriteXml opens the element, writes its attributes, then
 * its children, and then closes it. Subclasses override only the steps they need.
 */
using System.Xml;

namespace SelraNia.Office.Common.RibbonCore
{
    public abstract class XmlWritingComponent
    {
        internal abstract void WriteXmlElementStart(XmlWriter writer);

        internal virtual void WriteXml(XmlWriter writer)
        {
            // Attributes must follow the start element and come before any child, because
            // XmlWriter cannot add attributes once content has been written.
            WriteXmlElementStart(writer);

            WriteXmlAttributes(writer);

            WriteXmlChildElements(writer);

            WriteXmlElementEnd(writer);
        }

        internal virtual void WriteXmlAttributes(XmlWriter writer)
        {
            // write the component's XML attributes.
        }

        internal virtual void WriteXmlChildElements(XmlWriter writer)
        {
            // write the component's XML child elements.
        }

        internal virtual void WriteXmlElementEnd(XmlWriter writer)
        {
            writer.WriteEndElement();
        }
    }
}
