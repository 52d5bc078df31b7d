/*
 * Switches the SelraNia add-in between soft-disabled and enabled through AddinSoftDisableTester.
 * AddinEnabled gives 1 when the add-in is not soft-disabled, 0 when it is, and -1 on error.
 * ExecuteTool reads that value once, then calls UnFix for Outlook, Word and the server client when
 * it is positive, or Fix for all three otherwise.
 */
using System;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;
using System.Windows.Forms;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Utilities.Library.Testers;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class RegistryActivatorTool : ActivatorTool
    {
        /// <summary>
        /// Outlook is checked first. Word is checked only when Outlook is enabled and AddinHelper
        /// reports a Word install, and the Word result then overrides, so the value is 1 only if
        /// every checked application is not soft-disabled. Errors send a message and return -1.
        /// </summary>
        public override int AddinEnabled
        {
            get
            {
                try
                {
                    int result = 0;

                    AddinSoftDisableTester tester = new AddinSoftDisableTester();
                    tester.AppEnum = ApplicationEnum.Outlook;

                    if (tester.IsAddinSoftDisabled())
                    {
                        result = 0;
                    }
                    else
                    {
                        result = 1;
                    }

                    if (result == 1 && AddinHelper.IsInstalledForWord())
                    {
                        tester.AppEnum = ApplicationEnum.WinWord;

                        if (tester.IsAddinSoftDisabled())
                        {
                            result = 0;
                        }
                        else
                        {
                            result = 1;
                        }
                    }

                    return result;
                }
                catch (Exception ex)
                {
                    SendMessage("Error: " + ex.Message);

                    return -1;
                }
            }
        }

        public override void ExecuteTool()
        {
            try
            {
                // The state is read once, before any change, so all three applications are
                // switched the same way even though each call alters state. An error result of -1
                // is not positive, so it leads to Fix.
                int addinAlreadyEnabled = AddinEnabled;

                AddinSoftDisableTester tester = new AddinSoftDisableTester();

                tester.AppEnum = ApplicationEnum.Outlook;
                if (addinAlreadyEnabled > 0)
                {
                    tester.UnFix();
                }
                else
                {
                    tester.Fix();
                }

                tester.AppEnum = ApplicationEnum.WinWord;
                if (addinAlreadyEnabled > 0)
                {
                    tester.UnFix();
                }
                else
                {
                    tester.Fix();
                }

                // ServerClient is switched along with the others, though AddinEnabled never
                // inspects it.
                tester.AppEnum = ApplicationEnum.ServerClient;
                if (addinAlreadyEnabled > 0)
                {
                    tester.UnFix();
                }
                else
                {
                    tester.Fix();
                }
            }
            catch (Exception ex)
            {
                SendMessage("Error: " + ex.Message);
            }
        }

        protected override BaseToolSettings InitNewSettings()
        {
            return new RegistryActivatorSettings();
        }
    }
}
