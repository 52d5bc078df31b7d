/*
 * Names configuration sections and the keys read inside them as string constants on a sealed class
 * that has no state and no methods. A setting is found by pairing a SECTION_ constant with a key
 * constant, so a key string alone is not unique. MaxUsers, for example, serves the task, decision
 * and meeting keys, and only the section tells them apart. The // headings group keys by section,
 * but nothing in the code ties a key to a section. Because the values are const, each one is
 * copied into callers at build time, so a changed value reaches a caller only after that caller is
 * rebuilt.
 */
using log4net;

namespace SelraNia.Common.Types {
    /// <summary>
    /// This class defines constants to be used to invoke server configuration.
    /// </summary>
    public sealed class SettingsConstants {
        /// <summary>
        /// Placeholder sender address; kept here so every caller that needs a no-reply address uses
        /// the same value.
        /// </summary>
        public const string DUMMY_EMAIL_ADDRESS = "dont@reply.me";
        // Sections
        public const string SECTION_SERVER = "SelraNia.Server";
        /// <summary>
        /// The web, export, license and alert section names extend SelraNia.Server with one more
        /// dotted segment. The rest, including the three SelraNia.Logic sections, sit outside
        /// SelraNia.Server under the SelraNia prefix.
        /// </summary>
        public const string SECTION_SERVER_WEB = "SelraNia.Server.Web";
        public const string SECTION_SERVER_EXPORT = "SelraNia.Server.Export";
        public const string SECTION_ACTION_MAIL = "SelraNia.ActionMail";
        /// <summary>
        /// Each of these three sections is paired with a MaxUsers key below. The key strings are
        /// identical, so the section passed at lookup decides which of the three limits is read.
        /// </summary>
        public const string SECTION_LOGIC_TASK = "SelraNia.Logic.Task";
        public const string SECTION_LOGIC_DECISION = "SelraNia.Logic.Decision";
        public const string SECTION_LOGIC_MEETING = "SelraNia.Logic.Meeting";
        public const string SECTION_SECURITY = "SelraNia.Security";
        public const string SECTION_REPORT = "SelraNia.Report";
        public const string SECTION_DISTRIBUTION = "SelraNia.Distribution";
        public const string SECTION_USER_IMPORT = "SelraNia.UserImport";
        public const string SECTION_ACTIVE_DIRECTORY = "SelraNia.ActiveDirectory";
        public const string SECTION_SEARCH = "SelraNia.Search";
        public const string SECTION_LICENSE = "SelraNia.Server.License";
        public const string SECTION_ALERT = "SelraNia.Server.Alert";
        public const string SECTION_POLLING = "SelraNia.Polling";
        /// <summary>
        /// SECTION_DASHBOARD and SECTION_DISPATCHER have no key group in this class, and the only
        /// dispatcher-named key is listed in the SelraNia.Server group.
        /// </summary>
        public const string SECTION_DASHBOARD = "SelraNia.Dashboard";
        public const string SECTION_DISPATCHER = "SelraNia.Dispatcher";

