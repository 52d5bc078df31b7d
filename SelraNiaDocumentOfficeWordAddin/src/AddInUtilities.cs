namespace SelraNia.Document.Office.WordAddin
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Common.Interfaces.Logics;
    using Logic;

    /// <summary>
    /// Word AddInUtilities Class
    /// </summary>
    public class AddInUtilities : StandardOleMarshalObject, IAddInUtilities
    {
        private readonly IAddinLogic _addinLogic;

        /// <summary>
        /// COM Interface to provide methods to add-in to call
        /// </summary>
        /// <param name="addinLogic">The add-in logic.</param>
        /// <exception cref="System.ArgumentNullException">addinLogic</exception>
        internal AddInUtilities(IAddinLogic addinLogic)
        {
            // Every COM call on this object reads the logic, so a null is refused up front instead
            // of failing later inside another add-in's call.
            if (addinLogic == null)
            {
                throw new ArgumentNullException("addinLogic");
            }
            this._addinLogic = addinLogic;
        }

        /// <summary>
        /// Set the active document to current document.
        /// </summary>
        [ComVisible(true)]
        public void ActivateCurrentDoc()
        {
            Globals.HostApplication.ChangeDocument();
        }

        /// <summary>
        /// Get the Load Status of SelraNia Add-in
        /// </summary>
        [ComVisible(true)]
        public int GetLoadStatus()
        {
            // The load status enum is returned as its integer value so callers through the dual
            // COM interface get a plain number.
            return (int)_addinLogic.LoadStatus;
        }

        /// <summary>
        /// Activates the selrania ribbon tab.
        /// </summary>
        [ComVisible(true)]
        public void ActivateSelraNiaRibbonTab()
        {
            // A one-millisecond Windows Forms timer defers the tab switch until the caller's COM
            // call has returned and the UI thread's message loop runs again, so the ribbon is
            // activated outside the calling add-in's stack.
            var t = new Timer { Interval = 1 };
            t.Tick += (sender, e) =>
            {
                try
                {
                    // The timer is stopped first so the tab is activated at most once, even if the
                    // activation throws.
                    t.Stop();
                    Globals.HostApplication.ActivateRibbonTab();
                }
                catch (System.Exception ex)
                {
                    // Errors are logged rather than rethrown, because an exception escaping a
                    // timer tick would reach the thread exception handler instead of the caller.
                    SelraNia.Common.Logging.Log.ClientLog.Error(ex.Message, ex);
                }
            };
            t.Start();
        }
    }
}
