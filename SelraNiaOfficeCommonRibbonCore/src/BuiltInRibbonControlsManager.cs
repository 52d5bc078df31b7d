/*
 * Collects built-in command overrides, resolves an incoming Office control to one of them by id,
 * and writes them all inside a single commands element. Only AddBuiltInControl creates the list,
 * so a null list means nothing was added and no XML is produced at all.
 */
using System.Collections.Generic;
using Microsoft.Office.Core;
using System.Xml;

namespace SelraNia.Office.Common.RibbonCore
{
    public class BuiltInRibbonControlsManager : XmlWritingComponent
    {
        private List<BuiltInRibbonControl> _controls;

        public void AddBuiltInControl(BuiltInRibbonControl control)
        {
            if (_controls == null)
            {
                _controls = new List<BuiltInRibbonControl>();
            }
            _controls.Add(control);
        }
        
        /// <summary>
        /// Linear search comparing OfficeId with the control's Id; if there are duplicates the
        /// earliest added wins, and null means no match.
        /// </summary>
        public BaseRibbonComponent FindComponent(IRibbonControl control)
        {
            if (_controls == null)
            {
                return null;
            }
            foreach (BuiltInRibbonControl c in _controls)
            {
                if (c.OfficeId == control.Id)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Start and end are guarded by the same null test, so the commands element always opens
        /// and closes as a pair.
        /// </summary>
        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            if (_controls != null)
            {
                writer.WriteStartElement("commands");
            }
        }

        internal override void WriteXmlChildElements(XmlWriter writer)
        {
            if (_controls != null)
            {
                foreach (BuiltInRibbonControl c in _controls)
                {
                    c.WriteXml(writer);
                }
            }
        }

        internal override void WriteXmlElementEnd(XmlWriter writer)
        {
            if (_controls != null)
            {
                base.WriteXmlElementEnd(writer);
            }
        }
    }
}
