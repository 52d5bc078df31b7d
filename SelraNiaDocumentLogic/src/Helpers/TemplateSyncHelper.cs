using System.Collections.Generic;
using System.IO;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process.Proxy;
using SelraNia.Document.Common.Interfaces.Host;

namespace SelraNia.Document.Logic.Helpers
{
    /// <summary>
    /// Templates come from the install folder and from the per-user app-data folder. App-data
    /// entries take precedence.
    /// </summary>
    internal static class TemplateSyncHelper
    {
        private const string NoneFormatFileName = "None.doc";

        #region Properties

        /// <summary>
        /// Gets or sets the templates install directory.
        /// </summary>
        public static string TemplatesInstallDirectory { get; set; }

        /// <summary>
        /// Gets or sets the header templates install directory.
        /// </summary>
        public static string HeaderTemplatesInstallDirectory { get; set; }

        /// <summary>
        /// Gets or sets the templates app data directory.
        /// </summary>
        public static string TemplatesAppDataDirectory { get; set; }

        /// <summary>
        /// Gets or sets the header templates app data directory.
        /// </summary>
        public static string HeaderTemplatesAppDataDirectory { get; set; }

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes the <see cref="TemplateSyncHelper"/> class.
        /// </summary>
        static TemplateSyncHelper()
        {
            // The settings are read once, on first use of the class, so later changes to the
            // install folder are not seen unless the properties are set again.
            string installDir = ClientProxy.Instance.ABSettings.FilesAndFolders.InstallDir;
            string appDataDir = AddinHelper.GetSelraNiaAppDataFolder();

            TemplatesInstallDirectory = Path.Combine(installDir, "Templates");
            HeaderTemplatesInstallDirectory = Path.Combine(installDir, "HeaderTemplates");

            TemplatesAppDataDirectory = Path.Combine(appDataDir, "Templates");
            HeaderTemplatesAppDataDirectory = Path.Combine(appDataDir, "HeaderTemplates");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the header edit area templates.
        /// </summary>
        /// <returns></returns>
        public static List<IEditAreaTemplate> GetHeaderEditAreaTemplates()
        {
            List<IEditAreaTemplate> installDirTemplates = Globals.HostApplication.GetTemplates(HeaderTemplatesInstallDirectory, true);

            List<IEditAreaTemplate> appDataDirTemplates = Globals.HostApplication.GetTemplates(HeaderTemplatesAppDataDirectory, true);

            return MergeTemplates(installDirTemplates, appDataDirTemplates);
        }

        /// <summary>
        /// Gets the edit area templates.
        /// </summary>
        /// <returns></returns>
        public static List<IEditAreaTemplate> GetEditAreaTemplates()
        {
            List<IEditAreaTemplate> installDirTemplates = Globals.HostApplication.GetTemplates(TemplatesInstallDirectory, false);

            List<IEditAreaTemplate> appDataDirTemplates = Globals.HostApplication.GetTemplates(TemplatesAppDataDirectory, false);

            return MergeTemplates(installDirTemplates, appDataDirTemplates);
        }

        /// <summary>
        /// Merges the templates.
        /// </summary>
        /// <param name="sourceTemplates">The source templates.</param>
        /// <param name="destTemplates">The dest templates.</param>
        /// <returns></returns>
        private static List<IEditAreaTemplate> MergeTemplates(List<IEditAreaTemplate> sourceTemplates, List<IEditAreaTemplate> destTemplates)
        {
            foreach (IEditAreaTemplate template in sourceTemplates)
            {
                IEditAreaTemplate template1 = template;
                IEditAreaTemplate match = destTemplates.Find(
                    temp => temp.Language == template1.Language
                            && temp.Caption == template1.Caption);

                if (match == null)
                {
                    destTemplates.Add(template);
                }
            }

            return destTemplates;
        }

        /// <summary>
        /// Gets the none template path, if exists in Data path, AB install path else.
        /// </summary>
        /// <returns></returns>
        public static string GetNoneTemplatePath()
        {
            string res = Path.Combine(TemplatesAppDataDirectory, NoneFormatFileName);
            if (!File.Exists(res))
            {
                res = Path.Combine(TemplatesInstallDirectory, NoneFormatFileName);
            }

            return res;
        }

        #endregion
    }
}