        // SelraNia.Server
        public const string SERVER_USER_DISPLAY = "DisplayNames";
        /// <summary>
        /// Although prefixed SERVER_WEB, this key and the custom URL, path, login page and site URL
        /// keys after it are listed in the SelraNia.Server group, not under the SelraNia.Server.Web
        /// heading further down.
        /// </summary>
        public const string SERVER_WEB_URL = "WebUrl";
        public const string SERVER_WEB_URL_CUSTOM = "WebUrlCustom";
        public const string SERVER_WEB_PATH = "WebPath";
        public const string SERVER_WEB_LOGIN_PAGE = "LoginPage";
        public const string SERVER_WEB_SITE_URL = "SiteUrl";
        public const string SERVER_DOCUMENT_HANDLER = "DocumentHandler";
        public const string SERVER_ATTACHMENT_HANDLER = "AttachmentHandler";
        public const string SERVER_ITEM_PREVIEW_HANDLER = "ItemPreviewHandler";
        public const string SERVER_USER_IMAGE_HANDLER = "UserImageHandler";
        public const string SERVER_COMPRESS_ATTACHMENTS = "CompressAttachments";
        public const string SERVER_VALIDATE_EMAIL = "ValidateEmail";
        public const string SERVER_SEND_INVITATION_EMAIL = "SendInvitationEmail";
        public const string SERVER_SUPPORTED_CLIENT_VERSION = "SupportedClientVersion";
        public const string SERVER_DEFAULT_CACHE_TIMEOUT = "DefaultCacheTimeout";
        /// <summary>
        /// One size key per cached kind of object follows the DefaultCacheTimeout key. The access
        /// cache has its own size, timeout and disabled keys further down, apart from this set.
        /// </summary>
        public const string SERVER_PRINCIPAL_CACHE_SIZE = "PrincipalCacheSize";
        public const string SERVER_DOC_CACHE_SIZE = "DocCacheSize";
        public const string SERVER_ACTIVITY_CACHE_SIZE = "ActivityCacheSize";
        public const string SERVER_ATTACHMENT_CACHE_SIZE = "AttachmentCacheSize";
        public const string SERVER_TEMPLATE_CACHE_SIZE = "TemplateCacheSize";
        public const string SERVER_FOLDER_CACHE_SIZE = "FolderCacheSize";
        public const string SERVER_FIELD_CACHE_SIZE = "FieldCacheSize";
        public const string SERVER_LOOKUPVALUE_CACHE_SIZE = "LookupValueCacheSize";
        public const string SERVER_SEARCH_CACHE_SIZE = "SearchCacheSize";
        public const string SERVER_REPORT_CACHE_SIZE = "ReportCacheSize";
        public const string SERVER_ALLOW_EDIT_PRIMARY_EMAIL = "AllowEditPrimaryEmail";
        public const string SERVER_ALLOW_EDIT_SECONDARY_EMAILS = "AllowEditSecondaryEmails";
        public const string SERVER_TIMESTAMP_VALIDATION = "TimestampValidation";
        public const string SERVER_PROCESS_ALLOW_DRILL_UP = "ProcessAllowDrillUp";
        public const string SERVER_TOP_DISPLAYED_ACTIVITIES = "TopDisplayedActivities";
        public const string SERVER_USER_RESOLVER_DATA_DAILY_EXPIRATIONS = "UserResolverDataDailyExpirations";
        public const string SERVER_DEFAULT_CLIENT_TYPE = "DefaultClientType";
        public const string SERVER_USER_ACTIVITY_CHANGE_DETAILS = "UserActivityChangeDetails";
        /// <summary>
        /// This key is separate from the distribution group's UseBinarySerialization key: the
        /// strings differ and are listed under different sections, so they are two distinct
        /// settings.
        /// </summary>
        public const string SERVER_DATA_BINARY_SERIALIZATION = "DataBinarySerialization";
        public const string SERVER_ALLOW_CHANGE_FROM_USER = "AllowChangeFromUser";
        public const string SERVER_ALLOW_SPLIT_ITEM = "AllowSplitItem";
        public const string SERVER_FEATURE_USAGE_TIMER_PERIOD = "FeatureUsageTimerPeriod";
        public const string SERVER_FEATURE_USAGE_IDLE_THREADS = "FeatureUsageIdleThreads";
        public const string SERVER_FEATURE_USAGE_QUEUE_LENGTH = "FeatureUsageQueueLength";
        public const string SERVER_HAS_CREATOR_ADMIN_RIGHT = "HasCreatorAdminRight";
        public const string SERVER_ALWAYS_ADD_PARENT_ACTIVITY = "AlwaysAddParentActivity";
        public const string SERVER_ALLOW_NON_TYPE_ITEMS = "AllowNonTypeItems";
        public const string SERVER_TRANSFER_ITEMS_HIGH_LIMIT = "TransferItemsHighLimit";
        public const string SERVER_TRANSFER_ITEMS_BATCH_SIZE = "TransferItemsBatchSize";
        public const string SERVER_ACCESS_CACHE_SIZE = "AccessCacheSize";
        public const string SERVER_ACCESS_CACHE_TIMEOUT = "AccessCacheTimeout";
        public const string SERVER_ACCESS_CACHE_DISABLED = "AccessCacheDisabled";
        public const string SERVER_ACCESS_CHECK_METHOD = "AccessCheckMethod";
        public const string SERVER_ITEM_LINK_USER_NUMBER = "ItemLinkUserNumber";
        public const string SERVER_LOCATION_FIELD_ID = "LocationFieldID";
        public const string SERVER_MEETING_DATE_FIELD_ID = "MeetingDateFieldID";
        public const string SERVER_THIN_CLIENT = "ThinClient";
        public const string SERVER_GROUP_FIELD_ID = "GroupFieldID";
        /// <summary>
        /// The key string ends in Id with a lowercase d, unlike the FieldID ending on the keys
        /// around it. Code should reference this constant rather than retype the string.
        /// </summary>
        public const string SERVER_DESCRIPTION_FIELD_ID = "DescriptionFieldId";
        public const string SERVER_DEPARTMENTS_FIELD_ID = "DepartmentsFieldID";
        public const string SERVER_RECURRENCE_FIELD_ID = "RecurrenceFieldID";
        public const string SERVER_RECURRENCE_INTERVAL_FIELD_ID = "RecurrenceIntervalFieldID";
        public const string SERVER_RECURRENCE_DATE_FIELD_ID = "RecurrenceDateFieldID";
        public const string SERVER_ATTACHMENTS_WHITE_LIST = "AttachmentsWhiteList";
        public const string SERVER_ALLOW_CROSS_DOMAIN_USERS = "AllowCrossDomainUsers";
        /// <summary>
        /// Although it carries no SERVER_ prefix, this key sits in the SelraNia.Server group with
        /// the keys around it.
        /// </summary>
        public const string SUBJECT_MAX_CHARS = "SubjectMaxChars";
        public const string SERVER_USE_DATE_TIME = "UseDateTime";
        public const string SERVER_ENFORCE_VACATION_DAYS_IN_DUE_DATE = "EnforceVacationDaysInDueDate";
        public const string SERVER_ENFORCE_WORK_DAYS_IN_DUE_DATE = "EnforceWorkDaysInDueDate";
        public const string SERVER_LAST_COMPLETION_DATE_FIELD_ID = "LastCompletionDateFieldID";
        public const string SERVER_FUTURE_RECIPIENTS_FIELD_ID = "FutureRecipientsFieldID";
        /// <summary>
        /// Like SUBJECT_MAX_CHARS, this key lacks the SERVER_ prefix yet is listed in the
        /// SelraNia.Server group.
        /// </summary>
        public const string ORGANIZATIONAL_UNIT_FIELD_ID = "OrganizationalUnitFieldID";
        /// <summary>
        /// The key string keeps this exact spelling; correcting it would stop existing settings
        /// from being found.
        /// </summary>
        public const string SERVER_IS_TEST_ENVIORMENT = "IsTestEnviorment";
        public const string SERVER_ADD_UPDATES_TO_WEB_USERS = "AddUpdatesToWebUsers";
        public const string SERVER_LAST_LOCK_DATE_FIELD_ID = "LastLockDateFieldID";
        public const string SERVER_DISABLE_INACTIVE_USERS_PERIOD = "DisableInactiveUsersPeriod";
        public const string SERVER_PERMITTED_USERS_CHANGE_INITIATOR_FIELDS = "PermittedUsersChangeInitiatorFields";
        /// <summary>
        /// These three keys carry no SERVER_ prefix but belong to the SelraNia.Server group like
        /// the keys around them.
        /// </summary>
        public const string START_DATE_FROM_DOC_PARENT = "StartDateFromDocParent";
        public const string RECIPIENTS_FROM_DOC_PARENT = "RecipientsFromDocParent";
        public const string CREATOR_FROM_DOC_PARENT = "CreatorFromDocParent";
        public const string SERVER_USE_TRANSACTION = "UseTransaction";
        public const string SERVER_LINEAR_PROGRESS_CONCURRENT_PUBLISH_FIELDID = "LinearProgressConcurrentPublishFieldID";
        /// <summary>
        /// Named for the dispatcher but listed in the SelraNia.Server group; the section it is read
        /// from depends on the caller.
        /// </summary>
        public const string DISPATCHER_ENFORCE_TASK_DURATION_TEMPLATES = "EnforceTaskDurationTemplates";
        public const string SERVER_SPECIAL_FONT_LIST = "SpecialFontList";

