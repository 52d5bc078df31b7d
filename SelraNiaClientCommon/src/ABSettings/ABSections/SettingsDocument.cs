/*
 * Holds the document handling and publishing options of one settings section as plain read/write
 * properties, most of them backed by private fields whose starting values come from field
 * initializers and the constants at the end of the class. GetHardDefaults puts a chosen subset of
 * those fields back to fixed values. It reuses the same size constants, so both default paths
 * agree on the limits. The two helpers read the size limit properties, which are stored in
 * megabytes, and turn them into byte counts. No setter validates its value or links it to any
 * other property.
 */
using System;
using System.Xml.Serialization;

namespace SelraNia.Client.Common.ABSettings.ABSections
{
    /// <summary>
    /// Settings section for document handling and publishing. Several fields have initializers that
    /// act as defaults before GetHardDefaults runs.
    /// </summary>
    [Serializable]
    public class SettingsDocument : GenericSingleton<SettingsDocument>, ISettingsSection
    {
        #region ISettingsSection Memebers
        /// <summary>
        /// IsQuarotro is an auto-property with no initializer, so it starts false.
        /// </summary>
        public bool IsQuarotro { get; set; }
        private string m_defaultActionMailFormat;
        private string m_defaultActionDocFormat;

        private bool m_userLayoutVertical;
        private bool m_useScratchPad;
        /// <summary>
        /// This starts true here, and GetHardDefaults also sets it to true, so a fresh instance and
        /// a reset one give the same value.
        /// </summary>
        private bool m_renderItemsAfterMigration = true;
        /// <summary>
        /// This has no initializer and starts false, but GetHardDefaults sets it to true, so a
        /// fresh instance and one reset by GetHardDefaults differ here.
        /// </summary>
        private bool m_showCustomFields;
        private bool m_docsDismissRegularSave;

        private string m_defaultTemplate;

        private string m_defaultHeaderTemplate;

        private bool m_suppressInstalledUpdateValidation;

        private bool m_useStarterAddin = true;
        /// <summary>
        /// The limits are kept in megabytes, 30 soft and 50 hard by default. Nothing here checks
        /// that the soft limit stays below the hard one.
        /// </summary>
        private int m_docSizeSoftLimit = DEFAULT_DOC_SIZE_SOFT_LIMIT;
        private int m_docSizeHardLimit = DEFAULT_DOC_SIZE_HARD_LIMIT;

        private bool _version6_1Compatibility;
        private bool _forceSaveBeforeLinkPublish;
        private bool _forceSaveBeforeAttachmentPublish;
        /// <summary>
        /// This starts at 1 through its constant, which only this initializer reads.
        /// </summary>
        private int _documentPublishThreadCount = DEFAULT_DOCUMENT_PUBLISH_THREAD_COUNT;
        /// <summary>
        /// This starts true, and GetHardDefaults writes true again, so the default is the same
        /// after a reset.
        /// </summary>
        private bool _useCOMObjectsInBackgroundThreads = true;

        /// <summary>
        /// There is no initializer, so a fresh instance already holds null, the same value
        /// GetHardDefaults writes.
        /// </summary>
        private string _organizationPublishMethod;

        /// <summary>
        /// This starts at -1 through its constant, which only this initializer reads, so template
        /// sync is off on a fresh instance.
        /// </summary>
        private int _syncTemplatesInterval = DEFAULT_DOCUMENT_SYNC_INTERVAL;

        public bool WarnBeforePublish { get; set; }

        public bool RefreshDraftOnOpen { get; set; }
        public bool CarryForwardInMainThread { get; set; }
        public bool IsECM { get; set; }
        public string DocumentProperties { get; set; }
        public bool IsDM { get; set; }
        public bool IsDOD { get; set; }
        public bool IsSaar { get; set; }
        public bool RenderOnStart { get; set; }
        public bool HideRefreshDoneMessage { get; set; }
        public bool RunValidationsOnClose { get; set; }
        public bool DisableProtection { get; set; }
        public bool ActionTableRelativeDates { get; set; }
        public bool AllowTaskRecipientsWatchDocument { get; set; }

        public string DotDefaultHeaderTemplateOnInit { get; set; }
        public string DotDefaultHeaderTemplateOnUpdate { get; set; }
        public bool DontCopyGlobalFieldsFromParentItem { get; set; }

        public string DefaultActionMailFormat
        {
            get { return m_defaultActionMailFormat; }

            set { m_defaultActionMailFormat = value; }
        }

        public string DefaultActionDocFormat
        {
            get { return m_defaultActionDocFormat; }

            set { m_defaultActionDocFormat = value; }
        }

        public bool UserLayoutVertical
        {
            // Orientation of User Dialog
            get { return m_userLayoutVertical; }

            set { m_userLayoutVertical = value; }
        }

        public bool UseScratchPad
        {
            get { return m_useScratchPad; }

            set { m_useScratchPad = value; }
        }

        public bool ShowCustomFields
        {
            get { return m_showCustomFields; }

            set { m_showCustomFields = value; }
        }

        public bool DocsDismissRegularSave
        {
            get { return m_docsDismissRegularSave; }

            set { m_docsDismissRegularSave = value; }
        }

        public bool RenderItemsAfterMigration
        {
            get { return m_renderItemsAfterMigration; }

            set { m_renderItemsAfterMigration = value; }
        }

        public string DefaultTemplate
        {
            get { return m_defaultTemplate; }

            set { m_defaultTemplate = value; }
        }

