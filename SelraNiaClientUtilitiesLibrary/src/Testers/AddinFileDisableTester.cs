/*
 * Checks for, and deletes, a file whose path is the FileDisable setting formatted with the AppEnum
 * name. Test fails when the file exists, Fix deletes it, and CanBeFixed reports true.
 */
using System;
using System.Diagnostics;
using SelraNia.Client.Utilities.Library.Properties;

namespace SelraNia.Client.Utilities.Library.Testers
{
    public class AddinFileDisableTester : BaseTester
    {
        #region Constructors

        public AddinFileDisableTester()
        {
            name = "Addin file-disable";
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
                // The path is formatted with AppEnum here, the same way Fix formats it.
                if (ExternalAccess.FileExists(string.Format(Settings.Default.FileDisable, AppEnum.ToString())))
                {
                    // This plain exception is caught just below and becomes the inner exception of
                    // a PreqException, so Test lets only PreqException escape.
                    ThrowHelper.Throw("Addin disable file exists.");
                }
            }
            catch (Exception ex)
            {
                ThrowHelper.ThrowPreqException("Addin is disabled by a file.", ex);
            }
        }

        public override void Fix()
        {
            try
            {
                // File.Delete raises no error for a missing file, only for a missing directory, so
                // Fix also succeeds when the file is already gone.
                ExternalAccess.FileDelete(string.Format(Settings.Default.FileDisable, AppEnum.ToString()));
            }
            catch (Exception ex)
            {
                ThrowHelper.ThrowPreqException("Failed fixing the file-disable.", ex);
            }
        }

        public override bool CanBeFixed
        {
            [DebuggerNonUserCode]
            get { return true; }
        }

        #endregion Overrides
    }
}