        // SelraNia.ActionMail
        public const string ACTION_MAIL_USE_EMBEDDED_IMAGES = "UseEmbeddedImages";
        public const string ACTION_MAIL_SUBJECT_PREFIX = "SubjectPrefix";
        public const string ACTION_MAIL_SYSTEM_NAME = "SystemName";
        public const string ACTION_MAIL_SYSTEM_EMAIL = "SystemEmail";
        public const string ACTION_MAIL_REMINDER_LIFETIME = "ReminderLifetime";
        public const string ACTION_MAIL_TRACK_SENT_ATTACHMENTS = "TrackSentAttachments";
        public const string ACTION_MAIL_SEND_FROM_REAL_USER = "SendFromRealUser";
        public const string ACTION_MAIL_SEND_COPY_TO_SENDER = "SendCopyToSender";
        /// <summary>
        /// The constant names say SEND_NOTIFICATION, but the key strings are NotifyDeletedUser and
        /// NotifyCommentArchive. A search of the settings by constant name will not find them.
        /// </summary>
        public const string ACTION_MAIL_SEND_NOTIFICATION_DELETED_USER = "NotifyDeletedUser";
        public const string ACTION_MAIL_SEND_NOTIFICATION_COMMENT_ARCHIVE = "NotifyCommentArchive";
        /// <summary>
        /// SplitItem here is a different string from the SelraNia.Server key AllowSplitItem, so the
        /// two are separate settings.
        /// </summary>
        public const string ACTION_MAIL_SPLIT_ITEM = "SplitItem";

