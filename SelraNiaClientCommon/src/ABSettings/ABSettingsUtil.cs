/*
 * Writes ABSettings as XML to a file, either at a given path or at the path ABSettings reports for
 * the app data folder, which just resolves that path and delegates.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using SelraNia.Common.Utilities;

namespace SelraNia.Client.Common.ABSettings
{
    public class ABSettingsUtil
    {
        public static void SaveToAppDataFolder(ABSettings settings)
        {
            string settingsFilePath = ABSettings.GetAppDataFilePath();
            SaveToFile(settings, settingsFilePath);
        }

        public static void SaveToFile(ABSettings settings, string path)
        {
            try
            {
                XmlSerializer serializer = SerializerFactory.Instance.CreateSerializer(typeof(ABSettings));
                using (StreamWriter oTextWriter = new StreamWriter(path))
                {
                    serializer.Serialize(oTextWriter, settings);
                    oTextWriter.Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown naming the path, with the original kept as inner
                // exception.
                throw new Exception($"Error while trying to save ABSettings to '{path}'", ex);
            }
        }
    }
}
