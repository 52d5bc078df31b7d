/*
 * Maps each SettingsKey to one value, taken either from the client's server settings object or
 * from the current user's account settings, and casts it to the caller's type. The one-argument
 * Read passes default(T) on to the two-argument overload, which does all the work. A null value
 * yields the caller's default, and an unlisted key throws NotImplementedException.
 */
using System;
using SelraNia.Common.API;
using SelraNia.Common.Types;
using SelraNia.Client.Process.Proxy;

namespace SelraNia.Client.Logic.Logic
{
    public class SettingsLogic : ISettingsLogic
    {
        /// <summary>
        /// Read[T] function will call this
        /// function with default value as default(T) so 
        /// as to get non-nullable result
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns>Value in the settings or default</returns>
        public T Read<T>(SettingsKey key)
        {
            // default(T) matters mainly for strings and other references that come back null. A
            // boxed value-type setting is never null, so the default is not used for it.
            return Read<T>(key, default(T));
        }

        /// <summary>
        /// Does the acutal Read operation
        /// </summary>
        /// <typeparam name="T">Target type for value</typeparam>
        /// <param name="key">Key</param>
        /// <param name="default">default value</param>
        /// <returns>Value in the Server Settings or default</returns>
        public T Read<T>(SettingsKey key, T @default)
        {
            object result = null;
            // Set only by the per-user keys, from DelegateAgentAPI.UserAccountId, before that
            // account's settings are requested; server-wide keys leave it at -1.
            long accountID = -1;
            // Nothing is cached in this class; every case reads its source again through
            // ClientProxy.Instance.
            switch (key)
            {
                    
                case SettingsKey.BaseDirectory:
                    // Server-wide values come straight from ClientProxy.Instance.ABSettings,
                    // grouped under FilesAndFolders, Urls, Report, Document, UI and Data.
                    result = ClientProxy.Instance.ABSettings.FilesAndFolders.InstallDir;
                    break;

                case SettingsKey.DocumentLink:
                    result = ClientProxy.Instance.ABSettings.Urls.DocumentLink;
                    break;

                case SettingsKey.AttachmentLink:
                    result = ClientProxy.Instance.ABSettings.Urls.AttachmentLink;
                    break;

                case SettingsKey.ItemPreviewLink:
                    result = ClientProxy.Instance.ABSettings.Urls.ItemPreviewLink;
                    break;

                case SettingsKey.MaxDescriptionSize:
                    result = ClientProxy.Instance.ABSettings.Report.MaxDescriptionSize;
                    break;

                case SettingsKey.ReportLogo1:
                    result = ClientProxy.Instance.ABSettings.Urls.ReportLogo1;
                    break;

                case SettingsKey.ReportLogo2:
                    result = ClientProxy.Instance.ABSettings.Urls.ReportLogo2;
                    break;

                case SettingsKey.HtmlColumnsAutoFit:
                    result = ClientProxy.Instance.ABSettings.Report.HtmlColumnsAutoFit;
                    break;
                case SettingsKey.ItemLinkUserNumber:
                    result = ClientProxy.Instance.ABSettings.Report.ItemLinkUserNumber; 
                    break;
                case SettingsKey.UseWordStarterAddin:
                    result = ClientProxy.Instance.ABSettings.Document.UseStarterAddin;
                    break;
                case SettingsKey.Version6_1Compatibility:
                    result = ClientProxy.Instance.ABSettings.Document.Version6_1Compatibility;
                    break;
                case SettingsKey.UserClientType:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    // Each per-user key makes its own GetUserSettings call, passing false. Here
                    // the client type comes from the first UserDetails entry, so an empty
                    // UserDetails list throws.
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).UserDetails[0].ClientType;
                    break;
                case SettingsKey.WebAccessURL:
                    result = ClientProxy.Instance.ABSettings.Urls.WebAccessURL;
                    break;
                // Both keys return the GeneralAPI service URL with a trailing "/GeneralAPI.asmx"
                // removed, matched without regard to case, and then any trailing slashes trimmed.
                case SettingsKey.WebUrlCustom:
                case SettingsKey.WebURL:
                    string generalAPI = ClientProxy.Instance.ABSettings.Urls.GeneralAPI;

                    if (!string.IsNullOrEmpty(generalAPI))
                    {
                        // Example: "srv/app/GeneralAPI.asmx" becomes "srv/app", and "srv/app//"
                        // becomes "srv/app". A null or empty GeneralAPI is passed on as it is, so
                        // null gives the default and empty gives an empty string.
                        if (generalAPI.EndsWith("/GeneralAPI.asmx", StringComparison.OrdinalIgnoreCase))
                            generalAPI = generalAPI.Substring(0, generalAPI.Length - "/GeneralAPI.asmx".Length);
                        generalAPI = generalAPI.TrimEnd('/');
                    }

                    result = generalAPI;
                    break;
                case SettingsKey.LocalDatabaseHome:
                    result = ClientProxy.Instance.ABSettings.FilesAndFolders.LocalDatabaseHome;
                    break;
                case SettingsKey.AllowChangeFromUser:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result =
                        ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).
                        AllowChangeFromUser;
                    break;
                case SettingsKey.AllowSplitItem:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).AllowSplitItem;
                    break;

