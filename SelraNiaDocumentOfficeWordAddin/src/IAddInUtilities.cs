namespace SelraNia.Document.Office.WordAddin
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// IAddInUtilities Interface
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAddInUtilities
    {
        /// <summary>
        /// Activates the current doc.
        /// </summary>
        void ActivateCurrentDoc();

        /// <summary>
        /// Activates the selrania ribbon tab.
        /// </summary>
        void ActivateSelraNiaRibbonTab();

        /// <summary>
        /// Gets the load status.
        /// </summary>
        /// <returns></returns>
        int GetLoadStatus();
    }
}
