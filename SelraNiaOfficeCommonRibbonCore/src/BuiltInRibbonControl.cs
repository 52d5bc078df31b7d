/*
 * Represents an existing Office command, identified by its idMso, whose enabled state the add-in
 * controls. It writes a command element that points Office's getEnabled callback at the name
 * GetBuiltInEnabled. RegisterCallbacks maps that name to BuiltInEnabledCallback, which reads
 * Enabled from the component it is given.
 */
using Microsoft.Office.Core;
using System.Xml;

namespace SelraNia.Office.Common.RibbonCore
{
    public class BuiltInRibbonControl : BaseRibbonComponent
    {
        private bool _enabled;
        private string _officeId;

        public override bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public string OfficeId
        {
            get { return _officeId; }
            set { _officeId = value; }
        }

        /// <summary>
        /// New controls start enabled, so the command stays usable until Enabled is set to false.
        /// </summary>
        public BuiltInRibbonControl(RibbonExtension re, string officeId) : base(re)
        {
            _officeId = officeId;
            _enabled = true;
        }

        internal static void RegisterCallbacks(RibbonExtension manager)
        {
            manager.AddCallback(
                RibbonMethodInfo.GetValueMethod(manager, "GetBuiltInEnabled", BuiltInEnabledCallback));
        }

        /// <summary>
        /// When no component matched the calling control's id, the callback returns true and the
        /// command stays enabled.
        /// </summary>
        private static object BuiltInEnabledCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                return component.Enabled;
            }
            else
            {
                return true;
            }
        }

        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            writer.WriteStartElement("command");
        }

        internal override void WriteXmlAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString("idMso", _officeId);
            writer.WriteAttributeString("getEnabled", "GetBuiltInEnabled");
        }
    }
}
