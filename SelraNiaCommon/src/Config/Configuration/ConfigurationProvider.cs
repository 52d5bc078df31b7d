/*
 * Lazily builds a single ConfigurationProvider that reads, once per process, the
 * APIManagerAssemblyName app setting and the "SelraNia.Common" section, and exposes both through
 * static properties. The section class declares an "APIManager" element whose "AssemblyName"
 * attribute maps to APIManagerConfiguration.
 */
using System.Configuration;
using System.Threading;

namespace SelraNia.Common.Config.Configuration
{
    public class ConfigurationProvider
    {
        private const string CouldNotFindConfigurationSectionException =
            "Could not find the API Manager configuration section under the name SelraNia.Common";
        private static object providerLock = new object();
        private const string ApplicationSettingsAPIManagerAssemblyNameKey = "APIManagerAssemblyName";

        private static ConfigurationProvider _provider;
        private static ConfigurationProvider Instance
        {
            get
            {
                // Double-checked creation: the unlocked test skips the lock once the instance
                // exists, and the second test inside the lock stops two threads that both saw null
                // from each creating one.
                if (_provider == null)
                {
                    Monitor.Enter(providerLock);
                    if (_provider == null)
                    {
                        _provider = new ConfigurationProvider();
                    }
                    Monitor.Exit(providerLock);
                }
                return _provider;
            }
        }
        public static CommonConfigurationSection Configurations
        {
            // Both values are captured when the instance is first built and are not read again by
            // this class.
            get { return Instance.Configuration; }
        }

        public static string APIManagerAssemblyName
        {
            get { return Instance._APIManagerAssemblyName; }
        }
        public CommonConfigurationSection Configuration { get; private set; }
        public string _APIManagerAssemblyName { get;private set; }
        public ConfigurationProvider()
        {

            _APIManagerAssemblyName = ConfigurationManager.AppSettings[ApplicationSettingsAPIManagerAssemblyNameKey];
            // The "as" cast leaves Configuration null when the section is absent or declared with
            // another type.
            Configuration = ConfigurationManager.GetSection(CommonConfigurationSection.ConfigurationSectionName) as CommonConfigurationSection;

        }
    }

    public class APIManagerConfiguration : ConfigurationElement
    {
        [ConfigurationProperty("AssemblyName")]
        public string AssemblyName
        {
            get { return this["AssemblyName"].ToString(); }
            set { this["AssemblyName"] = value; }
        }
    }

    public class CommonConfigurationSection : ConfigurationSection
    {
        public const string ConfigurationSectionName = "SelraNia.Common";

        [ConfigurationProperty("APIManager")]
        public APIManagerConfiguration APIManager
        {
            get { return this["APIManager"] as APIManagerConfiguration; }
            set { this["APIManager"] = value; }
        }
    }
}