        // SelraNia.Logic.Task
        public const string LOGIC_TASK_MAXUSERS = "MaxUsers";

        // SelraNia.Logic.Decision
        public const string LOGIC_DECISION_MAXUSERS = "MaxUsers";

        // SelraNia.Logic.Meeting
        public const string LOGIC_MEETING_MAXUSERS = "MaxUsers";
        public const string LOGIC_MEETING_VERSION6_1COMPATIBILITY = "Version6_1Compatibility";
        public const string LOGIC_MEETING_VERSION6_6COMPATIBILITY = "Version6_6Compatibility";
        /// <summary>
        /// Named as a task setting but grouped under the meeting section here; which section it is
        /// read from depends on the caller.
        /// </summary>
        public const string LOGIC_TASK_NO_LIFE_CYCLE = "NoLifeCycleSupport";
        public const string LOGIC_MEETING_ALWAYS_ALLOW_ARCHIVE = "AlwaysAllowArchive";

        // SelraNia.Security
        public const string SECURITY_HASH_ATTACHMENT = "HashAttachment";
        public const string SECURITY_DEFAULT_ROLE = "DefaultRole";

        // SelraNia.Report
        public const string REPORT_LOGO1_PATH = "Logo1Path";
        public const string REPORT_LOGO2_PATH = "Logo2Path";
        public const string REPORT_IGNORE_USER_ON_USER_ACTIVITIES = "IgnoreUserOnUserActivities";

        // SelraNia.Distribution
        public const string DISTRIBUTION_USE_BINARY_SERIALIZATION = "UseBinarySerialization";
        public const string DISTRIBUTION_IGNORE_EXTERNAL_USERS = "IgnoreExternalUsers";
        /// <summary>
        /// The constant name says IGNORE_TYPES, but the key string is ExcludedTypes, so settings
        /// are stored and found under that word.
        /// </summary>
        public const string DISTRIBUTION_IGNORE_TYPES = "ExcludedTypes";

