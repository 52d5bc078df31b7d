using System;

namespace SelraNia.Client.Utilities.SupportTool.Prerequisites
{
    /// <summary>
    /// Checks that the Office primary interop assemblies matching the installed Outlook version are
    /// installed.
    /// </summary>
    internal class PiaChecker : BaseChecker
    {
        // PIA component IDs taken from http://support.microsoft.com/kb/316383

        public struct ComponentID
        {
            // PIA 11.0.0
            public const string Outlook11 = "{14D3E42A-A318-4D77-9895-A7EE585EFC3B}";
            public const string Word11 = "{1C8772BD-6E6F-4C9D-8FF8-B5EA072F86EF}";

            // PIA 12.0.0
            public const string Outlook12 = "{ED569DB3-58C4-4463-971F-4AAABB6440BD}";
            public const string Word12 = "{816D4DFD-FF7B-4C16-8943-EEB07DF989CB}";

            // PIA 11.0.0 has the same ID for standalone installation as for installation along with Excel 11.0.0
            public const string Excel11 = "{A1FE0698-609D-400F-BF10-F52238DD6475}";

            // PIA 12.0.0 has the same ID for standalone installation as for installation along with Excel 12.0.0
            public const string Excel12 = "{1ABEAF09-435F-47D6-9FEB-0AD05D4EF3EA}";

            // ID of PIA for Outlook installed with the app supporting the appropriate version
            public static string Outlook
            {
                get
                {
                    // The version is read once, so an Office change only takes effect after the
                    // process restarts.
                    switch (version)
                    {
                        // Version 0 gives an empty ID, which is still passed to CheckComponent by
                        // the Check methods.
                        case 0: // default, PIA not needed
                            return string.Empty;
                        case 11:
                            return Outlook11;
                        case 12:
                            return Outlook12;

                        // Any version other than 0, 11 or 12 throws NotSupportedException; the
                        // return after the switch is never reached.
                        default:
                            ThrowNotSupportedException();
                            break;
                    }

                    return null;
                }
            }

            // ID of PIA for Word installed with the app supporting the appropriate version
            public static string Word
            {
                get
                {
                    switch (version)
                    {
                        case 0: // default, PIA not needed
                            return string.Empty;
                        case 11:
                            return Word11;
                        case 12:
                            return Word12;

                        default:
                            ThrowNotSupportedException();
                            break;
                    }

                    return null;
                }
            }

            // ID of standalone PIA for Excel
            public static string Excel
            {
                get
                {
                    // The Excel PIA ID is chosen by the Outlook version, not by Excel's own
                    // version.
                    switch (version)
                    {
                        case 0: // default, PIA not needed
                            return string.Empty;
                        case 11:
                            return Excel11;
                        case 12:
                            return Excel12;

                        default:
                            ThrowNotSupportedException();
                            break;
                    }

                    return null;
                }
            }

            /// <summary>
            /// The Outlook version decides which PIA IDs are used for Outlook, Word and Excel
            /// alike.
            /// </summary>
            private static readonly int version = OfficeDetector.GetAppVersion(OfficeApplication.Outlook);

            private static void ThrowNotSupportedException()
            {
                // The message shows the detected major version, for example "Office 14 is not
                // supported."
                throw new NotSupportedException(string.Format("Office {0} is not supported.", version));
            }
        }

        public static bool CheckOutlook()
        {
            return CheckComponent(ComponentID.Outlook);
        }

        public static bool CheckWord()
        {
            return CheckComponent(ComponentID.Word);
        }

        public static bool CheckExcel()
        {
            return CheckComponent(ComponentID.Excel);
        }
    }
}