                case SettingsKey.HasCreatorAdminRight:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result =
                        ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).HasCreatorAdminRight;
                    break;

                case SettingsKey.EditorFontAndSizeDefaults:
                    result = ClientProxy.Instance.ABSettings.UI.EditorFontAndSizeDefaults;
                    break;

                case SettingsKey.GroupFieldID:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).GroupFieldID;
                    break;
                case SettingsKey.DescriptionFieldId:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).DescriptionFieldId;
                    break;
                case SettingsKey.DepartmentsFieldID:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).DepartmentsFieldID;
                    break;
                case SettingsKey.RecurrenceFieldID:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).RecurrenceFieldID;
                    break;
                case SettingsKey.RecurrenceIntervalFieldID:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).RecurrenceIntervalFieldID;
                    break;
                case SettingsKey.RecurrenceDateFieldID:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).RecurrenceDateFieldID;
                    break;
                case SettingsKey.UseDateTime:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).UseDateTime;
                    break;
                case SettingsKey.TaskPreviewXSLT:
                    result = ClientProxy.Instance.ABSettings.UI.TaskPreviewXSLT;
                    break;
                case SettingsKey.DocPreviewXSLT:
                    result = ClientProxy.Instance.ABSettings.UI.DocPreviewXSLT;
                    break;
                case SettingsKey.EditableEmailPreview:
                    result = ClientProxy.Instance.ABSettings.UI.EditableEmailPreview;
                    break;
                case SettingsKey.StartDateFromDocParent:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).StartDateFromDocParent;
                    break;
                case SettingsKey.RecipientsFromDocParent:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).RecipientsFromDocParent;
                    break;
                case SettingsKey.CreatorFromDocParent:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).CreatorFromDocParent;
                    break;
                case SettingsKey.SelraNiaToday:
                    result = ClientProxy.Instance.ABSettings.Urls.SelraNiaToday;
                    break;
                case SettingsKey.MaxUsersResolve:
                    result = ClientProxy.Instance.ABSettings.Data.MaxUsersResolve;
                    break;
                // The value is a new empty string array, not null, so the default argument is
                // never returned for this key. T must be a type a string array can be cast to,
                // such as string[] or object.
                case SettingsKey.LogEntityCacheTypes:
                    // The client settings name no cache types to log, so no client cache logs.
                    result = new string[0];
                    break;
                default:
                    // Any SettingsKey value not handled above throws, so every key needs its own
                    // case.
                    throw new NotImplementedException();
            }
            if (result != null)
                return (T)result;
            else
                return @default;
        }

    }
}
