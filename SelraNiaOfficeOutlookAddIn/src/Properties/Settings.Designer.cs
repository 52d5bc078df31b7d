namespace SelraNia.Office.OutlookAddIn.Properties
{
    using System.Configuration;
    using System.Diagnostics;
    using System.CodeDom.Compiler;
    using System.Runtime.CompilerServices;


    [CompilerGenerated]
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : System.Configuration.ApplicationSettingsBase
    {

        private static Settings defaultInstance = ((Settings)(System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return Settings.defaultInstance;
            }
        }

        [CompilerGenerated]
        [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
        [ApplicationScopedSettingAttribute()]
        [DebuggerNonUserCode()]
        [DefaultSettingValueAttribute("http://server_name/AB.NG/SelraNiaToday.aspx")]
        public string SelraNiaTodayUrl
        {
            get
            {
                return ((string)(this["SelraNiaTodayUrl"]));
            }
        }

        [CompilerGenerated]
        [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
        [ApplicationScopedSettingAttribute()]
        [DebuggerNonUserCode()]
        [DefaultSettingValueAttribute("server_name")]
        public string UrlServerNamePlaceHolder
        {
            get
            {
                return ((string)(this["UrlServerNamePlaceHolder"]));
            }
        }

        [CompilerGenerated]
        [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
        [ApplicationScopedSettingAttribute()]
        [DebuggerNonUserCode()]
        [DefaultSettingValueAttribute("c:\\SelraNia\\ClientSide\\SelraNia.WordAddIn.Meeting\\bin\\Debug\\")]
        public string DocumentLocation
        {
            get
            {
                return ((string)(this["DocumentLocation"]));
            }
        }

        [CompilerGenerated]
        [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
        [ApplicationScopedSettingAttribute()]
        [DebuggerNonUserCode()]
        [DefaultSettingValueAttribute("Meeting_{0}.Doc")]
        public string DocumentNameStringFormat
        {
            get
            {
                return ((string)(this["DocumentNameStringFormat"]));
            }
        }

        [CompilerGenerated]
        [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
        [ApplicationScopedSettingAttribute()]
        [DebuggerNonUserCode()]
        [DefaultSettingValueAttribute("Docs")]
        public string DocsMemberName
        {
            get
            {
                return ((string)(this["DocsMemberName"]));
            }
        }

        [CompilerGenerated]
        [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
        [ApplicationScopedSettingAttribute()]
        [DebuggerNonUserCode()]
        [DefaultSettingValueAttribute("DocumentSavedByUser")]
        public string DocumentSavedByUserMemberName
        {
            get
            {
                return ((string)(this["DocumentSavedByUserMemberName"]));
            }
        }

        [CompilerGenerated]
        [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
        [ApplicationScopedSettingAttribute()]
        [DebuggerNonUserCode()]
        [DefaultSettingValueAttribute("WINWORD")]
        public string WinWordProcessName
        {
            get
            {
                return ((string)(this["WinWordProcessName"]));
            }
        }
    }
}
