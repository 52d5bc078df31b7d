/*
 * Adapts an Office IRibbonControl to the CommandBar IControlInfo interface, passing its Context,
 * Id and Tag straight through.
 */
using System;
using Microsoft.Office.Core;

namespace SelraNia.Office.Common.RibbonCore
{
    public class RibbonControlInfo : SelraNia.Office.Common.CommandBar.IControlInfo
    {
        private readonly IRibbonControl _ctrl;
        
        public RibbonControlInfo(IRibbonControl ctrl)
        {
            // Because null is rejected here, the getters never need their own null checks.
            if(ctrl == null)
            {
                throw new ArgumentNullException("ctrl");
            }
            _ctrl = ctrl;
        }

        public IRibbonControl WrappedObject
        {
            get { return _ctrl; }
        }

        public object Context
        {
            get { return _ctrl.Context; }
        }

        public string ID
        {
            get { return _ctrl.Id; }
        }

        public string Tag
        {
            get { return _ctrl.Tag; }
        }
    }
}
