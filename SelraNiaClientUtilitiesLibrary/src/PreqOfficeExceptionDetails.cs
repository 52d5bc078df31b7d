/*
 * Holds two minimum-version strings as PreqException details, set once through the constructor and
 * exposed read-only. OfficePrerequisitesTester fills them from its Office2003MsoDllVersion and
 * Office2007MsoDllVersion settings.
 */
namespace SelraNia.Client.Utilities.Library
{
    public class PreqOfficeExceptionDetails : PreqExceptionDetails
    {
        #region Members

        private string minOffice2003Version;

        private string minOffice2007Version;

        #endregion Members

        #region Properties

        public string MinOffice2003Version
        {
            get { return minOffice2003Version; }
        }

        public string MinOffice2007Version
        {
            get { return minOffice2007Version; }
        }

        #endregion Properties

        /// <summary>
        /// The strings are stored exactly as given, with no parsing and no null check.
        /// </summary>
        public PreqOfficeExceptionDetails(string minOffice2003, string minOffice2007)
        {
            minOffice2003Version = minOffice2003;
            minOffice2007Version = minOffice2007;
        }
    }
}
