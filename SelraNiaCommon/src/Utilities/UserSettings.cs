/*
 * Keeps one user's settings dataset in an XML file under the application-data folder, named after
 * the user ID. Settings loads lazily on first read; LoadSettings always builds a new dataset,
 * filling it from the file when present or with one default UI row otherwise, and SaveSettings
 * writes it back to the same computed path.
 */
using System;
using System.IO;
using SelraNia.Common.DataSets;

namespace SelraNia.Common.Utilities
{
	public class UserSettings
		: IDisposable
    {
        private SelraNia.Common.DataSets.UserSettingsDataSet m_userSettings;

        #region Settings

        public  SelraNia.Common.DataSets.UserSettingsDataSet Settings
        {
            get
            {
                if (m_userSettings == null)
                {
                    LoadSettings();
                }

                return m_userSettings;
            }
            set
            {
                m_userSettings = value;
            }
        }

        #endregion

        #region UserSettingsPath

        public string UserSettingsPath
        {
            get
            {
                string path = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "SelraNia");

                // Recomputed on each use, so changing UserID after loading makes later saves
                // target the new ID's file, e.g. 42 gives "42Settings.xml".
                path = Path.Combine(path, UserID + "Settings.xml");

                return path;
            }
        }

        #endregion

        #region UserID

        private long m_userID;
        public long UserID
        {
            get { return m_userID; }
            set { m_userID = value; }
        }

        #endregion

        #region Constructors

        public UserSettings(long userID)
        {
            m_userID = userID;
        }

        #endregion

        #region LoadSettings

        public void LoadSettings()
        {
            m_userSettings = new SelraNia.Common.DataSets.UserSettingsDataSet();

            if (File.Exists(UserSettingsPath))
            {
                // IgnoreSchema reads rows into the dataset's existing typed tables without
                // applying any schema stored in the file.
                m_userSettings.ReadXml(UserSettingsPath, System.Data.XmlReadMode.IgnoreSchema);
            }
            else
            {
                SetDefaults();
            }
        }

        #endregion

        #region SetDefaults

        private void SetDefaults()
        {
            m_userSettings.UISettings.AddUISettingsRow(false, false);
        }

        #endregion

        #region SaveSettings

        public void SaveSettings()
        {
            // Settings must already be loaded or assigned, and the SelraNia folder must exist,
            // because nothing here creates it.
            m_userSettings.WriteXml(UserSettingsPath, System.Data.XmlWriteMode.IgnoreSchema);
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            // Only drops the reference; a later read of Settings loads the file again.
            m_userSettings = null;
        }

        #endregion
    }
}
