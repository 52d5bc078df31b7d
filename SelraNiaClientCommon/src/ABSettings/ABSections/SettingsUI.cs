/*
 * Holds the client's UI options: language, visual styles, Outlook integration flags, bold marking
 * of unread items, preview stylesheet paths, filter menu strings and a nested AuditEmailSettings
 * block. No constructor calls GetHardDefaults, so until something calls it a new instance holds
 * only its initializers: a few true flags, empty filter strings, and null, false or zero
 * elsewhere. GetHardDefaults assigns most fields but skips several, which then keep whatever value
 * they had. The audit block is created on demand by its getter.
 */
using System;
using System.Diagnostics;
using SelraNia.Common;

namespace SelraNia.Client.Common.ABSettings.ABSections
{
    /// <summary>
    /// Client UI Settings.
    /// </summary>
    [Serializable]
    public class SettingsUI : GenericSingleton<SettingsUI>, ISettingsSection
    {
        #region Private members

        /// <summary>
        /// Null until GetHardDefaults sets it to en-US, since no constructor runs that method.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string language;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool useVisualStyles;

        /// <summary>
        /// Starts true, the same value GetHardDefaults assigns.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool autoCompleteEnabled = true;

        /// <summary>
        /// Starts as None, the first enum member, which is also what GetHardDefaults assigns.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        SetIconTitleFontMethodEnum setIconTitleFontMethod;

        /// <summary>
        /// Its hard default is true while useVisualStyles defaults to false; the two are set
        /// independently.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool enhancedVisualStyles;

        /// <summary>
        /// Backs LocalizeMessageBoxes rather than a property of its own name; its hard default is
        /// true.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool useLocalizesMessageBox;

        /// <summary>
        /// Its hard default is the same string that adBarURL receives; it stays null before
        /// GetHardDefaults runs.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string welcomeMessage;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool isOutlook2010MUI;

        /// <summary>
        /// Its hard default is false, matching isOutlook2010MUI; neither flag is derived from the
        /// other here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool isOutlook2013competible;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool saveFilterDefaults;

        /// <summary>
        /// Backs CanViewAndEdit; GetHardDefaults never touches it, so it stays false unless set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool canViewandEdit;

        /// <summary>
        /// The three preview paths are null until GetHardDefaults fills them with paths under the
        /// CommonProgramFiles token.
        /// </summary>
        string taskPreviewXSLT;

        string docPreviewXSLT;

        string editableEmailPreview;

        /// <summary>
        /// GetHardDefaults does not reset it, so it stays false on a new instance until assigned.
        /// </summary>
        bool showArchiveButtonOnOutlook;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _editorFontAndSizeDefaults;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool enableOutlookDragAndDrop;

        /// <summary>
        /// GetHardDefaults does not assign it, so it starts and stays false until set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool enableTypeLimitationFeature;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool showTemplatesManager;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string adBarURL;

        /// <summary>
        /// The three filter menu strings start empty rather than null, and GetHardDefaults leaves
        /// them alone, so a reset keeps any configured value.
        /// </summary>
        string additionalDocTypeFilterMenu = "";

        string additionalDocTypeFilterMenuDASL = "";

        string existingDocTypeFilterMenuDASL = "";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool useOutlookGAL = true;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool markItemsAsBold = true;

        /// <summary>
        /// Unlike markItemsAsBold, GetHardDefaults does not reassign this flag, so a reset keeps
        /// its current value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool markADItemsAsBold = true;

        /// <summary>
        /// Starts empty, and GetHardDefaults sets it to empty again.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string activityTypesToSkipBold = "";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool hideNonTemplateTypes;

        /// <summary>
        /// Null until the AuditEmailSettings getter or GetHardDefaults creates it.
        /// </summary>
        private AuditEmailSettings auditEmailSettings;
        #endregion
        #region Public properties

