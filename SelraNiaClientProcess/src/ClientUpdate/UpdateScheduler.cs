/*
 * Writes or deletes an Update.xml file holding a staged update's XML description, which acts as
 * the update trigger. Elevated processes place it beside the setup executable, and others in the
 * client update home folder.
 */
namespace SelraNia.Client.Process.ClientUpdate
{
    using System.IO;
    using System;

    using SelraNia.Common.AutoUpdate;
    using SelraNia.Common.Helpers;

    using SelraNia.Client.Process.Managers;
    using SelraNia.Client.Process.ProcessScheduler;

    public class UpdateScheduler
    {
        public static void Enable(ClientUpdateInfo info)
        {
            string infoContent = info.ToXml();

            // Makes sure the written content ends with a newline; any existing file is
            // overwritten.
            if (!infoContent.EndsWith(Environment.NewLine))
            {
                infoContent += Environment.NewLine;
            }

            File.WriteAllText(UpdateScheduler.GetInfoFilePath(info), infoContent);
        }

        public static void Disable(ClientUpdateInfo info)
        {
            File.Delete(UpdateScheduler.GetInfoFilePath(info));
        }

        public static string GetInfoFilePath(ClientUpdateInfo info)
        {
            string infoFolder;

            // The folder depends on the current process's elevation, so Enable and Disable must
            // run with the same rights to reach the same file.
            if (NtAccountHelper.IsAdministrator())
            {
                infoFolder = Path.GetDirectoryName(info.ExecutablePath);
            }
            else
            {
                infoFolder = ClientUpdateInfo.GetHomePath();
            }

            return Path.Combine(infoFolder, "Update.xml");
        }
    }
}
