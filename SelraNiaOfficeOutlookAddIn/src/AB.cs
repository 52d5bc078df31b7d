/*
 * Gathers the add-in's shared constants: names given to worker threads, command bar face ids,
 * property-name strings, marker subjects and display labels. Most are compile-time consts.
 * ELLIPSYS and DELEGATE_FOLDER_FULL_PATH are static readonly and are computed once, by the type
 * initializer. The delegate folder path joins a fixed top segment with a localized resource
 * string, looked up for the culture of the thread that causes that initializer to run.
 */
using System;
using System.Text;
using System.Linq;
using SelraNia.Office.OutlookAddIn.UI.Resx;
using System.Threading;
using System.Globalization;

namespace SelraNia.Office.OutlookAddIn
{
	/// <summary>
	/// Constants and definitions used in SelraNia classes
	/// </summary>
    class THREAD_NAMES
    {
        public const string MAIN = "OL_MAIN";
        public const string REQUEST_QUEUE = "OL_REQUEST_Q";
        /// <summary>
        /// IpcInitializer names its worker thread with this value, and EndInit compares the current
        /// thread's name against it so that it never joins itself; both uses must keep reading this
        /// one constant.
        /// </summary>
        public const string IPC_INIT = "OL_IPC_INIT";
        public const string REFRESH_DELEGATES = "OL_REFRESH_DELEGATES";
        public const string GET_SETTINGS = "OL_GET_SETTINGS";
        public const string ITEM_LOADING = "OL_ITEM_LOAD";
        public const string GET_EXISTING_ITEMS = "OL_GET_EXISTING_ITEMS";
        public const string GET_NEW_ITEMS = "OL_GET_NEW_ITEMS";
        public const string CLEAR_EXPIRED_ITEMS = "OL_CLEAR_EXPIRED_ITEMS";
        public const string SYNC_TYPES = "OL_SYNC_TYPES";
    }
    /// <summary>
    /// Const members are inlined at each use site at compile time, so a changed value reaches other
    /// code only after that code is rebuilt; the two static readonly fields are instead computed at
    /// run time.
    /// </summary>
    class Consts
    {
        #region Buttons and FaceIDs

        // You can find the picture id's at http://support.microsoft.com/kb/200211
        internal const int OPEN_SEARCHES_MANAGER_BUTTON_FACEID = 25;
        internal const int OPEN_QUICK_SEARCHES_BUTTON_FACEID = 25;
        internal const int OPEN_REPORTS_MANAGER_BUTTON_FACEID = 461;
        internal const int SETTINGS_BUTTON_FACEID = 439;

        #endregion

        #region NPGResource String Formats

        /// <summary>
        /// Turns a culture name into a CultureInfo; an unknown name makes the CultureInfo
        /// constructor throw an ArgumentException.
        /// </summary>
        private static string BuildDelegateFolderPath(string cultureName)
        {
            return BuildDelegateFolderPath(new CultureInfo(cultureName));
        }

        private static string BuildDelegateFolderPath(CultureInfo ci)
        {
            // Joins the two segments with a backslash, so a localized string X gives ActionBox\X.
            // If the culture has no entry, ResourceManager falls back to the neutral resources. If
            // the name is missing everywhere, GetString returns null, which String.Join treats as
            // empty, giving ActionBox\.
            return String.Join(@"\", new String[]{ "ActionBox", 
                                                   MiscResx.ResourceManager.GetString("DelegatedAccounts", ci)});
        }

        #endregion

        #region String Constraints

        //Unicode string - '...' ellipsys
        public static readonly string ELLIPSYS = Char.ConvertFromUtf32(8230);

        #endregion

        #region Hidden Items

		//The subject of the concealed item that tells us we are working as a delegator
        internal const string HIDDENITEM_DELEGATOR_CONFIG = "Delegator Config Message";

		/// <summary>
		/// Fixed when the type initializer runs, using the current culture of the thread that
		/// triggers it; a later change of thread culture does not rebuild the path.
		/// </summary>
		internal static readonly string DELEGATE_FOLDER_FULL_PATH = BuildDelegateFolderPath(Thread.CurrentThread.CurrentCulture);

        #endregion

        #region Dummy Objects

		//Dummy Email guid
        internal static readonly string DUMMY_MAILITEM_SUBJECT = "{46E9D15A-0080-4537-8D51-E4F84E6D7DMY}";

		//Guid value for the refresh delegate message
		internal const string REFRESH_DELEGATE_GUID = "{961E6F6D-B442-4f6d-8455-F19F40CB1DLG}";

        #endregion


        #region Others

		// this attribute tell the ABToolbar class whether the getting started was installed through the registry or not
		internal const bool GETTING_STARTED_REGISTERED_IN_REGISTRY = false;

        internal const int MAX_TEMPLATE_DISPLAY_NAME = 20;

		//The menu position for SelraNia
		internal const int SELRANIA_MENU_POSITION = 5;

		#endregion

		#region User Properties

		internal const string USER_PROPERTY_NAME_NO_DATASET = "NO_DATASET";

		internal const string USER_PROPERTY_NAME_AB_ENTITY_ID = "ABMID";

		internal const string USER_PROPERTY_NAME_AB_USER_ID = "UserID"; //User object name

		internal const string USER_PROPERTY_NAME_AB_DELEGATOR_FULLNAME = "DELEGATOR_FULLNAME";

		internal const string USER_PROPERTY_NAME_AB_DELEGATOR_USER_ID = "DELEGATOR_USERID";

		internal const string USER_PROPERTY_NAME_AB_ENTITY_TYPE = "ABTYPE";

		internal const string USER_PROPERTY_NAME_ABACTIONS = "ABACTIONS";

		internal const string USER_PROPERTY_NAME_ABVERSION = "ABVERSION";

		internal const string USER_PROPERTY_NAME_AB_TIMESTAMP = "TimeStamp";

		internal const string USER_PROPERTY_NAME_AB_STATUS = "UserStatusValue";

		internal const string USER_PROPERTY_NAME_AB_REMINDER_TIME = "SelraNiaReminderTime";

		internal const string USER_PROPERTY_NAME_AB_HAS_REMINDER = "SelraNiaReminderSet";

		internal const string USER_PROPERETY_NAME_AB_CUSTOMFIELDS = "CustomFields";

		internal const string USER_PROPERETY_NAME_AB_TYPEVALUE = "TypeValue";

		internal const string USER_PROPERTY_NAME_AB_IS_QUICK_DOC = "IsQuickDoc";

		internal const string USER_PROPERTY_NAME_AB_TEMP_REPLY_TIME = "TempReplyTime";

		internal const string SELRANIA = "SelraNia";

		internal const string SELRANIA_WEBSITE_URL = "http://www.vendor-site.example/";

		/// <summary>
		/// In Office command bar captions the ampersand marks the following character as the access
		/// key.
		/// </summary>
		internal const string SELRANIA_MENU = "Action&Base";

        internal const string SELRANIA_FILTER = "SelraNia Filter";
        
        internal const string OUTLOOKNAME_STANDARD_COMMAND_BAR = "Standard";

        internal const string SELRANIA_TODAY = "AB Today";

        internal const string ACTIONBOX_MAILITEM_NAME = "ActionBox";

        internal const string MAPIFOLDER_NULL = "Parent folder is null. Happens when switching from cached to non-cached mode.";

		#endregion
	}
}
