namespace SelraNia.Client.Utilities.Library.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("HKEY_LOCAL_MACHINE\\SOFTWARE\\SelraNia\\SelraNia")]
        public string SelraNiaRegistryKey {
            get {
                return ((string)(this["SelraNiaRegistryKey"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("InstallDir")]
        public string SelraNiaInstallDirRegistryValue {
            get {
                return ((string)(this["SelraNiaInstallDirRegistryValue"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\Program Files\\SelraNia")]
        public string SelraNiaDefaultInstallationDir {
            get {
                return ((string)(this["SelraNiaDefaultInstallationDir"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ABSettings.xml")]
        public string ABSettingsXmlFile {
            get {
                return ((string)(this["ABSettingsXmlFile"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/ABSettings/Urls/UserAPI")]
        public string UserAPIXmlNode {
            get {
                return ((string)(this["UserAPIXmlNode"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Software\\Microsoft\\Office\\Outlook\\Addins\\SelraNia.OutlookAddIn.Connect")]
        public string OutlookAddinRegistryKey {
            get {
                return ((string)(this["OutlookAddinRegistryKey"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Software\\Microsoft\\Office\\Word\\Addins\\SelraNiaWordStarterAddin.Connect")]
        public string WordStarterAddinRegistryKey {
            get {
                return ((string)(this["WordStarterAddinRegistryKey"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Software\\Microsoft\\Office\\Word\\Addins\\SelraNia.WordAddin.Connect")]
        public string WordAddinRegistryKey {
            get {
                return ((string)(this["WordAddinRegistryKey"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Software\\Microsoft\\Office\\Excel\\Addins\\SelraNia.Office.Excel")]
        public string ExcelAddinRegistryKey {
            get {
                return ((string)(this["ExcelAddinRegistryKey"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LoadBehavior")]
        public string LoadBehaviorValueName {
            get {
                return ((string)(this["LoadBehaviorValueName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int LoadBehaviorEnabledValue {
            get {
                return ((int)(this["LoadBehaviorEnabledValue"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int LoadBehaviorDisabledValue {
            get {
                return ((int)(this["LoadBehaviorDisabledValue"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("11.0.7969.0")]
        public string Office2003MsoDllVersion {
            get {
                return ((string)(this["Office2003MsoDllVersion"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("12.0.4518.1014")]
        public string Office2007MsoDllVersion {
            get {
                return ((string)(this["Office2007MsoDllVersion"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("14.0.4760.1000")]
        public string Office2010MsoDllVersion {
            get {
                return ((string)(this["Office2010MsoDllVersion"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15.0.4420.1017")]
        public string Office2013MsoDllVersion {
            get {
                return ((string)(this["Office2013MsoDllVersion"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("16.0.4266.1001")]
        public string Office2016MsoDllVersion {
            get {
                return ((string)(this["Office2016MsoDllVersion"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Software\\Microsoft\\Office\\11.0\\{0}\\Resiliency")]
        public string Outlook11ResiliencyRegistryKey {
            get {
                return ((string)(this["Outlook11ResiliencyRegistryKey"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Software\\Microsoft\\Office\\12.0\\{0}\\Resiliency")]
        public string Outlook12ResiliencyRegistryKey {
            get {
                return ((string)(this["Outlook12ResiliencyRegistryKey"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DisabledItems")]
        public string DisabledItemsRegistryKeyName {
            get {
                return ((string)(this["DisabledItemsRegistryKeyName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%APPDATA%\\SelraNia\\~AddinDisabled")]
        public string FileDisable {
            get {
                return ((string)(this["FileDisable"]));
            }
        }
    }
}
