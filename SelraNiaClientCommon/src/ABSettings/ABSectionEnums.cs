using System;

namespace SelraNia.Client.Common.ABSettings
{
    /// <summary>
    /// The values are implicit from 0 in declaration order. Inserting or reordering members shifts
    /// every value after that point, which breaks any stored or compared numbers.
    /// </summary>
    public enum ABSettingsSectionsEnum
    {
        /// <summary>
        /// <see cref="SettingsUrls"/>
        /// </summary>
        Urls,
        /// <summary>
        /// <see cref="SettingsPaths"/>
        /// </summary>
        FilesAndFolders,
        /// <summary>
        /// <see cref="SettingsUser"/>
        /// </summary>
        Users,
        /// <summary>
        /// <see cref="SettingsUI"/>
        /// </summary>
        UI,
        /// <summary>
        /// <see cref="SettingsData"/>
        /// </summary>
        Data,
        /// <summary>
        /// <see cref="SettingsSystem"/>
        /// </summary>
        System,
        /// <summary>
        /// <see cref="SettingsNetwork"/>
        /// </summary>
        Network,
        /// <summary>
        /// <see cref="SettingsExtensions"/>
        /// </summary>
        Extensions,
        /// <summary>
        /// <see cref="SettingsReport"/>
        /// </summary>
        Report,
        /// <summary>
        /// <see cref="SettingsDocument"/>
        /// </summary>
        Document,
    }

    /// <summary>
    /// Enum describes different ways of setting a title font and size in Outlook page.
    /// </summary>
    public enum SetIconTitleFontMethodEnum
    {
        /// <summary>
        /// None is 0 and is the default used by SettingsUI.GetHardDefaults.
        /// </summary>
        None,
        Send,
        Post,
        SystemStatusFont
    }

    /// <summary>
    /// Setting error codes
    /// </summary>
    [Serializable]
    public enum SettingsErrorCode
    {
        /// <summary>This settings section could not be found in local file system</summary>
        NotFoundInFileSystem = 1,
        /// <summary>This settings section could not be found in local database</summary>
        NotFoundInLocalDB = 2,
        /// <summary>Settings could not be loaded because the settings loader class has not been initialized</summary>
        NotInitializedSettingsLoader = 3,
        /// <summary>This error code is used when an arbitrary settings/configuration error occurs</summary>
        SettingsError = 4
    }
}