        // SelraNia.UserImport
        public const string USER_IMPORT_VALIDATOR = "Validator";
        public const string USER_IMPORT_AZMAN_PATH = "AzManPath";
        public const string USER_IMPORT_REFRESH_MINS = "RefreshMins";
        public const string USER_IMPORT_MAX_FAILURES = "MaxFailures";
        public const string USER_IMPORT_AUTO_SYNCH = "AutoSynch";
        public const string USER_IMPORT_USER_MEMBERSHIP = "UserMembership";
        public const string USER_IMPORT_USE_CUSTOM_SCRIPT = "UseCustomScript";
        public const string USER_IMPORT_EXTERNAL_RESOLVER = "ExternalResolver";

        // SelraNia.ActiveDirectory
        public const string ACTIVE_DIRECTORY_ROOT_PROVIDER = "RootProvider";
        public const string ACTIVE_DIRECTORY_ADSI_PROVIDER = "AdsiProvider";
        public const string ACTIVE_DIRECTORY_NAMING_CONTEXT = "NamingContext";
        public const string ACTIVE_DIRECTORY_FORMATTED_NAME_FORMAT = "FormattedNameFormat";
        public const string ACTIVE_DIRECTORY_SYNC_USER_TYPES = "SyncUserTypes";
        public const string ACTIVE_DIRECTORY_LOGIN_HEADER = "LoginHeader";

        // SelraNia.Search
        public const string SEARCH_MAX_THICK_CONVERTIONS = "MaxThickConvertions";
        /// <summary>
        /// The Convertions spelling is part of both search key strings and has to be kept exactly
        /// as written for lookups to match.
        /// </summary>
        public const string SEARCH_MAX_HEAVY_CONVERTIONS = "MaxHeavyConvertions";

        // SelraNia.Server.License
        public const string LICENSE_PERIOD_EXPIRE_ALERT_DAYS_BEFORE = "PeriodExpireAlertDaysBefore";
        /// <summary>
        /// Of the two license alert keys, one counts days before the period ends and the other a
        /// percentage of the user limit, as their strings state.
        /// </summary>
        public const string LICENSE_USERS_LIMIT_ALERT_PERCENT_BEFORE = "UsersLimitAlertPercentBefore";
        public const string LICENSE_CASCADING_LICENSE = "CascadingLicense";

        // SelraNia.Server.Alert
        public const string ALERT_SUPPORT_SERVICE_EMAIL_ADDRESS = "SupportServiceEmailAddress";
        /// <summary>
        /// Both alert keys name address settings whose values come from configuration, unlike
        /// DUMMY_EMAIL_ADDRESS, which is fixed in code.
        /// </summary>
        public const string ALERT_COMPANY_HELPDESK_EMAIL_ADDRESS = "CompanyHelpdeskEmailAddress";

        // SelraNia.Polling
        public const string POLLING_CACHE_REFRESH_INTERVAL = "CacheRefreshInterval";

        // SelraNia.Server.Web
        public const string SERVER_WEB_DEFAULT_SUBITEMS_COLUMNS = "DefaultSubItemsColumns";
        /// <summary>
        /// These two keys sit under the SelraNia.Server.Web heading, which groups them with
        /// SECTION_SERVER_WEB rather than SECTION_SERVER.
        /// </summary>
        public const string SERVER_WEB_DEFAULT_FONT = "DefaultFont";

        // SelraNia.Server.Web - Preview
        public const string SERVER_PREVIEW_TASK = "TaskPreviewXSLT";
        /// <summary>
        /// The preview keys form a subgroup of the web keys, and no SECTION_ constant names a
        /// preview section of its own.
        /// </summary>
        public const string SERVER_PREVIEW_DOC = "DocPreviewXSLT";
        public const string SERVER_PREVIEW_EDITABLEEMAIL = "EditableEmailPreview";

        // SelraNia.Server.Export
        public const string SERVER_EXPORT_PATH_URL = "ExportPathUrl";
        /// <summary>
        /// These keys are grouped under SelraNia.Server.Export, one of the four sections that
        /// extend SelraNia.Server.
        /// </summary>
        public const string SERVER_EXPORT_FIELD_IDS = "ExportFieldIds";
        public const string SERVER_EXPORT_VALUE = "ExportValue";
    }
}
