/*
 * Passes when one of five candidate files under the common program files "Microsoft Shared" folder
 * exists with at least the version its setting demands. The OFFICE11, OFFICE12, OFFICE14, OFFICE15
 * and OFFICE16 folders are tried in that order, stopping at the first match. When none qualifies,
 * TestOffice throws a PreqException with PreqErrorCode.Office and version details, and Test wraps
 * that in a second PreqException. CanBeFixed stays false.
 */
using System;
using System.IO;
using SelraNia.Client.Utilities.Library.Properties;

namespace SelraNia.Client.Utilities.Library.Testers
{
    public class OfficePrerequisitesTester : BaseTester
    {
        #region Constructors

        public OfficePrerequisitesTester()
        {
            name = "Office prerequisites";
        }

        #endregion Constructors

        #region Overrides

        public override string Name
        {
            get { return name; }
            set { name = value; }
        }

        public override void Test()
        {
            try
            {
                TestOffice();
            }
            catch (Exception ex)
            {
                ThrowHelper.ThrowPreqException("Office prerequisites are not met.", ex);
            }
        }
        #endregion Overrides

        private void TestOffice()
        {
            // MSO.DLL should be either in 'Microsoft Shared\Office11' or in 'Microsoft Shared\Office12'
            string sharedDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "Microsoft Shared");

            bool versionFound = false;

            // First, check if Office 2003 is installed
            string office2003Mso = Path.Combine(sharedDir, @"OFFICE11\MSO.DLL");
            // The Version constructor throws on a malformed setting. That happens outside
            // TestOfficeVersion's catch, so Test reports it as unmet prerequisites.
            Version office2003Version = new Version(Settings.Default.Office2003MsoDllVersion);
            versionFound = TestOfficeVersion(office2003Mso, office2003Version);

            // A later folder is tried only while no earlier one has qualified; a file below its
            // required version counts as not found, so the search goes on.
            if (!versionFound)
            {
                // Second, check if Office 2007 is installed
                string office2007Mso = Path.Combine(sharedDir, @"OFFICE12\MSO.DLL");
                Version office2007Version = new Version(Settings.Default.Office2007MsoDllVersion);
                versionFound = TestOfficeVersion(office2007Mso, office2007Version);
            }

            if (!versionFound)
            {
                // Check if Office 2010 is installed
                string office2010Mso = Path.Combine(sharedDir, @"OFFICE14\MSO.DLL");
                Version office2010Version = new Version(Settings.Default.Office2010MsoDllVersion);
                versionFound = TestOfficeVersion(office2010Mso, office2010Version);
            }

            if (!versionFound)
            {
                // Check if Office 2013 is installed
                string office2013Mso = Path.Combine(sharedDir, @"OFFICE15\MSO.DLL");
                Version office2013Version = new Version(Settings.Default.Office2013MsoDllVersion);
                versionFound = TestOfficeVersion(office2013Mso, office2013Version);
            }

            if (!versionFound)
            {
                // Check if Office 2016 is installed
                string office2016Mso = Path.Combine(sharedDir, @"OFFICE16\LICLUA.EXE");
                // This check reads the version of LICLUA.EXE rather than MSO.DLL and compares it
                // with the Office2016MsoDllVersion setting.
                Version office2016Version = new Version(Settings.Default.Office2016MsoDllVersion);
                versionFound = TestOfficeVersion(office2016Mso, office2016Version);
            }

            if (!versionFound)
            {
                // The details carry the Office2003 and Office2007 minimum version strings, and the
                // inner exception is null.
                ThrowHelper.ThrowPreqException("None of the required versions of Office is installed.", PreqErrorCode.Office, new PreqOfficeExceptionDetails(Settings.Default.Office2003MsoDllVersion,
                                                                                                                                                                 Settings.Default.Office2007MsoDllVersion), null);
            }
        }

        /// <summary>
        /// Returns false, rather than throwing, for a missing file, an unreadable version or a
        /// version below the required one. Example: required 12.0.6000.0 against a file version of
        /// 12.0.4518.1014 compares lower, so the result is false; an equal or higher version
        /// returns true.
        /// </summary>
        private bool TestOfficeVersion(string fileName, Version requiredVersion)
        {
            if (!ExternalAccess.FileExists(fileName))
            {
                return false;
            }

            try
            {
                if (ExternalAccess.GetFileVersion(fileName) < requiredVersion)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
