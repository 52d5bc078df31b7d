/*
 * Converts license enums to text: sections keep the member name, while settings are lower-cased,
 * e.g. a member ModuleA becomes "modulea".
 */
namespace SelraNia.Common.Types
{
	public static class LicenseEnumsHelper
	{
		public static string SectionToString(LicenseSectionsEnum licenseSection)
		{
			string section = licenseSection.ToString();
			return section;
		}
		public static string SettingToString(LicenseSettingsEnum licenseSetting)
		{
			string result = licenseSetting.ToString().ToLower();
			return result;
		}
	}
}
