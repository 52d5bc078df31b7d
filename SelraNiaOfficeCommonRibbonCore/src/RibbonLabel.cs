/*
 * Describes a label control whose tooltip-related attributes depend on whether it is used as a
 * backstage label. Values live in PropertyStorage, while IsBackstageLabel is only a switch for
 * serialization. That switch can be set by the constructor or changed later.
 */
using System.Xml;

namespace SelraNia.Office.Common.RibbonCore
{
    public sealed class RibbonLabel : RibbonControl
    {
        public string Label
        {
            get { return this.PropertyStorage.Label; }
            set { this.PropertyStorage.Label = value; }
        }

        public string ScreenTip
        {
            get { return this.PropertyStorage.ScreenTip; }
            set { this.PropertyStorage.ScreenTip = value; }
        }

        public bool ShowLabel
        {
            get { return this.PropertyStorage.ShowLabel; }
            set { this.PropertyStorage.ShowLabel = value; }
        }

        public string SuperTip
        {
            get { return this.PropertyStorage.SuperTip; }
            set { this.PropertyStorage.SuperTip = value; }
        }

        /// <summary>
        /// When true, screentip, showLabel and supertip are not written, even if they are set.
        /// </summary>
        public bool IsBackstageLabel { get; set; }

        public RibbonLabel(RibbonExtension re) 
			: base(re) 
        {
        }

        public RibbonLabel(RibbonExtension re, bool isBackstageLabel)
            : base(re)
        {
            this.IsBackstageLabel = isBackstageLabel;
        }

        /// <summary>
        /// Replaces the base attribute set: image, keytip and showImage are never written, and
        /// position is added.
        /// </summary>
        internal override void WriteXmlAttributes(XmlWriter writer)
        {
            PropertyStorage.EnabledWriteXml(writer);
            PropertyStorage.IdWriteXml(writer);
            PropertyStorage.LabelWriteXml(writer);
            PropertyStorage.PositionWriteXml(writer);            
            PropertyStorage.VisibleWriteXml(writer);

            // For example, a label built with isBackstageLabel true asks storage only for enabled,
            // id, label, position and visible.
            if (!IsBackstageLabel) 
            {
				PropertyStorage.ScreenTipWriteXml(writer);
                PropertyStorage.ShowLabelWriteXml(writer);
                PropertyStorage.SuperTipWriteXml(writer);
            }
        }

        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            writer.WriteStartElement("labelControl");
        }
    }
}
