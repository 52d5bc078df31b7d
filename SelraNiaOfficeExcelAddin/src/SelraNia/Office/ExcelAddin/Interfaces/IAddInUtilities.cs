/*
 * Dual COM interface, so both late-bound and early-bound clients can call the two operations
 * exposed through AddInUtilities.
 */
using System.Runtime.InteropServices;

namespace SelraNia.Office.ExcelAddin.Interfaces
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAddInUtilities
    {
        bool IsStarted();
        void InitAB();
    }
}
