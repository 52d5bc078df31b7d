/*
 * Writes a dropDown element using the list control's attributes plus a sizeString attribute, which
 * is emitted only when SizeString is non-empty.
 */
using System.Xml;

namespace SelraNia.Office.Common.RibbonCore
{
    public class RibbonDropDown : RibbonListControl
    {
        protected string _sizeString;

        public RibbonDropDown(RibbonExtension manager)
            : base(manager)
        {
        }

        public string SizeString
        {
            get { return _sizeString; }
            set { _sizeString = value; }
        }

        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            writer.WriteStartElement("dropDown");
        }

        internal override void WriteXmlAttributes(XmlWriter writer)
        {
            // Base attributes come first; a null or empty SizeString adds nothing.
            base.WriteXmlAttributes(writer);
            if (!string.IsNullOrEmpty(_sizeString))
            {
                WriteAttribute(writer, "sizeString", _sizeString);
            }
        }
    }
}
