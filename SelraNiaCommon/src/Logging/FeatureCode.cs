/*
 * Declares FeatureCode, the features whose usage is logged, and FeatureInfo, one usage record: the
 * feature, the principal, client and server version IDs, the usage date, and details and data
 * strings.
 */
using System;
using SelraNia.Common.DataSets;
using SelraNia.Common.AccessControl;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Helpers;

namespace SelraNia.Common.Logging
{
    /// <summary>
    /// Values are implicit from None = 0, so ForwardItem is 74; adding a member anywhere but the
    /// end shifts every later value, which matters wherever the numbers are stored.
    /// </summary>
    public enum FeatureCode
    {
        None,
        EditActivities,
        ChangeFromUser,
        SendAuditEmail,
        CreateNestedSearch,
        UseNestedSearch,
        CreateType,
        UseType,
        CreateSearch,
        UseSearch,
        UseAdminSearch,
        CreateReport,
        UseReport,
        UseExcellReport,
        UseAttachmentsView,
        UseHierarchyView,
        UseProcessExplorer,
        UseHierarchySearch,
        UpdateType,
        FieldRight,
        TemplateRight,
        AddUser,
        UpdateUser,
        UpdateUserSettings,
        TransferDocs,
        TransferUser,
        LicenseUpload,
        AdminSystemReport,
        AdminUserReport,
        AdminSyncUsers,
        AdminSyncHierarchy,
        AdminSetUserNotification,
        ChangeSystemSettings,
        UnauthorizedAccess,
        SynchronizeItems,
        SynchronizeSchedules,
        DashboardSaveView,
        DashboardSearch,
        DispatcherUpdateButton,
        DispatcherUpdateSettings,
        DispatcherUpdateItemsQueues,
        AdminSyncUserOrGroup,
        AdminSendPasswordEmail,
        Import,
        Export,
        LicenseDelete,
        RefreshSubDomains,
        LoginSuccess,
        LoginFailure,
        LogoutByUser,
        LogoutIdle,
        DisableUsersBySystem,
        NoPermissionToGetItem,
        AddDelegates,
        RemoveDelegates,
        UpdateList,
        AdminScheduledState,
        SaveSolution,
        CreateItem,
        UpdateItem,
        AddAttachment,
        EditAttachment,
        DeleteAttachment,
        StartItem,
        CloseItem,
        CloseAndArchiveItem,
        ReopenItem,
        AddItemComment,
        UpdateItemComment,
        MoveItemComment,
        RejectItem,
        FreezeItem,
        CancelItem,
        ArchiveItem,
        ForwardItem
    }

    /// <summary>
    /// A mutable value type with public fields; assignment copies it, so changing a copy leaves the
    /// original unchanged.
    /// </summary>
    public struct FeatureInfo
    {
        public FeatureCode Code;
        public long PrincipalID;
        public long ClientVersionID;
        public long ServerVersionID;
        /// <summary>
        /// Defaults to DateTime.MinValue when a FeatureInfo is created with new().
        /// </summary>
        public DateTime UsageDate;
        public string Details;
        public string Data;
    }
}
