// Stand-in for the Ol* enumerations of the Outlook primary interop assembly (values as in Outlook).
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlDefaultFolders
    {
        olFolderDeletedItems = 3, olFolderOutbox = 4, olFolderSentMail = 5, olFolderInbox = 6,
        olFolderCalendar = 9, olFolderContacts = 10, olFolderJournal = 11, olFolderNotes = 12,
        olFolderTasks = 13, olFolderDrafts = 16, olFolderSyncIssues = 20, olFolderJunk = 23
    }

    public enum OlItemType
    {
        olMailItem = 0, olAppointmentItem = 1, olContactItem = 2, olTaskItem = 3, olJournalItem = 4,
        olNoteItem = 5, olPostItem = 6, olDistributionListItem = 7
    }

    public enum OlBodyFormat { olFormatUnspecified = 0, olFormatPlain = 1, olFormatHTML = 2, olFormatRichText = 3 }

    public enum OlImportance { olImportanceLow = 0, olImportanceNormal = 1, olImportanceHigh = 2 }

    public enum OlSensitivity { olNormal = 0, olPersonal = 1, olPrivate = 2, olConfidential = 3 }

    public enum OlFlagStatus { olNoFlag = 0, olFlagComplete = 1, olFlagMarked = 2 }

    public enum OlFlagIcon
    {
        olNoFlagIcon = 0, olPurpleFlagIcon = 1, olOrangeFlagIcon = 2, olGreenFlagIcon = 3,
        olYellowFlagIcon = 4, olBlueFlagIcon = 5, olRedFlagIcon = 6
    }

    public enum OlUserPropertyType
    {
        olOutlookInternal = 0, olText = 1, olNumber = 3, olDateTime = 5, olYesNo = 6, olDuration = 7,
        olKeywords = 11, olPercent = 12, olCurrency = 14, olFormula = 18, olCombination = 19, olInteger = 20
    }

    public enum OlExchangeConnectionMode
    {
        olNoExchange = 0, olOffline = 100, olCachedOffline = 200, olDisconnected = 300,
        olCachedDisconnected = 400, olCachedConnectedHeaders = 500, olCachedConnectedDrizzle = 600,
        olCachedConnectedFull = 700, olOnline = 800
    }

    public enum OlViewType
    {
        olTableView = 0, olCardView = 1, olCalendarView = 2, olIconView = 3, olTimelineView = 4,
        olBusinessCardView = 5, olDailyTaskListView = 6
    }

    public enum OlViewSaveOption
    {
        olViewSaveOptionThisFolderEveryone = 0, olViewSaveOptionThisFolderOnlyMe = 1,
        olViewSaveOptionAllFoldersOfType = 2
    }

    public enum OlWindowState { olMaximized = 0, olMinimized = 1, olNormalWindow = 2 }

    public enum OlSaveAsType
    {
        olTXT = 0, olRTF = 1, olTemplate = 2, olMSG = 3, olDoc = 4, olHTML = 5, olVCard = 6,
        olVCal = 7, olICal = 8, olMSGUnicode = 9, olMHTML = 10
    }

    public enum OlInspectorClose { olSave = 0, olDiscard = 1, olPromptForSave = 2 }

    public enum OlFolderDisplayMode { olFolderDisplayNormal = 0, olFolderDisplayFolderOnly = 1, olFolderDisplayNoNavigation = 2 }
}
