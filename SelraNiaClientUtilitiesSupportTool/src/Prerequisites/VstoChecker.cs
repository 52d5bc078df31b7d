using System;

namespace SelraNia.Client.Utilities.SupportTool.Prerequisites
{
    // any use of VSTO functionality when VSTO 3.0 is not installed results in 
    // "Could not load file or assembly 'Microsoft.Office.Tools.Common, Version=1.2.0.0" exception, 
    // which would be just a beginning of further troubles

	internal class VstoChecker : BaseChecker
	{
        // VSTO 3.0 component IDs taken from http://support.microsoft.com/kb/320372

        public struct ComponentID
        {
            public const string Runtime = "{D2AC2FF1-6F93-40D1-8C0F-0E135956A2DA}";
            public const string LanguagePack = "{2E3A394E-C9BD-40C3-9990-BA7AF7C8B4AF}";
        }

        /// <summary>
        /// True when the VSTO runtime component is installed locally.
        /// </summary>
        public static bool CheckRuntime()
        {
            return CheckComponent(ComponentID.Runtime);
        }

        /// <summary>
        /// True when the VSTO language pack component is installed locally.
        /// </summary>
        public static bool CheckLanguagePack()
        {
            return CheckComponent(ComponentID.LanguagePack);
            
        }
    }
}
