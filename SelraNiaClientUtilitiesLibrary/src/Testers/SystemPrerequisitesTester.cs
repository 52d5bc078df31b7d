/*
 * Checks the OS service pack and the .NET Framework v2.0.50727 setup registry entry. Both checks
 * run before anything is decided, so a failure can report both. On failure TestSystem throws a
 * PreqException whose PreqErrorCode combines the OSVersion and NetFrameworkVersion flags as
 * needed, with the minimum service packs as details, and Test wraps that in a second
 * PreqException.
 */
using System;
using Microsoft.Win32;

namespace SelraNia.Client.Utilities.Library.Testers
{
    public class SystemPrerequisitesTester : BaseTester
    {
        #region Members

        /// <summary>
        /// Opened under HKEY_LOCAL_MACHINE by NetFrameWorkTest.
        /// </summary>
        private readonly string regNetFrameworkSetup = @"Software\Microsoft\NET Framework Setup\NDP\v2.0.50727";

        private readonly string regNetFrameworkInstalled = "Install";

        private readonly string regNetFrameworkSP = "SP";

        /// <summary>
        /// Minimums: the framework key's SP value must be at least 1, XP needs service pack 2 and
        /// Win2000 service pack 4. Other systems have no service-pack minimum.
        /// </summary>
        private const int minimumNETFrameworkSp = 1;

        private const int minimumXpSp = 2;

        private const int minimumWin2000Sp = 4;
        #endregion Members

        #region Overrides

        public override string Name
        {
            get { return name; }
            set { name = value; }
        }
        #endregion Overrides

        #region Properties
        /// <summary>
        /// Gives the OS minimum for the current SystemType: 4 on Win2000, 2 on XP and 0 otherwise.
        /// It is used only in the failure details.
        /// </summary>
        public int MinimumOSServicePack
        {
            get
            {
                int result;
                switch (ExternalAccess.GetOSType())
                {
                    case SystemType.Win2000:
                        result = minimumWin2000Sp;
                        break;
                    case SystemType.XP:
                        result = minimumXpSp;
                        break;
                    default:
                        result = 0;
                        break;
                }
                return result;
            }
        }
        #endregion Properties
        #region Constructors

        public SystemPrerequisitesTester()
        {
            name = "System prerequisites";
        }
        #endregion Constructors

        #region Overrides

        public override void Test()
        {
            try
            {
                TestSystem();
            }
            catch (Exception ex)
            {
                ThrowHelper.ThrowPreqException("System prerequisites are not met.", ex);
            }
        }
        #endregion Overrides

        private void TestSystem()
        {
            bool osCheck = false;
            bool netCheck = false;

            // Both checks always run, even when the OS check has already failed, so the error code
            // can name both.
            osCheck = this.OperationSystemTest();
            netCheck = this.NetFrameWorkTest();

            if (!osCheck || !netCheck)
            {
                PreqErrorCode errorCode = PreqErrorCode.None;
                if (!osCheck)
                {
                    // Example: when both fail, the code is OSVersion | NetFrameworkVersion and the
                    // message reads "Operating System Prerequisite = False , NetFramework
                    // Prerequisite = False".
                    errorCode |= PreqErrorCode.OSVersion;
                } 

                if (!netCheck)
                {
                    errorCode |= PreqErrorCode.NetFrameworkVersion;
                }

                ThrowHelper.ThrowPreqException(
                    string.Format("Operating System Prerequisite = {0} , NetFramework Prerequisite = {1}", osCheck.ToString(), netCheck.ToString()), errorCode, new PreqSystemExceptionDetails(this.MinimumOSServicePack, minimumNETFrameworkSp), null);
            }
        }

        /// <summary>
        /// Only Win2000 and XP have minimums; Server2003, Vista and NotSupported always pass.
        /// Example: XP with "Service Pack 1" gives 1 &lt; 2, so the result is false.
        /// </summary>
        public virtual bool OperationSystemTest()
        {
            bool result = true;

            SystemType os = ExternalAccess.GetOSType();
            int servicePack = ExternalAccess.GetOSServicePack();
            if (os == SystemType.Win2000 && servicePack < minimumWin2000Sp)
            {
                result = false;
            }
            else if (os == SystemType.XP && servicePack < minimumXpSp)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// True only when the key exists, Install is 1 and SP is at least 1. A missing key or value
        /// gives false, and a value that is not a DWORD makes the int cast throw. Example:
        /// Install=1 with SP=0 gives false.
        /// </summary>
        public virtual bool NetFrameWorkTest()
        {
            bool result = false;

            // First test installed
            RegistryKey key = ExternalAccess.RegistryOpenKey(Registry.LocalMachine, regNetFrameworkSetup);
            if (key != null)
            {
                // Then test Version
                object val = ExternalAccess.RegistryGetValue(key, regNetFrameworkInstalled);
                object val2 = ExternalAccess.RegistryGetValue(key, regNetFrameworkSP);

                // The null checks come first, so && skips the casts when either value is missing.
                if (val != null && val2 != null && (int)val == 1 && (int)val2 >= minimumNETFrameworkSp)
                {
                    result = true;
                }
            }
            return result;
        }
    }
}
