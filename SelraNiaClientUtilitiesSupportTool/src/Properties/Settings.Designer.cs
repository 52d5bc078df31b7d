namespace SelraNia.Client.Utilities.SupportTool.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("HKEY_LOCAL_MACHINE\\SOFTWARE\\SelraNia\\SelraNia")]
        public string SelraNiaRegistryKey {
            get {
                return ((string)(this["SelraNiaRegistryKey"]));
            }
            set {
                this["SelraNiaRegistryKey"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("InstallDir")]
        public string SelraNiaInstallDirRegistryValue {
            get {
                return ((string)(this["SelraNiaInstallDirRegistryValue"]));
            }
            set {
                this["SelraNiaInstallDirRegistryValue"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\Program Files\\SelraNia")]
        public string SelraNiaDefaultInstallationDir {
            get {
                return ((string)(this["SelraNiaDefaultInstallationDir"]));
            }
            set {
                this["SelraNiaDefaultInstallationDir"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/ABSettings/Urls/UserAPI")]
        public string UserAPIXmlNode {
            get {
                return ((string)(this["UserAPIXmlNode"]));
            }
            set {
                this["UserAPIXmlNode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ABSettings.xml")]
        public string ABSettingsXmlFile {
            get {
                return ((string)(this["ABSettingsXmlFile"]));
            }
            set {
                this["ABSettingsXmlFile"] = value;
            }
        }
    }
}
