/*
 * Holds a minimum OS service pack and a minimum .NET Framework service pack as read-only details.
 * SystemPrerequisitesTester passes its MinimumOSServicePack (0 on systems other than Win2000 and
 * XP) and its constant 1.
 */
namespace SelraNia.Client.Utilities.Library
{
    public class PreqSystemExceptionDetails : PreqExceptionDetails
    {
        #region Members

        private int minOSSP;

        private int minNETFrameworkSP;

        #endregion Members

        #region Properties

        public int MinOSSP
        {
            get { return minOSSP; }
        }

        public int MinNETFrameworkSP
        {
            get { return minNETFrameworkSP; }
        }

        #endregion Properties

        public PreqSystemExceptionDetails(int minOSSP, int minNETFrameworkSP)
        {
            this.minOSSP = minOSSP;
            this.minNETFrameworkSP = minNETFrameworkSP;
        }
    }
}
