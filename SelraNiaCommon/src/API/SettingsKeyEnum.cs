/*
 * Defines SettingsKey, the integer keys that name system settings, and ShowSearchResultsCallback,
 * a delegate that hands back search results as a CDocDataSet, an EntityIDDataSet and a success
 * flag.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using SelraNia.Common.Search;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.BestPractice;
using SelraNia.Common.DataSets;

namespace SelraNia.Common.API
{
    /// <summary>
    /// Members after SystemName take consecutive values from 0, so MaxUsersResolve is 42; inserting
    /// a member inside that run renumbers every later key.
    /// </summary>
    public enum SettingsKey
    {
        SystemName = 0,
        SystemEmail,
        BaseDirectory,
        DocumentLink,
        AttachmentLink,
        MaxDescriptionSize,
        ReportLogo1,
        ReportLogo2,
        HtmlColumnsAutoFit,
        UseWordStarterAddin,
        Version6_1Compatibility,
        LogEntityCacheTypes,
        UserClientType,
        WebURL,
        WebUrlCustom,
        WebAccessURL,
        ItemPreviewLink,
        UserActivityChangeDetails,
        LocalDatabaseHome,
        AllowChangeFromUser,
        AllowSplitItem,
        UserImageLink,
        HasCreatorAdminRight,
        AlwaysAddParentActivity,
        EditorFontAndSizeDefaults,
        ItemLinkUserNumber,
        TaskPreviewXSLT,
        DocPreviewXSLT,
        EditableEmailPreview,
        GroupFieldID,
        RecurrenceFieldID,
        RecurrenceIntervalFieldID,
        RecurrenceDateFieldID,
        AttachmentsWhiteList,
        UseDateTime,
        RamdorIntegration,
        RamdorLink,
        SubjectMaxChars,
        StartDateFromDocParent,
        RecipientsFromDocParent,
        CreatorFromDocParent,
        SelraNiaToday,
        MaxUsersResolve,
        /// <summary>
        /// Set explicitly to 1, so it has the same underlying value as SystemEmail; casting 1 to
        /// SettingsKey cannot tell the two apart.
        /// </summary>
        DescriptionFieldId = 1,
        /// <summary>
        /// Starts a separate range at 1000, so DepartmentsFieldID follows as 1001.
        /// </summary>
        ReopenTaskByCreator = 1000,
        DepartmentsFieldID
    }

    /// <summary>
    /// Describes a delegate used to pass back Search results.
    /// </summary>
    public delegate void ShowSearchResultsCallback(CDocDataSet results, EntityIDDataSet dsEntityList, bool searchSucceeded);

}
