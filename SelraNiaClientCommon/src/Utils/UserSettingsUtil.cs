using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Utilities;

namespace SelraNia.Client.Common.Utils
{
    /// <summary>
    /// Keeps the user's settings in a file in %AppData%\SelraNia, so that an add-in can start with
    /// them before the client process answers.
    /// </summary>
    public class UserSettingsUtil
    {
        private const string SETTINGS_FILE = "UserSettings.bin";

        private static string FilePath
        {
            get { return Path.Combine(AddinHelper.GetSelraNiaAppDataFolder(), SETTINGS_FILE); }
        }

        /// <summary>
        /// Writes the settings to the local file, replacing the one there.
        /// </summary>
        public void WriteSettingsToLocalFile(CSettingsDataSet settings)
        {
            Directory.CreateDirectory(AddinHelper.GetSelraNiaAppDataFolder());
            using (FileStream stream = File.Create(FilePath))
            {
                new BinaryFormatter().Serialize(stream, settings);
            }
        }

        /// <summary>
        /// With fromProxy false, the settings in the local file, or null when there is none that
        /// can be read. With fromProxy true, the client process's settings through the proxy,
        /// which are then written to the local file.
        /// </summary>
        public CSettingsDataSet GetSettings(bool fromProxy, IProxy proxy)
        {
            if (fromProxy)
            {
                CSettingsDataSet settings = proxy.DelegateAgentAPI.GetUserSetting();
                WriteSettingsToLocalFile(settings);
                return settings;
            }
            if (!File.Exists(FilePath))
            {
                return null;
            }
            try
            {
                using (FileStream stream = File.OpenRead(FilePath))
                {
                    return (CSettingsDataSet)new BinaryFormatter().Deserialize(stream);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed reading the local user settings file " + FilePath, ex);
                return null;
            }
        }

        /// <summary>
        /// The culture of the user's language and date format.
        /// </summary>
        public CultureInfo BuildCulture(CSettingsDataSet settings)
        {
            CSettingsDataSet.UIRow ui = settings.UI[0];
            return CultureHelper.BuildClientCultureInfo(ui.IsLanguageNull() ? null : ui.Language,
                ui.IsNull(settings.UI.DateFormatColumn) ? null : ui.DateFormat);
        }
    }
}
