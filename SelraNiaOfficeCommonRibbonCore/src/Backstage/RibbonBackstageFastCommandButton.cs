/*
 * Backstage control kept in RibbonBackstage.FastCommandButtons; starting its element throws
 * NotSupportedException.
 */
using System;
using System.Xml;

namespace SelraNia.Office.Common.RibbonCore.Backstage
{
    public class RibbonBackstageFastCommandButton : RibbonControl
    {
        public RibbonBackstageFastCommandButton(RibbonExtension re) : base(re)
        {
        }

        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            throw new NotSupportedException();
        }
    }
}