        public string TaskPreviewXSLT
        {
            get { return taskPreviewXSLT; }
            set { taskPreviewXSLT = value; }
        }

        public string DocPreviewXSLT
        {
            get { return docPreviewXSLT; }
            set { docPreviewXSLT = value; }
        }

        public string EditableEmailPreview
        {
            get { return editableEmailPreview; }
            set { editableEmailPreview = value; }
        }

        public bool CanViewAndEdit
        {
            get { return canViewandEdit; }
            set { canViewandEdit = value; }
        }

        public string AdditionalDocTypeFilterMenu
        {
            get { return additionalDocTypeFilterMenu; }
            set { additionalDocTypeFilterMenu = value; }
        }

        public string AdditionalDocTypeFilterMenuDASL
        {
            get { return additionalDocTypeFilterMenuDASL; }
            set { additionalDocTypeFilterMenuDASL = value; }
        }

        public string ExistingDocTypeFilterMenuDASL
        {
            get { return existingDocTypeFilterMenuDASL; }
            set { existingDocTypeFilterMenuDASL = value; }
        }

        public bool ShowArchiveButtonOnOutlook
        {
            get { return showArchiveButtonOnOutlook; }
            set { showArchiveButtonOnOutlook = value; }
        }

        public bool HideNonTemplateTypes
        {
            get { return hideNonTemplateTypes; }
            set { hideNonTemplateTypes = value; }
        }

        public string ActivityTypesToSkipBold
        {
            get { return activityTypesToSkipBold; }
            set { activityTypesToSkipBold = value; }
        }

        public bool IsOutlook2010MUI
        {
            get { return isOutlook2010MUI; }
            set { isOutlook2010MUI = value; }
        }

        public bool IsOutlook2013competible
        {
            get { return isOutlook2013competible; }
            set { isOutlook2013competible = value; }
        }

        public bool AutoCompleteEnabled
        {
            get { return autoCompleteEnabled; }
            set { autoCompleteEnabled = value; }
        }

        public bool SaveFilterDefaults
        {
            get { return saveFilterDefaults; }
            set { saveFilterDefaults = value; }
        }

        public string Language
        {
            get { return language; }
            set { language = value; }
        }

        public bool UseVisualStyles
        {
            get { return useVisualStyles; }
            set { useVisualStyles = value; }
        }

        public bool UseOutlookGAL
        {
            get { return useOutlookGAL; }
            set { useOutlookGAL = value; }
        }

        /// <summary>
        /// Should the items in custom grids and views
        /// be marked as bold to indicate unread items?
        /// </summary>
        public bool MarkItemsAsBold
        {
            get { return markItemsAsBold; }
            set { markItemsAsBold = value; }
        }

        public bool MarkADItemsAsBold
        {
            get { return markADItemsAsBold; }
            set { markADItemsAsBold = value; }
        }

        public SetIconTitleFontMethodEnum SetIconTitleFontMethod
        {
            get { return setIconTitleFontMethod; }
            set { setIconTitleFontMethod = value; }
        }
        public bool EnhancedVisualStyles
        {
            get { return enhancedVisualStyles; }
            set { enhancedVisualStyles = value; }
        }
        public bool LocalizeMessageBoxes
        {
            get { return useLocalizesMessageBox; }
            set { useLocalizesMessageBox = value; }
        }

        public string WelcomeMessage
        {
            get { return welcomeMessage; }
            set { welcomeMessage = value; }
        }

        public bool EnableTypeLimitationFeature
        {
            [DebuggerNonUserCode]
            get { return enableTypeLimitationFeature; }
            [DebuggerNonUserCode]
            set { enableTypeLimitationFeature = value; }
        }

        public bool ShowTemplatesManager
        {
            [DebuggerNonUserCode]
            get { return showTemplatesManager; }
            [DebuggerNonUserCode]
            set { showTemplatesManager = value; }
        }

