/*
 * Backstage tab that writes a tab element with its attributes and then its two columns. Label,
 * Visible and Image pass straight through to the shared PropertyStorage. The columns are supplied
 * at construction and written first then second.
 */
using System.Drawing;
using System.Xml;

namespace SelraNia.Office.Common.RibbonCore.Backstage
{
    public class RibbonBackstageTab : RibbonComponent
    {
        public RibbonBackstageColumn FirstColumn { get; private set; }

        public RibbonBackstageColumn SecondColumn { get; private set; }

        /// <summary>
        /// Both columns are stored as given. WriteXmlChildElements calls WriteXml on each without a
        /// null check, so both must be non-null before writing.
        /// </summary>
        public RibbonBackstageTab(RibbonExtension re, RibbonBackstageColumn firstCol, 
            RibbonBackstageColumn secondCol) : base(re)
        {
            FirstColumn = firstCol;
            SecondColumn = secondCol;
        }

        public string Label
        {
            get { return PropertyStorage.Label; }
            set { PropertyStorage.Label = value; }
        }

        public bool Visible
        {
            get { return PropertyStorage.Visible; }
            set { PropertyStorage.Visible = value; }
        }

        public Image Image
        {
            get { return PropertyStorage.Image; }
            set { PropertyStorage.Image = value; }
        }

        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            writer.WriteStartElement("tab");
        }

        /// <summary>
        /// After the base attributes, the storage writers run in this order: id, label, visible,
        /// enabled, key tip, title.
        /// </summary>
        internal override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);

            PropertyStorage.IdWriteXml(writer);
            PropertyStorage.LabelWriteXml(writer);
            PropertyStorage.VisibleWriteXml(writer);
            PropertyStorage.EnabledWriteXml(writer);
            PropertyStorage.KeyTipWriteXml(writer);
            PropertyStorage.TitleWriteXml(writer);
        }

        internal override void WriteXmlChildElements(XmlWriter writer)
        {
            base.WriteXmlChildElements(writer);

            FirstColumn.WriteXml(writer);
            SecondColumn.WriteXml(writer);
        }
    }
}
