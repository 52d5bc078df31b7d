using System;
using System.Threading;
using Microsoft.Win32;
using System.Security;
using SelraNia.Common.Logging;
using Microsoft.Office.Interop.Outlook;


namespace SelraNia.Client.Common.Utils
{
    public class OutlookDataHelper
    {

        const string key_usingOffice = @"Software\Microsoft\Office";
        const string key_firstDayOfWeek = @"Outlook\Options\Calendar";

        /// <summary>
        /// This method finds the current outlook version, and reads the required info
        /// from registry
        /// </summary>
        /// <returns></returns>
        public static DayOfWeek GetFirstDayOfWeek()
        {
            object dowObj = null;
            string outlookVersionString = string.Empty;

            string regOutlook_OfficeKey = null;
            
            //if failed to read the setting: sunday for a hebrew UI, monday otherwise
            DayOfWeek defaultDay = (DayOfWeek)((System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag=="he-IL") ? 0:1);
            DayOfWeek outlookDay = defaultDay;
            try
            {
                //for closed outlook
                RegistryKey clasess = Registry.ClassesRoot.OpenSubKey(@"Outlook.Application");
                
                if (clasess != null && clasess.SubKeyCount > 0)
                {
                    RegistryKey curVer = clasess.OpenSubKey(@"CurVer");
                    if (curVer != null)
                    {
                        // The CurVer default value has the form name.number, e.g.
                        // "Outlook.Application.12", which becomes "12.0". A value that cannot be
                        // parsed gives "0.0".
                        outlookVersionString = curVer.GetValue(string.Empty) as string;

                        //for <value>.<value> verisons, the last number is the outlook office registry key version
                        if(!string.IsNullOrEmpty(outlookVersionString) && outlookVersionString.Contains("."))
                        {
                            int realNumber = 0;
                            int lastDotIndex = outlookVersionString.LastIndexOf('.');
                            if (lastDotIndex < outlookVersionString.Length - 1)
                            {
                                int.TryParse(outlookVersionString.Substring(lastDotIndex+1),out realNumber);
                            }
                            outlookVersionString = realNumber + ".0";
                        }
                    }
                }


                //HKCU\Software\Microsoft\Office\12.0\Outlook\Options\Calendar FirstDOW
                regOutlook_OfficeKey = string.Join(@"\", new string[] { key_usingOffice, outlookVersionString, key_firstDayOfWeek});
                try
                {
                    // A missing key makes OpenSubKey return null; the NullReferenceException is
                    // caught here and treated as "not found".
                    dowObj = Registry.CurrentUser.OpenSubKey(regOutlook_OfficeKey).GetValue("FirstDOW");
                }
                catch
                {
                    //key is not found in chosen hive
                    dowObj = null;
                }


                //reading the value succeeded, convert it to DOW
                outlookDay = (DayOfWeek)((dowObj == null) ? (int)defaultDay : (int)dowObj);
            }
            catch (System.Exception ex)
            {
                // otherwise, default day
                Log.ClientLog.Error("Failed to get first day of the week", ex);
                outlookDay = defaultDay;
            }

            return outlookDay;
        }

    }
}
