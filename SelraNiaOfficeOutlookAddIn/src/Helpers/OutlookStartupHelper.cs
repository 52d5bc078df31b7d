using System.Net;

namespace SelraNia.Office.OutlookAddIn.Helpers
{
    /// <summary>
    /// Process-wide settings the add-in applies once the client API is loaded.
    /// </summary>
    internal static class OutlookStartupHelper
    {
        /// <summary>
        /// Whether certificates of secure connections made from Outlook are checked against their
        /// revocation lists. True by default; the SafeCertificateRevocation setting turns it off.
        /// </summary>
        internal static bool CertificateRevocation
        {
            get { return ServicePointManager.CheckCertificateRevocationList; }
            set { ServicePointManager.CheckCertificateRevocationList = value; }
        }
    }
}
