/*
 * Loads the client's ABSettings through GetSettings, which the settings collection calls once this
 * manager is registered as its loader. GetSettings reads the settings file first and falls back to
 * a copy stored under "ClientSettings" in the local database. UpdateSettings and UpdateTemplates
 * take handler-style arguments and refresh from the server: settings are fetched using the stored
 * hash, and new XML is saved to the database and app data folder before SettingsChanged is raised.
 * _settingsDetails holds the hash, client version and XML that LoadFromLocalDB, DownloadSettings
 * and SaveToLocalDB share.
 */
using System;
using System.IO;
using System.Xml;
using SelraNia.Client.Common;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Client.Common.Interfaces.IpcProcess.ClientSettings;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.IPC.Updates;
using SelraNia.Client.Process.Helpers;
using SelraNia.Client.Process.RemoteObjects;
using SelraNia.Common.Helpers;
using SelraNia.Common.LocalDatabase;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities;

namespace SelraNia.Client.Process.Managers
{
    /// <summary>
    /// Loads ABSettings from the settings file or the local database, and refreshes them from the
    /// server when ABSettingsOnServer is on.
    /// </summary>
    public class ABSettingsManager : ISettingsReloader<ABSettings>
    {
        /// <summary>
        /// Set from the database by LoadFromLocalDB, replaced by ResetSettingsDetails or
        /// DownloadSettings, and filled in by SaveToLocalDB before writing; DownloadSettings reads
        /// its SettingsHash for the server call.
        /// </summary>
        private ClientSettingsDetails _settingsDetails;
        /// <summary>
        /// Copied once from the loaded settings and only read in the constructor.
        /// </summary>
        private bool _settingsOnServer;
        /// <summary>
        /// Set by GetSettings when a database copy replaced the file's settings; read in the
        /// constructor after Instance has loaded.
        /// </summary>
        private bool _localDbSettingsValid;

        public ABSettingsManager()
        {
            // Registered as the loader before Instance is read, so loading Instance goes through
            // GetSettings.
            SettingsCollection<ABSettings, ABSettingsSectionsEnum>.SettingsLoader = this;

            // By the time this returns, _localDbSettingsValid tells whether the settings came from
            // the database.
            _settingsOnServer = SettingsCollection<ABSettings, ABSettingsSectionsEnum>.Instance.Data.ABSettingsOnServer.Value;
            Log.ClientLog.Info($"ABSettings on server = {_settingsOnServer}.");

            // With settings on the server and no valid database copy, the current settings are
            // stored in the database and the app data folder, with empty details.
            if (_settingsOnServer && !_localDbSettingsValid)
            {
                // Drops any details read from a database copy whose version did not match, so that
                // copy's hash is not sent to the server later.
                ResetSettingsDetails();
                SaveToLocalDB(SettingsCollection<ABSettings, ABSettingsSectionsEnum>.Instance);
                ABSettingsUtil.SaveToAppDataFolder(SettingsCollection<ABSettings, ABSettingsSectionsEnum>.Instance);
            }
        }

        private void ResetSettingsDetails()
        {
            _settingsDetails = new ClientSettingsDetails();
        }

        /// <summary>
        /// Throws SettingsException with NotFoundInFileSystem when the file is missing, and with
        /// SettingsError for any read, parse or deserialize failure; GetSettings treats both as a
        /// file failure.
        /// </summary>
        private ABSettings LoadFromFileSystem()
        {
            ABSettings retSettings = new ABSettings();
            // A new, empty instance supplies the file name to read.
            string settingsFileName = ((SettingsCollection<ABSettings, ABSettingsSectionsEnum>)retSettings).GetSettingsFileName();
            if (!File.Exists(settingsFileName))
                throw new SettingsException("Settings file not found : " + settingsFileName, SettingsErrorCode.NotFoundInFileSystem);
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while parsing.
                xmlDoc.XmlResolver = null;
                string xmlData = File.ReadAllText(settingsFileName);
                // Every '&' is replaced before parsing, and the replaced text is also what gets
                // deserialized.
                xmlData = xmlData.Replace("&", "%38");
                xmlDoc.LoadXml(xmlData);
                retSettings.SetNonDeserializedSettings(xmlDoc);

                // Deserializes through a fresh reader over the same replaced text, then
                // GetNonSerializedSettings fills in the members the serializer leaves out.
                retSettings = (ABSettings)SerializerFactory.Instance.CreateSerializer(typeof(ABSettings)).Deserialize(XmlReader.Create(new StringReader(xmlData)));
                ((ISettings)retSettings).GetNonSerializedSettings();
            }
            catch (Exception e)
            {
                throw new SettingsException("Error in Settings file.", SettingsErrorCode.SettingsError, e);
            }
            return retSettings;
        }

