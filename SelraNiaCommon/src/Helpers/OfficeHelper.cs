/*
 * Finds the installed Office version by reading the CurVer entry of the Excel, Word and Outlook
 * ProgIDs in HKEY_CLASSES_ROOT, trying them in that order. That version is then used to read
 * Office's language from HKEY_LOCAL_MACHINE, so dates can be parsed with that culture. A version
 * of 0 means none was found.
 */
using System;
using System.Globalization;

using Microsoft.Win32;

namespace SelraNia.Common.Helpers
{
	public static class OfficeHelper
	{
		public static CultureInfo GetOfficeCulture()
		{
			return GetOfficeCulture(GetOfficeVersion());
		}

		public static CultureInfo GetOfficeCulture(int officeVersion)
		{
			if (officeVersion < 0)
			{
				throw new ArgumentOutOfRangeException("officeVersion");
			}

			// When no Office is found the culture is null, which DateTime.Parse and TryParse treat
			// as the current culture.
			if (officeVersion == 0)
			{
				return null;
			}

			CultureInfo officeCulture = null;
			string regKeyStr = string.Format(@"SOFTWARE\Microsoft\Office\{0}.0\Common\LanguageResources", officeVersion);
			RegistryKey regKey = Registry.LocalMachine.OpenSubKey(regKeyStr);
			if (regKey != null)
			{
				// A missing SKULanguage value defaults to LCID 1033.
				int lcid = (int)regKey.GetValue("SKULanguage", 1033);
				officeCulture = new CultureInfo(lcid);
			}

			return officeCulture;
		}

		public static int GetOfficeVersion()
		{
			int version = GetExcelVersion();
			if (version == 0)
			{
				version = GetWordVersion();
			}

			if (version == 0)
			{
				version = GetOutlookVersion();
			}

			return version;
		}

		public static int GetExcelVersion()
		{
			return GetOfficeAppVersion(@"Excel.Application\CurVer");
		}

		public static int GetWordVersion()
		{
			return GetOfficeAppVersion(@"Word.Application\CurVer");
		}

		public static int GetOutlookVersion()
		{
			return GetOfficeAppVersion(@"Outlook.Application\CurVer");
		}

		private static int GetOfficeAppVersion(string classKey)
		{
			int version = 0;
			RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(classKey);
			if (regKey != null)
			{
				string curVer = (string)regKey.GetValue(string.Empty, null);
				if (!string.IsNullOrEmpty(curVer))
				{
					// Takes the digits after the last dot, so "Excel.Application.16" gives 16; a
					// value with no usable suffix leaves 0.
					int sepPos = curVer.LastIndexOf('.');
					if (sepPos > 0 && sepPos < curVer.Length - 1)
					{
						string verStr = curVer.Substring(sepPos + 1);
						int.TryParse(verStr, out version);
					}
				}
			}

			return version;
		}

		public static DateTime ParseDateTime(int officeVersion, string s)
		{
			return DateTime.Parse(s, GetOfficeCulture(officeVersion));
		}

		public static bool TryParseDateTime(int officeVersion, string s, out DateTime dateTime)
		{
			return DateTime.TryParse(s, GetOfficeCulture(officeVersion), DateTimeStyles.None, out dateTime);
		}
	}
}
