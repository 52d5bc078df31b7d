using System.Xml;

namespace SelraNia.Office.Common.RibbonCore
{
    /// <summary>
    /// Represents a separator.
    /// </summary>
    public sealed class RibbonSeparator : RibbonControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the RibbonSeparator.
        /// </summary>
        /// <param name="manager">RibbonExtension instance.</param>
        public RibbonSeparator(RibbonExtension manager)
            :
            base(manager)
        {
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Always true.
        /// </summary>
        public override bool Enabled
        {
            // A separator reports itself enabled whatever is assigned, and the setter does
            // nothing.
            get { return true; }
            // Cannot disable a separator.
            set { }
        }

        /// <summary>
        /// Gets or sets the position of the component in the ribbon.
        /// </summary>
        public RibbonPosition Position
        {
            get { return PropertyStorage.Position; }
            set { PropertyStorage.Position = value; }
        }

        /// <summary>
        /// Gets or sets the text to display as the Title of the component in the ribbon.
        /// </summary>
        public string Title
        {
            get { return PropertyStorage.Title; }
            set { PropertyStorage.TitleSetStaticValue(value); }
        }

        /// <summary>
        /// Always true.
        /// </summary>
        public override bool Visible
        {
            get { return true; }
            // Cannot hide a separator.
            set { }
        }

        #endregion Public Properties

        #region XML

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal override void WriteXmlAttributes(XmlWriter writer)
        {
            PropertyStorage.IdWriteXml(writer);
            // Position and title are written only inside a menu, where the element is
            // menuSeparator; a plain separator carries only its id.
            if (IsSubItem)
            {
                PropertyStorage.PositionWriteXml(writer);
                if (!string.IsNullOrEmpty(Title))
                {
                    writer.WriteAttributeString("title", Title);
                }
            }
        }

        /// <summary>
        /// Write an start element of xml for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            if (IsSubItem)
            {
                // Inside a menu the host uses menuSeparator; in a group it uses separator.
                writer.WriteStartElement("menuSeparator");
                return;
            }
            writer.WriteStartElement("separator");
        }

        #endregion // XML
    }
}
