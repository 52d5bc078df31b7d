/*
 * Exposes two Addin operations to COM clients through IAddInUtilities by forwarding each call to
 * the Addin instance it was given.
 */
using System.Runtime.InteropServices;
using SelraNia.Office.ExcelAddin.Interfaces;

namespace SelraNia.Office.ExcelAddin
{
    public class AddInUtilities : SelraNia.Office.ExcelAddin.Interfaces.IAddInUtilities
    {
        public AddInUtilities(Addin addin)
        {
            _addin = addin;
        }
        private Addin _addin;

        [ComVisible(true)]
        public bool IsStarted()
        {
            return _addin.IsStarted();
        }

        [ComVisible(true)]
        public void InitAB()
        {
            // This entry point passes true as the isOutlook argument of Addin.InitAB.
            _addin.InitAB(true);
        }

    }   
}
