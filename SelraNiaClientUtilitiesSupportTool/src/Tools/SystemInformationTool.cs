/*
 * Builds a plain-text system report and sends it as a single message through SendMessage.
 * ExecuteTool writes a General Information block with machine, user, OS and Office versions. It
 * then adds a SelraNia block with the client version, found by scanning the global assembly cache.
 * Settings is read as SystemInformationSettings, which InitNewSettings supplies.
 */
using System;
using System.Text;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;
using SelraNia.Client.Common.Utils;
using System.Diagnostics;
using SelraNia.Client.Utilities.SupportTool.Utils;
using System.Security.Permissions;
using System.Security;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class SystemInformationTool : OfficeTool
    {
        private string GetSelraNiaVersion()
        {
            string info = string.Empty;
            try
            {
                IAssemblyEnum enumerator = AssemblyCache.CreateGACEnum();
                IAssemblyName assemblyName;
                while (AssemblyCache.GetNextAssembly(enumerator, out assemblyName) == 0)
                {
                    if (AssemblyCache.GetName(assemblyName).ToLower() == (Settings as SystemInformationSettings).ClientAssemblyName.ToLower())
                    {
                        if (!string.IsNullOrEmpty(info)) info += ", ";
                        info += AssemblyCache.GetVersion(assemblyName).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure replaces the partial list with the error text, so the report shows
                // Error: and the message instead of a version.
                info = string.Format("Error: {0}", ex.Message);
            }

            return info;
        }

        private string GetSUSVersion()
        {
            try
            {
                return FileVersionInfo.GetVersionInfo((Settings as SystemInformationSettings).SUSPath).ProductVersion;
            }
            catch (Exception ex)
            {
                return string.Format("Error: {0}", ex.Message);
            }
        }

        public override void ExecuteTool()
        {
            try
            {
                // Each row is the label, a > sign, a tab and the value, then a newline, for
                // example Machine Name> followed by a tab and the host name.
                string dataRowFormat = "{0}>\t{1}" + Environment.NewLine;

                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("Results>>{0}{0}General Information{0}----------------------------------{0}", Environment.NewLine);

                sb.AppendFormat(dataRowFormat, "Machine Name", Environment.MachineName);
                sb.AppendFormat(dataRowFormat, "Domain Name", Environment.UserDomainName);
                sb.AppendFormat(dataRowFormat, "User Name", Environment.UserName);
                sb.AppendFormat(dataRowFormat, "OS Platform", Environment.OSVersion.VersionString);
                sb.AppendFormat(dataRowFormat, "OS Service Pack", Environment.OSVersion.ServicePack);
                sb.AppendFormat(dataRowFormat, "Outlook Version", GetOutlookVersion());
                sb.AppendFormat(dataRowFormat, "Word Version", GetWordVersion());
                
                sb.AppendFormat("{0}SelraNia Information{0}----------------------------------{0}", Environment.NewLine);
                sb.AppendFormat(dataRowFormat, "Client Version", GetSelraNiaVersion());

                SendMessage(sb.ToString());
            }
            catch (Exception ex)
            {
                // An exception anywhere drops the whole report and sends only its message.
                SendMessage("Error: " + ex.Message);
            }
        }

        protected override BaseToolSettings InitNewSettings()
        {
            // GetSelraNiaVersion casts Settings to this type, so the override must keep returning
            // it.
            return new SystemInformationSettings();
        }
    }
}
