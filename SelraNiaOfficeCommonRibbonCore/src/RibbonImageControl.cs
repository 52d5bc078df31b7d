/*
 * Describes an image control element, writing id, enabled, image and visible from PropertyStorage,
 * plus optional alt text held outside that storage.
 */
using System.Xml;
using System.Drawing;

namespace SelraNia.Office.Common.RibbonCore
{
    public class RibbonImageControl : RibbonControl
    {
        public RibbonImageControl(RibbonExtension re)
            : base(re)
        {
        }

        public Image Image
        {
            get { return this.PropertyStorage.Image; }
            set { this.PropertyStorage.Image = value; }
        }

        /// <summary>
        /// Protected, so only subclasses can supply alt text; when it is null or empty, no altText
        /// attribute is written.
        /// </summary>
        protected string AltText { get; set; }

        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            writer.WriteStartElement("imageControl");
        }

        internal override void WriteXmlAttributes(XmlWriter writer)
        {
            PropertyStorage.IdWriteXml(writer);
            PropertyStorage.EnabledWriteXml(writer);
            PropertyStorage.ImageWriteXml(writer);
            PropertyStorage.VisibleWriteXml(writer);

            if (!string.IsNullOrEmpty(AltText))
            {
                writer.WriteAttributeString("altText", AltText);
            }
        }
    }
}
