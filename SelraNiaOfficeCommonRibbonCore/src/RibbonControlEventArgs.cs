/*
 * Event data that carries the IRibbonControl the host passed to a callback, so handlers can tell
 * which control fired; only this assembly can create it.
 */
using System;
using Microsoft.Office.Core;

namespace SelraNia.Office.Common.RibbonCore
{
    public sealed class RibbonControlEventArgs : EventArgs
    {
        private readonly IRibbonControl _control;

        internal RibbonControlEventArgs(IRibbonControl control)
        {
            _control = control;
        }

        public IRibbonControl Control
        {
            get { return _control; }
        }
    }
}
