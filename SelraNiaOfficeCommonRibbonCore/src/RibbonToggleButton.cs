using System.Xml;

namespace SelraNia.Office.Common.RibbonCore
{
    /// <summary>
    /// Represents a toggle button in a ribbon group.
    /// </summary>
    public sealed class RibbonToggleButton : RibbonButton
    {
        /// <summary>
        /// Gets or sets the state of a toggle button in the main button.
        /// </summary>
        public bool Checked
        {
            get { return PropertyStorage.Checked; }
            set { PropertyStorage.Checked = value; }
        }

        /// <summary>
        /// Initializes a new instance of the RibbonToggleButton.
        /// </summary>
        /// <param name="manager">RibbonExtension instance.</param>
        public RibbonToggleButton(RibbonExtension manager)
            :
            base(manager)
        {
        }

        /// <summary>
        /// Write an start element of xml for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            writer.WriteStartElement("toggleButton");
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal override void WriteXmlAttributes(XmlWriter writer)
        {
            // The base attributes are written with false, and this class adds the pressed-state
            // callback and the check box click callback.
            WriteXmlAttributes(writer, false);
            PropertyStorage.CheckedWriteXml(writer);
            PropertyStorage.CheckBoxClickWriteXml(writer);
        }
    }
}
