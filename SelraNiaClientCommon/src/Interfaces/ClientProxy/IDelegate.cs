/*
 * Declares the client-side view of users' settings and delegations. It covers per-user
 * CSettingsDataSet access by indexer or method, delegate lookups, task-default flags, reminder
 * hours, date formats, culture and settings persistence. Most queries take a userID, so answers
 * are given per user rather than only for UserAccountId. It closely mirrors IDelegateAgent, but
 * several members here drop or change parameters from their counterparts there.
 */
using System.Collections;
using SelraNia.Common.ClientDataSets;
using System.Collections.Generic;
using System;
using SelraNia.Common.DataSets;
using SelraNia.Common;
using System.Globalization;
using SelraNia.Common.Types;

namespace SelraNia.Client.Common.Interfaces.ClientProxy
{
    public interface IDelegate
	{
        CSettingsDataSet this[long userID] { get; }
        long UserAccountId { get; }
        /// <summary>
        /// A SortedList keeps its keys unique and sorted. This one maps a string to a long ID, and
        /// DelegateOfList below maps the other way.
        /// </summary>
        SortedList<string, long> DelegateOf { get;  }
        SortedList<long, string> DelegateOfList { get;  }
        string UserName { get; }
        bool NotifyLoaded { get; set; }
        string DateFormat { get; }
        string ShortDateFormat { get; }
        int ReminderSelfTasksFromMeHours { get; }
        int ReminderRecipientHours { get; }

		bool IsDelegate(long userID);
	    string GetUserEmail(long userID);
        DateTime GetDefaultReminderDate(long userID, DateTime dueDate, DefaultReminderType defaultReminderType);
        string GetUserName(long userID);
        string GetEmailByID(long userID);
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
        /// Unlike the void overload above, this one targets a given user and returns the dataset.
        /// </summary>
        CSettingsDataSet GetUserSettings(long userID, bool forceDownload);
        void RefreshUserData(long userID);
        // Re-check the User's Culture
	    CultureInfo RefreshCulture();

        // Cached the user's culture info.
        CultureInfo GetCurrentCulture { get; }

	    CultureInfo UserSelectedCulture
	    {
		    get;
	    }

        long GetUserAccountID(string userEmail);
        long DefaultTaskTemplate(long userID);
        string DefaultLanguage(long userID);
        bool UseHTMLEditing(long userID);

        // Method to be called when the User's settings change in order to update on the local file system.
        void WriteUserSettingsToFileSystem(bool forceDownload);
        /// <summary>
        /// This overload is keyed by a user ID instead of a forceDownload flag.
        /// </summary>
        void WriteUserSettingsToFileSystem(long userID);

        // Function to allow clients to update User Settings
        CSettingsDataSet UpdateSettings(long accountID, CSettingsDataSet settings);

        /// <summary>
        /// Takes only the silent flag, whereas the IDelegateAgent counterpart also takes a user ID.
        /// </summary>
        void TriggerUserResolverDataSync(bool silent);


        // Work without SetAccountID
        bool BlockWhileAccountIDUnknown();
        bool BlockWhileCultureUnknown();
        /// <summary>
        /// Returns delegate IDs for principalID within accountID as an EntityIDDataSet.
        /// </summary>
        EntityIDDataSet GetDelegates(long accountID, long principalID);
        bool CreateGroupWithMembers(long accountID, string groupName, string groupMail, List<string> membersMails);

        string GetUsersStringByMails(string stringValue);

        // Send ABLog file to system.
        void SendLogToSystem();
        /// <summary>
        /// Takes a userID, whereas IDelegateAgent.ProcessManagerOf takes an accountID.
        /// </summary>
        string GetProcessManagerOf(long userID);


    }
}