        /// <summary>
        /// Returns null when nothing is stored or the stored version differs, and throws
        /// NotFoundInLocalDB for any read or parse failure.
        /// </summary>
        private ABSettings LoadFromLocalDB()
        {
            ABSettings retSettings = null;
            try
            {
                // A null or empty result counts as nothing stored and leads to a null return.
                string xmlString = StorageManager.Instance.Read("ClientSettings", (string)null);

                if (!string.IsNullOrEmpty(xmlString))
                {
                    // Set before the version check, so a copy from another version still leaves
                    // its details here.
                    _settingsDetails = ClientSettingsSerializer.FromXmlString(xmlString);

                    // Database settings are only used when they were saved by the same assembly
                    // version; otherwise this returns null.
                    if (SelraNiaIpcProcess.AssemblyVersion.ToString().Equals(_settingsDetails.ClientVersion))
                        retSettings = LoadSettingsFromString(_settingsDetails.SettingsXml);
                }
            }
            catch (Exception e)
            {
                throw new SettingsException("Failed to read settings from localDB.", SettingsErrorCode.NotFoundInLocalDB, e);
            }
            return retSettings;
        }

        /// <summary>
        /// An empty hash in the reply, or XML that yields no settings, leaves the current details
        /// and stores untouched. Any exception, including one from the remote call, is logged and
        /// not rethrown.
        /// </summary>
        private void DownloadSettings()
        {
            try
            {
                ClientSettingsDetails details =
                    ((ClientSettingsHandler) RemoteObjectsList.Instance.GetRemoteObject<IClientSettingsHandler>())
                        .GetClientSettings(SelraNiaIpcProcess.UserAccountID, _settingsDetails.SettingsHash);

                if (!string.IsNullOrEmpty(details.SettingsHash))
                {
                    ABSettings newSettings = LoadSettingsFromString(details.SettingsXml);
                    if (newSettings != null)
                    {
                        // Details are only replaced once the new XML parses. The database and the
                        // file are then written before listeners are told.
                        _settingsDetails = details;
                        SaveToLocalDB(newSettings);
                        ABSettingsUtil.SaveToAppDataFolder(newSettings);
                        OnSettingsChanged(newSettings);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error($"Failed to download ABSEttings",ex);
            }
        }

        /// <summary>
        /// Failures are logged and not rethrown.
        /// </summary>
        private void DownloadTemplates()
        {
            try
            {
                Helpers.Executor.EntityExecutorHelper.SynchronizeTemplates(SelraNiaIpcProcess.UserAccountID);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to download Templates from server", ex);
            }
        }

        /// <summary>
        /// Returns null for null or empty input; exceptions from LoadSettings propagate to the
        /// caller.
        /// </summary>
        public static ABSettings LoadSettingsFromString(string settingsString)
        {
            ABSettings newSettings = null;

            if (!string.IsNullOrEmpty(settingsString))
            {
                newSettings = SettingsCollection<ABSettings, ABSettingsSectionsEnum>.LoadSettings(settingsString);
                ((SettingsCollection<ABSettings, ABSettingsSectionsEnum>)newSettings).GetSettingsFileName();
            }
            return newSettings;
        }

        /// <summary>
        /// Writes the serialized XML and the current assembly version into _settingsDetails in
        /// place, so a later LoadFromLocalDB accepts the copy; the hash is kept as it was. Null
        /// settings write nothing, and errors are logged.
        /// </summary>
        private void SaveToLocalDB(ABSettings settings)
        {
            try
            {
                if (settings != null)
                {
                    _settingsDetails.SettingsXml = ((SettingsCollection<ABSettings, ABSettingsSectionsEnum>)settings).SerializeSettings();
                    _settingsDetails.ClientVersion = SelraNiaIpcProcess.AssemblyVersion.ToString();

                    string settingsAsString = ClientSettingsSerializer.ToXmlString(_settingsDetails);
                    StorageManager.Instance.Write("ClientSettings", settingsAsString);
                }
            }
            catch(Exception ex)
            {
                Log.ClientLog.Error("Error occured on 'SaveToLocalDB'", ex);
            }
        }

        [Obsolete("Hash generated on server", true)]
        private void GenerateSettingsHash(string settingsString)
        {
            SelraNia.Common.HashHelper.ComputeHash(settingsString);
        }

        #region ISettingsReloader

        /// <summary>
        /// Raised by OnSettingsChanged after a downloaded copy has been stored.
        /// </summary>
        public event EventHandler<EventArgs<ABSettings>> SettingsChanged;

        /// <summary>
        /// The file comes first. The database is tried when the file fails, gives nothing, or has
        /// ABSettingsOnServer set, and a database copy then wins.
        /// </summary>
        public ABSettings GetSettings()
        {
            // Example: if the file loads with ABSettingsOnServer false, the database is not read
            // and the file's settings are returned. If the flag is true and the database holds a
            // copy from this version, that copy is returned instead. If the file is missing and
            // the database is empty, settings stay null and the method throws.
            bool fileSystemLoadFailed = false;
            bool localDbLoadFailed = false;
            ABSettings settings = null;
            try
            {
                settings = LoadFromFileSystem();
            }
            catch (SettingsException ex)
            {
                fileSystemLoadFailed = true;
                Log.ClientLog.Debug("Failed to load ABSettings - 'LoadFromFileSystem'", ex);
            }

            if (fileSystemLoadFailed || settings == null || settings.Data.ABSettingsOnServer.Value)
            {
                ABSettings dbSettings = null;
                try
                {
                    // The location is only available when the file loaded.
                    if (!fileSystemLoadFailed && settings != null)
                    {
                        // The database location is taken from the file's settings before the
                        // database is read.
                        LocalSelraNiaDB._alternateLock = settings.FilesAndFolders.LocalDatabaseHome;
                    }
                    dbSettings = LoadFromLocalDB();
                }
                catch (SettingsException ex)
                {
                    localDbLoadFailed = true;
                    Log.ClientLog.Debug("Failed to load ABSettings - 'LoadFromLocalDB'", ex);
                }

                // A null result (nothing stored, or a copy from another version) keeps the file's
                // settings.
                if (dbSettings != null)
                {
                    settings = dbSettings;
                    _localDbSettingsValid = true;
                }
            }

            // Throws when nothing loaded, or when both sources threw.
            if (settings == null || (localDbLoadFailed && fileSystemLoadFailed))
            {
                throw new SettingsException("Failed to load ABSettings.", SettingsErrorCode.SettingsError);
            }

            return settings;
        }

        /// <summary>
        /// Handlers run synchronously on the calling thread, after DownloadSettings has stored the
        /// new settings.
        /// </summary>
        public void OnSettingsChanged(ABSettings settings)
        {
            if (SettingsChanged != null)
                SettingsChanged(this, new EventArgs<ABSettings>(settings));
        }

        /// <summary>
        /// The arguments are ignored; the signature fits a scheduled task handler.
        /// </summary>
        public void UpdateSettings(object[] args)
        {
            DownloadSettings();
        }

        /// <summary>
        /// The arguments are ignored, as in UpdateSettings.
        /// </summary>
        public void UpdateTemplates(object[] args)
        {
            DownloadTemplates();
        }
        #endregion
    }
}
