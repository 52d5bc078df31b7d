namespace SelraNia.Client.Logic.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        #region Fields
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        #endregion

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Temp\\")]
        public string TempPath {
            get {
                return ((string)(this["TempPath"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("c:\\SelraNia\\ClientSide\\SelraNia.WordAddIn.Meeting\\bin\\Debug\\")]
        public string DocumentLocation {
            get {
                return ((string)(this["DocumentLocation"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Meeting_{0}.Doc")]
        public string DocumentNameStringFormat {
            get {
                return ((string)(this["DocumentNameStringFormat"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DocsString")]
        public string DocsMemberName {
            get {
                return ((string)(this["DocsMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DocumentSavedByUser")]
        public string DocumentSavedByUserMemberName {
            get {
                return ((string)(this["DocumentSavedByUserMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WINWORD")]
        public string WinWordProcessName {
            get {
                return ((string)(this["WinWordProcessName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MeetingDocID")]
        public string MeetingDocIDMemberName {
            get {
                return ((string)(this["MeetingDocIDMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("IsStatusReport")]
        public string IsStatusReportMemberName {
            get {
                return ((string)(this["IsStatusReportMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("New Meeting.Doc")]
        public string NewMeetingFileName {
            get {
                return ((string)(this["NewMeetingFileName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("UserID")]
        public string UserIDMemberName {
            get {
                return ((string)(this["UserIDMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PresetTemplateID")]
        public string PresetTemplateIDMemberName {
            get {
                return ((string)(this["PresetTemplateIDMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Meeting.Doc")]
        public string NewDocumentName {
            get {
                return ((string)(this["NewDocumentName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SelraNia Meeting.Dot")]
        public string WinWordDotFileName {
            get {
                return ((string)(this["WinWordDotFileName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ShowTemplateWizard")]
        public string ShowTemplateWizardMemberName {
            get {
                return ((string)(this["ShowTemplateWizardMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PresetTemplateDataSet")]
        public string PresetTemplateDataSetMemberName {
            get {
                return ((string)(this["PresetTemplateDataSetMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DocsOrderString")]
        public string DocsOrderMemberName {
            get {
                return ((string)(this["DocsOrderMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("BaseDotFileName")]
        public string BaseDotFileNameMemberName {
            get {
                return ((string)(this["BaseDotFileNameMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DocIdToGuidDictionary")]
        public string DocIdToGuidDictionaryMemberName {
            get {
                return ((string)(this["DocIdToGuidDictionaryMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ParentDocID")]
        public string ParentDocIDMemberName {
            get {
                return ((string)(this["ParentDocIDMemberName"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DocWasUpdated")]
        public string DocWasUpdatedKey {
            get {
                return ((string)(this["DocWasUpdatedKey"]));
            }
            set {
                this["DocWasUpdatedKey"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DocIdToGuidDictionary_Guids")]
        public string DocIdToGuidDictionary_GuidsMemberName {
            get {
                return ((string)(this["DocIdToGuidDictionary_GuidsMemberName"]));
            }
            set {
                this["DocIdToGuidDictionary_GuidsMemberName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DocIdToGuidDictionary_DocIds")]
        public string DocIdToGuidDictionary_DocIDsMemberName {
            get {
                return ((string)(this["DocIdToGuidDictionary_DocIDsMemberName"]));
            }
            set {
                this["DocIdToGuidDictionary_DocIDsMemberName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Docs")]
        public string DocsOldMemberName {
            get {
                return ((string)(this["DocsOldMemberName"]));
            }
            set {
                this["DocsOldMemberName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DocsOrder")]
        public string DocsOrderOldMemberName {
            get {
                return ((string)(this["DocsOrderOldMemberName"]));
            }
            set {
                this["DocsOrderOldMemberName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DocNeedsNewGuid")]
        public string DocNeedsNewGuidKey {
            get {
                return ((string)(this["DocNeedsNewGuidKey"]));
            }
            set {
                this["DocNeedsNewGuidKey"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SelraNia Meeting.Doc")]
        public string MeetingAttachmentName {
            get {
                return ((string)(this["MeetingAttachmentName"]));
            }
            set {
                this["MeetingAttachmentName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".Doc")]
        public string WordDocumentFileExtension {
            get {
                return ((string)(this["WordDocumentFileExtension"]));
            }
            set {
                this["WordDocumentFileExtension"] = value;
            }
        }
    }
}
