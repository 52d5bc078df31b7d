/*
 * Checks whether the installed Outlook and Word builds and the system prerequisites meet
 * requirements, and sends one "name: result" line per product through SendMessage. ExecuteTool
 * calls the private checks in a fixed order. Each check returns "V" for a pass, "X" with details
 * for a failure, or the error text from the version lookup. Version lookups go through
 * GetWordVersion and GetOutlookVersion from OfficeTool. The 2007, 2010, 2013 and 2016 checks build
 * their path by replacing "11" in the configured OfficePath with 12, 14, 15 or 16 and appending
 * WordFileName. The operating system and .NET lines run SystemPrerequisitesTester and read its
 * failure details.
 */
using System;
using System.Collections.Generic;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;
using SelraNia.Client.Utilities.Library.Testers;
using System.IO;
using SelraNia.Client.Utilities.Library;
using SelraNia.Client.Utilities.SupportTool.Utils;
using SelraNia.Client.Common.Utils;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class PreReqsTool : OfficeTool
    {
        /// <summary>
        /// Build number the 2003 checks compare against; together with m_2003sp2major it forms the
        /// "11.0.7969" shown in failure messages.
        /// </summary>
        private int m_2003sp2build = 7969;
        private int m_2003sp2major = 11;
        /// <summary>
        /// The 2007 checks compare only this major number, so the build part of the version is
        /// never looked at.
        /// </summary>
        private int m_2007major = 12;

        /// <summary>
        /// Returns true when the Word version string parses and either its major equals
        /// m_2003sp2major or its build equals m_2003sp2build, so "11.0.1234.0" passes on the major
        /// alone. A lookup result starting with "Error", or text that Version cannot parse, gives
        /// false because the catch swallows the exception.
        /// </summary>
        public bool CheckWord2003()
        {
            bool testRet = false;

            try
            {
                string word2003Ver = GetWordVersion();

                // A lookup failure comes back as text beginning with "Error", so it is tested
                // before the Version constructor sees it.
                if (word2003Ver.StartsWith("Error"))
                {
                    return false;
                }

                Version currentVer = new Version(word2003Ver);
                if (currentVer.Major == m_2003sp2major ||
                    currentVer.Build == m_2003sp2build)
                {
                    testRet = true;
                }

                return testRet;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Passes only when the major is exactly m_2003sp2major and the build is at least
        /// m_2003sp2build. "11.0.8000.0" gives "V", "11.0.6353.0" gives "X (Should be: 11.0.7969;
        /// Yours is: 11.0.6353.0)", and "12.0.4518.1014" fails on its major. An "Error..." lookup
        /// string is returned unchanged so the caller prints the reason. Text that Version cannot
        /// parse throws out to ExecuteTool's catch, which stops all remaining checks.
        /// </summary>
        private string CheckOutlookPreReq()
        {
            string outlook2003Ver = GetOutlookVersion();

            if (outlook2003Ver.StartsWith("Error"))
            {
                return outlook2003Ver;
            }

            Version currentVer = new Version(outlook2003Ver);

            //  we don't check for SP2 anymore, since MS updated the build number
            //  to include the SP version

            if (currentVer.Major != m_2003sp2major ||
                currentVer.Build < m_2003sp2build)
            {
                return String.Format("X (Should be: {0}.0.{1}; Yours is: {2})", m_2003sp2major, m_2003sp2build, currentVer.ToString());
            }

            return "V";
        }

        /// <summary>
        /// Applies the same rule and builds the same messages as CheckOutlookPreReq, but to the
        /// Word version lookup.
        /// </summary>
        private string CheckWordPreReq()
        {
            string word2003Ver = GetWordVersion();

            if (word2003Ver.StartsWith("Error"))
            {
                return word2003Ver;
            }

            Version currentVer = new Version(word2003Ver);

            //  we don't check for SP2 anymore, since MS updated the build number
            //  to include the SP version
            if (currentVer.Major != m_2003sp2major ||
                currentVer.Build < m_2003sp2build)
            {
                return String.Format("X (Should be: {0}.0.{1}; Yours is: {2})", m_2003sp2major, m_2003sp2build, currentVer.ToString());
            }

            return "V";
        }
        /// <summary>
        /// Looks up the version at OfficePath with "11" replaced by "12", combined with
        /// WordFileName, through GetOutlookVersion. Unlike the 2003 checks, an "Error" result
        /// collapses to a bare "X", and only the major must equal m_2007major, so any 12.x build
        /// passes. Replace rewrites every "11" in the path, not just one folder name.
        /// </summary>
        private string CheckOutlookPreReq2007()
        {
            // If Settings is not an OfficeSettings, the as-cast yields null and the member access
            // throws, which ExecuteTool's catch reports.
            string outlook2007Ver = GetOutlookVersion(Path.Combine((Settings as OfficeSettings).OfficePath.Replace("11", "12"),
                                                                      (Settings as OfficeSettings).WordFileName));
            if (outlook2007Ver.StartsWith("Error"))
            {
                return "X";
            }

            Version currentVer = new Version(outlook2007Ver);

            if (currentVer.Major != m_2007major)
            {
                return String.Format("X (Should be: {0}.0.X.X; Yours is: {1})", m_2007major, currentVer.ToString());
            }

            return "V";
        }

        /// <summary>
        /// Word counterpart of CheckOutlookPreReq2007, with the same path rewrite and the same
        /// major-only comparison.
        /// </summary>
        private string CheckWordPreReq2007()
        {
            string word2007Ver = GetWordVersion(Path.Combine((Settings as OfficeSettings).OfficePath.Replace("11", "12"),
                                                             (Settings as OfficeSettings).WordFileName));

            if (word2007Ver.StartsWith("Error"))
            {
                return "X";
            }

            Version currentVer = new Version(word2007Ver);
            if (currentVer.Major != m_2007major)
            {
                return String.Format("X (Should be: {0}.0.X.X; Yours is: {1})", m_2007major, currentVer.ToString());
            }
            return "V";
        }

        /// <summary>
        /// Presence-only check. It returns "V" unless the lookup on the path with "11" replaced by
        /// "14" returns an "Error" string; the version number itself is not compared.
        /// </summary>
        private string CheckOutlookPreReq2010()
        {
            if (GetOutlookVersion(Path.Combine
                                    ((Settings as OfficeSettings).OfficePath.Replace("11", "14"),
                                    (Settings as OfficeSettings).WordFileName)).StartsWith("Error"))
            {
                return "X";
            }

            return "V";
        }


        /// <summary>
        /// Word presence check on the "14" path; any lookup result that does not start with "Error"
        /// counts as a pass.
        /// </summary>
        private string CheckWordPreReq2010()
        {
            string wordVersion = GetWordVersion(Path.Combine
                                    ((Settings as OfficeSettings).OfficePath.Replace("11", "14"),
                                    (Settings as OfficeSettings).WordFileName));

            if (wordVersion.StartsWith("Error"))
            {
                return "X";
            }

            return "V";
        }

        /// <summary>
        /// Presence-only Outlook check on the path with "11" replaced by "15".
        /// </summary>
        private string CheckOutlookPreReq2013()
        {
            if (GetOutlookVersion(Path.Combine
                                    ((Settings as OfficeSettings).OfficePath.Replace("11", "15"),
                                    (Settings as OfficeSettings).WordFileName)).StartsWith("Error"))
            {
                return "X";
            }

            return "V";
        }

        /// <summary>
        /// Word presence check on the "15" path, with the same pass rule as the 2010 checks.
        /// </summary>
        private string CheckWordPreReq2013()
        {
            string wordVersion = GetWordVersion(Path.Combine
                                    ((Settings as OfficeSettings).OfficePath.Replace("11", "15"),
                                    (Settings as OfficeSettings).WordFileName));

            if (wordVersion.StartsWith("Error"))
            {
                return "X";
            }

            return "V";
        }

        /// <summary>
        /// Presence-only Outlook check on the path with "11" replaced by "16".
        /// </summary>
        private string CheckOutlookPreReq2016()
        {
            if (GetOutlookVersion(Path.Combine
                                    ((Settings as OfficeSettings).OfficePath.Replace("11", "16"),
                                    (Settings as OfficeSettings).WordFileName)).StartsWith("Error"))
            {
                return "X";
            }

            return "V";
        }

        /// <summary>
        /// Word presence check on the "16" path.
        /// </summary>
        private string CheckWordPreReq2016()
        {
            string wordVersion = GetWordVersion(Path.Combine
                                    ((Settings as OfficeSettings).OfficePath.Replace("11", "16"),
                                    (Settings as OfficeSettings).WordFileName));

            if (wordVersion.StartsWith("Error"))
            {
                return "X";
            }

            return "V";
        }

        /// <summary>
        /// Runs the full SystemPrerequisitesTester on every call, so ExecuteTool runs it twice,
        /// once per code. A test failure is read only through the exception's InnerException as a
        /// PreqException. When that exception's ErrorCode includes the requested code, the matching
        /// minimum service pack goes into the message. Any other exception, or a failure without
        /// that flag, leaves the result at "V".
        /// </summary>
        private string CheckSystemPreReq(PreqErrorCode code)
        {
            string result = "V";

            SystemPrerequisitesTester tester = new SystemPrerequisitesTester();

            try
            {
                tester.Test();
            }
            catch (Exception ex)
            {
                PreqException pre = ex.InnerException as PreqException;

                // ErrorCode is tested as a bit mask, so one exception can carry several failed
                // prerequisites and each call picks out its own bit.
                if (pre != null && (pre.ErrorCode & code) != 0)
                {
                    switch (code)
                    {
                        case PreqErrorCode.InvalidService:
                            // If PreqDetails is not a PreqSystemExceptionDetails, the as-cast
                            // yields null and reading MinOSSP throws out of this catch block to
                            // the caller.
                            result = "X (Should be: Service Pack " +
                                (pre.PreqDetails as PreqSystemExceptionDetails).MinOSSP +
                                ")";
                            break;
                        case PreqErrorCode.Invalid32Framework:
                            result = "X (Should be: Service Pack " +
                                (pre.PreqDetails as PreqSystemExceptionDetails).MinNETFrameworkSP +
                                ")";
                            break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Walks every assembly in the global assembly cache and removes each one whose lower-cased
        /// name is in the list, so whatever remains is missing. For example, with list {"a","b"}
        /// and only "a" in the cache, the result is "X (Missing: b)". The caller's list is changed
        /// in place because reqAssemblies is the same object, and entries must be lower case to
        /// match. Any exception becomes "Error: " plus its message.
        /// </summary>
        private string CheckPreReqsList(List<string> list)
        {
            try
            {
                List<string> reqAssemblies = list;

                IAssemblyEnum assemblyEnum = AssemblyCache.CreateGACEnum();

                IAssemblyName currentAssembly;
                // The loop continues while GetNextAssembly returns 0; any other return value ends
                // the enumeration.
                while (AssemblyCache.GetNextAssembly(assemblyEnum, out currentAssembly) == 0)
                {
                    if (reqAssemblies.Contains(AssemblyCache.GetName(currentAssembly).ToLower()))
                    {
                        reqAssemblies.Remove(AssemblyCache.GetName(currentAssembly).ToLower());
                    }
                }

                if (reqAssemblies.Count == 0)
                {
                    return "V";
                }

                return String.Format("X (Missing: {0})", String.Join(", ", reqAssemblies.ToArray()));
            }
            catch (Exception ex)
            {
                return String.Format("Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// An exception from any single check lands here, so it stops every line after it and is
        /// reported as one "Error:" message.
        /// </summary>
        public override void ExecuteTool()
        {
            try
            {

                SendMessage("MS-Outlook 2003: " + CheckOutlookPreReq());

                SendMessage("MS-Word 2003: " + CheckWordPreReq());

                SendMessage("MS-Outlook 2007: " + CheckOutlookPreReq2007());

                SendMessage("MS-Word 2007: " + CheckWordPreReq2007());

                SendMessage("MS-Outlook 2010: " + CheckOutlookPreReq2010());

                SendMessage("MS-Word 2010: " + CheckWordPreReq2010());

                SendMessage("MS-Outlook 2013: " + CheckOutlookPreReq2013());

                SendMessage("MS-Word 2013: " + CheckWordPreReq2013());

                SendMessage("MS-Outlook 2016: " + CheckOutlookPreReq2016());

                SendMessage("MS-Word 2016: " + CheckWordPreReq2016());

                SendMessage("Operating System: " +
                    this.CheckSystemPreReq(PreqErrorCode.InvalidService));

                SendMessage(".NET Framework: " +
                    this.CheckSystemPreReq(PreqErrorCode.Invalid32Framework));
            }
            catch (Exception ex)
            {
                SendMessage("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Supplies PreReqsSettings as this tool's settings object.
        /// </summary>
        protected override BaseToolSettings InitNewSettings()
        {
            return new PreReqsSettings();
        }
    }
}
