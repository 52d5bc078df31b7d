using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;

namespace SelraNia.Office.Common.RibbonCore
{
    /// <summary>
    /// Represents a tab within a part of the Microsoft Office Fluent UI.
    /// </summary>
    public class RibbonTab : RibbonComponent
    {
        private List<RibbonGroup> _groups;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the RibbonTab.
        /// </summary>
        /// <param name="manager">RibbonExtension instance.</param>
        public RibbonTab(RibbonExtension manager)
            :
            base(manager)
        {
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets the groups.
        /// </summary>
        public List<RibbonGroup> Groups
        {
            get
            {
                // Groups is created on first read, so it never returns null even after null is
                // assigned.
                if (_groups == null)
                {
                    _groups = new List<RibbonGroup>();
                }
                return _groups;
            }
            set { _groups = value; }
        }

        /// <summary>
        /// Gets or sets the Key Tip for accessibility ability.
        /// </summary>
        public string KeyTip
        {
            get { return PropertyStorage.KeyTip; }
            set { PropertyStorage.KeyTip = value; }
        }

        /// <summary>
        /// Gets or sets the primary text that appears within the tab.
        /// </summary>
        public string Label
        {
            get { return PropertyStorage.Label; }
            set { PropertyStorage.Label = value; }
        }

        /// <summary>
        /// Gets or sets the position of the control in the ribbon.
        /// </summary>
        public RibbonPosition Position
        {
            get { return PropertyStorage.Position; }
            set { PropertyStorage.Position = value; }
        }

        /// <summary>
        /// Gets or sets whether is the control visible or invisible.
        /// </summary>
        public bool Visible
        {
            get { return PropertyStorage.Visible; }
            set { PropertyStorage.Visible = value; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Brings the tab to the front, through the ribbon if the host supports it,
        /// otherwise through the accessibility interface of the main window.
        /// </summary>
        public void Activate()
        {
            if (_ribbonExtension == null)
            {
                // Throws when the tab has no extension.
                throw new Exception("_ribbonExtension is not initialized.");
            }
            // Hosts with ActivateTab get the generated id, which must match the id written into
            // this tab's XML.
            if (_ribbonExtension.AppCapabilities.RibbonActivateTabSupport)
            {
                if (_ribbonExtension.RibbonUI == null)
                {
                    throw new Exception("_ribbonExtension.RibbonUI is null.");
                }
                _ribbonExtension.RibbonUI.ActivateTab(PropertyStorage.Id);
                return;
            }
            // Otherwise the tab is brought to the front through the main window by its Label; this
            // fails silently when the process has no main window.
            IntPtr mainWindowHandle = Process.GetCurrentProcess().MainWindowHandle;
            if (mainWindowHandle != IntPtr.Zero)
            {
                new AccessibilityWrapper(mainWindowHandle) { Command = Label }.Execute();
            }
        }

        #endregion Public Methods

        #region XML

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal override void WriteXmlAttributes(XmlWriter writer)
        {
            // The id is written directly instead of through IdWriteXml, with the same value.
            writer.WriteAttributeString("id", PropertyStorage.Id);
            PropertyStorage.PositionWriteXml(writer);
            PropertyStorage.LabelWriteXml(writer);
            PropertyStorage.KeyTipWriteXml(writer);
            PropertyStorage.VisibleWriteXml(writer);
        }

        /// <summary>
        /// Write an start element of xml for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            writer.WriteStartElement("tab");
        }

        /// <summary>
        /// Write an xml child element for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal override void WriteXmlChildElements(XmlWriter writer)
        {
            // Groups is written in list order, so list order is the order on the tab.
            foreach (RibbonGroup ribbonComponent in Groups)
            {
                ribbonComponent.WriteXml(writer);
            }
        }

        #endregion // XML
    }
}
