using Microsoft.Office.Core;
using System;

namespace SelraNia.Office.Common.RibbonCore
{
    /// <summary>
    /// Provides data for the RibbonInitialize and RibbonCreate events.
    /// </summary>
    public sealed class RibbonUIEventArgs : EventArgs
    {
        /// <summary>
        /// Ribbon IRibbonUI.
        /// </summary>
        private IRibbonUI ribbonUI;

        /// <summary>
        /// Initializes a new instance of the RibbonUIEventArgs.
        /// </summary>
        /// <param name="ribbonUI">Contains the methods for controlling the Ribbon user interface (UI).</param>
        internal RibbonUIEventArgs(IRibbonUI ribbonUI)
        {
            // Holds the host's ribbon interface as passed in; it may be null if the caller passes
            // null.
            this.ribbonUI = ribbonUI;
        }

        /// <summary>
        /// Gets the IRibbonUI instance.
        /// </summary>
        public IRibbonUI RibbonUI
        {
            get { return this.ribbonUI; }
        }
    }
}
