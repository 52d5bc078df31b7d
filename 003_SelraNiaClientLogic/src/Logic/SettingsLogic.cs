using System;
using SelraNia.Common.API;
using SelraNia.Common.Types;
using SelraNia.Client.Process.Proxy;

namespace SelraNia.Client.Logic.Logic
{
    /// <summary>
    /// Maps each SettingsKey to a value from the cached server settings or from the current user's
    /// settings fetched from the server.
    /// </summary>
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
            // With default(T), a missing value yields null for reference types and zero or false
            // for value types.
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
            // result stays null when the source value is null, which makes the method return the
            // supplied default.
            object result = null;
            long accountID = -1;
            // A key with no case here throws NotImplementedException instead of returning the
            // default.
            switch (key)
            {
                    
                case SettingsKey.URL_InstallDir:
                    result = ClientProxy.Instance.ABSettings.FilesAndFolders.InstallDir;
                    break;

                case SettingsKey.URL_DocumentLink:
                    result = ClientProxy.Instance.ABSettings.Urls.DocumentLink;
                    break;

                case SettingsKey.URL_AttachmentLink:
                    result = ClientProxy.Instance.ABSettings.Urls.AttachmentLink;
                    break;

                case SettingsKey.URL_ItemPreviewLink:
                    result = ClientProxy.Instance.ABSettings.Urls.ItemPreviewLink;
                    break;

                case SettingsKey.Report_MaxDescriptionSize:
                    result = ClientProxy.Instance.ABSettings.Report.MaxDescriptionSize;
                    break;

                case SettingsKey.Report_Logo1_Url:
                    result = ClientProxy.Instance.ABSettings.Urls.ReportLogo1;
                    break;

                case SettingsKey.Report_Logo2_Url:
                    result = ClientProxy.Instance.ABSettings.Urls.ReportLogo2;
                    break;

                case SettingsKey.Report_AutoFit:
                    result = ClientProxy.Instance.ABSettings.Report.HtmlColumnsAutoFit;
                    break;
                case SettingsKey.Report_UserLinkNumberFormat:
                    result = ClientProxy.Instance.ABSettings.Report.ItemLinkUserNumber; 
                    break;
                case SettingsKey.Document_UseStarterAddin:
                    result = ClientProxy.Instance.ABSettings.Document.UseStarterAddin;
                    break;
                case SettingsKey.Document_Version6_1Compatibility:
                    result = ClientProxy.Instance.ABSettings.Document.Version6_1Compatibility;
                    break;
                case SettingsKey.User_EnabledExcelFields:
                    // An empty array is returned for this key regardless of server settings.
                    result = new string[] { };
                    break;
                case SettingsKey.User_ClientType:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    // Only the first entry of UserDetails is read; an empty list throws here.
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).UserDetails[0].ClientType;
                    break;
                case SettingsKey.URL_WebAccessURL:
                    result = ClientProxy.Instance.ABSettings.Urls.WebAccessURL;
                    break;
                case SettingsKey.URL_DocumentStoreURL:
                // Both keys return the same base address derived from the GeneralAPI setting.
                case SettingsKey.URL_GeneralAPI:
                    string generalAPI = ClientProxy.Instance.ABSettings.Urls.GeneralAPI;

                    if (!string.IsNullOrEmpty(generalAPI))
                        generalAPI = generalAPI.TrimEnd(("/GeneralAPI.asmx").ToCharArray());

                    result = generalAPI;
                    break;
                case SettingsKey.URL_LocalDatabaseHome:
                    result = ClientProxy.Instance.ABSettings.FilesAndFolders.LocalDatabaseHome;
                    break;
                case SettingsKey.User_AllowChangeFromUser:
                    // Each user setting key fetches the user's settings from the server again,
                    // with no caching between calls.
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result =
                        ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).
                        AllowChangeFromUser;
                    break;
                case SettingsKey.User_AllowSplitItem:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).AllowSplitItem;
                    break;

                case SettingsKey.User_HasCreatorAdminRight:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result =
                        ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).HasCreatorAdminRight;
                    break;

                case SettingsKey.User_EnabledHosts:
                    // Null here always resolves to the caller's default.
                    result = null;
                    break;

                case SettingsKey.UI_EditorFontAndSizeDefaults:
                    result = ClientProxy.Instance.ABSettings.UI.EditorFontAndSizeDefaults;
                    break;

                case SettingsKey.User_GroupFieldID:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).GroupFieldID;
                    break;
                case SettingsKey.User_RecurrenceFieldID:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).RecurrenceFieldID;
                    break;
                case SettingsKey.User_RecurrenceIntervalFieldID:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).RecurrenceIntervalFieldID;
                    break;
                case SettingsKey.User_RecurrenceDateFieldID:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).RecurrenceDateFieldID;
                    break;
                case SettingsKey.User_UseDateTime:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).UseDateTime;
                    break;
                case SettingsKey.UI_TaskPreviewXSLT:
                    result = ClientProxy.Instance.ABSettings.UI.TaskPreviewXSLT;
                    break;
                case SettingsKey.UI_DocPreviewXSLT:
                    result = ClientProxy.Instance.ABSettings.UI.DocPreviewXSLT;
                    break;
                case SettingsKey.UI_EditableEmailPreview:
                    result = ClientProxy.Instance.ABSettings.UI.EditableEmailPreview;
                    break;
                case SettingsKey.DefaultTaskDataFromDocParent_StartDate:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).StartDateFromDocParent;
                    break;
                case SettingsKey.DefaultTaskDataFromDocParent_Recipients:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).RecipientsFromDocParent;
                    break;
                case SettingsKey.DefaultTaskDataFromDocParent_Creator:
                    accountID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    result = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(accountID, false).CreatorFromDocParent;
                    break;
                case SettingsKey.URLSelraNiaToday:
                    result = ClientProxy.Instance.ABSettings.Urls.SelraNiaToday;
                    break;
                case SettingsKey.Data_MaxUsersResolve:
                    result = ClientProxy.Instance.ABSettings.Data.MaxUsersResolve;
                    break;
                default:
                    throw new NotImplementedException();
            }
            // The cast is an unboxing or reference cast, so T must match the stored type exactly;
            // for example an int stored value read as long throws InvalidCastException.
            if (result != null)
                return (T)result;
            else
                return @default;
        }

    }
}