        public bool EnableOutlookDragAndDrop
        {
            [DebuggerNonUserCode]
            get { return enableOutlookDragAndDrop; }
            [DebuggerNonUserCode]
            set { enableOutlookDragAndDrop = value; }
        }

        public string EditorFontAndSizeDefaults
        {
            [DebuggerNonUserCode]
            get { return _editorFontAndSizeDefaults;  }
            [DebuggerNonUserCode]
            set { _editorFontAndSizeDefaults = value;  }
        }

        public string AdBarURL
        {
            [DebuggerNonUserCode]
            get { return adBarURL; }
            [DebuggerNonUserCode]
            set { adBarURL = value; }
        }

        /// <summary>
        /// Lazily creates and defaults the nested section, so reads never return null; for example,
        /// after the setter stores null, the next read yields a new instance with both flags false.
        /// </summary>
        public AuditEmailSettings AuditEmailSettings
        {
            get
            {
                if(auditEmailSettings == null)
                {
                    auditEmailSettings = new AuditEmailSettings();
                    auditEmailSettings.GetHardDefaults();
                }
                return auditEmailSettings;
            }  
            set { auditEmailSettings = value; }
        }

        /// <summary>
        /// These auto-properties have no initializer, and all except SupressFoldersErrorMessage are
        /// skipped by GetHardDefaults, so they hold false, zero, null or their last assigned value.
        /// </summary>
        public string FitToPageHtmlTags { get; set; }

        public bool RefreshOutlookViewBeforeApply { get; set; }

        public bool AlwaysShowOutlookRibbon { get; set; }

        public bool EnableWarmupRoutine { get; set; }

        public bool HideRecurrentTasks { get; set; }

        public bool AddLinkToSchedule { get; set; }

        /// <summary>
        /// Zero unless assigned, because neither an initializer nor GetHardDefaults sets it.
        /// </summary>
        public int IdleWarmupInterval { get; set; }

        public bool EnableGUIPreload { get; set; }

        public bool RefreshOutlookFolderAfterFilter { get; set; }

        public bool SupressFoldersErrorMessage { get; set; }

        #endregion

        #region ISettingsSection Members

        /// <summary>
        /// Assigns built-in values to most fields; markADItemsAsBold, canViewandEdit, the filter
        /// strings and most auto-properties are skipped and keep their current values.
        /// </summary>
        public void GetHardDefaults()
        {
            language = "en-US";
            useVisualStyles = false;
            setIconTitleFontMethod = SetIconTitleFontMethodEnum.None;
            enhancedVisualStyles = true;
            useLocalizesMessageBox = true;
            welcomeMessage = "www.vendor.example";
            adBarURL = "www.vendor.example";
            enableOutlookDragAndDrop = true;
            showTemplatesManager = true;
            useOutlookGAL = true;
            markItemsAsBold = true;
            activityTypesToSkipBold = "";
            // Reset to empty rather than null, so readers of EditorFontAndSizeDefaults can use the
            // string after a reset without a null check.
            _editorFontAndSizeDefaults = string.Empty;
            isOutlook2010MUI = false;
            isOutlook2013competible = false;
            autoCompleteEnabled = true;
            saveFilterDefaults = false;
            // The %CommonProgramFiles% token stays in the string as literal text; nothing here
            // expands it, so readers of these paths get the unexpanded form.
            taskPreviewXSLT = "%CommonProgramFiles%" + "\\SelraNia\\Preview\\Email.xslt";
            docPreviewXSLT = "%CommonProgramFiles%" + "\\SelraNia\\Preview\\QADE.xslt";
            editableEmailPreview = "%CommonProgramFiles%" + "\\SelraNia\\Preview\\EditableEmail.xslt";
            SupressFoldersErrorMessage = false;
            // Replaces any existing audit section with a fresh one instead of resetting it, so a
            // reference obtained earlier from the getter no longer matches the one stored here.
            auditEmailSettings = new AuditEmailSettings();
            auditEmailSettings.GetHardDefaults();
        }
        #endregion
    }
}
