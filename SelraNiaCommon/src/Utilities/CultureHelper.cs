using System.Globalization;
using System.Threading;
using SelraNia.Common.API;
using SelraNia.Common.Config;
using SelraNia.Common.Entities;

namespace SelraNia.Common.Utilities
{
    /// <summary>
    /// Culture of the current thread as the client shows dates and text: the user's language
    /// with the user's own short date pattern.
    /// </summary>
    public static class CultureHelper
    {
        /// <summary>
        /// True when dates are shown with their time (the UseDateTime setting).
        /// </summary>
        public static bool UseDateTime
        {
            get { return GlobalSettings.Logic.SettingsLogic.Read(SettingsKey.UseDateTime, false); }
        }

        public static CultureInfo CurrentCulture
        {
            get { return Thread.CurrentThread.CurrentCulture; }
        }

        public static string CurrentDatePattern
        {
            get { return CurrentCulture.DateTimeFormat.ShortDatePattern; }
        }

        public static string CurrentTimePattern
        {
            get { return CurrentCulture.DateTimeFormat.ShortTimePattern; }
        }

        public static string CurrentDateTimePattern
        {
            get { return CurrentDatePattern + " " + CurrentTimePattern; }
        }

        /// <summary>
        /// Two-letter ISO name of the UI language, e.g. "en".
        /// </summary>
        public static string IsoLanguageName
        {
            get { return Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName; }
        }

        public static bool RightToLeft
        {
            get { return Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft; }
        }

        /// <summary>
        /// The culture of the given language (e.g. "en-US"; empty keeps the current UI culture)
        /// with dateFormat as its short date pattern when one is given.
        /// </summary>
        public static CultureInfo BuildClientCultureInfo(string language, string dateFormat)
        {
            CultureInfo culture = string.IsNullOrEmpty(language)
                ? (CultureInfo)Thread.CurrentThread.CurrentUICulture.Clone()
                : new CultureInfo(language);
            if (!string.IsNullOrEmpty(dateFormat))
            {
                culture.DateTimeFormat.ShortDatePattern = dateFormat;
            }
            return culture;
        }

        /// <summary>
        /// Makes the built culture the thread's culture and UI culture.
        /// </summary>
        public static void SetCurrentCulture(string language, string dateFormat)
        {
            CultureInfo culture = BuildClientCultureInfo(language, dateFormat);
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        /// <summary>
        /// Applies the principal's date format to the thread's culture; setUICulture makes it the
        /// UI culture as well.
        /// </summary>
        public static void SetCurrentCulture(Principal principal, bool setUICulture)
        {
            CultureInfo culture = BuildClientCultureInfo(null, principal.DateFormat);
            Thread.CurrentThread.CurrentCulture = culture;
            if (setUICulture)
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }
    }
}
