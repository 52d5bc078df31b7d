/*
 * Keeps the signed-in user's settings dataset, account id and culture for the client process, and
 * serves per-user settings, delegate lists, task defaults and reminder dates from them.
 * GetUserSettings(bool) fills _userSettings from local storage and cache or from UserAPI, and
 * records the account id. RefreshCulture turns the settings' UI language and date format into the
 * thread and process culture. Both steps signal a ManualResetEvent, so threads parked in
 * BlockWhileAccountIDUnknown or BlockWhileCultureUnknown wake up. Settings updates go to the
 * server, refresh the culture and are cached again. Several lookups are sent to DashboardHandler
 * as key/value requests whose "Key" entry names the operation.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using System.Web.Services.Protocols;

using SelraNia.Client.Common.Cache;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.View;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Process.Helpers;
using SelraNia.Client.Process.Managers;
using SelraNia.Client.Process.Services;
using SelraNia.Client.Process.UserResolver;
using SelraNia.Client.Web;
using SelraNia.Client.Web.HttpHandlers;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

using SelraNia.Client.Common;
using SelraNia.Client.Common.Utils;

#endregion

namespace SelraNia.Client.Process.RemoteObjects
{

	/// <summary>
	/// Holds per-process user state. The account id and the current culture are written by loading
	/// code and read by waiting threads through the two wait handles.
	/// </summary>
	public class DelegateAgentHandler : BaseHandler, IDelegateAgent
	{

		private const string SETTINGS_FILE_NAME = "UserSettings.xml";

		private const string TEMP_FOLDER_NAME = "Temp";

		private const string DEFAULT_PRODUCT_NAME = "SelraNia";

		/// <summary>
		/// In milliseconds: 120000 ms is two minutes, passed to WaitOne by
		/// BlockWhileAccountIDUnknown.
		/// </summary>
		private const int VALID_ACCOUNT_WAIT_TIMEOUT = 120000;

		/// <summary>
		/// Two minutes in milliseconds, the wait limit for BlockWhileCultureUnknown.
		/// </summary>
		private const int VALID_CULTURE_WAIT_TIMEOUT = 120000;

		/// <summary>
		/// this client User accountId
		/// </summary>
		private long _accountId = 0;

		/// <summary>
		/// this client selected user accountId and settings
		/// </summary>
		private CSettingsDataSet _userSettings;

		/// <summary>
		/// Read and written only through NotifyLoaded.
		/// </summary>
		private bool _isABAPILoaded;

		/// <summary>
		/// Null until RefreshCulture applies a user language through SetCurrentCulture.
		/// IsCultureSet tests this field, and GetCurrentCulture falls back to the process culture
		/// while it is null.
		/// </summary>
		private CultureInfo _currentCultureInfo;

		/// <summary>
		/// Set by SetAccountId and also by HandleConnectionStatusChanged when the connection drops.
		/// A signaled handle therefore does not prove the id is valid, which is why BlockThread
		/// checks again after waking. Nothing here resets it, so once set, every later wait returns
		/// at once.
		/// </summary>
		private readonly ManualResetEvent _accountIdWaitHandle;

		/// <summary>
		/// Signaled by SetCurrentCulture or by a connection drop. Like the account handle, it is
		/// never reset here.
		/// </summary>
		private readonly ManualResetEvent _cultureWaitHandle;

		public DelegateAgentHandler()
		{
			// Both handles start unsignaled, so waiters block until a value arrives or the
			// connection changes.
			_accountIdWaitHandle = new ManualResetEvent(false);
			_cultureWaitHandle = new ManualResetEvent(false);
		}

		#region Boolean setters and getters

		private bool AccountIdValid
		{
			// Zero is the "unknown account" marker. Any non-zero id counts as valid.
			get { return _accountId != 0; }
		}

		/// <summary>
		/// Method form of AccountIdValid, so it can be wrapped in a BoolDelegate for BlockThread.
		/// </summary>
		private bool IsAccountIdValid()
		{
			return AccountIdValid;
		}

		private bool IsCultureSet()
		{
			return _currentCultureInfo != null;
		}

		#endregion

		#region String setters and getters

		/// <summary>
		/// Used only as the StringDelegate that logs the value once a wait succeeds.
		/// </summary>
		private string GetAccountId()
		{
			return _accountId.ToString();
		}

		private string GetCultureInfoString()
		{
			// Gives readable log text instead of a null reference when no culture has been chosen.
			if (_currentCultureInfo == null)
			{
				return "NULL";
			}
			return _currentCultureInfo.ToString();
		}

		#endregion

		#region Interface Methods

		public CultureInfo InitDelegateAgent()
		{
			// Stays null if anything below throws before the first assignment, for example when
			// GetUserSettings finds no settings at all. The caller then receives null.
			CultureInfo ci = null;
			try
			{
				// set current culture
				_userSettings = null;
				// Clearing _userSettings first makes the reload rebuild it from storage or the
				// server, not reuse the old instance. GetUserSettings throws if neither source
				// yields settings.
				GetUserSettings(false);

				CultureInfo initCi;
				ci = initCi = RefreshCulture();
				// A neutral culture such as "fr" carries no region and cannot serve as a
				// formatting culture, so CurrentCulture falls back to the client settings
				// language. initCi keeps the user's own culture, even a neutral one, for the UI
				// culture.
				if (ci == null || (ci.CultureTypes & CultureTypes.NeutralCultures) != 0)
				{
					ci = CultureInfo.GetCultureInfo(SelraNiaIpcProcess.ClientSettings.UI.Language);
				}
				if (initCi == null) initCi = ci;

                try
                {
                    Thread.CurrentThread.CurrentCulture = ci;
                }
                catch (NotSupportedException)
                {
                    // Fallback for a culture the thread refuses as CurrentCulture. The configured
                    // client language is used instead.
                    Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(SelraNiaIpcProcess.ClientSettings.UI.Language);
                }

				// The UI culture gets the refreshed culture unchanged. Only when the refresh
				// returned null does it take the formatting culture chosen above.
				Thread.CurrentThread.CurrentUICulture = initCi;
			}
			catch (Exception exc)
			{
				Log.ClientLog.Error("Error occured on 'InitDelegateAgent'.", exc);
			}
			return ci;
		}
			
		private void SetAccountId(long accountId)
		{
			// The value is stored before Set, so a thread woken by the handle reads the new id,
			// not zero.
			_accountId = accountId;

			_accountIdWaitHandle.Set();
		}

		private CultureInfo BuildCultureInfo(string language, string dateFormat)
		{
			// Combines the language name and the date format pattern into one CultureInfo through
			// the process helper.
			return SelraNiaIpcProcess.BuildCultureInfo(language, dateFormat);
		}

		private void SetCurrentCulture(CultureInfo ci)
		{
			// Assigned before signaling, so woken waiters see a non-null culture in IsCultureSet.
			_currentCultureInfo = ci;

			_cultureWaitHandle.Set();
		}

		#endregion

		#region DelegateAgent Members

		/// <summary>
		/// Get the settings of a mention user 
		/// </summary>
		/// <param name="userID"></param>
		/// <returns></returns>
		public CSettingsDataSet this[long userID]
		{
			get
			{
				// Null while the account id is unknown, even if the cache holds this user's
				// settings.
				CSettingsDataSet ret = null;
				if (AccountIdValid)
					ret = CacheAccessor.GetEntity<CSettingsDataSet>(userID, false);

				return ret;
			}
		}

		public CultureInfo GetCurrentCulture
		{
			get 
			{ 
				// Before a user language is applied, the process-wide user culture is returned.
				// UserSelectedCulture exposes the raw field, which may be null.
				if (_currentCultureInfo == null)
				{
					return SelraNiaIpcProcess.UserCultureInfo;
				}
				return _currentCultureInfo;
			}
		}

		public CultureInfo UserSelectedCulture
		{
			get { return _currentCultureInfo; }
		}

		public SortedList<string, long> MyDelegates
        {
            get
            {
                // Maps delegate display name to principal id. SortedList keys must be unique, so
                // two rows with the same Name make Add throw ArgumentException.
                var ret = new SortedList<string, long>();
                if (_userSettings == null)
                    GetUserSettings(false);

                if (_userSettings != null)
                {
                    foreach (var row in _userSettings.MyDelegates)
                    {
                        ret.Add(row.Name, row.PrincipalID);
                    }
                }
                return ret;
            }
        }

		public SortedList<string, long> DelegateOf
        {
            get
            {
                // Same lazy load and unique-name rule as MyDelegates, but filled from the
                // DelegateOf rows.
                var ret = new SortedList<string, long>();
                if (_userSettings == null)
                    GetUserSettings(false);

                if (_userSettings != null)
                {
                    foreach (CSettingsDataSet.DelegateOfRow row in _userSettings.DelegateOf)
                    {
                        ret.Add(row.Name, row.PrincipalID);
                    }
                }
                return ret;
            }
		}
		
		public SortedList<long, string> DelegateOfList
        {
            get
            {
                // Keyed by PrincipalID, so IsDelegate can look up by id. A duplicate id makes Add
                // throw.
                var ret = new SortedList<long, string>();
                if (_userSettings == null)
                    GetUserSettings(false);

                if (_userSettings != null)
                {
                    foreach (CSettingsDataSet.DelegateOfRow row in _userSettings.DelegateOf)
                    {
                        ret.Add(row.PrincipalID,row.Name);
                    }
                }
                return ret;
            }
		}

		public long UserAccountId
		{
			get
            {
				// A lazy load may find the id in storage (ReadUserSettings) or from the server's
				// default account settings. Either path goes through SetAccountId.
				if (!AccountIdValid)
                {
					GetUserSettings(false);
					if (!AccountIdValid)
                    {
						// Reached when loading returned normally but never produced a non-zero id.
						// GetUserSettings may throw its own exception before this point.
						throw new ApplicationException("Account not authenticated.");
					}
				}

				return _accountId;
			}
		}

		public bool NotifyLoaded
		{
			// The debugger steps over this getter.
			[System.Diagnostics.DebuggerNonUserCode] get { return _isABAPILoaded; }
			set { _isABAPILoaded = value; }
		}

		public int ReminderSelfTasksFromMeHours
		{
			get
            {
				var ret = 0;
				// Unlike the delegate lists, this does not load settings. It returns 0 when
				// nothing is loaded or the column is null.
				if (_userSettings != null &&
					!_userSettings.Documents[0].IsReminderSelfTasksFromMeHoursNull())
                {
					ret = _userSettings.Documents[0].ReminderSelfTasksFromMeHours;
                }
				return ret;
			}
		}

		public int ReminderRecipientHours
		{
			get
            {
				var ret = 0;
				// Same rule as ReminderSelfTasksFromMeHours: 0 unless settings are loaded and the
				// column has a value.
				if (_userSettings != null &&
					!_userSettings.Documents[0].IsReminderRecipientHoursNull())
                {
					ret = _userSettings.Documents[0].ReminderRecipientHours;
                }
				return ret;
			}
		}

		public CultureInfo RefreshCulture()
		{
			bool cultureChanged;
			return RefreshCulture(out cultureChanged);
		}

		public CultureInfo RefreshCulture(out bool cultureChanged)
		{
			// Set to true whenever the settings carry a language, even if it equals the current
			// one. No comparison with the old culture is made.
			cultureChanged = false;
			CultureInfo oldCi = SelraNiaIpcProcess.UserCultureInfo;
			// Returned unchanged when no user language is stored, so callers still get a usable
			// culture.
			CultureInfo ci = Thread.CurrentThread.CurrentUICulture;
			try
			{
				if (_userSettings != null &&
					!_userSettings.UI[0].IsLanguageNull())
				{
					// Marked before the culture is built. If BuildCultureInfo then throws, the
					// flag stays true while the culture keeps its old value.
					SelraNiaIpcProcess.IsUserCultureInfoInitialized = true;
					cultureChanged = true;

					string userLanguage = _userSettings.UI[0].Language;
					string userDateFormat = _userSettings.UI[0].DateFormat;
					ci = BuildCultureInfo(userLanguage, userDateFormat);

					Thread.CurrentThread.CurrentUICulture = ci; //First, in case oldCi is the same as ci
					SelraNiaIpcProcess.UserCultureInfo = ci;
					// Signals the culture wait handle, releasing any thread in
					// BlockWhileCultureUnknown.
					SetCurrentCulture(ci);
					Log.ClientLog.Info("Culture updated.");
				}
			}
			catch (Exception exc)
			{
				// Errors only get logged. The return value is whatever ci held when the exception
				// occurred.
				Log.ClientLog.Error(exc.Message, exc); //continue 
			}
			return ci;
		}

		/// <summary>
		/// Get the email of the user by its ID.
		/// First try to get from prefetched settings,
		/// If fail going to remote
		/// </summary>
		/// <param name="userID"></param>
		/// <returns></returns>
        public string GetUserEmail(long userID)
        {
            // Stays empty when the account is unknown, the user's settings are not cached, or
            // UserDetails has no rows.
            var ret = string.Empty;
            var settings = this[userID];
            if (settings != null && settings.UserDetails.Rows.Count > 0)
			{
				try
				{
					// A typed DataSet column throws when its value is DBNull. That exception is
					// what sends the lookup to the dashboard.
					ret = settings.UserDetails[0].PrimaryEmail;
				}
				catch (Exception exp)
				{
					Log.ClientLog.Error("Failed getting user email for user " + userID.ToString() + " trying the dashboard...", exp);
					try
					{
						// Second source: a "GetUserEmail" dashboard request by user id. If that
						// fails too, the result is empty.
						ret = this.GetEmailByID(userID);
					}
					catch (Exception)
					{
						Log.ClientLog.Error("Failed getting user email for user " + userID.ToString() + " even from dashboard!!!", exp);
						ret = string.Empty;
					}
				}
            }

            return ret;
        }

		public string UserName
		{
			get
            {
				var ret = string.Empty;
				// Empty until settings are loaded and contain a UserDetails row. This getter does
				// not load anything.
				if (_userSettings != null && _userSettings.UserDetails.Count > 0)
                {
					ret = _userSettings.UserDetails[0].Name;
                }
				return ret;
			}
		}

		public string DateFormat
		{
            get 
            {
                // Empty text when nothing is loaded, which ShortDateFormat splits into a single
                // empty part.
                return _userSettings == null ?
                    "" :
                    _userSettings.UI[0].DateFormat;
            }
        }
		
		public string ShortDateFormat
        {
			// Keeps the text before the first space. For example "dd/MM/yyyy HH:mm" gives
			// "dd/MM/yyyy", and a format without a space is returned whole.
			get { return DateFormat.Split(' ')[0];}
		}

		public bool IsDelegate(long userID)
		{
			// Builds the full DelegateOfList on each call, which may trigger a settings load.
			if (DelegateOfList.ContainsKey(userID))
				return true;
			else
				return false;
		}

		public string DefaultLanguage(long userID)
        {
            // Starts from the client configuration language. A non-null language in the user's UI
            // row replaces it.
            var ret = SelraNiaIpcProcess.ClientSettings.UI.Language;
            var settings = this[userID];
            if (settings != null)
            {
                ret = settings.UI[0].IsLanguageNull() ? ret : settings.UI[0].Language;
            }

            return ret;
        }

		public bool DefaultTaskCopySubjectFromParent(long userID)
        {
            var ret = false;
            // Id 0 returns false without reading settings. Any other id reads Documents[0] of the
            // cached settings directly.
            if (userID != 0)
            {
                // The settings store the negative ("don't copy"), so the value is inverted: a
                // stored false gives true.
                ret = !(this[userID].Documents[0].TaskDontCopySubjectFromParent);
            }

            return ret;
        }

		public bool DefaultTaskOwnerCanReject(long userID)
        {
            var ret = false;
            // Same pattern as the other defaults: id 0 gives false, otherwise the stored flag is
            // returned as is.
            if (userID != 0)
            {
                ret = this[userID].Documents[0].TaskOwnerCanReject;
            }

            return ret;
        }

		public bool DefaultTaskOwnerCanEditCC(long userID)
        {
            var ret = false;
            if (userID != 0)
            {
                ret = this[userID].Documents[0].TaskOwnerCanEditCC;
            }

            return ret;
        }

		public bool DefaultTaskOwnerCanForward(long userID)
        {
            var ret = false;
            if (userID != 0)
            {
                ret = this[userID].Documents[0].TaskOwnerCanForward;
            }

            return ret;
        }

		public bool DefaultTaskOwnerCanClose(long userID)
        {
            var ret = false;
            if (userID != 0)
            {
                ret = this[userID].Documents[0].TaskOwnerCanClose;
            }

            return ret;
        }

        public bool TaskCopySubjectFromParent(long userID)
        {
            var ret = false;
            // Same computation as DefaultTaskCopySubjectFromParent: the inverted "don't copy"
            // flag, or false for id 0.
            if (userID != 0)
            {
                ret = !(this[userID].Documents[0].TaskDontCopySubjectFromParent);
            }

            return ret;
        }

		/// <summary>
		/// Retrieve user defined default task template
		/// </summary>
		/// <param name="userID"></param>
		/// <returns></returns>
        public long DefaultTaskTemplate(long userID)
        {
            var ret = 0L;
            var settings = this[userID];
            // Returns 0 when settings are unavailable. The guard tests the UserDetails rows, and
            // the value is then read from Documents.
            if (settings != null && settings.UserDetails.Rows.Count > 0)
            {
				ret = settings.Documents[0].TaskTemplate;
            }

            return ret;
        }

		public bool UseHTMLEditing(long userID)
		{
			var ret = false;
            var settings = this[userID];
            if (settings != null && settings.UserDetails.Rows.Count > 0)
            {
				try
				{
					// False is kept when the column is null, the settings are missing, or reading
					// them throws. The exception is swallowed.
					if (!settings.UI[0].IsUseHTMLEditorNull())
					{
						ret = settings.UI[0].UseHTMLEditor;
					}
				}
				catch {}
            }
			return ret;
		}

		public virtual CSettingsDataSet.FavoriteTemplatesDataTable GetFavoriteTemplatesTableFromSettings(long userID)
		{
			// Multi returns the settings' own table, not a filtered copy.
			return this.GetFavoriteTemplatesTableFromSettings(userID, DocTypeEnum.Multi);
		}

		/// <summary>
		/// For Multi, this returns the settings' own table, so changes made by the caller go
		/// straight into the settings. For any other type, it returns a detached copy of the
		/// matching rows. AcceptChanges leaves the rows of that copy in the unchanged state.
		/// </summary>
		public virtual CSettingsDataSet.FavoriteTemplatesDataTable GetFavoriteTemplatesTableFromSettings(long userID, DocTypeEnum docType)
		{
			var mySettings = GetSettingsByUser(userID);
			var retVal = mySettings.FavoriteTemplates;
			if (docType != DocTypeEnum.Multi)
			{
				retVal = new CSettingsDataSet.FavoriteTemplatesDataTable();
				// The enum's integer value becomes the row filter. A value of 2, for example,
				// gives "DocType=2".
				var rows = mySettings.FavoriteTemplates.Select("DocType=" + ((int)docType).ToString());
				for (var rowIdx = 0; rowIdx < rows.Length; rowIdx++)
				{
					// ImportRow copies each row into the new table, so edits to the copy do not
					// reach the settings.
					retVal.ImportRow(rows[rowIdx]);
				}
				retVal.AcceptChanges();
			}

			return retVal;
		}

		public virtual CSettingsDataSet GetSettingsByUser(long userID)
		{
			return GetUserSettings(userID, false); // if needed
		}

		[Obsolete("Not in use due to new storage implementation", true)]
		public void WriteUserSettingsToFileSystem(long userID)
		{
			if (userID == this.UserAccountId)
			{
				WriteExistingSettingsToFile();
			}
			else
			{
				SaveDelegatesSettings();
			}
		}

		[Obsolete("Not in use due to new storage implementation", true)]
		public void WriteUserSettingsToFileSystem(bool forceDownload)
		{
			WriteUserSettings(forceDownload);
		}

		/// <summary>
		/// Returns 0 when the lookup finds no user or the request failed.
		/// </summary>
		public long GetUserAccountID(string userEmail)
        {
            long[] usersAccountIDs;
            // A one-element batch through the plural lookup.
            usersAccountIDs = GetUsersAccountID(new string[] { userEmail });
            if (usersAccountIDs == null || usersAccountIDs.Length == 0)
                return 0;
            else
                return usersAccountIDs[0];
        }

		public long[] GetUsersAccountID(string[] userEmails)
        {
            long[] ret = null;
            PrincipalDataSet principalDataSet = null;
            try
            {
                // UserAccountId throws if the account is not authenticated. That exception is not
                // caught here.
                principalDataSet = UserAPI.Instance.UsersByEmails(this.UserAccountId, userEmails);
            }
            catch (SoapException soapExp)
            {
                HandleSoapException(soapExp);
            }

            // Null when the SOAP call failed and HandleSoapException returned.
            if (principalDataSet != null)
            {
                // One id per returned ABUsers row, in the server's row order. The count need not
                // match the number of emails sent.
                ret = new long[principalDataSet.ABUsers.Rows.Count];
                for (int i = 0; i < principalDataSet.ABUsers.Rows.Count; i++)
                {
                    ret[i] = principalDataSet.ABUsers[i].PrincipalID;
                }
            }

            return ret;
        }

		public void RefreshUserData(long userID)
		{
			// Get new data from server
			CacheAccessor.GetEntity<CSettingsDataSet>(userID,true);
        }

		public bool CreateGroupWithMembers(long accountID, string groupName, string groupMail, List<string> membersMails)
        {
            bool ret = false;
            try
            {
                // Sent with the current UserAccountId. False is returned if the SOAP call fails.
                ret = UserAPI.Instance.CreateGroupWithMembers(this.UserAccountId, groupName, groupMail, membersMails.ToArray());
            }
            catch (SoapException soapExp)
            {
                HandleSoapException(soapExp);  
            }
            return ret;
        }

		public string GetUserName(long userID)
		{
			// Dashboard request naming the "GetUserName" operation and the user id. The reply
			// string is returned unchanged.
			return DashboardHandler.GetResponse(
				new List<KeyValue> { 
					new KeyValue { Key = "Key", Value = "GetUserName" },
					new KeyValue { Key = "UserID", Value = userID.ToString() }
				});
		}

		public CSettingsDataSet GetUserSetting()
        {
            // Unlike the other lazy loads, this one forces a server download when nothing is
            // loaded yet.
            if (_userSettings == null)
            {
                GetUserSettings(true);
            }
            return _userSettings;
        }

		public void GetUserSettings(bool forceDownload)
		{
			CSettingsDataSet ds = null;
			// A local read is tried only when no download is forced. Settings without Documents
			// rows count as missing.
			if (!forceDownload)
			{
				ds = ReadUserSettings();
				if (ds != null && ds.Documents.Count == 0)
				{
					ds = null;
				}
			}
			if (ds == null)
			{
				try
				{
					// The result is assigned before its id is read. If UserDetails is empty, the
					// indexer throws into the catch below, yet ds stays set and is still merged.
					ds = UserAPI.Instance.GetDefaultAccountSettings();
					long userId = ds.UserDetails[0].PrincipalID;
			
				// A zero id leaves the account unknown and skips caching, but the settings are
				// still merged below.
				if (userId != 0)
				{
						SetAccountId(userId);
						SelraNiaIpcProcess.UserAccountID = userId;
						// put it in cache
						CacheHelper<CSettingsDataSet>.CacheEntity(this._accountId, ds);
					}
				}
				catch (WebException webExp)
				{
					Log.ClientLog.Error("Error occured on getting userSettings. Reason: Remote server unavailable (network problem).", webExp);
				}
				catch (Exception exc)
				{
					Log.ClientLog.Error("Error occured on getting userSettings.", exc);
				}
			}

			if (ds != null)
			{
				// An existing dataset is refilled in place, so references already held to
				// _userSettings see the new rows.
				if (_userSettings == null)
					_userSettings = new CSettingsDataSet();
                Log.ClientLog.Debug("Setting user settinng to _userSettings 3");
				// Clear then Merge replaces the contents instead of layering them. AcceptChanges
				// marks every row unchanged.
				_userSettings.Clear();
				_userSettings.Merge(ds);
				_userSettings.AcceptChanges();
			}
			// Thrown only when no load has ever succeeded. A failed download keeps an earlier
			// dataset and does not throw.
			if (_userSettings == null)
			{
				throw new Exception("Failed get userSettings.");
			}
		}
		
		private void SaveDelegatesSettings()
        {
        }

		internal bool ExistsForOffline(long userID)
		{
			throw new ApplicationException("ExistsForOffline method");
		}

		#endregion Interface Methods

            /// <summary>
            /// Returns MinValue when the due date is MinValue, the settings or their UserDetails
            /// rows are missing, the column is null, or the stored number is 0.
            /// </summary>
            public DateTime GetDefaultReminderDate(long userID, DateTime dueDate, DefaultReminderType defaultReminderType)
        {
            if (dueDate == DateTime.MinValue)
                return DateTime.MinValue;

            var settings = this[userID];
            if (settings != null && settings.UserDetails.Rows.Count > 0)
            {
                // The Documents column is chosen by the enum member's name. A non-numeric value
                // makes Convert throw.
                var val = settings.Documents[0][defaultReminderType.ToString()];
                if (val != DBNull.Value)
                {
                    var days = Convert.ToInt32(val.ToString());
                    if (days != 0)
                    {
                        // The number fills the hours argument of TimeSpan. A value of 30 and a due
                        // time of 09:00 give 03:00 on the previous day.
                        var reminderDate = dueDate.Subtract(new TimeSpan(days, 0, 0));
                        // The time of day is dropped and set to 12:00. The example above becomes
                        // 12:00 on the day before the due date.
                        return new DateTime(reminderDate.Year, reminderDate.Month, reminderDate.Day, 12, 0, 0, 0);
                    }
                }
            }

            return DateTime.MinValue;
        }

		#region IDelegateAgent Members

		#region User Settings Path Methods

		public string SettingsPath
        {
			// The settings file is named "UserSettings.xml" inside the product folder.
			get { return Path.Combine(this.ApplicationDataPath, SETTINGS_FILE_NAME); }
		}
		
		public string ApplicationDataPath
        {
			get
            {
				// The per-user application data folder joined with the product folder name.
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), DEFAULT_PRODUCT_NAME);
			}
		}
		
		public string TempFolderPath
        {
			get { return Path.Combine(this.ApplicationDataPath, TEMP_FOLDER_NAME); }
		}

		#endregion

		internal CSettingsDataSet ReadUserSettings()
		{
			CSettingsDataSet ret = null;
			// The stored account id defaults to 0 when absent, which leaves the settings null.
			long userId = StorageManager.Instance.Read<long>("AccountID", 0L);
			if (userId != 0L)
			{
				// The account id is recorded, and its waiters released, even when the cache then
				// returns no settings for it.
				SetAccountId(userId);
				ret = CacheHelper<CSettingsDataSet>.GetEntity(userId, false);
			}
			return ret;
		}

		#region ReadUserSettingsFile

		private static void deleteUserSettingsFile(string settingsFileName, Exception exp)
		{
			try
			{
				// Logs the cause before deleting the file. A failed delete is only logged.
				Log.ClientLog.Error("Failed reading settings file. Deleting it.\n" +
					(exp == null ? "" : exp.ToString()));
    			File.Delete(settingsFileName);
			}
			catch (Exception exc)
			{
				Log.ClientLog.Error("Failed deleting illegal settings file. Please remove it manually." + exc);
			}
		}

		#endregion

		[Obsolete("Not in use due to new storage implementation", true)]
		private void WriteUserSettings(bool forceDownload)
		{
			if (this._userSettings != null)
			{
				// Writes whatever is loaded. Only when nothing is loaded and a download is forced
				// are the settings fetched instead.
				WriteExistingSettingsToFile();
			}
			else if (forceDownload)
			{
				GetUserSettings(true);
			}
		}

		[Obsolete("Not in use due to new storage implementation", true)]
		public virtual void WriteExistingSettingsToFile()
		{
			string sFileName = SettingsPath;
			string sDir = System.IO.Path.GetDirectoryName(sFileName);
			try
			{
				lock (this._userSettings)
				{
					// The product folder may not exist yet, and WriteXml does not create
					// directories.
					if (!Directory.Exists(sDir))
						Directory.CreateDirectory(sDir);
					this._userSettings.WriteXml(sFileName);
				}
			}
			catch (Exception exc)
			{
				// Write failures are logged at debug level and not rethrown.
				Log.ClientLog.Debug("Error Occured. WriteUserSettings --> failed write to disk", exc);
			}
		}

		public string ProcessManagerOf(long accountID)
		{
			Log.ClientLog.DebugFormat("Get ProcessManagerOf accountID: {0}", accountID);
			// Dashboard "ProcessManagerOf" request. The raw reply is logged and returned.
			string retval = DashboardHandler.GetResponse(
				new List<KeyValue> { 
					new KeyValue { Key = "Key", Value = "ProcessManagerOf" },
					new KeyValue { Key = "UserID", Value = accountID.ToString() }
				});

			Log.ClientLog.DebugFormat("Get ProcessManagerOf templateIDs: {0}", retval);
			return retval;
		}

		/// <summary>
		/// Retrieves all users delegated by user with principalID.
		/// </summary>
		/// <param name="accountID"></param>
		/// <param name="principalID"></param>
		/// <returns></returns>
		public EntityNameDataSet GetDelegatedUsers(long accountID, long principalID)
		{
			// Direct pass-through. SOAP errors are not handled here.
			return UserAPI.Instance.GetDelegatedUsers(accountID, principalID);
		}

		/// <summary>
		/// Retrieves the users that could delegate the user with principalID.
		/// </summary>
		/// <param name="accountID"></param>
		/// <param name="principalID"></param>
		/// <returns></returns>
		public EntityIDDataSet GetDelegates(long accountID, long principalID)
		{
			// Direct pass-through with no exception handling.
			return UserAPI.Instance.GetDelegates(accountID, principalID);
		}

		public CEntityList GetFavoriteSearches(long userID)
        {
            var ret = new CEntityList();

            // Each favorite search becomes a list row with fixed rights: usable, editable and
            // shareable, but not deletable.
            foreach (var row in this[userID].FavoriteSearches)
            {
                var entityRow = ret.List.NewListRow();
                entityRow.Name = row.Name;
                entityRow.TStamp = row.TStamp;
                entityRow.EntityID = row.SearchID;

                entityRow.CanDelete = false;
                entityRow.CanEdit = true;
                entityRow.CanSetRight = true;
                entityRow.CanUse = true;
                entityRow.IsFavorite = true;
                entityRow.IsActive = true;

                ret.List.AddListRow(entityRow);
            }

            return ret;
        }

		public CEntityList GetFavoriteReports(long userID)
        {
            var ret = new CEntityList();

            // Same mapping as GetFavoriteSearches, using ReportID as the entity id.
            foreach (var row in this[userID].FavoriteReports)
            {
                var entityRow = ret.List.NewListRow();
                entityRow.Name = row.Name;
                entityRow.TStamp = row.TStamp;
                entityRow.EntityID = row.ReportID;

                entityRow.CanDelete = false;
                entityRow.CanEdit = true;
                entityRow.CanSetRight = true;
                entityRow.CanUse = true;
                entityRow.IsFavorite = true;
                entityRow.IsActive = true;

                ret.List.AddListRow(entityRow);
            }

            return ret;
        }

		public CSettingsDataSet UpdateSettingsNoInvokeToMainThread(long accountID, CSettingsDataSet settings)
        {
            try
            {
                // The server's reply replaces the _userSettings reference, unlike GetUserSettings,
                // which merges into the existing instance.
                _userSettings = UserAPI.Instance.UpdateSettings(accountID, settings);
                Log.ClientLog.Debug("Setting user settinng to _userSettings 1");
                
                bool cultureChanged;
                RefreshCulture(out cultureChanged);
                // True whenever the new settings carry a language. Connection state and pooled
                // views are then refreshed to match.
                if(cultureChanged)
                {
					ConnectionManager.Instance.UICultureChanged();
					ViewMap.CleanViewPool();
                }

                // The settings passed in are cached, not the server's reply. On failure, the
                // previous _userSettings is returned.
                CacheHelper<CSettingsDataSet>.CacheEntity(accountID, settings);
            }
            catch (SoapException soapExp)
            {
                HandleSoapException(soapExp);
            }
            catch (WebException webExp)
            {
                HandleWebException(webExp, null);
            }
            return _userSettings;
		}

		/// <param name="userID">accountID of current user, if changed to another user, only this user values will be updated</param>
		public CSettingsDataSet UpdateSettings(long accountID, CSettingsDataSet settings, long userID)
        {
            try
            {
                // As in UpdateSettingsNoInvokeToMainThread, but a language change also informs the
                // process and may write the local file.
                _userSettings = UserAPI.Instance.UpdateSettings(accountID, settings);
                Log.ClientLog.Debug("Setting user settinng to _userSettings 2");

                bool cultureChanged;
                CultureInfo ci = RefreshCulture(out cultureChanged);
                if(cultureChanged)
				{
					ConnectionManager.Instance.UICultureChanged();
					SelraNiaIpcProcess.UICultureInfoChanged(ci);
					try
					{
                        //only write user's setting to local file
                        if(_userSettings.UserDetails[0].PrincipalID == userID)
                        {
                            // Written only when the returned settings belong to userID, and only
                            // if the culture changed.
                            UserSettingsUtil userSettingsUtil = new UserSettingsUtil();
                            userSettingsUtil.WriteSettingsToLocalFile(_userSettings);
                        }
					}
					catch (Exception exc)
					{
						Log.ClientLog.Error(exc.Message, exc);
					}
				}

				// The settings passed in are cached under accountID. Failures below leave
				// _userSettings at its previous value.
				CacheHelper<CSettingsDataSet>.CacheEntity(accountID, settings);
			}
			catch (SoapException soapExp)
			{
				HandleSoapException(soapExp);
			}
			catch (WebException webExp)
			{
				HandleWebException(webExp, null);
			}
			return _userSettings;
		}

		public CSettingsDataSet GetUserSettingsByDlegateID(long userID)
        {
            // Same result as the indexer: null while the account id is unknown.
            return this[userID];
        }

		/// <summary>
		/// retrieves the settings of the user by it's userID
		/// </summary>
		/// <param name="userID"></param>
		/// <returns></returns>
		public CSettingsDataSet GetUserSettings(long userID, bool forceDownload)
		{
			CSettingsDataSet ret = CacheHelper<CSettingsDataSet>.GetEntity(userID, forceDownload);
			// Only results for the signed-in user, matched by PrincipalID, are copied into
			// _userSettings. Settings of delegates are returned without touching it.
			if (ret != null && _userSettings != null && ret.UserDetails[0].PrincipalID == _userSettings.UserDetails[0].PrincipalID)
			{
				_userSettings.Clear();
				_userSettings.Merge(ret);
				_userSettings.AcceptChanges();
				// Only forced downloads are also saved to the local file. A save failure is logged
				// and the call goes on.
				if (forceDownload)
				{
					try
					{
						UserSettingsUtil userSettingsUtil = new UserSettingsUtil();
						userSettingsUtil.WriteSettingsToLocalFile(_userSettings);
					}
					catch (Exception)
					{
						Log.ClientLog.Error("Failed saving user settings to bin file in appdata for user " + ret.UserDetails[0].PrincipalID);
					}
				}
			}
			
			return ret;
		}

		public void TriggerUserResolverDataSync(long userId, bool silent)
		{
			// Constructed and executed in one call. No reference to the sync object is kept.
			UserResolverDataSync userResolverDataSync = new UserResolverDataSync(userId, silent);
			userResolverDataSync.Execute();
		}

		public bool BlockWhileAccountIDUnknown()
		{
			// With true, a connected client that still has no account id fails at once instead of
			// waiting.
			return this.BlockThread(
				"Account ID",
				_accountIdWaitHandle,
				new BoolDelegate(this.IsAccountIdValid),
				new StringDelegate(this.GetAccountId),
				"ACCOUNT_BLOCK",
				VALID_ACCOUNT_WAIT_TIMEOUT,
				true);
		}

		public bool BlockWhileCultureUnknown()
		{
			// With false, the thread waits for a culture even while the server is connected.
			return this.BlockThread(
				"Culture",
				_cultureWaitHandle,
				new BoolDelegate(this.IsCultureSet),
                new StringDelegate(this.GetCultureInfoString),
				"CULTURE_BLOCK",
				VALID_CULTURE_WAIT_TIMEOUT,
				false);
		} 
		
		private bool BlockThread(string entityDescription, WaitHandle wh,
            BoolDelegate entityValidMethod, StringDelegate entityValueMethod, string threadName,
			int timeout, bool returnIfServerConnected)
		{
			// This names an unnamed calling thread, which keeps the "ACCOUNT_BLOCK"
			// or "CULTURE_BLOCK" name after the call. A thread's name can be set only once.
			if (Thread.CurrentThread.Name == null)
				Thread.CurrentThread.Name = threadName;

			// Fast path: a valid value returns without looking at the connection.
			if (entityValidMethod())
			{
                return true;
			}

            ConnectionStatus connectionStatus = ConnectionManager.Instance.FullStatus.Status;
            
			Log.ClientLog.Debug("Conectivity status: " + connectionStatus.ToString());
			
			// Disconnected returns the current validity without waiting. Connected with the flag
			// set is decided at once. Every other case waits below.
			switch (connectionStatus)
			{
				case ConnectionStatus.Connected:
                    if (returnIfServerConnected)
                    {
                        if(entityValidMethod())
                        {
						    return true;
                        }
                        else
                        {
                            Log.ClientLog.Error("Server is connected but there is no valid " + entityDescription.ToLower() + ".");
                            return false;
                        }
                    }
                    break;

				case ConnectionStatus.Disconnected:
					return entityValidMethod();
			}

            // Subscribing before the wait lets a connection drop wake the thread early. The
            // handler is removed in finally, even when the wait throws.
            ServerAvailability2.Instance.ConnectionStatusChanged += HandleConnectionStatusChanged;
			try
			{
				Log.ClientLog.Debug(entityDescription + " unknown. Thread entering wait state.");
				// Woken either by the value's setter or by a connection change, so validity is
				// checked again before true is returned.
				if (wh.WaitOne(timeout, false))
                {
                    if (entityValidMethod())
                    {
                        Log.ClientLog.Debug(string.Format("{0}: {1}", entityDescription, entityValueMethod()));
                        return true;
                    }
                    else
                    {
                        Log.ClientLog.Info(entityDescription + " not set");
                        return false;
                    }
				}
                else
                {
                    Log.ClientLog.Error(string.Format("Timed out waiting for {0}.", entityDescription.ToLower()));
                    return false;
				}
            }
            finally
            {
                ServerAvailability2.Instance.ConnectionStatusChanged -= HandleConnectionStatusChanged;
            }
		}

        private void HandleConnectionStatusChanged(object sender, EventArgs e)
        {
            // Any status other than Connected releases both waits. The handles stay set afterward,
            // so later waits return at once and rely on the validity check.
            if(ConnectionManager.Instance.FullStatus.Status != ConnectionStatus.Connected)
            {
                _accountIdWaitHandle.Set();
                _cultureWaitHandle.Set();
            }
        }

		#endregion

        public string GetUsersStringByMails(string stringValue)
        {
			// Dashboard "GetUsersString" request carrying the caller's email text unchanged.
			return DashboardHandler.GetResponse(
				new List<KeyValue> { 
					new KeyValue { Key = "Key", Value = "GetUsersString" },
					new KeyValue { Key = "Emails", Value = stringValue }
				});
		}

		public void SendLogToSystem(long userID, string logFile)
		{
			// The dashboard reply is ignored.
			DashboardHandler.GetResponse(
				new List<KeyValue> { 
					new KeyValue { Key = "Key", Value = "SendClientLogToSystem" },
					new KeyValue { Key = "PrincipalID", Value = userID.ToString() },
					new KeyValue { Key = "LogFile", Value = logFile }
				});
		}

		public string GetEmailByID(long userID)
        {
			// Dashboard "GetUserEmail" request, also used by GetUserEmail when the settings row
			// cannot be read.
			return DashboardHandler.GetResponse(
				new List<KeyValue> { 
					new KeyValue { Key = "Key", Value = "GetUserEmail" },
					new KeyValue { Key = "UserID", Value = userID.ToString() }
				});
        }

		/// <summary>
		/// Wraps the validity checks (IsAccountIdValid, IsCultureSet) passed to BlockThread.
		/// </summary>
		private delegate bool BoolDelegate();

		/// <summary>
		/// Wraps the value-to-text methods that BlockThread logs after a successful wait.
		/// </summary>
		private delegate string StringDelegate();
	}
}
