/*
 * Holds the client's settings as nine section objects and works out where the settings file lives.
 * Each section field starts from GenericSingleton<T>.Instance. InitCollection registers the
 * sections in defaultsSettings under their ABSettingsSectionsEnum keys, and GetHardDefaults copies
 * them from that dictionary back into the fields. GetSettingsFileName resolves the install
 * directory from the registry or Program Files and records it, and GetNonSerializedSettings later
 * writes that recorded value back into FilesAndFolders. The log4net element is kept apart from the
 * section objects as raw inner XML in a static dictionary: SetNonDeserializedSettings captures it
 * from a loaded document and GetNonDeserializedSettings rebuilds it as an element for writing.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Linq;

using SelraNia.Client.Common.Utils;
using SelraNia.Client.Common.ABSettings.ABSections;

using Microsoft.Win32;


#endregion

namespace SelraNia.Client.Common.ABSettings
{
    [Serializable]
    public class ABSettings : SettingsCollection<ABSettings, ABSettingsSectionsEnum>, ISettings
    {
        #region Const Member

        /// <summary>
        /// Name of the one XML element kept as raw text instead of being mapped to a section
        /// object; it is also the key used in nonDeserializedSections.
        /// </summary>
        private const string LOG4NET_XML_NODE = "log4net";

        /// <summary>
        /// Static, so every ABSettings instance in the process shares the captured raw XML; it maps
        /// element name to inner XML, and "" means nothing has been captured for that key.
        /// </summary>
        private static Dictionary<string, string> nonDeserializedSections = new Dictionary<string, string>();

        #endregion

        #region Fields

        /// <summary>
        /// Set only by GetSettingsFileName; GetNonSerializedSettings copies it back, so on an
        /// instance where GetSettingsFileName has not run it copies null.
        /// </summary>
        private string installDir;

        /// <summary>
        /// Full path built by GetSettingsFileName from installDir and SETTINGS_FILENAME.
        /// </summary>
        private string settingsFileName;

        #endregion

        #region Public Const

        /// <summary>
        /// The same file name is used under the install directory (GetSettingsFileName) and under
        /// the app-data folder (GetAppDataFilePath).
        /// </summary>
        public const string SETTINGS_FILENAME = "ABSettings.xml";

        #endregion
        #region Sections

        /// <summary>
        /// Each section begins as the object from GenericSingleton&lt;T&gt;.Instance; the property
        /// setters and GetHardDefaults can replace it later.
        /// </summary>
        private SettingsUrls urls = GenericSingleton<SettingsUrls>.Instance;
        private SettingsFilesAndFolders filesAndFolders = GenericSingleton<SettingsFilesAndFolders>.Instance;
        private SettingsUI ui = GenericSingleton<SettingsUI>.Instance;
        private SettingsData _data = GenericSingleton<SettingsData>.Instance;
        private SettingsSystem system = GenericSingleton<SettingsSystem>.Instance;
        private SettingsNetwork network = GenericSingleton<SettingsNetwork>.Instance;
        private SettingsExtensions extensions = GenericSingleton<SettingsExtensions>.Instance;
        private SettingsReport report = GenericSingleton<SettingsReport>.Instance;
        private SettingsDocument document = GenericSingleton<SettingsDocument>.Instance;

        #endregion


        #region Constructors

        public ABSettings()
        {
        }

        public ABSettings(bool loadSettings) : base(loadSettings) { }

        #endregion

        #region Private Methods

        /// <summary>
        /// Locates and returns the SelraNia settings directory from the local machine registry
        /// </summary>
        /// <returns>The SelraNia settings directory from the local machine registry</returns>
        public static string GetSelraNiaSettingsDir()
        {
            // Order of lookup: HKLM\Software\SelraNia, then Wow6432Node\SelraNia, then the value
            // SelraNia\InstallDir, then Program Files, then Program Files (x86).
            RegistryKey localMachine = Registry.LocalMachine.OpenSubKey("Software");

            // Stays empty when any registry key or the InstallDir value is missing, which triggers
            // the Program Files fallback below.
            string abInstallStr = "";

            if (localMachine != null)
            {
                // Under vista, install dir is under "HKLM..\Software\Wow6432Node"
                RegistryKey selraNiaParentKey = localMachine.OpenSubKey("SelraNia");
                // OpenSubKey with one argument opens the key read-only and returns null when it is
                // missing, so each level is null-checked before going deeper.
                if (selraNiaParentKey == null)
                {
                    RegistryKey wow6432Node = localMachine.OpenSubKey("Wow6432Node");
                    if (wow6432Node != null)
                    {
                        selraNiaParentKey = wow6432Node.OpenSubKey("SelraNia");
                    }
                }

                if (selraNiaParentKey != null)
                {
                    // The InstallDir value sits one level further down, in a SelraNia key inside
                    // whichever SelraNia parent was found.
                    RegistryKey selraNiaKey = selraNiaParentKey.OpenSubKey("SelraNia");

                    if (selraNiaKey != null)
                    {
                        object installValue = selraNiaKey.GetValue("InstallDir");

                        if (installValue != null)
                        {
                            // A value that exists but converts to an empty string is treated the
                            // same as a missing one by the check below.
                            abInstallStr = installValue.ToString();
                        }
                    }
                }
            }

            if (string.IsNullOrEmpty(abInstallStr))
            {
                abInstallStr = Path.Combine(Environment.GetEnvironmentVariable("ProgramFiles"), "SelraNia");

                // The x86 path is returned without an existence check, so the result may name a
                // directory that is not there.
                if (!Directory.Exists(abInstallStr))
                    abInstallStr = Path.Combine(Environment.GetEnvironmentVariable("ProgramFiles(x86)"), "SelraNia");
            }

            return abInstallStr;
        }

        private void initNonDeserializedSections()
        {
            // The indexer adds the key or resets its value to empty, so
            // SetNonDeserializedSettings can run more than once per process.
            nonDeserializedSections[LOG4NET_XML_NODE] = "";
        }

        /// <summary>
        /// Captures the inner XML of each tracked element from a loaded document; a key whose
        /// element is absent keeps the empty value that initNonDeserializedSections just set.
        /// </summary>
        public void SetNonDeserializedSettings(XmlDocument doc)
        {
            initNonDeserializedSections();

            // NOTE: this is here because classes are constant the way they work and can't handle xml element as userlogon for instance, so we save the stream and paste it as is in th save file action
            string[] keys = new string[nonDeserializedSections.Count];
            // The keys are copied to an array first because assigning through the indexer while
            // enumerating Keys would invalidate the enumerator.
            nonDeserializedSections.Keys.CopyTo(keys, 0);

            foreach (string s in keys)
            {
                // The "//" prefix searches the whole document, so the first log4net element at any
                // depth is taken, not only a direct child of the root.
                XmlNode saveTome = doc.DocumentElement.SelectSingleNode("//" + s);
                if (saveTome != null)
                    nonDeserializedSections[s] = saveTome.InnerXml;
            }
        }

        /// <summary>
        /// Builds one element per tracked key from the stored inner XML. The elements are created
        /// by doc but not inserted, so the caller must append them. Before any capture the
        /// dictionary is empty and an empty list comes back; a key left at "" yields an empty
        /// element.
        /// </summary>
        public List<XmlNode> GetNonDeserializedSettings(XmlDocument doc)
        {
            List<XmlNode> listOfNonDeserializedSection = new List<XmlNode>();

            string[] keys = new string[nonDeserializedSections.Count];
            nonDeserializedSections.Keys.CopyTo(keys, 0);

           foreach (string s in keys)
            {
                XmlNode ndsNode = doc.CreateElement(s);
                ndsNode.InnerXml = nonDeserializedSections[s];

                listOfNonDeserializedSection.Add(ndsNode);
            }

            return listOfNonDeserializedSection;

        }

        #endregion

        #region Public Methods
        /// <summary>
        /// These settings always report not connected.
        /// </summary>
        public override bool GetIsConnected()
        {
            return false;
        }

       /// <summary>
       /// Replaces each section field with the object stored in defaultsSettings under its enum key
       /// and returns this so the call can be chained. A missing key throws KeyNotFoundException,
       /// and an entry of another section type fails its cast.
       /// </summary>
       public override ABSettings GetHardDefaults()
        {
            urls = (SettingsUrls)defaultsSettings[ABSettingsSectionsEnum.Urls];
            filesAndFolders = (SettingsFilesAndFolders)defaultsSettings[ABSettingsSectionsEnum.FilesAndFolders];
            ui = (SettingsUI)defaultsSettings[ABSettingsSectionsEnum.UI];
            _data = (SettingsData)defaultsSettings[ABSettingsSectionsEnum.Data];
            system = (SettingsSystem)defaultsSettings[ABSettingsSectionsEnum.System];
            network = (SettingsNetwork)defaultsSettings[ABSettingsSectionsEnum.Network];
            extensions = (SettingsExtensions)defaultsSettings[ABSettingsSectionsEnum.Extensions];
            report = (SettingsReport)defaultsSettings[ABSettingsSectionsEnum.Report];
            document = (SettingsDocument)defaultsSettings[ABSettingsSectionsEnum.Document];

            return this;
        }

        /// <summary>
        /// Registers the current section objects; Dictionary.Add throws on a duplicate key, so this
        /// can succeed only once per defaultsSettings dictionary.
        /// </summary>
        protected override void InitCollection()
        {
            defaultsSettings.Add(ABSettingsSectionsEnum.Urls, Urls);
            defaultsSettings.Add(ABSettingsSectionsEnum.FilesAndFolders, FilesAndFolders);
            defaultsSettings.Add(ABSettingsSectionsEnum.UI, ui);
            defaultsSettings.Add(ABSettingsSectionsEnum.Data, _data);
            defaultsSettings.Add(ABSettingsSectionsEnum.System, system);
            defaultsSettings.Add(ABSettingsSectionsEnum.Network, network);
            defaultsSettings.Add(ABSettingsSectionsEnum.Extensions, extensions);
            defaultsSettings.Add(ABSettingsSectionsEnum.Report, report);
            defaultsSettings.Add(ABSettingsSectionsEnum.Document, document);
        }

        /// <summary>
        /// Resolves the install directory, stores it in FilesAndFolders.InstallDir and in
        /// installDir, and returns installDir combined with SETTINGS_FILENAME.
        /// </summary>
        public override string GetSettingsFileName()
        {
            try
            {
                FilesAndFolders.InstallDir = GetSelraNiaSettingsDir();
            }
            catch (NullReferenceException ex)
            {
                // A NullReferenceException from the lookup is rethrown as a plain Exception naming
                // the registry path, with the original kept as the inner exception.
                throw new Exception("Registry key 'LocalMachine\\Software\\SelraNia\\SelraNia\\InstallDir' was not found.",ex);

            }

            installDir = FilesAndFolders.InstallDir;
            settingsFileName = Path.Combine(installDir,SETTINGS_FILENAME);

            return settingsFileName;
        }

        /// <summary>
        /// Same file name, but under the folder that AddinHelper reports for app data instead of
        /// the install directory.
        /// </summary>
        public static string GetAppDataFilePath()
        {
            return Path.Combine(AddinHelper.GetSelraNiaAppDataFolder(), SETTINGS_FILENAME);
        }

        #endregion Public Methods

        #region Properties

        public SettingsUrls Urls
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get	{ return urls; }
            [System.Diagnostics.DebuggerNonUserCode]
            set { urls = value; }
        }

        public SettingsFilesAndFolders FilesAndFolders
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get	{ return filesAndFolders; }
            [System.Diagnostics.DebuggerNonUserCode]
            set { filesAndFolders = value; }
        }

        public SettingsUI UI
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get	{ return ui; }
            [System.Diagnostics.DebuggerNonUserCode]
            set { ui = value; }
        }

        /// <summary>
        /// The only virtual section property, so a subclass can override how Data is read and set.
        /// </summary>
        public virtual SettingsData Data
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get	{ return _data; }
            [System.Diagnostics.DebuggerNonUserCode]
            set { _data = value; }
        }

        public SettingsSystem System
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get	{ return system; }
            [System.Diagnostics.DebuggerNonUserCode]
            set { system = value; }
        }

        public SettingsNetwork Network
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get	{ return network; }
            [System.Diagnostics.DebuggerNonUserCode]
            set { network = value; }
        }

        public SettingsExtensions Extensions
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get	{ return extensions; }
            [System.Diagnostics.DebuggerNonUserCode]
            set { extensions = value; }
        }

        public SettingsReport Report
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get	{ return report; }
            [System.Diagnostics.DebuggerNonUserCode]
            set { report = value; }
        }

        public SettingsDocument Document
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get	{ return document; }
            [System.Diagnostics.DebuggerNonUserCode]
            set { document = value; }
        }

        #endregion Properties

        #region Non serialized settings

        /// <summary>
        /// Puts the directory that GetSettingsFileName recorded on this instance back into whatever
        /// FilesAndFolders object is current, e.g. after the setter or GetHardDefaults has swapped
        /// it.
        /// </summary>
        public void GetNonSerializedSettings()
        {
            FilesAndFolders.InstallDir = installDir;
        }

        #endregion
    }
}
