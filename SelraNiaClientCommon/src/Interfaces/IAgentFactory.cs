/*
 * Declares a factory that creates IDelegateAgent instances, and the agent contract itself. The
 * agent covers per-user settings, delegation lists, task-default flags, reminder hours, date
 * formats, culture, settings persistence and group creation. It closely parallels IDelegate but
 * differs in several signatures. UpdateSettings and TriggerUserResolverDataSync take a user ID,
 * and SendLogToSystem takes a user ID and a log file string. ProcessManagerOf takes an account ID,
 * and GetDelegatedUsers exists only here.
 */
using System.Collections.Generic;
using SelraNia.Client.Common.IPC.Attributes;
using System.Globalization;
using SelraNia.Common;
using SelraNia.Common.Types;
using SelraNia.Common.DataSets;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Common.Interfaces
{
    public interface IAgentFactory
    {
        /// <summary>
        /// Each call returns an IDelegateAgent, and whether instances are shared is left to the
        /// implementer.
        /// </summary>
        IDelegateAgent CreateDelegateAgent();
    } 
    
    /// <summary>
    /// The WellKnownClientType attribute attaches the shown name string to this interface.
    /// </summary>
    [WellKnownClientType("delegateagenthandler.rem")]
    public interface IDelegateAgent
    {
        CSettingsDataSet this[long userID] { get; }
        long UserAccountId { get; }
        /// <summary>
        /// A SortedList holds unique, sorted keys. Here it maps string to long, and DelegateOfList
        /// maps long to string.
        /// </summary>
        SortedList<string, long> DelegateOf{ get; }
        SortedList<long, string> DelegateOfList{ get; }
        string UserName { get; }
        bool NotifyLoaded { get; set; }
        string DateFormat { get; }
        string ShortDateFormat { get; }
        int ReminderSelfTasksFromMeHours{ get; }
        int ReminderRecipientHours{ get; }

        bool IsDelegate(long userID);
        string GetUserEmail(long userID);
        string GetEmailByID(long userID);
        System.DateTime GetDefaultReminderDate(long userID, System.DateTime dueDate, SelraNia.Common.Types.DefaultReminderType defaultReminderType);
        string GetUserName(long userID);
        bool DefaultTaskCopySubjectFromParent(long userID);
        bool DefaultTaskOwnerCanReject(long userID);
        bool DefaultTaskOwnerCanEditCC(long userID);
        bool DefaultTaskOwnerCanForward(long userID);
        bool DefaultTaskOwnerCanClose(long userID);
        CSettingsDataSet.FavoriteTemplatesDataTable GetFavoriteTemplatesTableFromSettings(long userID);
        CSettingsDataSet.FavoriteTemplatesDataTable GetFavoriteTemplatesTableFromSettings(long userID, DocTypeEnum docType);
 
        CSettingsDataSet GetSettingsByUser(long userID);

        CEntityList GetFavoriteSearches(long userID);
        CEntityList GetFavoriteReports(long userID);

        // Returns the current settings (local or download).
        CSettingsDataSet GetUserSetting();

        // Gets the destination User's settings.
        void GetUserSettings(bool forceDownload);
        CSettingsDataSet GetUserSettingsByDlegateID(long userID);
        /// <summary>
        /// Returns the settings for the given user, while the void overload above returns nothing.
        /// </summary>
        CSettingsDataSet GetUserSettings(long userID, bool forceDownload);

        void RefreshUserData(long userID);

	    // Re-check the User's Culture
	    System.Globalization.CultureInfo RefreshCulture();

        // Gets current CultureInfo 
        CultureInfo GetCurrentCulture { get; }

	    CultureInfo UserSelectedCulture
	    {
		    get;
	    }

        string ProcessManagerOf(long accountID);

        /// <summary>
        /// Returns names as an EntityNameDataSet, whereas GetDelegates returns IDs as an
        /// EntityIDDataSet.
        /// </summary>
        EntityNameDataSet GetDelegatedUsers(long accountID, long principalID);
        EntityIDDataSet GetDelegates(long accountID, long principalID);
        long GetUserAccountID(string userEmail);
        long DefaultTaskTemplate(long userID);
        string DefaultLanguage(long userID);
        bool UseHTMLEditing(long userID);
        void WriteUserSettingsToFileSystem(bool forceDownload);
        void WriteUserSettingsToFileSystem(long userID);
        /// <summary>
        /// Takes the target userID explicitly, which the NoInvokeToMainThread variant below omits.
        /// </summary>
        CSettingsDataSet UpdateSettings(long accountID, CSettingsDataSet settings, long userID);
        CSettingsDataSet UpdateSettingsNoInvokeToMainThread(long accountID, CSettingsDataSet settings);

        /// <summary>
        /// Takes the user to sync together with a silent flag.
        /// </summary>
        void TriggerUserResolverDataSync(long userId, bool silent);

        // Work without SetAccountID
        bool BlockWhileAccountIDUnknown();
        bool BlockWhileCultureUnknown();

        bool CreateGroupWithMembers(long accountID, string groupName, string groupMail, List<string> membersMails);

        string GetUsersStringByMails(string stringValue);
        /// <summary>
        /// Needs both the user ID and the log file string.
        /// </summary>
        void SendLogToSystem(long userID, string logFile);
    }
}