        public string DefaultHeaderTemplate
        {
            get { return m_defaultHeaderTemplate; }

            set { m_defaultHeaderTemplate = value; }
        }

        public bool SuppressInstalledUpdateValidation
        {
            get { return m_suppressInstalledUpdateValidation; }

            set { m_suppressInstalledUpdateValidation = value; }
        }

        public bool UseStarterAddin
        {
            get { return m_useStarterAddin; }

            set { m_useStarterAddin = value; }
        }

        public int DocSizeSoftLimit
        {
            get { return m_docSizeSoftLimit; }

            set { m_docSizeSoftLimit = value; }
        }

        public int DocSizeHardLimit
        {
            get { return m_docSizeHardLimit; }

            set { m_docSizeHardLimit = value; }
        }

        /// <summary>
        /// should we run in 6.1 compatability mode
        /// </summary>
        public bool Version6_1Compatibility
        {
            get { return _version6_1Compatibility; }
            set { _version6_1Compatibility = value; }
        }

        /// <summary>
        /// How do we publish to organization, values are: "Web Service" or "File Location" or "ECM"
        /// </summary>
        public string OrganizationPublishMethod
        {
            get { return _organizationPublishMethod; }
            set { _organizationPublishMethod = value; }
        }

        /// <summary>
        /// Force document save before sending link to organization.
        /// </summary>
        public bool ForceSaveBeforeLinkPublish
        {
            get { return _forceSaveBeforeLinkPublish; }
            set { _forceSaveBeforeLinkPublish = value; }
        }

        /// <summary>
        /// Force document save before sending attachment to organization.
        /// </summary>
        public bool ForceSaveBeforeAttachmentPublish
        {
            get { return _forceSaveBeforeAttachmentPublish; }
            set { _forceSaveBeforeAttachmentPublish = value; }
        }

        /// <summary>
        /// How many threads will run publisher code in background
        /// </summary>
        public int DocumentPublishThreadCount
        {
            get { return _documentPublishThreadCount; }
            set { _documentPublishThreadCount = value; }
        }

        /// <summary>
        /// Use or not COM objects from publish thread
        /// </summary>
        public bool UseCOMObjectsInBackgroundThreads
        {
            get { return _useCOMObjectsInBackgroundThreads; }
            set { _useCOMObjectsInBackgroundThreads = value; }
        }

        /// <summary>
        /// Sync templates interval in minutes. -1 will disable synchronization
        /// </summary>
        public int SyncTemplatesInterval
        {
            get { return _syncTemplatesInterval; }
            set { _syncTemplatesInterval = value; }
        }


        /// <summary>
        /// Does not reset every field. DocumentPublishThreadCount, SyncTemplatesInterval and the
        /// auto-properties other than DisableProtection keep their current values.
        /// </summary>
        public void GetHardDefaults()
        {
            // The two action formats and the two templates reset to empty strings, not null, while
            // the publish method below resets to null. A caller that tests these values for null
            // would not see them as unset.
            m_defaultActionMailFormat = string.Empty;
            m_defaultActionDocFormat = string.Empty;
            m_showCustomFields = true;
            m_docsDismissRegularSave = false;
            m_userLayoutVertical = false;
            m_useScratchPad = false;
            m_renderItemsAfterMigration = true;
            m_defaultTemplate = string.Empty;
            m_defaultHeaderTemplate = string.Empty;
            m_suppressInstalledUpdateValidation = false;
            m_useStarterAddin = true;
            // These reuse the same constants as the field initializers, so a reset and a fresh
            // instance both give 30 and 50.
            m_docSizeSoftLimit = DEFAULT_DOC_SIZE_SOFT_LIMIT;
            m_docSizeHardLimit = DEFAULT_DOC_SIZE_HARD_LIMIT;
            _version6_1Compatibility = false;
            // Null here means no publish method is chosen; empty is not used for that.
            _organizationPublishMethod = null;
            _forceSaveBeforeLinkPublish = false;
            _forceSaveBeforeAttachmentPublish = false;
            _useCOMObjectsInBackgroundThreads = true;
            DisableProtection = false;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Converts megabytes to bytes, for example 30 becomes 31,457,280. This is int arithmetic,
        /// so values of 2048 or more overflow.
        /// </summary>
        public int GetDocSizeSoftLimitInBytes()
        {
            // This is evaluated left to right in int, so the value is multiplied by 1,048,576. The
            // largest input that fits, 2047, gives 2,146,435,072, just under int.MaxValue of
            // 2,147,483,647. Larger values wrap silently in the default unchecked context.
            return DocSizeSoftLimit * 1024 * 1024;
        }

        /// <summary>
        /// Same conversion as the soft limit; 50 becomes 52,428,800.
        /// </summary>
        public int GetDocSizeHardLimitInBytes()
        {
            // There is no lower bound either: 0 gives 0 bytes, and a negative limit gives a
            // negative byte count.
            return DocSizeHardLimit * 1024 * 1024;
        } 
        #endregion

        #region Constants
        /// <summary>
        /// These are compile-time constants in megabytes. The two size values feed both the field
        /// initializers and GetHardDefaults, so changing them moves both defaults together.
        /// </summary>
        private const int DEFAULT_DOC_SIZE_SOFT_LIMIT = 30;
        private const int DEFAULT_DOC_SIZE_HARD_LIMIT = 50;
        private const int DEFAULT_DOCUMENT_PUBLISH_THREAD_COUNT = 1;
        private const int DEFAULT_DOCUMENT_SYNC_INTERVAL = -1;
        #endregion
    }

}
