/*
 * Maintains the add-in's "ActionBox" folder tree in the user's Outlook mailbox, including one
 * subfolder per delegator under a delegated-accounts folder, and keeps it matched to the server's
 * folder list. The constructor resolves the primary mailbox and registers its store. Settings
 * refresh and mailbox registration then rebuild a map from Outlook folder Entry-IDs to server
 * folder IDs and register folder events. Delegator folder creation, deletion, template sync and
 * item handling are queued on the shared processing queue and run later on its thread. Folder and
 * item event handlers read the static ActivatedSelraNiaEvent counts to tell changes made by the
 * add-in from changes made by the user, and undo or reject the user's ones.
 */
namespace SelraNia.Office.OutlookAddIn.Managers
{
	using System;
	using System.Linq;
	using System.IO;
	using System.Xml;
	using System.Threading;
	using System.Text;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Diagnostics;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using Resx = UI.Resx;
	using Exception = System.Exception;
	using SelraNia.Common;
	using SelraNia.Common.ClientDataSets;
	using SelraNia.Common.Entities;
	using SelraNia.Common.Helpers;
	using SelraNia.Common.Logging;
	using SelraNia.Common.Types;
	using SelraNia.Client.Common;
	using SelraNia.Client.Common.Unmanaged;
	using SelraNia.Client.API;
	using SelraNia.Client.Common.Interfaces.ClientProxy;
	using SelraNia.Client.Common.Interfaces.Managers;
	using SelraNia.Client.Common.IPC.Updates;
	using SelraNia.Client.UI.MessageBoxExLib;
	using SelraNia.Client.Logic.Helpers;
	using SelraNia.Client.Process.Proxy;
	using SelraNia.Office.Common;
	using SelraNia.Office.OutlookAddIn.ABObjects;
	using SelraNia.Office.OutlookAddIn.Helpers;
	using Microsoft.Office.Interop.Outlook;
	using Interop.Redemption;
	using OutlookMAPIFolder = Microsoft.Office.Interop.Outlook.MAPIFolder;
	using Folders = Microsoft.Office.Interop.Outlook.Folders;

	/// <summary>
	/// Provides utilities for managing the SelraNia folder structurein the user's mailbox.
	/// </summary>
	internal partial class OutlookFolderManager : UnmanagedResourceHandler, IFolderManager
	{
		#region Initializeation
		/// <summary>
		/// Both later steps read _am, so it is set first. GetPrimaryMailbox is called for its side
		/// effects: it caches _primaryMailbox, publishes it to OutlookFolderHelper.PrimaryMailBox
		/// and seeds m_mailBoxesByStoreID with the primary store, which IsSelraNiaFolder and
		/// IsSelraNiaWebFolder depend on. The returned folder is not needed here.
		/// </summary>
		internal OutlookFolderManager()
		{
			_am = AddInManager.Instance;
			m_mapiNamespace = _am.OutlookApplication.GetNamespace("MAPI");

			// Later calls to GetPrimaryMailbox return the cached folder early, so the
			// Dictionary.Add of the primary store ID runs once per instance and cannot fail on a
			// duplicate key.
			GetPrimaryMailbox();
		}

		/// <summary>
		/// Set to false only on mimic user to prevent excessive downloads.
		/// </summary>
		internal bool LoadDelegates { set { m_loadDelegates = value; } }

		/// <summary>
		/// Forwards to the three-argument overload, passing true as the second argument and the
		/// add-in's current user account ID.
		/// </summary>
		internal void InitializeFolderManager(bool syncTemplates)
		{
			InitializeFolderManager(syncTemplates, true, AddInManager.Instance.UserAccountID);
		}

		#region Distinct steps (chronologically-ordered)
		/// <summary>
		/// Makes the delegated-accounts folder under the primary mailbox's ActionBox carry the
		/// English resource name. Each candidate name (English, the OldDelegatedAccounts resource
		/// in Hebrew, German) is looked up. A folder found under a name other than the English
		/// default is renamed when no folder with the default name exists yet, and deleted when one
		/// does. If ActionBox itself is absent the method returns without doing anything. A failure
		/// to rename or delete is rethrown with both names in the message.
		/// </summary>
		private static void FixDelegatedAccountsFolderName()
		{
			using (COMObjectWrapper actionBoxFolderObject =
				new COMObjectWrapper(OutlookFolderHelper.FindFolder("ActionBox",
					OutlookFolderHelper.PrimaryMailBox, false)))
			{
				if (actionBoxFolderObject.Object == null) { return; }

				// The English entry matches the default, so finding it leads to no change. Worked
				// case: only folders with the Hebrew and German names exist. The Hebrew one, which
				// is second in the list, is renamed to the default. The German one, checked third,
				// then finds the default present and is deleted.
				string[] delegatedAccountsNames =
					new[] {
						UI.Resx.MiscResx.ResourceManager.GetString("DelegatedAccounts", new CultureInfo("en")),
						UI.Resx.MiscResx.ResourceManager.GetString("OldDelegatedAccounts", new CultureInfo("he")),
						UI.Resx.MiscResx.ResourceManager.GetString("DelegatedAccounts", new CultureInfo("de"))
					};

				string defaultName = UI.Resx.MiscResx.ResourceManager.
					GetString("DelegatedAccounts", new CultureInfo("en"));

				// Each candidate lookup gets its own COMObjectWrapper in a using block. The folder
				// found is released at the end of each pass, including after the continue below.
				foreach (string delegatedAccountFolderName in delegatedAccountsNames)
				using (COMObjectWrapper delegatedAccountsFolderObject =
					new COMObjectWrapper(OutlookFolderHelper.FindFolder(delegatedAccountFolderName, (OutlookMAPIFolder)actionBoxFolderObject.Object, false)))
				{
					if (delegatedAccountsFolderObject.Object == null) { continue; }

					string currentName = ((OutlookMAPIFolder) delegatedAccountsFolderObject.Object).Name;

					// The default-name lookup runs again on every pass, so it sees a rename made
					// in an earlier pass of this same loop.
					if (currentName != defaultName)
					try // try to rename or delete Delegated Accounts.
					{
						// If does not exist - try to fix name.
						if (OutlookFolderHelper.FindFolder(defaultName, (OutlookMAPIFolder)actionBoxFolderObject.Object, false) == null)
						{ ((OutlookMAPIFolder)delegatedAccountsFolderObject.Object).Name = defaultName; }
						else
						{ ((OutlookMAPIFolder)delegatedAccountsFolderObject.Object).Delete(); }
					}
					catch (Exception exception)
					{
						// The original exception is kept as the inner exception. The message
						// records which name was being replaced and the target name.
						throw new Exception(
							string.Format("Error while trying to rename the delegated account folder " +
								          "from '{0}' to '{1}'.", currentName, defaultName), exception);
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Runs the delayed refresh on a dedicated thread so the caller is not blocked by the
		/// one-minute wait. IsBackground lets the process exit without waiting for it. The caller's
		/// cultures are copied so that resource lookups on the new thread, such as the
		/// delegated-accounts folder name, resolve in the same language. The user ID travels as the
		/// boxed thread-start state.
		/// </summary>
		private void BeginRefreshSettingsInBackground(long userId)
		{
			Thread userAndPollingSettingsThread = new Thread(RefreshSettingsInBackgroundThread);
			userAndPollingSettingsThread.IsBackground = true;
			userAndPollingSettingsThread.Name = "OL_GET_SETTINGS";
			userAndPollingSettingsThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
			userAndPollingSettingsThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
			userAndPollingSettingsThread.Start(userId);
		}

		/// <summary>
		/// Runs in order: wait for full add-in startup, do a refresh without forcing a download,
		/// sleep one minute, queue template sync, then do a forced refresh. If WaitForFullStartup
		/// returns false, nothing runs. An exception at any step ends the remaining steps and is
		/// only logged.
		/// </summary>
		private void RefreshSettingsInBackgroundThread(object state)
		{
			try
			{
				if (!AddInManager.Instance.WaitForFullStartup())
					return;
				// Local.
				long userId = (long) state;
				// The unforced pass, for the current user, only checks the delegator folders
				// locally through RefreshDelegators(false). The forced pass at the end downloads
				// settings when the proxy is connected.
				RefreshUserSettingsPolling(userId, false);

				// Wait a little while.
				Thread.Sleep(new TimeSpan(0, 1, 0));

				// Init folders.
				FinalizeSelraNiaLoad(userId);

				// Initial sync trigerred by explicit toggle (and callbacks).
				RefreshUserSettingsPolling(userId, true);
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error("Error occured in 'RefreshUserSettingsPolling'", ex);
			}
		}

		/// <summary>
		/// The first SyncEnd event after construction only sets isInitialSyncEndOccured. Each later
		/// event triggers a forced refresh for the current user, provided the polling manager
		/// already exists.
		/// </summary>
		private void synchronizingObject_SyncEnd()
		{
			if (isInitialSyncEndOccured)
			{
				if (_am.PollingManager != null)
				{
					RefreshUserSettingsPolling(_am.UserAccountID, true);
				}
			}
			else
			{
				// Ignore first event.
				isInitialSyncEndOccured = true;
			}
		}

		/// <summary>
		/// Runs the delegate refresh on the processing queue's thread rather than inline. The
		/// arguments are boxed into an object array in the order that
		/// GetUserSettingsRefreshDelegators casts them: long user ID first, then the bool force
		/// flag.
		/// </summary>
		internal void EnqueueGetUserSettingsRefreshDelegates(long userID, bool forceDownloadSettings)
		{
			Log.ClientLog.DebugFormat("EnqueueGetUserSettingsRefreshDelegates - UserID: {0}, Force: {1}.", userID, forceDownloadSettings);
			_am.ProcessingQueueManager.ProcessQueue.Enqueue(new MailItemProcessQueueManager.ProcessRequestEntry(
				this,
				new object[] { userID, forceDownloadSettings },
				null,
				GetUserSettingsRefreshDelegators));
		}

		/// <summary>
		/// Same queueing pattern as the delegate refresh, with GetUserSettingsRefreshABToday as the
		/// queued handler and the same [long, bool] argument layout.
		/// </summary>
		internal void EnqueueGetUserSettingsRefreshABToday(long userID, bool forceDownloadSettings)
		{
			Log.ClientLog.DebugFormat("EnqueueGetUserSettingsRefreshABToday - UserID: {0}, Force: {1}.", userID, forceDownloadSettings);
			_am.ProcessingQueueManager.ProcessQueue.Enqueue(new MailItemProcessQueueManager.ProcessRequestEntry(
				this,
				new object[] { userID, forceDownloadSettings },
				null,
				GetUserSettingsRefreshABToday));
		}

		/// <summary>
		/// Marks an add-in operation in ActivatedSelraNiaEvent, rebuilds the folder-ID map and
		/// event registrations for the current user's ActionBox, then starts a timer that releases
		/// the mark 20 seconds later. Polling then runs synchronously, and the delegator and AB
		/// Today steps are queued. The folder rebuild and the polling use
		/// AddInManager.Instance.UserAccountID; currentUserID and forceDownload only reach the two
		/// queued steps.
		/// </summary>
		public void RefreshUserSettingsPolling(long currentUserID, bool forceDownload)
		{
			LoggingTimer overallRefreshTimer = new LoggingTimer();
			Log.ClientLog.Debug(string.Format("RefreshUser Settings & Polling - Start. UserID: {0} Force: {1}", currentUserID, forceDownload));

			Log.ClientLog.Debug("Setting IsSelraNiaEvent Flag (RefreshUserSettingsPolling)");

			// ActivatedSelraNiaEvent is a reference count per operation name. While any key is
			// present, folder and item events are treated as coming from this add-in, not from the
			// user. Each increment here is paired with a timer that decrements it 20 seconds
			// later.
			lock (ActivatedSelraNiaEvent)
			if (!ActivatedSelraNiaEvent.ContainsKey("RefreshUserSettingsPolling"))
				ActivatedSelraNiaEvent.Add("RefreshUserSettingsPolling", 1);
			else
				ActivatedSelraNiaEvent["RefreshUserSettingsPolling"]++;

			// GetSelraNiaFolder(long) looks the mailbox up in m_mailBoxesByUsersID, so the current
			// user's mailbox must already have been registered through addSelraNiaMailBox.
			var selraNiaFolder = GetSelraNiaFolder(AddInManager.Instance.UserAccountID);
			CreateAllUsersFolders(selraNiaFolder, AddInManager.Instance.UserAccountID);

			// Each call creates its own one-shot timer, and the handler stops it after one tick.
			// Worked case: calls at 0 s and 5 s raise the count to 2. It drops to 1 at 20 s, and
			// the key is removed at 25 s. The mark therefore lasts until 20 seconds after the last
			// call.
			System.Timers.Timer tmr = new System.Timers.Timer();
			tmr.Interval = 20 * 1000;
			// The timer handler runs on a thread-pool thread, so ActivatedSelraNiaEvent is changed
			// off the UI thread, under a lock on the map.
			tmr.Elapsed += new System.Timers.ElapsedEventHandler((sender, e) =>
			{
				Log.ClientLog.Debug("Resetting IsSelraNiaEvent Flag (RefreshUserSettingsPolling)");
				lock (ActivatedSelraNiaEvent)
				if (ActivatedSelraNiaEvent.ContainsKey("RefreshUserSettingsPolling"))
				{
					ActivatedSelraNiaEvent["RefreshUserSettingsPolling"]--;
					if (ActivatedSelraNiaEvent["RefreshUserSettingsPolling"] <= 0)
						ActivatedSelraNiaEvent.Remove("RefreshUserSettingsPolling");
				}
				tmr.Stop();
			});
			tmr.Start();

			// Polling runs after the timer has started, so polling time counts against the
			// 20-second window.
			_am.Proxy.PollingAPI.ExecutePolling(_am.UserAccountID, PollingTypeEnum.Polling);

			Log.ClientLog.Debug(overallRefreshTimer.End("RefreshUser Settings & Polling - End"));

			EnqueueGetUserSettingsRefreshDelegates(currentUserID, forceDownload);
			EnqueueGetUserSettingsRefreshABToday(currentUserID, forceDownload);
		}

		/// <summary>
		/// Queue callback that casts args[0] to long and args[1] to bool directly without
		/// ArgsValidation. Entries for it must therefore be built by
		/// EnqueueGetUserSettingsRefreshDelegates.
		/// </summary>
		private void GetUserSettingsRefreshDelegators(object[] args)
		{
			GetUserSettingsRefreshDelegates((long) args[0], (bool) args[1]);
		}

		private void GetUserSettingsRefreshABToday(object[] args)
		{
		}

		/// <summary>
		/// Picks one of three outcomes. If a download is forced and the proxy reports Connected,
		/// settings are fetched on a thread-pool thread and the UI is then updated. If no download
		/// is forced and userID is the current account, the delegator folders are checked locally.
		/// Any other combination, such as forced while disconnected or unforced for a delegator,
		/// does nothing. isDelegate is true whenever userID differs from the current account.
		/// </summary>
		private void GetUserSettingsRefreshDelegates(long userID, bool forceDownloadSettings)
		{
			try
			{
				bool isDelegate = userID != _am.UserAccountID;
				if (forceDownloadSettings && _am.Proxy.ServerAvailabilityStatusAndError.Status == ConnectionStatus.Connected)
				{
					// The server calls run on the thread pool, so the processing queue is not held
					// up while settings download.
					ThreadPool.QueueUserWorkItem(state =>
					{
						try
						{
							Thread.CurrentThread.Name = isDelegate ? "OL_REFRESH_DELEGATES" : "OL_GET_SETTINGS";

							if (!AddInManager.Instance.WaitForFullStartup())
								return;

							// The user-resolver data sync is triggered before GetUserSettings, and
							// only when the settings say the Outlook GAL is not used.
							if (!AddInManager.Instance.Proxy.ABSettings.UI.UseOutlookGAL)
								AddInManager.Instance.Proxy.DelegateAgentAPI.TriggerUserResolverDataSync(true);
							AddInManager.Instance.Proxy.DelegateAgentAPI.GetUserSettings(userID, true);

							// Explorer updates go through RunInUIThread because they touch the
							// Outlook UI. Templates are repopulated for every userID. Role
							// commands and RefreshDelegators(true) run only for the current user.
							// RefreshDelegators(true) queues a forced refresh for each delegator,
							// and those calls come back here with isDelegate true, so they stop
							// after templates.
							AddInManager.Instance.RunInUIThread(new Action<long>(_am.ExplorerManager.RepopulateTemplateSelectionListForCurrentMailBox), new object[] { userID });
							if (!isDelegate)
							{
								AddInManager.Instance.RunInUIThread(new MethodInvoker(_am.ExplorerManager.ToggleUserRoleCommands), null);
								AddInManager.Instance.RunInUIThread(new Action<bool>(RefreshDelegators), new object[] { true });
							}
						}
						catch (Exception ex)
						{
							Log.ClientLog.Error("GetUserSettingsRefreshDelegates - Failed to retrieve/apply settings.", ex);
						}
					});
				}
				else if (!isDelegate && !forceDownloadSettings)
				{
					// The unforced path for the current user runs synchronously on the calling
					// thread, which for queued calls is the processing queue's thread.
					RefreshDelegators(false);
				}
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error("Error Occured.>>>GetUserSettingsRefreshDelegates.", ex);
			}
		}

		/// <summary>
		/// Matches m_mailFoldersByUsersID against the server's DelegateOfList. Every known ID
		/// starts out marked for removal, and each current delegator is taken off that list.
		/// Current delegators without a valid folder get one queued for creation, and the IDs left
		/// over have their folders removed. Worked case: known {5, 7}, server {7, 9}: 7 is checked
		/// for validity, 9 is queued for creation, and 5 is removed. AddOpenRpcConnection runs in
		/// the finally block whether or not the loop fails.
		/// </summary>
		private void RefreshDelegators(bool forceDownload)
		{
			Log.ClientLog.Debug("RefreshDelegators started.");

			// List of delegators we need - used for removal.
			List<long> listOfMyDelegators = new List<long>(m_mailFoldersByUsersID.Keys);

			// Currently my delegators.
			var delegators = AddInManager.Instance.Proxy.DelegateAgentAPI.DelegateOfList;

			try
			{
				foreach (KeyValuePair<long, string> delegator in delegators)
				{
					// exclude needed
					listOfMyDelegators.Remove(delegator.Key);
					// need to donwload all users
					if (forceDownload)
					{
						// Queues a forced settings refresh per delegator. Each one passes the
						// delegator's ID, so it ends up on the delegate branch of
						// GetUserSettingsRefreshDelegates.
						EnqueueGetUserSettingsRefreshDelegates(delegator.Key, forceDownload);
					}

					if (m_mailFoldersByUsersID.ContainsKey(delegator.Key))
					{
						// Re-create delegator folder if missing.
						if (!IsDelegatorFolderValid(
							m_mailFoldersByUsersID[delegator.Key].FolderEntryID,
							m_mailFoldersByUsersID[delegator.Key].FolderStoreID))
						{
							// A recorded folder that no longer resolves, or that sits under a
							// moved or deleted delegated-accounts folder, is replaced by a newly
							// queued one. AddNewDelegatorFolder removes the old map entry before
							// adding the new one.
							EnqueueAddNewDelegator(delegator.Key, delegator.Value);
						}
					}
					else
					{
						EnqueueAddNewDelegator(delegator.Key, delegator.Value);
					}
				}

				// remove in 'background'.
				listOfMyDelegators.ForEach(delegatorID => RemoveDelegatorFolder(delegatorID));

				Log.ClientLog.Debug("RefreshDelegators finished.");
			}
			catch (Exception ex)
			{
				// COM failures are logged separately and also counted through
				// IncreaseComExceptionCounter. Other exceptions are only logged.
				if (AddInManager.IsComRelatedException(ex))
				{
					Log.ClientLog.Error("Error (COMException) occured on 'RefreshDelegators'", ex);
					_am.IncreaseComExceptionCounter();
				}
				else
					Log.ClientLog.Error("Error occured!!! >>> RefreshDelegators", ex);
			}
			finally
			{
				MailItemManipulator.Instance.AddOpenRpcConnection();
			}
		}

		/// <summary>
		/// Resets the delegator's default Task and Meeting types to 0 on the server, then drops the
		/// map entry and deletes the folder. The delegated-accounts root is deleted as well if it
		/// is now empty. The IDs are read from m_mailFoldersByUsersID, so the delegator must be a
		/// key there; RefreshDelegators passes only keys copied from that map.
		/// </summary>
		private void RemoveDelegatorFolder(long delegator)
		{
			AddInManager.Instance.Proxy.TypesAPI.SetDefaultType(delegator, 0, DocTypeEnum.Task);
			AddInManager.Instance.Proxy.TypesAPI.SetDefaultType(delegator, 0, DocTypeEnum.Meeting);

			// The entry and store IDs are read before the map entry is removed, because the
			// deletion below needs them.
			string entryID = m_mailFoldersByUsersID[delegator].FolderEntryID;
			string storeID = m_mailFoldersByUsersID[delegator].FolderStoreID;
			m_mailFoldersByUsersID.Remove(delegator);
			DeleteFolder(_am.OutlookApplication.Session.GetFolderFromID(entryID, storeID));
			DeleteDeleagtorRootFolderIfNeeded();
		}

		/// <summary>
		/// Deletes the delegated-accounts root only when it exists and has no subfolders. A null
		/// Folders collection counts as having none.
		/// </summary>
		private void DeleteDeleagtorRootFolderIfNeeded()
		{
			OutlookMAPIFolder deleagtorRootFolder = GetSelraNiaDelegatorsRootFolder();

			// Does not exists.
			if (deleagtorRootFolder == null) { return; }

			// Has items
			if (deleagtorRootFolder.Folders != null && deleagtorRootFolder.Folders.Count != 0) { return; }

			DeleteFolder(deleagtorRootFolder);
		}

		/// <summary>
		/// A delegator folder is valid when three things hold: its IDs still resolve to a folder,
		/// its parent carries the localized delegated-accounts name, and that parent's own parent
		/// is not Deleted Items. A folder whose delegated-accounts parent was moved into Deleted
		/// Items is therefore invalid. Any exception during the ID lookup also means invalid.
		/// </summary>
		private bool IsDelegatorFolderValid(string folderEntryID, string storeID)
		{
			// Can we find folder be the entry ID?
			OutlookMAPIFolder folder;

			try
			{
				folder = GetFolderFromID(folderEntryID, storeID);
				if (folder == null)
				{
					return false;
				}
			}
			catch
			{
				return false;
			}

			OutlookMAPIFolder parentFolder = folder.Parent as OutlookMAPIFolder;
			if (parentFolder != null && parentFolder.Name.Equals(UI.Resx.MiscResx.DelegatedAccounts)
			  && !((OutlookMAPIFolder)parentFolder.Parent).EntryID.Equals(
				m_mapiNamespace.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems).EntryID))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Queues creation of a delegator folder with [long user ID, string full name], the layout
		/// that AddNewDelegatorFolder(object[]) validates.
		/// </summary>
		private void EnqueueAddNewDelegator(long userID, string fullUserName)
		{
			_am.ProcessingQueueManager.ProcessQueue.Enqueue(new MailItemProcessQueueManager.ProcessRequestEntry(
				this,
				new object[] { userID, fullUserName },
				null,
				AddNewDelegatorFolder));
		}

		/// <summary>
		/// Drops the request, logging it, unless args holds a long and a string in that order.
		/// </summary>
		private void AddNewDelegatorFolder(object[] args)
		{
			if (!MailItemProcessQueueHelper.ArgsValidation(args,
				typeof(long),
				typeof(string)))
			{
				Log.ClientLog.Debug("The previous validation failed before AddNewDelegatorFolder");
				return;
			}
			AddNewDelegatorFolder((long)args[0],
				(string)args[1]);
		}

		/// <summary>
		/// Marks the AddNewDelegatorFolder operation so that the folder events it triggers are not
		/// taken as user edits. It creates the delegated-accounts root if needed, adds a subfolder
		/// named after the delegator, and records that folder in m_mailFoldersByUsersID. It then
		/// writes a hidden config item that LoadAllDelegators reads to rebuild the map on a later
		/// start, and rebuilds the folder-ID map. The finally timer releases the mark 20 seconds
		/// later even when a step throws.
		/// </summary>
		private void AddNewDelegatorFolder(long userID, string fullUserName)
		{
			Log.ClientLog.Debug("Setting IsSelraNiaEvent Flag (AddNewDelegatorFolder)");

			lock (ActivatedSelraNiaEvent)
			if (!ActivatedSelraNiaEvent.ContainsKey("AddNewDelegatorFolder"))
				ActivatedSelraNiaEvent.Add("AddNewDelegatorFolder", 1);
			else
				ActivatedSelraNiaEvent["AddNewDelegatorFolder"]++;

			try
			{
				// Get (or Create).
				OutlookMAPIFolder delegatorsFolder = GetSelraNiaDelegatorsRootFolder();
				if (delegatorsFolder == null)
				{
					// The root is created under the current user's ActionBox, as found through
					// m_mailBoxesByUsersID.
					delegatorsFolder =
						GetSelraNiaFolder(AddInManager.Instance.UserAccountID).Folders.Add(
							UI.Resx.MiscResx.DelegatedAccounts,
							OlDefaultFolders.olFolderInbox);
				}

				Log.ClientLog.Debug("Adding delegator Folder: " + fullUserName);
				// A new folder is added on every call. Outlook's Folders.Add fails when a sibling
				// folder of the same name exists, and that exception leaves the method after the
				// finally block has started the release timer.
				OutlookMAPIFolder newDelegatorFolder =
					delegatorsFolder.Folders.Add(fullUserName, OlDefaultFolders.olFolderInbox);

				string entryID = newDelegatorFolder.EntryID;
				string storeID = newDelegatorFolder.StoreID;

				// Removing first lets a re-created folder replace a stale entry for the same
				// delegator. Dictionary.Add alone would throw on the duplicate key.
				m_mailFoldersByUsersID.Remove(userID);
				m_mailFoldersByUsersID.Add(userID, new MailFolderDetails(userID, fullUserName, entryID, storeID));

				// AddHiddenItem returns null when the folder cannot be opened through the thread's
				// Redemption session, and then no config is written. LoadAllDelegators later finds
				// no config item in such a folder and queues the folder for deletion.
				RDOMail configItem = AddHiddenItem(entryID, storeID, "Delegator Config Message");
				if (configItem != null)
				{
					// Both values are stored as strings under named properties built from
					// PROP_STRING. LoadAllDelegators reads the user ID back with Convert.ToInt64.
					SetItemField(configItem, string.Format(PROP_STRING, "DELEGATOR_USERID"), userID.ToString());
					SetItemField(configItem, string.Format(PROP_STRING, "DELEGATOR_FULLNAME"), fullUserName);
					configItem.Save();
				}

				var selraNiaFolder = GetSelraNiaFolder(AddInManager.Instance.UserAccountID);
				CreateAllUsersFolders(selraNiaFolder, AddInManager.Instance.UserAccountID);
			}
			finally
			{
				// Same release timer as in RefreshUserSettingsPolling. Each call gets its own
				// one-shot timer that lowers this key's count by one.
				System.Timers.Timer tmr = new System.Timers.Timer();
				tmr.Interval = 20 * 1000;
				tmr.Elapsed += new System.Timers.ElapsedEventHandler((sender, e) =>
				{
					Log.ClientLog.Debug("Resetting IsSelraNiaEvent Flag (AddNewDelegatorFolder)");
					lock (ActivatedSelraNiaEvent)
					if (ActivatedSelraNiaEvent.ContainsKey("AddNewDelegatorFolder"))
					{
						ActivatedSelraNiaEvent["AddNewDelegatorFolder"]--;
						if (ActivatedSelraNiaEvent["AddNewDelegatorFolder"] <= 0)
							ActivatedSelraNiaEvent.Remove("AddNewDelegatorFolder");
					}

					tmr.Stop();
				});
				tmr.Start();
			}
		}
		#endregion

		#region Hidden Item (Redemption)
		/// <summary>
		/// Adds a hidden item configuration message to the specified folder.
		/// </summary>
		/// <param name="folderEntryID">The Entry-ID of the folder to which the hidden item will be added.</param>
		/// <param name="folderStoreID">The Store-ID of the folder and parents to which the hidden item will be added.</param>
		/// <param name="subject">Subject of item to find.</param>
		/// <returns>A new <see cref="RDOMail"/> item which represents the hidden item configuration message.</returns>
		private RDOMail AddHiddenItem(string folderEntryID, string folderStoreID, string subject)
		{
			RDOMail hiddenConfigItem = null;

			// RdoSession hands out the Redemption session that belongs to the calling thread, so
			// the folder is opened on that thread's session.
			RDOFolder redemptionFolder = RdoSession.GetFolderFromID(folderEntryID, folderStoreID, Type.Missing);
			if (redemptionFolder == null) { return null; }

			// The HiddenItems string indexer looks the item up by subject. The null branch relies
			// on it returning null when no item has that subject.
			hiddenConfigItem = redemptionFolder.HiddenItems[subject];
			if (hiddenConfigItem == null)
			{
				hiddenConfigItem = redemptionFolder.HiddenItems.Add("IPM.Note");
				hiddenConfigItem.Subject = subject;
				hiddenConfigItem.Save();
			}
			else
			{
				// An existing item with the same subject is rejected rather than reused, so each
				// folder can hold at most one config item created through this method.
				throw new Exception(string.Format("HiddenItem with subject '{0}' already exists " +
				                                  "in folder '{1}'", subject, redemptionFolder.Name));
			}

			return hiddenConfigItem;
		}

		/// <summary>
		/// Gets a specified <see cref="RDOMail"/> item from <see cref="RDOFolder.HiddenItems"/>.
		/// </summary>
		/// <param name="folderEntryID">The Entry-ID of the folder to from which the hidden item will be retreived.</param>
		/// <param name="folderStoreID">The Store-ID of the folder and parents from which the hidden item will be retreived.</param>
		/// <param name="subject">Subject of item to find.</param>
		/// <returns>The <see cref="RDOMail"/> item or null if not found.</returns>
		private RDOMail GetHiddenItem(string folderEntryID, string folderStoreID, string subject)
		{
			// Same lookup as AddHiddenItem without creating anything. The result is null when the
			// folder cannot be opened or when no hidden item has that subject.
			RDOFolder redemptionFolder = RdoSession.GetFolderFromID(folderEntryID, folderStoreID, Type.Missing);
			if (redemptionFolder == null) { return null; }

			var item = redemptionFolder.HiddenItems[subject];

			return item;
		}

		/// <summary>
		/// Gets the value of a property on the specified hidden item.
		/// </summary>
		/// <param name="item">The hidden item to retrieve the property from.</param>
		/// <param name="propTag">A hexidecimal number that specifies the property tag to be retrieved.</param>
		/// <returns>The value of the specified property, which will be one of the following MAPI property types:
		/// PT_I1, PT_I2, PT_I4, PT_R4, PT_R8, PT_BOOL, PT_CURRENCY, PT_SYSTIME, PT_ERROR, PT_STRING8, PT_UNICODE, PT_BINARY, PT_MV_*.</returns>
		private object GetItemField(RDOMail item, string propTag)
		{
			// The Fields indexer takes the property name string, such as a PROP_STRING-formatted
			// name, and returns the raw property value.
			return item.Fields[propTag];
		}

		/// <summary>
		/// Public pass-through to SetItemField. It does not save, so the caller must call Save on
		/// the item, as AddNewDelegatorFolder does.
		/// </summary>
		public void SetHiddenItemField(RDOMail item, string propTag, object value)
		{
			SetItemField(item, propTag, value);
		}

		/// <summary>
		/// Sets the value of a MAPI property on the specified hidden item.
		/// </summary>
		/// <param name="item">The hidden item to set the property in.</param>
		/// <param name="propTag">A hexidecimal number that specifies the property tag to be set.</param>
		/// <param name="value">The value to be stored in the field.</param>
		private void SetItemField(RDOMail item, string propTag, object value)
		{
			// Only changes the item in memory. Nothing persists until RDOMail.Save is called.
			item.Fields[propTag] = value;
		}
		#endregion

		/// <summary>
		/// Rebuilds m_mailFoldersByUsersID from the mailbox. Each subfolder of the
		/// delegated-accounts root is read for its hidden config item, and its user ID, name and
		/// IDs are recorded. Folders without a config item are queued for deletion. entryID and
		/// storeID are declared outside the try so that the ArgumentException handler can queue the
		/// folder being read at the time of failure. Any other exception ends the load and is only
		/// logged.
		/// </summary>
		internal void LoadAllDelegators()
		{
			string entryID = string.Empty;
			string storeID = string.Empty;
			try // Load.
			{
				OutlookMAPIFolder deleagtorRootFolder = GetSelraNiaDelegatorsRootFolder();
				if (deleagtorRootFolder != null)
				{
					Folders delegatorFolders = deleagtorRootFolder.Folders;
					// Collections in OL are 1-based!
					for (int delegatorIndex = delegatorFolders.Count; delegatorIndex >= 1; delegatorIndex--)
					{
						// Indexes run from Count down to 1, so every subfolder is visited once in
						// reverse order.
						entryID = delegatorFolders[delegatorIndex].EntryID;
						storeID = delegatorFolders[delegatorIndex].StoreID;

						RDOMail delegatorItem = GetHiddenItem(entryID, storeID, "Delegator Config Message");
						if (delegatorItem != null)
						{
							long userId =
								Convert.ToInt64(GetItemField(delegatorItem,
									string.Format(PROP_STRING, "DELEGATOR_USERID")));

							// A missing full-name property becomes an empty string, so the map
							// never holds a null name.
							string fullUserName = (string)GetItemField(delegatorItem,
								string.Format(PROP_STRING, "DELEGATOR_FULLNAME")) ?? string.Empty;

							// An existing entry for the same user ID is replaced.
							m_mailFoldersByUsersID[userId] = new MailFolderDetails(userId, fullUserName, entryID, storeID);
						}
						else
						{
							// A folder without a config item is not deleted in place. Deletion is
							// queued and runs later on the processing queue's thread.
							EnqeueDeleteFolder(entryID, storeID);
						}
					}
				}
			}
			catch (ArgumentException ioEx) // Folder not exists.
			{
				Log.ClientLog.Info("Error occured!! >>>LoadAllDelegates. The folder will be deleted", ioEx);
				EnqeueDeleteFolder(entryID, storeID);
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error("Error occured!! >>>LoadAllDelegates", ex);
			}
		}

		/// <summary>
		/// Queues deletion with [string entry ID, string store ID], which DeleteFolder(object[])
		/// validates.
		/// </summary>
		internal void EnqeueDeleteFolder(string folderEntryID, string storeID)
		{
			_am.ProcessingQueueManager.ProcessQueue.Enqueue(new MailItemProcessQueueManager.ProcessRequestEntry(
				this,
				new object[] { folderEntryID, storeID },
				null,
				DeleteFolder));
		}

		/// <summary>
		/// Queue callback: validates that args holds two strings, resolves the folder through the
		/// Outlook session, and deletes it. A null folder is logged and skipped.
		/// </summary>
		internal void DeleteFolder(object[] args)
		{
			if (!MailItemProcessQueueHelper.ArgsValidation(args,
				typeof(string),
				typeof(string)))
			{
				Log.ClientLog.Debug("The previous validation failed before LoadAllItemsToDictionaries");
				return;
			}

			OutlookMAPIFolder moveToFolder =
				_am.OutlookApplication.Session.GetFolderFromID((string)args[0], (string)args[1]);
			if (moveToFolder != null)
			{
				DeleteFolder(moveToFolder);
			}
			else
			{
				Log.ClientLog.Debug("Error Ocurred. >>>>DeleteFolder. Folder reference pointing to NULL.");
			}
		}

		/// <summary>
		/// Tries to delete in up to three ways. If the Redemption Delete succeeds, nothing more
		/// runs. If it throws, a second Redemption Delete is tried, and then the Outlook object's
		/// own Delete. Exceptions from the second and third attempts are logged and swallowed, so
		/// the method returns normally whether or not the folder is gone.
		/// </summary>
		private void DeleteFolder(OutlookMAPIFolder mapiFolder)
		{
			if (mapiFolder == null)
			{
				Log.ClientLog.Debug("Error Ocurred. >>>>DeleteFolder. Folder reference pointing to NULL.");
				return;
			}

			// SOLUTION: folder.Delete() not physically deleting folder from the Exchange Server
			// http://support.microsoft.com/kb/946258/en-us
			// 1st try
			try
			{
				// The folder is reopened through the thread's Redemption session by the Outlook
				// folder's IDs. Only an exception, not a result value, sends control to the
				// fallback attempts.
				RdoSession.GetFolderFromID(
				 mapiFolder.EntryID,
				 mapiFolder.StoreID).Delete();
				Log.ClientLog.Debug("deleting delegator Folder try 1 ");
			}
			catch (Exception ex) // Use MAPI (slightly slower).
			{
				Log.ClientLog.Error("Error Ocurred. >>>>DeleteFolder, #1 try. Reason: Redemption error .", ex);

				// Added to overcome the second mapiFolder.Delete failure.
				//after this try, we are certain that the folder does not exist.
				//this call fails to solve the issue, but it does not harm.
				try
				{
					RdoSession.GetFolderFromID(
					 mapiFolder.EntryID,
					 mapiFolder.StoreID).Delete();
					Log.ClientLog.Debug("deleting delegator Folder try 2 ");
				}
				catch
				{
					Log.ClientLog.Error("Error Ocurred. >>>>DeleteFolder, #2 try. Reason: Redemption error .", ex);
				}

				// 2nd try
				try
				{
					// The Outlook object model's Delete is the last attempt. On success the COM
					// reference is released and the local variable cleared.
					mapiFolder.Delete();
					Log.ClientLog.Debug("deleting delegator Folder try 3 ");
					Marshal.ReleaseComObject(mapiFolder);
					mapiFolder = null;
				}
				catch (Exception newEx) // Folder not deleted.
				{
					Log.ClientLog.Error("Error Ocurred. >>>>DeleteFolder, #3 try. Folder is not deleted.", newEx);
				}
			}
		}

		#region Delegated! (not distinct steps)
		/// <summary>
		/// Queues template sync only when m_syncTemplates is true. Otherwise it does nothing.
		/// </summary>
		private void FinalizeSelraNiaLoad(long userID)
		{
			if (m_syncTemplates)
			{
				EnqueueSynchTemplates(userID);
			}
		}

		/// <summary>
		/// Queues SynchTemplates with a single [long user ID] argument.
		/// </summary>
		private void EnqueueSynchTemplates(long userID)
		{
			_am.ProcessingQueueManager.ProcessQueue.Enqueue(new MailItemProcessQueueManager.ProcessRequestEntry(
				this,
				new object[] { userID },
				null,
				SynchTemplates));
		}

		/// <summary>
		/// Drops the request, logging it, unless args holds exactly the expected long.
		/// </summary>
		private void SynchTemplates(object[] args)
		{
			if (!MailItemProcessQueueHelper.ArgsValidation(args, typeof(long)))
			{
				Log.ClientLog.Debug("The previous validation failed before SynchTemplates");
				return;
			}
			SynchTemplates((long)args[0]);
		}

		/// <summary>
		/// Exceptions from template sync are logged with the user ID and swallowed, so the queue
		/// keeps running.
		/// </summary>
		private void SynchTemplates(long userID)
		{
			try
			{
				_am.ExplorerManager.SynchronizeTemplates(userID);
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error(
				  string.Format(
					"Error occured while trying to Synchronizing Templates for userID='{0}' ", userID),
				  ex);
			}
		}
		#endregion

		#region SelraNia Folder management
		/// <summary>
		/// Ensures ActionBox exists directly in the mailbox. An existing ActionBox is used as it
		/// is. Otherwise a legacy "SelraNia" folder is renamed to ActionBox, together with its
		/// legacy delegators folder. Failing both, a new folder is created. Returns true only in
		/// the created case, which addSelraNiaMailBox uses to add a dummy item instead of loading
		/// items.
		/// </summary>
		private bool createSelraNiaFolderInMailbox(
		  OutlookMAPIFolder mailBox,
		  long userID)
		{
			bool isNewFolder = false;
			OutlookMAPIFolder selraNiaFolder = OutlookFolderHelper.FindFolder("ActionBox", mailBox, false);
			if (selraNiaFolder == null)
			{
				selraNiaFolder = OutlookFolderHelper.FindFolder("SelraNia", mailBox, false);
				if (selraNiaFolder == null)
				{
					selraNiaFolder = mailBox.Folders.Add("ActionBox", OlDefaultFolders.olFolderInbox);
					isNewFolder = true;
				}
				else
				{
					Log.ClientLog.Info("Legacy 'SelraNia' folder exists");
					selraNiaFolder.Name = "ActionBox";
					// The static legacy flag is set for the whole process, not just this instance,
					// and LegacyRootFolderExits exposes it.
					s_legacyRootFolderExits = true;
					Log.ClientLog.Info("Legacy 'SelraNia' folder renamed to 'ActionBox'");

					//rename delegates
					OutlookMAPIFolder delegatorsFolder = OutlookFolderHelper.FindFolder(UI.Resx.MiscResx.LEGACY_OUTLOOK_DELEGATORS_CAPTION, selraNiaFolder, false);
					if (delegatorsFolder != null)
					{
						delegatorsFolder.Name = UI.Resx.MiscResx.DelegatedAccounts;
						Log.ClientLog.Info("Legacy delegator's folder renamed.");
					}
				}

				// The cached root is set only when the "ActionBox" folder was missing and had to
				// be created or renamed. An existing one is found later by GetSelraNiaFolder.
				_selraNiaMAPIFolder = selraNiaFolder;
			}

			// Muting outlook events.
			try
			{
				// InAppFolderSyncObject true adds the folder to Outlook's Application Folders
				// Send/Receive group. Any exception is swallowed so that mailbox registration
				// continues.
				selraNiaFolder.InAppFolderSyncObject = true;
			}
			catch { }

			return isNewFolder;
		}

		/// <summary>
		/// Rebuilds m_FolderIDsByUserIDAndEntryID from scratch. The server folder list is fetched,
		/// the ActionBox Entry-ID is mapped to ROOT_FOLDER, and the user's server tree is mirrored
		/// beneath it. Each delegator in m_mailFoldersByUsersID has its own tree mirrored under its
		/// delegator folder in the same way. Events for the whole ActionBox tree are registered
		/// last. The dictionary is replaced at the start, so GetFolderIDByFolderEntryID sees a
		/// partial map until the rebuild ends.
		/// </summary>
		public void CreateAllUsersFolders(OutlookMAPIFolder selraNiaFolder, long userID)
		{
			Log.ClientLog.Debug("Entering CreateAllUsersFolders for user: " + userID);

			// The list covers every principal, so each mirror filters it by PrincipalID before
			// recursing.
			List<FolderItem> userFolders = AddInManager.Instance.ClientAPI.GetUserFolders(userID, true);
			m_FolderIDsByUserIDAndEntryID = new Dictionary<long, Dictionary<string, long>>();
			m_FolderIDsByUserIDAndEntryID.Add(userID, new Dictionary<string, long>());

			// Add the main ActionBox folder.
			m_FolderIDsByUserIDAndEntryID[userID].Add(selraNiaFolder.EntryID, FolderConstants.ROOT_FOLDER);

			// Add subfolders recursively.
			addSubFoldersToFolderRecursive(userID, selraNiaFolder, userFolders.Where(f => f.PrincipalID == userID).ToList(), FolderConstants.ROOT_FOLDER);

			//Now run on all of the user delegation inboxes and also add them to the ID list
			var delegationUsers = m_mailFoldersByUsersID.Keys;
			// A delegator ID that already has a key, for example one equal to userID, is skipped,
			// so that ID's delegator folder is not mapped a second time.
			foreach (var delegateID in delegationUsers)
			{
				if (!m_FolderIDsByUserIDAndEntryID.ContainsKey(delegateID))
				{
					m_FolderIDsByUserIDAndEntryID.Add(delegateID, new Dictionary<string, long>());

					string folderId = m_mailFoldersByUsersID[delegateID].FolderEntryID;
					string storeId = m_mailFoldersByUsersID[delegateID].FolderStoreID;
					var parentFolder = OutlookFolderHelper.GetFolderByID(selraNiaFolder.Application, folderId, storeId);

					// Add the main delegate Inbox folder.
					m_FolderIDsByUserIDAndEntryID[delegateID].Add(parentFolder.EntryID, FolderConstants.ROOT_FOLDER);

					// Add subfolders recursively.
					addSubFoldersToFolderRecursive(delegateID, parentFolder, userFolders.Where(f => f.PrincipalID == delegateID).ToList(), FolderConstants.ROOT_FOLDER);
				}
			}

			// Registration covers the primary ActionBox tree, which includes the
			// delegated-accounts folders beneath it.
			registerSelraNiaFolderAndSubFoldersEvents(selraNiaFolder);

			Log.ClientLog.Debug("Exiting CreateAllUsersFolders");
		}

		/// <summary>
		/// Handles one level and recurses. It takes the server folders whose ParentFolderID equals
		/// parentFolderID and deletes local subfolders whose names are not among them, except the
		/// delegated-accounts and AB Today folders. It then creates missing folders, maps each one
		/// to its server FolderID and descends into it. When EnableFoldersSupport is off it returns
		/// before any change, leaving only the root mapped.
		/// </summary>
		private void addSubFoldersToFolderRecursive(long userID, OutlookMAPIFolder parentFolder, List<FolderItem> folderList, long parentFolderID)
		{
			var folderChildrenForSomeFolder = folderList.Where(f => f.ParentFolderID == parentFolderID).ToList();
			OutlookMAPIFolder folder = null;
			var uniqueList = new Dictionary<string, FolderItem>();

			if (!AddInManager.Instance.Proxy.ABSettings.Data.EnableFoldersSupport)
			{
				return;
			}

			try
			{
				// Duplicate server names collapse to the first item, since only names matter for
				// the delete check below.
				foreach (var item in folderChildrenForSomeFolder)
				{
					if (!uniqueList.ContainsKey(item.Name))
					{
						uniqueList.Add(item.Name, item);
					}
				}


				var folders = parentFolder.Folders;

				// Counting down means Remove(folderIndex) only shifts folders that have already
				// been visited. Worked case: with Count 3, removing index 3 and then index 2 still
				// leaves index 1 pointing at the original first folder.
				for (int folderIndex = folders.Count; folderIndex > 0; folderIndex--)
				{
					folder = folders[folderIndex];
					string folderName = folder.Name;
					// Protected names are compared in upper case for the English ones and exactly
					// for the Hebrew literal.
					if (!uniqueList.ContainsKey(folderName) && folderName.ToUpper() != "DELEGATED ACCOUNTS"
						&& folderName != "חשבונות משותפים" && folderName.ToUpper() != "AB TODAY")
					{
						folders.Remove(folderIndex);
					}
				}

				// For each server child, every local subfolder with that name is collected. One is
				// created when none exists, and the list is then used to pick which local folder
				// gets the server ID.
				foreach (FolderItem folderItem in folderChildrenForSomeFolder)
				{
					List<OutlookMAPIFolder> targetFolderList = OutlookFolderHelper.FindFolders(folderItem.Name, parentFolder.Folders);

					if (targetFolderList == null || targetFolderList.Count == 0)
					{
						folder = folders.Add(folderItem.Name, OlDefaultFolders.olFolderInbox);
						targetFolderList.Add(folder);
					}
					// Only the first same-named local folder whose Entry-ID is not yet mapped for
					// this user gets the server ID and is descended into; the rest are just
					// released. Worked case: server folders "A" (ID 10) and "A" (ID 11) with one
					// local "A": the local folder maps to 10, and ID 11 is left unmapped.
					bool folderIdFound = false;
					for (int i = 0; i < targetFolderList.Count; i++)
					{
						OutlookMAPIFolder targetFolder = targetFolderList[i];
						if (m_FolderIDsByUserIDAndEntryID[userID] != null && !m_FolderIDsByUserIDAndEntryID[userID].ContainsKey(targetFolder.EntryID) && !folderIdFound)
						{
							m_FolderIDsByUserIDAndEntryID[userID].Add(targetFolder.EntryID, folderItem.FolderID);
							addSubFoldersToFolderRecursive(userID, targetFolder, folderList, folderItem.FolderID);

							folderIdFound = true;
						}

						// Each COM folder from the name lookup is released after use, whether or
						// not it was mapped.
						if (targetFolder != null && Marshal.IsComObject(targetFolder))
						{
							Marshal.ReleaseComObject(targetFolder);
							targetFolder = null;
						}

					}


					if (folder != null && Marshal.IsComObject(folder))
					{
						Marshal.ReleaseComObject(folder);
						folder = null;
					}
				}

				if (folders != null && Marshal.IsComObject(folders))
				{
					Marshal.ReleaseComObject(folders);
					folders = null;
				}
			}
			catch (Exception ex)
			{

				// The failing folder's name and path are logged when known, then the exception
				// propagates to the caller, such as CreateAllUsersFolders.
				if (folder != null)
					Log.ClientLog.Error("Failed building folders heirarchy on folder " + folder.Name + ", and path: " + folder.FullFolderPath);
				throw ex;

			}
		}

		/// <summary>
		/// True when the path's last segment is "ActionBox", or when its second-to-last segment is
		/// the localized delegated-accounts name. Worked cases: "\\Mailbox\\ActionBox" gives true,
		/// "ActionBox\\Delegated Accounts\\Bob" gives true, and "ActionBox\\Tasks" gives false.
		/// IndexOf finds the first "ActionBox" segment only.
		/// </summary>
		public bool IsActionBoxOrDelegateFolder(string folderPath)
		{
			//we want to limit opening sub folders under ActionBox or Delegated Accounts,
			//only importand for webviews folders, allowing subfolders for normal folders.
			var structure = folderPath.Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries).ToList();

			if (structure.IndexOf("ActionBox") == structure.Count - 1)
				return true;

			else if (folderPath.Contains(UI.Resx.MiscResx.DelegatedAccounts) && structure.Count > 1 &&
				structure[structure.Count - 2].Equals(UI.Resx.MiscResx.DelegatedAccounts))
				return true;

			return false;
		}

		/// <summary>
		/// Maps a folder to where mail belongs. For a path with a segment after the
		/// delegated-accounts name, it returns "&lt;DelegatedAccounts&gt;\\&lt;delegator&gt;" found
		/// or created under ActionBox. For another path containing "ActionBox", it returns the
		/// ActionBox root. Anything else comes back unchanged. Worked case:
		/// "\\Mailbox\\ActionBox\\Delegated Accounts\\Bob\\Tasks" resolves to "Delegated
		/// Accounts\\Bob" under ActionBox.
		/// </summary>
		public OutlookMAPIFolder GetActionBoxOrDelegateFolder(OutlookMAPIFolder targetFolder)
		{
			//in case the is not an ActionBox structure move the mail to the root folder
			var folderPath = targetFolder.FullFolderPath; //"\\user\\mailbox\\ActionBox"

			//check if 0 index is mailbox and not 1 index
			if (folderPath.Contains(UI.Resx.MiscResx.DelegatedAccounts))
			{
				var foldersStructure = folderPath.Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries).ToList();
				var delIndex = foldersStructure.IndexOf(UI.Resx.MiscResx.DelegatedAccounts);
				// delIndex must be past the first segment and have a segment after it, which is
				// the delegator's folder name.
				if (delIndex > 0 && delIndex + 1 < foldersStructure.Count)
				{
					string newFolderPath = "";
					string sepPath = "";

					// The delegated-accounts root and the delegator's folder below it are joined, and
					// that folder is found (or created) under ActionBox.
					for (int i = delIndex; i <= delIndex + 1; i++)
					{
						newFolderPath += sepPath + foldersStructure[i];
						sepPath = @"\";
					}
					// The relative path passes IsActionBoxOrDelegateFolder(string) because its
					// second-to-last segment is the delegated-accounts name, so
					// CreateFolderRecursive proceeds even with folder support off. The -1 is
					// passed on as the entity ID.
					targetFolder = CreateFolderRecursive(GetSelraNiaFolder(), newFolderPath, -1);

					return targetFolder;
				}
			}

			string name = targetFolder.Name;

			if (folderPath.Contains("ActionBox"))
			{
				targetFolder = GetSelraNiaFolder();
			}

			return targetFolder;
		}

		/// <summary>
		/// Same rule as the string overload, except that the ActionBox case compares the folder's
		/// own Name rather than the last path segment.
		/// </summary>
		public bool IsActionBoxOrDelegateFolder(OutlookMAPIFolder targetFolder)
		{
			//we want to limit opening sub folders under ActionBox or Delegated Accounts,
			//only importand for webviews folders, allowing subfolders for normal folders.

			if (targetFolder.Name.Equals("ActionBox"))
				return true;

			var folderPath = targetFolder.FullFolderPath; //"\\user\\mailbox\\ActionBox"
			if (folderPath.Contains(UI.Resx.MiscResx.DelegatedAccounts))
			{
				var structure = folderPath.Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries).ToList();

				if (structure.Count > 1 && structure[structure.Count - 2].Equals(UI.Resx.MiscResx.DelegatedAccounts))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns FolderID (from SelraNia DB) of a given Folder EntryID
		/// </summary>
		/// <param name="entryID"></param>
		/// <returns></returns>
		public long GetFolderIDByFolderEntryID(long userID, string entryID)
		{
			// Unknown users and unknown Entry-IDs both fall back to ROOT_FOLDER, so callers cannot
			// tell an unmapped folder apart from the root.
			long retVal = FolderConstants.ROOT_FOLDER;

			if (m_FolderIDsByUserIDAndEntryID.ContainsKey(userID) && m_FolderIDsByUserIDAndEntryID[userID].ContainsKey(entryID))
				retVal = m_FolderIDsByUserIDAndEntryID[userID][entryID];

			return retVal;
		}

		#region ABToday
		/// <summary>
		/// Adds an "AB Today" subfolder showing the settings URL as its web view. If the URL is
		/// empty or not a well-formed absolute URI, no folder is created.
		/// </summary>
		private static void createSelraNiaTodayFolder(long userID, OutlookMAPIFolder selraNiaFolder)
		{
			string selraNiaTodayUrl = AddInManager.Instance.Proxy.ABSettings.Urls.SelraNiaToday;
			Log.ClientLog.InfoFormat("AB today page URL: '{0}'.", selraNiaTodayUrl);

			if (String.IsNullOrEmpty(selraNiaTodayUrl) || !Uri.IsWellFormedUriString(selraNiaTodayUrl, UriKind.Absolute))
				return;

			OutlookMAPIFolder todayFolder =
				selraNiaFolder.Folders.Add("AB Today", OlDefaultFolders.olFolderInbox);
			todayFolder.WebViewURL = selraNiaTodayUrl;
			todayFolder.WebViewOn = true;
		}
		#endregion

		/// <summary>
		/// Registers events on the folder and then recursively on each subfolder, releasing each
		/// subfolder afterwards. Monitor locks are re-entrant, so the nested calls can take
		/// m_locker again on the same thread. Once shutdown has started, it stops without visiting
		/// the remaining subfolders. Exceptions are logged and swallowed, which ends the walk at
		/// that level.
		/// </summary>
		private void registerSelraNiaFolderAndSubFoldersEvents(OutlookMAPIFolder selraniaFolder)
		{
			try
			{
				if (selraniaFolder == null)
					return;

				//outlook can add events from two different sources
				//upon load with already regestered events and
				//after the user manipulating items.
				OutlookMAPIFolder subFolder = null;

				lock (m_locker)
				{
					registerFolderEvents(selraniaFolder);
					foreach (object i in selraniaFolder.Folders)
					{
						if (_am.AddInShutdownStarted)
							return;
						subFolder = i as OutlookMAPIFolder;
						registerSelraNiaFolderAndSubFoldersEvents(subFolder);

						if (subFolder != null && Marshal.IsComObject(subFolder))
						{
							Marshal.ReleaseComObject(subFolder);
							subFolder = null;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error("Failed registering SelraNia Folder And Sub Folders Events!!!", ex);
			}
		}

		/// <summary>
		/// Registers a mailbox under its principal name, principal ID and store ID, then prepares
		/// its ActionBox. It loads delegators when SyncEntireMailbox is set, marks an add-in
		/// operation, rebuilds the folder map and registers events. A new ActionBox only gets a
		/// dummy item; an existing one has its items loaded, either directly or through the queue.
		/// Returns true in every case that does not throw; failures after the maps are filled are
		/// logged only.
		/// </summary>
		private bool addSelraNiaMailBox(
			long principalID,
			string principalName,
			OutlookMAPIFolder delegateMailBox,
			bool shouldAddSelraNiaFolder,
			bool SyncEntireMailbox)
		{
			string storeID = delegateMailBox.StoreID;

			// Returns at once only when all three maps already hold the mailbox. If just the name
			// map or the ID map has it, the Add calls below throw ArgumentException before the try
			// block, and the exception reaches the caller.
			if (m_mailBoxesByUserName.ContainsKey(principalName) &&
			   m_mailBoxesByUsersID.ContainsKey(principalID) &&
			   m_mailBoxesByStoreID.ContainsKey(storeID))
				return true;

			MailBoxDetails mailBox = new MailBoxDetails(principalID, principalName, "", delegateMailBox);

			m_mailBoxesByUserName.Add(principalName, mailBox);
			m_mailBoxesByUsersID.Add(principalID, mailBox);

			// The store key is replaced rather than added because GetPrimaryMailbox seeds the
			// primary store with a blank MailBoxDetails. This swaps in the real principal details.
			if (m_mailBoxesByStoreID.ContainsKey(storeID))
				m_mailBoxesByStoreID.Remove(storeID);

			m_mailBoxesByStoreID.Add(storeID, mailBox);

			try
			{
				bool isNewFolder = false;
				if (shouldAddSelraNiaFolder)
					isNewFolder = createSelraNiaFolderInMailbox(delegateMailBox, principalID);
				// Found from the mailbox root, so it works for any registered store, not just the
				// cached primary ActionBox.
				OutlookMAPIFolder selraNiaFolder = GetSelraNiaFolder(delegateMailBox);

				// Stays false until the dummy-item branch or OnLoadComplete sets it back to true.
				LoadingComplete = false;

				if (SyncEntireMailbox)
				{
					// Load delegators.
					_am.OutlookFolderManager.LoadAllDelegators();
				}

				Log.ClientLog.Debug("Setting IsSelraNiaEvent Flag (addSelraNiaMailBox)");

				lock (ActivatedSelraNiaEvent)
				if (!ActivatedSelraNiaEvent.ContainsKey("addSelraNiaMailBox"))
					ActivatedSelraNiaEvent.Add("addSelraNiaMailBox", 1);
				else
					ActivatedSelraNiaEvent["addSelraNiaMailBox"]++;

				// Runs inside the addSelraNiaMailBox mark, so folder changes made while mirroring
				// the server tree are treated as add-in operations.
				CreateAllUsersFolders(selraNiaFolder, 
					principalID);
				
				System.Timers.Timer tmr = new System.Timers.Timer();
				tmr.Interval = 20 * 1000;
				tmr.Elapsed += new System.Timers.ElapsedEventHandler((sender, e) =>
				{
					Log.ClientLog.Debug("Resetting IsSelraNiaEvent Flag (addSelraNiaMailBox)");
					lock (ActivatedSelraNiaEvent)
					if (ActivatedSelraNiaEvent.ContainsKey("addSelraNiaMailBox"))
					{
						ActivatedSelraNiaEvent["addSelraNiaMailBox"]--;
						if (ActivatedSelraNiaEvent["addSelraNiaMailBox"] <= 0)
							ActivatedSelraNiaEvent.Remove("addSelraNiaMailBox");
					}

					tmr.Stop();
				});
				tmr.Start();

				registerSelraNiaFolderAndSubFoldersEvents(selraNiaFolder);

				// Load items?
				if (isNewFolder)
				{
					LoadingComplete = true;
					AddDummyItem(selraNiaFolder);
				}
				else
				{
					// A non-null MainThreadContext means the load can run here directly. Otherwise
					// it is queued, and OnLoadComplete runs as the queue entry's completion
					// callback.
					if (_am.MainThreadContext != null)
					{
						// Execute directly if STAs of both threads are equal.
						LoggingTimer loadAllProcessingTimer = new LoggingTimer();
						Log.ClientLog.Debug("# Load All items starting...");
						// The load uses the current user's ID and the cached primary ActionBox,
						// not principalID or delegateMailBox.
						_am.MailItemsManager.LoadAllItemsToDictionaries(AddInManager.Instance.UserAccountID,
							GetSelraNiaFolder(),
							SyncEntireMailbox);
						OnLoadComplete(null);
						Log.ClientLog.Debug(loadAllProcessingTimer.End("# Load All items in completed"));
					}
					else
					{
						_am.ProcessingQueueManager.ProcessQueue.Enqueue(
							new MailItemProcessQueueManager.ProcessRequestEntry(
								this,
								new object[] { AddInManager.Instance.UserAccountID, SyncEntireMailbox },
								null,
								_am.MailItemsManager.LoadAllItemsToDictionaries,
								OnLoadComplete));
					}
				}

				Log.ClientLog.Info(string.Format("Added mailbox: {0}", delegateMailBox.FullFolderPath));
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error(
				  string.Format("There has been an error loading items from [{0}]'s mailbox", principalName),
				  ex);
			}

			return true;
		}

		/// <summary>
		/// Creates a mail item, gives it the dummy subject, makes it look sent, moves it into the
		/// folder and marks it read. ABFolderItems_ItemAdd recognises dummy items on arrival and
		/// hard-deletes them after feeding. Failures are logged at debug level, and the moved item
		/// is released in finally.
		/// </summary>
		internal void AddDummyItem(OutlookMAPIFolder mapiFolder)
		{
			MailItem dummyItem = null;

			try
			{
				dummyItem =
				  (MailItem)mapiFolder.Application.CreateItem(OlItemType.olMailItem);
				MailItemManipulator.Instance.MailItemSetSubject(dummyItem, Consts.DUMMY_MAILITEM_SUBJECT);
				MailItemManipulator.Instance.MakeItemAppearSent(dummyItem);
				// MailItemMove returns the item at its new location, so the variable is reassigned
				// and the read flag and the release apply to the moved item.
				dummyItem = MailItemManipulator.Instance.MailItemMove(dummyItem, mapiFolder);
				MailItemManipulator.Instance.MailItemSetUnRead(dummyItem, false);

				Log.ClientLog.Debug(string.Format("Dummy item added to folder='{0}'", mapiFolder.Name));
			}
			catch (Exception ex)
			{
				string folderName = "NULL";
				if (mapiFolder != null)
					folderName = mapiFolder.Name;
				Log.ClientLog.Debug(string.Format("Failed to load folder=[{0}]  with dummy item",
					folderName), ex);
			}
			finally
			{
				if (dummyItem != null && Marshal.IsComObject(dummyItem))
				{
					Marshal.ReleaseComObject(dummyItem);
					dummyItem = null;
				}
			}
		}

		/// <summary>
		/// Queue completion callback. The arguments are ignored.
		/// </summary>
		private void OnLoadComplete(object[] args)
		{
			LoadingComplete = true;
		}
		#endregion
		#region Props
		/// <summary>
		/// Set to false and then back to true by addSelraNiaMailBox; the setter is private.
		/// </summary>
		public bool LoadingComplete
		{
			get
			{
				return m_isLoadingComplete;
			}
			private set
			{
				m_isLoadingComplete = value;
			}
		}

		/// <summary>
		/// Resolved from the namespace on each access rather than cached.
		/// </summary>
		internal OutlookMAPIFolder PrimaryCalendar
		{
			get
			{
				return m_mapiNamespace.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
			}
		}

		/// <summary>
		/// The getter reads the active explorer's current folder. The setter selects the given
		/// folder in the active explorer and ignores null.
		/// </summary>
		internal OutlookMAPIFolder CurrentFolder
		{
			get
			{
				return _am.OutlookApplication.ActiveExplorer().CurrentFolder;
			}
			set
			{
				OutlookMAPIFolder folder = value;
				if (folder != null)
				{
					_am.OutlookApplication.ActiveExplorer().SelectFolder(folder);
				}
			}
		}

		/// <summary>
		/// Falls back to the delegate agent's account ID when the current folder's store is not
		/// registered in m_mailBoxesByStoreID.
		/// </summary>
		public long CurrentUserID
		{
			get
			{
				return GetUserID(CurrentFolder);
			}
		}

		/// <summary>
		/// Resolved once, then cached. Normally the primary mailbox is the default Inbox's parent.
		/// When the Inbox lives in a PST store (Unicode or ANSI) and CustomAuth is off, the first
		/// primary Exchange mailbox store listed by Redemption is opened instead. The result is
		/// published to OutlookFolderHelper.PrimaryMailBox, which FixDelegatedAccountsFolderName
		/// reads, and its store is seeded in m_mailBoxesByStoreID.
		/// </summary>
		internal OutlookMAPIFolder GetPrimaryMailbox()
		{
			if (_primaryMailbox != null)
				return _primaryMailbox;

			OutlookMAPIFolder inboxFolder = _am.OutlookApplication.Session.
			  GetDefaultFolder(OlDefaultFolders.olFolderInbox);
			RDOStore store = RdoSession.GetStoreFromID(inboxFolder.StoreID, Type.Missing);
			if (!_am.GetAvailableABSettings().Network.CustomAuth &&
				(store.StoreKind == TxStoreKind.skPstUnicode || store.StoreKind == TxStoreKind.skPstAnsi))
			{
				foreach (RDOStore rdoStore in RdoSession.Stores)
				{
					if (rdoStore.StoreKind == TxStoreKind.skPrimaryExchangeMailbox)
					{
						//this fixes an issue in OL2007, where the default folder in the store
						//is detected as a RDOFolder class
						_primaryMailbox = _am.OutlookApplication.Session.GetFolderFromID(rdoStore.EntryID, Type.Missing);
						break;
					}
				}
			}
			else
				_primaryMailbox = inboxFolder.Parent as OutlookMAPIFolder;

			OutlookFolderHelper.PrimaryMailBox = _primaryMailbox;

			// A blank MailBoxDetails marks the primary store as SelraNia-managed, so
			// IsSelraNiaFolder is true for its "ActionBox" tree.
			m_mailBoxesByStoreID.Add(_primaryMailbox.StoreID, new MailBoxDetails());

			return _primaryMailbox;
		}

		/// <summary>
		/// Uses the static cache shared by all instances when it is set. Otherwise it scans the
		/// primary mailbox's top-level folders for the exact name "ActionBox" and caches the match.
		/// A miss returns null without caching anything, so the next call scans again.
		/// </summary>
		public OutlookMAPIFolder GetSelraNiaFolder()
		{
			if (_selraNiaMAPIFolder != null)
				return _selraNiaMAPIFolder;

			foreach (OutlookMAPIFolder folder in _primaryMailbox.Folders)
			{
				if (folder.Name.Equals("ActionBox"))
				{
					_selraNiaMAPIFolder = folder;
					return folder;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the current folder's FolderPath from "ActionBox" onward, or just "ActionBox"
		/// when the folder is not an ActionBox folder. Worked case: "\\Mailbox\\ActionBox\\Tasks"
		/// gives "ActionBox\\Tasks". The check is for an index greater than 0, so a path starting
		/// with "ActionBox" keeps the default.
		/// </summary>
		public string SelraNiaFolderIdentifier
		{
			get
			{
				OutlookMAPIFolder currentFolder = CurrentFolder;
				string ret = "ActionBox";
				if (currentFolder != null && IsSelraNiaFolder(currentFolder))
				{
					string folderPath = currentFolder.FolderPath;

					int selraNiaIndex = folderPath.IndexOf("ActionBox");
					if (selraNiaIndex > 0)
					{
						ret = folderPath.Substring(selraNiaIndex);
					}
				}

				return ret;
			}
		}

		/// <summary>
		/// Takes the current ActionBox folder's path, or the main ActionBox's path when the current
		/// folder is outside it, and drops the first non-empty segment, which is the store root
		/// name. Worked case: "\\Mailbox\\ActionBox\\Tasks" splits to [Mailbox, ActionBox, Tasks]
		/// and returns "ActionBox\\Tasks".
		/// </summary>
		public string SelectedSelraNiaFolderFullPath
		{
			get
			{
				string ret;
				OutlookMAPIFolder currentFolder = CurrentFolder;
				if (currentFolder != null && IsSelraNiaFolder(currentFolder))
				{
					ret = currentFolder.FullFolderPath;
				}
				else
				{
					ret = GetSelraNiaFolder().FullFolderPath; // the main selrania folder
				}

				string[] parts = ret.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);

				return string.Join(@"\", parts, 1, parts.Length - 1);
			}
		}

		/// <summary>
		/// A thin wrapper over the Outlook session lookup. Unlike GetFolderByID helpers elsewhere,
		/// it does no extra handling, so any lookup failure reaches the caller.
		/// </summary>
		internal OutlookMAPIFolder GetFolderFromID(string entryID, string storeID)
		{
			return _am.OutlookApplication.Session.GetFolderFromID(entryID, storeID);
		}

		/// <summary>
		/// True for a web-view folder (WebViewURL not null) whose second path segment is
		/// "ActionBox" and whose store is registered. This is the web-view counterpart of
		/// IsSelraNiaFolder, and both throw on a null folder. Worked case:
		/// "\\Mailbox\\ActionBox\\AB Today" splits to [Mailbox, ActionBox, AB Today], so the
		/// segment check passes.
		/// </summary>
		internal bool IsSelraNiaWebFolder(OutlookMAPIFolder folder)
		{
			if (folder == null)
			{
				throw new ArgumentNullException("folder");
			}
			else if (folder.WebViewURL == null)
			{
				return false;
			}

			string[] folderParts = folder.FullFolderPath.Split(new string[] { "\\" },
			  StringSplitOptions.RemoveEmptyEntries);
			if (folderParts == null || folderParts.Length <= 1 || folderParts[1] != "ActionBox")
			{
				return false;
			}

			OutlookMAPIFolder mailBox = GetMailBoxFolder(folder);
			return m_mailBoxesByStoreID.ContainsKey(mailBox.StoreID);
		}

		/// <summary>
		/// Requires no web-view URL, "ActionBox" as the second path segment, and a mailbox root
		/// whose store is in m_mailBoxesByStoreID. Folders nested at any depth under ActionBox pass
		/// the segment check.
		/// </summary>
		internal bool IsSelraNiaFolder(OutlookMAPIFolder folder)
		{
			if (folder == null)
			{
				throw new ArgumentNullException("folder");
			}
			else if (folder.WebViewURL != null)
			{
				return false;
			}

			string[] folderParts = folder.FullFolderPath.Split(new string[] { "\\" },
			  StringSplitOptions.RemoveEmptyEntries);
			if (folderParts == null || folderParts.Length <= 1 || folderParts[1] != "ActionBox")
			{
				return false;
			}

			bool result;
			// The wrapper releases the mailbox root once its StoreID has been read.
			using (COMObjectWrapper topItem = new COMObjectWrapper(GetMailBoxFolder(folder)))
			{
				result = m_mailBoxesByStoreID.ContainsKey(((OutlookMAPIFolder)topItem.Object).StoreID);
			}

			return result;
		}
		#endregion
		#region UI logic
		/// <summary>
		/// Major version 14 or above goes to ChangeCurrentABFolderView2; anything older goes to
		/// ChangeCurrentABFolderView1.
		/// </summary>
		internal void ChangeCurrentABFolderView(ABMailType viewType, string SQLFilterString)
		{
			// Versioning.
			if (_am.OutlookCapabilities.Version.Major >= 14)
			{
				Log.GetLog().Debug("ChangeCurrentABFolderView- outlook 2010 or later");
				ChangeCurrentABFolderView2(viewType, SQLFilterString); // 2010+.
			}
			else
			{
				Log.GetLog().Debug("ChangeCurrentABFolderView- outlook 2007 or earlier");
				ChangeCurrentABFolderView1(viewType, SQLFilterString);
			}
		}

		/// <summary>
		/// Gets the "MTD" table view on the current ActionBox folder, creating it from the resource
		/// XML if it is not there. An existing view is rebuilt: it is copied under a temporary
		/// tick-based name, the original is removed, and the copy is renamed back and given the
		/// saved XML. The first filter element's text is then set to SQLFilterString, the view is
		/// saved, optionally reset, and applied. Errors are logged at debug level, and both view
		/// references are released in finally.
		/// </summary>
		internal void ChangeCurrentABFolderView1(ABMailType viewType, string SQLFilterString)
		{
			OutlookMAPIFolder currentFolder = null;
			Microsoft.Office.Interop.Outlook.View newView = null;
			Microsoft.Office.Interop.Outlook.View originalView = null;

			try
			{
				currentFolder = CurrentFolder;
				if (currentFolder == null || !IsSelraNiaFolder(currentFolder))
				{
					Log.GetLog().Debug("ChangeCurrentABFolderView1- current folder is null "
					  + currentFolder + " " + IsSelraNiaFolder(currentFolder).ToString());
					return;
				}

				// The requested view type is replaced here, so every call uses the MTD (all items)
				// view.
				viewType = ABMailType.MTD;

				newView = getViewFromFolder(currentFolder.Views, viewType);

				if (newView == null)
				{
					Log.GetLog().Debug("ChangeCurrentABFolderView1- newView is null "
						+ viewType.ToString());

					newView = currentFolder.Views.Add(viewType.ToString(),
					  Microsoft.Office.Interop.Outlook.OlViewType.olTableView,
					  Microsoft.Office.Interop.Outlook.OlViewSaveOption.olViewSaveOptionThisFolderEveryone);

					newView.XML = getViewXMLByABType(viewType);
					newView.Save();
				}
				else
				{
					Log.GetLog().Debug("ChangeCurrentABFolderView1- newView is not null ");
					string newViewXML = newView.XML;
					// The tick count gives the copy a name that cannot clash with the existing
					// "MTD" view while both exist.
					originalView = newView.Copy(
					  DateTime.Now.Ticks.ToString(),
					  Microsoft.Office.Interop.Outlook.OlViewSaveOption.olViewSaveOptionThisFolderEveryone);
					currentFolder.Views.Remove(newView.Name);
					Marshal.ReleaseComObject(newView);
					newView = originalView;
					newView.Name = viewType.ToString();
					newView.XML = newViewXML;
					newView.Save();
				}

				string newViewAsString = newView.XML;
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(newViewAsString);
				// Only the first filter element anywhere in the view XML is changed. If there is
				// none, the XML is saved back unchanged.
				XmlNode existingDateFilterNode = doc.SelectSingleNode("//filter");
				if (existingDateFilterNode != null)
				{
					existingDateFilterNode.InnerText = SQLFilterString;
					Log.GetLog().Debug("ChangeCurrentABFolderView1- existingFilterStringNode.InnerText = "
						+ SQLFilterString);
				}

				newView.XML = doc.OuterXml;
				newView.Save();
				if (_am.Proxy.ABSettings.UI.RefreshOutlookViewBeforeApply)
				{
					Log.GetLog().Debug("ChangeCurrentABFolderView1- RefreshOutlookViewBeforeApply");
					newView.Reset();
				}
				newView.Apply();
			}
			catch (Exception ex)
			{
				Log.ClientLog.Debug("Error occured while trying to change ABFolder View", ex);
			}
			finally
			{
				if (newView != null)
				{
					Marshal.ReleaseComObject(newView);
					newView = null;
				}
				if (originalView != null)
				{
					Marshal.ReleaseComObject(originalView);
					originalView = null;
				}
			}
		}

		/// <summary>
		/// Same steps as ChangeCurrentABFolderView1, with three differences. A newly created view
		/// gets its filter text cleared instead of set to SQLFilterString. When
		/// RefreshOutlookFolderAfterFilter is set, Inbox is selected and then the original folder
		/// again. It also releases the Views collection it added to and the current folder.
		/// </summary>
		internal void ChangeCurrentABFolderView2(ABMailType viewType, string SQLFilterString)
		{
			bool shouldClearFilter = false;
			Microsoft.Office.Interop.Outlook.View newView = null;
			Microsoft.Office.Interop.Outlook.View originalView = null;
			OutlookMAPIFolder currentFolder = null;

			try
			{
				currentFolder = CurrentFolder;
				if (currentFolder == null || !IsSelraNiaFolder(currentFolder))
				{
					Log.GetLog().Debug("ChangeCurrentABFolderView1- currentFolder is null "
					  + currentFolder + " " + IsSelraNiaFolder(currentFolder).ToString());
					return;
				}

				viewType = ABMailType.MTD;

				newView = getViewFromFolder(currentFolder.Views, viewType);

				if (newView == null)
				{
					Log.GetLog().Debug("ChangeCurrentABFolderView1- newView is null");

					// Only a freshly created view has its filter cleared. An existing view
					// receives SQLFilterString below.
					shouldClearFilter = true;

					Views views = currentFolder.Views;
					try
					{
						newView = views.Add(viewType.ToString(),
						  Microsoft.Office.Interop.Outlook.OlViewType.olTableView,
						  Microsoft.Office.Interop.Outlook.OlViewSaveOption.olViewSaveOptionThisFolderEveryone);
					}
					finally { if (Marshal.IsComObject(views)) Marshal.ReleaseComObject(views); }

					string viewXMLByABType = getViewXMLByABType(viewType);
					newView.XML = viewXMLByABType;
					newView.Save();
				}
				else
				{
					Log.GetLog().Debug("ChangeCurrentABFolderView1- newView is not null ");
					string newViewXML = newView.XML;
					originalView = newView.Copy(
					  DateTime.Now.Ticks.ToString(),
					  Microsoft.Office.Interop.Outlook.OlViewSaveOption.olViewSaveOptionThisFolderEveryone);
					currentFolder.Views.Remove(newView.Name);
					if (Marshal.IsComObject(newView)) Marshal.ReleaseComObject(newView);
					newView = originalView;
					newView.Name = viewType.ToString();
					newView.XML = newViewXML;
					newView.Save();
				}

				string newViewAsString = newView.XML;
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(newViewAsString);
				XmlNode existingDateFilterNode = doc.SelectSingleNode("//filter");
				if (existingDateFilterNode != null)
				{
					Log.GetLog().Debug("ChangeCurrentABFolderView1- existingFilterStringNode != null "
						+ SQLFilterString);
					if (shouldClearFilter)
					{
						existingDateFilterNode.InnerText = "";
					}
					else
					{
						existingDateFilterNode.InnerText = SQLFilterString;
					}
				}

				newView.XML = doc.OuterXml;
				newView.Save();
				if (_am.Proxy.ABSettings.UI.RefreshOutlookViewBeforeApply)
				{
					Log.GetLog().Debug("ChangeCurrentABFolderView1- RefreshOutlookViewBeforeApply");
					newView.Reset();
				}
				newView.Apply();
				if (_am.Proxy.ABSettings.UI.RefreshOutlookFolderAfterFilter)
				{
					Log.GetLog().Debug("ChangeCurrentABFolderView1- RefreshOutlookFolderAfterFilter");
					OutlookMAPIFolder origSelectedFolder = _am.OutlookFolderManager.CurrentFolder;
					// Selecting Inbox and then the original folder makes the explorer show the
					// folder again under the newly applied view.
					CurrentFolder = _am.OutlookApplication.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
					CurrentFolder = origSelectedFolder;
				}
			}
			catch (Exception ex)
			{
				Log.ClientLog.Debug("Error occured while trying to change ABFolder View", ex);
			}
			finally
			{
				if (newView != null && Marshal.IsComObject(newView))
				{
					Marshal.ReleaseComObject(newView);
					newView = null;
				}
				if (originalView != null && Marshal.IsComObject(originalView))
				{
					Marshal.ReleaseComObject(originalView);
					originalView = null;
				}
				if (currentFolder != null && Marshal.IsComObject(currentFolder))
				{
					Marshal.ReleaseComObject(currentFolder);
					currentFolder = null;
				}
			}
		}

		/// <summary>
		/// Returns the first view whose name equals the enum's ToString() text, for example "MTD",
		/// or null when there is none.
		/// </summary>
		private static Microsoft.Office.Interop.Outlook.View getViewFromFolder(
		  Microsoft.Office.Interop.Outlook.Views views,
		  ABMailType viewType)
		{
			foreach (Microsoft.Office.Interop.Outlook.View view in views)
			{
				if (view.Name == viewType.ToString())
				{
					return view;
				}
			}
			return null;
		}

		/// <summary>
		/// Maps each view type to its stored view XML. Any other value gives an empty string.
		/// </summary>
		private static string getViewXMLByABType(ABMailType viewType)
		{
			switch (viewType)
			{
				case ABMailType.Task:
					return Properties.ViewResx.SelraNiaTasksView;
				case ABMailType.Decision:
					return Properties.ViewResx.SelraNiaDecisionsView;
				case ABMailType.Meeting:
					return Properties.ViewResx.SelraNiaMeetingsView;
				case ABMailType.MTD:
					return Properties.ViewResx.SelraNiaMTDView;
			}
			return string.Empty;
		}
		#endregion
		#region Heplers
		/// <summary>
		/// Climbs to the folder's mailbox root and searches from there, so it finds the ActionBox
		/// of whichever store the folder belongs to.
		/// </summary>
		internal static OutlookMAPIFolder GetSelraNiaFolder(OutlookMAPIFolder folder)
		{
			OutlookMAPIFolder mailBox = GetMailBoxFolder(folder);
			return OutlookFolderHelper.FindFolder("ActionBox", mailBox, false);
		}

		/// <summary>
		/// Climbs Parent links until the parent is null or the NameSpace, and returns that topmost
		/// folder. Every intermediate folder passed on the way is released, but the starting folder
		/// is not; it stays owned by the caller. A null input returns null.
		/// </summary>
		internal static OutlookMAPIFolder GetMailBoxFolder(OutlookMAPIFolder folder)
		{
			bool shouldReleaseCurIteration = false;
			while (folder != null)
			{
				object folderParent = folder.Parent;
				if (folderParent == null ||
				  folderParent is Microsoft.Office.Interop.Outlook.NameSpace)
				{
					return folder;
				}
				if (shouldReleaseCurIteration)
				{
					COMObjectWrapper.ReleaseObject(folder);
				}
				folder = folderParent as OutlookMAPIFolder;
				shouldReleaseCurIteration = true;
			}
			return null;
		}

		/// <summary>
		/// Returns the delegator's full name when the ID is a known delegator, and otherwise the
		/// main user's name, including for unknown IDs.
		/// </summary>
		internal string GetUserName(long userID)
		{
			if (m_mailFoldersByUsersID.ContainsKey(userID))
				return m_mailFoldersByUsersID[userID].UserFullName;
			return AddInManager.Instance.GetMainUserName();
		}

		/// <summary>
		/// Unregistered names fall back to the delegate agent's account ID rather than failing.
		/// </summary>
		internal long GetUserID(string userName)
		{
			if (m_mailBoxesByUserName.ContainsKey(userName))
				return m_mailBoxesByUserName[userName].UserID;
			return AddInManager.Instance.Proxy.DelegateAgentAPI.UserAccountId;
		}

		/// <summary>
		/// A null folder and an unregistered store both give the delegate agent's account ID.
		/// </summary>
		internal long GetUserID(OutlookMAPIFolder folder)
		{
			if (folder == null)
				return AddInManager.Instance.Proxy.DelegateAgentAPI.UserAccountId;
			string storeID = folder.StoreID;
			if (m_mailBoxesByStoreID.ContainsKey(storeID))
				return m_mailBoxesByStoreID[storeID].UserID;
			return AddInManager.Instance.Proxy.DelegateAgentAPI.UserAccountId;
		}

		/// <summary>
		/// Returns null for unregistered IDs. Callers such as GetSelraNiaFolder(long) pass that
		/// null on.
		/// </summary>
		internal OutlookMAPIFolder GetMailBoxFolder(long userID)
		{
			if (m_mailBoxesByUsersID != null && m_mailBoxesByUsersID.ContainsKey(userID))
				return m_mailBoxesByUsersID[userID].MailBoxFolder;
			return null;
		}

		/// <summary>
		/// Same lookup as the ID overload, keyed by principal name.
		/// </summary>
		internal OutlookMAPIFolder GetMailBoxFolder(string userName)
		{
			if (m_mailBoxesByUserName.ContainsKey(userName))
				return m_mailBoxesByUserName[userName].MailBoxFolder;
			return null;
		}

		/// <summary>
		/// Null when the user's mailbox is not registered in m_mailBoxesByUsersID or has no
		/// ActionBox.
		/// </summary>
		internal OutlookMAPIFolder GetSelraNiaFolder(long userID)
		{
			OutlookMAPIFolder mailBoxFolder = GetMailBoxFolder(userID);
			if (mailBoxFolder != null)
				return OutlookFolderHelper.FindFolder("ActionBox", mailBoxFolder, false);

			return null;
		}

		/// <summary>
		/// Same as the user-ID overload, keyed by principal name.
		/// </summary>
		internal OutlookMAPIFolder GetSelraNiaFolder(string userName)
		{
			OutlookMAPIFolder mailBoxFolder = GetMailBoxFolder(userName);
			if (mailBoxFolder != null)
				return OutlookFolderHelper.FindFolder("ActionBox", mailBoxFolder, false);

			return null;
		}

		/// <summary>
		/// Creation is allowed when folder support is on, or when the relative path is an ActionBox
		/// or delegator folder by IsActionBoxOrDelegateFolder(string); otherwise it returns null.
		/// Worked cases, with support off: "Tasks\\Sub" gives null, and "Delegated Accounts\\Bob"
		/// is created.
		/// </summary>
		public OutlookMAPIFolder CreateFolderRecursive(
			OutlookMAPIFolder workingFolder, 
			string relativePath, 
			long entityID)
		{
			if (AddInManager.Instance.Proxy.ABSettings.Data.EnableFoldersSupport
				|| IsActionBoxOrDelegateFolder(relativePath))
			{
				return OutlookFolderHelper.CreateFolderRecursive(workingFolder, relativePath, entityID);
			}
			return null;
		}

		/// <summary>
		/// Returns the delegated accounts folder under the current user's ActionBox folder, or null if it is not found.
		/// </summary>
		/// <returns></returns>
		internal OutlookMAPIFolder GetSelraNiaDelegatorsRootFolder()
		{
			// The Folders name indexer throws when no folder has that name, and a null ActionBox
			// throws when dereferenced. The catch turns both cases into null.
			OutlookMAPIFolder selraniaFolder = this.GetSelraNiaFolder(AddInManager.Instance.UserAccountID);
			try
			{
				return selraniaFolder.Folders[UI.Resx.MiscResx.DelegatedAccounts];
			}
			catch (Exception)
			{
				return null;
			}
		}

		#region Mail sending
		/// <summary>
		/// Builds the mail through MailItemManipulator and sends it. The body text goes through
		/// MailItemSetHtmlBody whatever bodyFormat is set. Resolve and send failures are logged
		/// with the recipients and not rethrown.
		/// </summary>
		internal void SendMailItem(
		  string mailRecipients,
		  string mailCC,
		  string subject,
		  string body,
		  OlBodyFormat bodyFormat)
		{
			MailItem newMailItem = (MailItem)
			  m_mapiNamespace.Application.CreateItem(OlItemType.olMailItem);

			MailItemManipulator.Instance.MailItemSetBodyFormat(newMailItem, bodyFormat);
			MailItemManipulator.Instance.MailItemSetSubject(newMailItem, subject);
			MailItemManipulator.Instance.MailItemAddCC(newMailItem, mailCC);
			MailItemManipulator.Instance.MailItemAddTo(newMailItem, mailRecipients);
			MailItemManipulator.Instance.MailItemSetHtmlBody(newMailItem, body);
			try
			{
				newMailItem.Recipients.ResolveAll();
				newMailItem.Send();
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error(
				  string.Format("Error occured while traying to send mail. Recipients:'{0}'", mailRecipients ?? ""),
				  ex);
			}
		}

		/// <summary>
		/// Builds the mail the same way as SendMailItem but opens it in a new inspector window
		/// instead of sending it.
		/// </summary>
		internal void OpenNewMailItemInspector(
		  string mailRecipients,
		  string mailCC,
		  string subject,
		  string body,
		  OlBodyFormat bodyFormat)
		{
			MailItem newMailItem = (MailItem)
			  m_mapiNamespace.Application.CreateItem(OlItemType.olMailItem);

			MailItemManipulator.Instance.MailItemSetBodyFormat(newMailItem, bodyFormat);
			MailItemManipulator.Instance.MailItemSetSubject(newMailItem, subject);
			MailItemManipulator.Instance.MailItemAddCC(newMailItem, mailCC);
			MailItemManipulator.Instance.MailItemAddTo(newMailItem, mailRecipients);
			MailItemManipulator.Instance.MailItemSetHtmlBody(newMailItem, body);
			try
			{
				newMailItem.Recipients.ResolveAll();
				_am.OutlookApplication.Inspectors.Add(newMailItem).Activate();
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error(
				  string.Format("Error occured while trying to open new " +
					            "mailitems's Inspector. Recipients:'{0}'", mailRecipients ?? ""),
				  ex);
			}
		}

		/// <summary>
		/// Selects the folder in which the document is stored, then selects and displays it.
		/// </summary>
		/// <param name="userID">UserID.</param>
		/// <param name="docID">DocID.</param>
		/// <param name="displayMailItem">Whether to display the mailitem also.</param>
		public void OpenContainingFolder(long userID, long docID, bool displayMailItem)
		{
			// Looks the document up in the per-user MTD map. If found, it selects the item's
			// folder, activates the explorer and optionally displays the item. Otherwise it shows
			// an "item does not exist" message. The parent folder reference is released in finally
			// once the folder has been selected.
			OutlookMAPIFolder parentFolder = null;
			try
			{
				if (_am.MailItemsManager.UserMTDs.ContainsKey(userID) &&
					_am.MailItemsManager.UserMTDs[userID].ContainsKey(docID))
				{
					parentFolder = _am.MailItemsManager.UserMTDs[userID][docID].Parent;
					if (parentFolder != null)
					{
						CurrentFolder = parentFolder;
						_am.OutlookApplication.ActiveExplorer().Activate();
						if (displayMailItem)
						{
							_am.MailItemsManager.UserMTDs[userID][docID].MailItem.Display(false);
						}
					}
				}
				else
				{
					LocalizedMessageBox.Show(SelraNia.Shared.Resources.Messages.Information.ItemNotExistsInFolder,
					  SelraNia.Shared.Resources.Captions.SelraNia,
					  MessageBoxExButtons.OK);
				}
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error("Error Occured!!! (OpenContainingFolder)", ex);
			}
			finally
			{
				if (parentFolder != null)
				{
					Marshal.ReleaseComObject(parentFolder);
					parentFolder = null;
				}
			}
		}

		/// <summary>
		/// Moves the item into the default Sync Issues folder.
		/// </summary>
		internal void MoveNonSelraNiaMailItemToSyncIssuesFolder(MailItem mailItem)
		{
			Log.ClientLog.Warn("Mail item move to sync issues folder");
			OutlookMAPIFolder syncIssuesFolder =
			  _am.OutlookApplication.Session.GetDefaultFolder(OlDefaultFolders.olFolderSyncIssues);
			MailItemManipulator.Instance.MailItemMove(mailItem, syncIssuesFolder);
		}

		/// <summary>
		/// Moves the item into the default Inbox.
		/// </summary>
		internal void MoveNonSelraNiaMailItemToInboxFolder(MailItem mailItem)
		{
			Log.ClientLog.Warn("Mail item move to inbox folder");
			OutlookMAPIFolder syncIssuesFolder =
			  _am.OutlookApplication.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
			MailItemManipulator.Instance.MailItemMove(mailItem, syncIssuesFolder);
		}
		#endregion

		#region Folder-by-person methods
		/// <summary>
		/// Get an Selrania folder for a user - current user or delegator
		/// </summary>
		/// <param name="userID"></param>
		/// <returns></returns>
		internal OutlookMAPIFolder GetDedicatedFolderForUserID(long userID)
		{
			// Current user.
			if (userID == AddInManager.Instance.UserAccountID)
			{
				// The current user's dedicated folder is the cached primary ActionBox. A
				// delegator's is the folder recorded in m_mailFoldersByUsersID, resolved by its
				// stored IDs.
				return this.GetSelraNiaFolder();
			}
			// Some delegator folder.
			if (m_mailFoldersByUsersID.ContainsKey(userID))
			{
				return this.GetFolderFromID(m_mailFoldersByUsersID[userID].FolderEntryID, m_mailFoldersByUsersID[userID].FolderStoreID);
			}
			// Not found.
			return null;
		}

		/// <summary>
		/// Returns the folder name of the given user ID.
		/// </summary>
		/// <param name="userID">User ID</param>
		/// <returns></returns>
		internal string GetDedicatedFolderNameForUserID(long userID)
		{
			string strDedicatedFolderName = string.Empty;
			OutlookMAPIFolder dedicatedFolder = GetDedicatedFolderForUserID(userID);
			if (dedicatedFolder != null)
			{
				strDedicatedFolderName = dedicatedFolder.Name;
			}
			return strDedicatedFolderName;
		}

		/// <summary>
		/// Walks up from the folder through its parents, comparing each Entry-ID with the delegator
		/// folders, and returns the first delegator that matches. folderName is read once, so the
		/// walk stops at once only when the starting folder is ActionBox; otherwise it climbs until
		/// Parent is no longer a folder. With no delegators, no match or an error, the current
		/// user's ID is returned. Worked case: "...\\Delegated Accounts\\Bob\\Tasks" finds no match
		/// at Tasks, matches at Bob, and returns Bob's ID.
		/// </summary>
		internal long GetUserIDByFolder(OutlookMAPIFolder mapiFolder)
		{
			try
			{
				if (m_mailFoldersByUsersID.Count > 0)
				{
					string folderName = string.Empty;
					try { folderName = mapiFolder.Name; }
					catch (Exception ex)
					{
						Log.ClientLog.Error("GetUserIDByFolder - Failed to get name!!!", ex);
					}

					while (mapiFolder != null && !folderName.Equals("ActionBox"))
					{
						string folderEntryId = mapiFolder.EntryID;

						foreach (KeyValuePair<long, MailFolderDetails> folder in m_mailFoldersByUsersID)
						{
							if (folder.Value.FolderEntryID.Equals(folderEntryId))
							{
								return folder.Key;
							}
						}

						mapiFolder = mapiFolder.Parent as OutlookMAPIFolder;
					}
				}
			}
			catch (Exception ex2)
			{
				Log.ClientLog.Error("GetUserIDByFolder Failed!!! using default accountID: "
					+ AddInManager.Instance.UserAccountID, ex2);
			}

			return AddInManager.Instance.UserAccountID;
		}

		/// <summary>
		/// Returns null for IDs that are not known delegators.
		/// </summary>
		internal MailFolderDetails GetDelegatorDetails(long delegatorID)
		{
			if (m_mailFoldersByUsersID.ContainsKey(delegatorID))
			{
				return m_mailFoldersByUsersID[delegatorID];
			}

			return null;
		}
		#endregion
		#endregion

		#region Misc
		/// <summary>
		/// Lets callers that hold this manager count COM failures on the add-in manager.
		/// </summary>
		internal void BaseIncreaseComExceptionCounter()
		{
			_am.IncreaseComExceptionCounter();
		}

		/// <summary>
		/// Resolved through the namespace's session on each call.
		/// </summary>
		internal OutlookMAPIFolder GetDeletedItemsFolder()
		{
			OutlookMAPIFolder deletedItemsFolder =
			  m_mapiNamespace.Session.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems);
			return deletedItemsFolder;
		}

		/// <summary>
		/// Queue callback that requires [item Entry-ID, folder Entry-ID, store ID] as three
		/// strings, the layout built by ABFolderItems_ItemAdd.
		/// </summary>
		private void HandleMailItem_ItemAdd(object[] args)
		{
			if (!MailItemProcessQueueHelper.ArgsValidation(args,
				typeof(string),
				typeof(string),
				typeof(string)))
			{
				Log.ClientLog.Debug("The previous validation failed before HandleMailItem_ItemAdd");
				return;
			}
			HandleMailItem_ItemAdd((string)args[0],
				(string)args[1],
				(string)args[2]);
		}
		/// <summary>
		/// Re-fetches the item by its IDs on the queue's thread. If the item sits in an ActionBox
		/// web-view folder and a locally stored MTD item exists for its user and entity, the item
		/// is moved back to that item's folder and handling stops. Otherwise it is processed as an
		/// arrival in the ActionBox inbox and checked for a user-made move. The same store ID is
		/// used for both the item and the folder. Failures are logged with the subject when it can
		/// be read.
		/// </summary>
		private void HandleMailItem_ItemAdd(string mailItemEntryID, string folderEntryID, string storeID)
		{
			MailItem mailItem = MailItemManipulator.Instance.MailItemGet(_am.OutlookApplication, mailItemEntryID, storeID);
			if (mailItem != null)
			{
				try
				{
					OutlookMAPIFolder folderAdded = OutlookFolderHelper.GetFolderByID(_am.OutlookApplication,
						folderEntryID, storeID);
					OutlookMAPIFolder origFolder = MailItemManipulator.Instance.MailItemGetParent(mailItem);
					string subject = mailItem.EntryID;

					if (origFolder != null && IsSelraNiaWebFolder(origFolder))
					{
						long entityID = MailItemManipulator.Instance.GetMAPIPropertyEntityID(mailItem);
						long userID = MailItemManipulator.Instance.GetMAPIPropertyUserID(mailItem);
						ABMailItem abMailItem = _am.MailItemsManager.GetABMailItemStoredLocallyWithoutPhysicalValidation(userID, entityID, ABMailType.MTD);
						if (abMailItem != null)
						{
							// The move returns the item at its new location, and the stored item's
							// folder data is refreshed from it.
							mailItem = MailItemManipulator.Instance.MailItemMove(mailItem, abMailItem.Parent);
							abMailItem.UpdateFolderVariables(mailItem);
							return;
						}
					}
					_am.MailItemsManager.MailItemArrivedAtSelraNiaInbox(mailItem, folderAdded, false);
					TryHandleItemMove(mailItem);
				}
				catch (Exception ex)
				{
					string subject = "UNKNOWN_SUBJECT";
					try
					{
						subject = MailItemManipulator.Instance.MailItemGetSubject(mailItem);
					}
					catch { }
					Log.ClientLog.Error(
					  string.Format("ERROR: MailItem with subject=[{0}] NOT recieved succesfully at SelraNiaInbox!!\n\n", subject ?? ""), ex);
				}
			}
		}

		/// <summary>
		/// Handles ItemAdd on registered ActionBox item collections. Dummy items are marked read,
		/// fed, saved and hard-deleted. Other mail items are queued by their IDs for
		/// HandleMailItem_ItemAdd. Non-mail items are moved into the folder the explorer currently
		/// shows. COM exceptions are counted as well as logged, and the mail item is released in
		/// finally.
		/// </summary>
		private void ABFolderItems_ItemAdd(object item)
		{
			MailItem mailItem = null;
			try
			{
				mailItem = item as MailItem;
				if (mailItem != null)
				{
					if (MailItemManipulator.Instance.IsDummy(mailItem))
					{
						MailItemManipulator.Instance.MailItemSetUnRead(mailItem, false);
						MailItemManipulator.Instance.FeedDummyItem(mailItem);
						MailItemManipulator.Instance.MailItemSave(mailItem);
						MailItemManipulator.Instance.HardDelete(mailItem);
						return;
					}

					// The client API is loaded before anything is queued for items that lack
					// SelraNia user properties.
					if (!AddInManager.Instance.IsABAPILoaded && !MailItemManipulator.Instance.IsSelraNiaItemAccordingToUserProperties(mailItem))
					{
						// Load the AB API dlls now, need the IAPI interface before sending requests.
						ABClientAPI.LoadABAPI(); // Don't need the return value, just trigger the loading.
					}

					// Only IDs are queued, not COM objects, so the handler fetches the item again
					// on the processing thread. The destination is the folder holding the item.
					_am.ProcessingQueueManager.ProcessQueue.Enqueue(
					  new MailItemProcessQueueManager.ProcessRequestEntry(
						this,
						new object[] {
						  mailItem.EntryID, ((OutlookMAPIFolder)mailItem.Parent).EntryID,
						  ((OutlookMAPIFolder)mailItem.Parent).StoreID },
						null,
						HandleMailItem_ItemAdd));
				}
				else // folder or document
				{
					// The destination is the explorer's current folder at the time of the event,
					// and it is released in the inner finally block.
					OutlookMAPIFolder dstFolder = _am.OutlookFolderManager.CurrentFolder;

					try
					{
						// Each Outlook item type exposes Move separately, so the item is tested
						// against each type in turn. The first match is moved and released, and
						// the method returns. Types not listed here are left where they are.
						TaskItem taskItem = item as TaskItem;
						if (taskItem != null)
						{
							// NOTE: In latest Outlook RDOs the '.Move()' is MAPI based.
							taskItem.Move(dstFolder);

							Marshal.ReleaseComObject(taskItem);
							taskItem = null;

							return;
						}

						MeetingItem meetingItem = item as MeetingItem;
						if (meetingItem != null)
						{
							meetingItem.Move(dstFolder);

							Marshal.ReleaseComObject(meetingItem);
							meetingItem = null;

							return;
						}

						NoteItem noteItem = item as NoteItem;
						if (noteItem != null)
						{
							noteItem.Move(dstFolder);

							Marshal.ReleaseComObject(noteItem);
							noteItem = null;

							return;
						}

						AppointmentItem appItem = item as AppointmentItem;
						if (appItem != null)
						{
							appItem.Move(dstFolder);

							Marshal.ReleaseComObject(appItem);
							appItem = null;

							return;
						}

						ContactItem contactItem = item as ContactItem;
						if (contactItem != null)
						{
							contactItem.Move(dstFolder);

							Marshal.ReleaseComObject(contactItem);
							contactItem = null;

							return;
						}

						JournalItem journalItem = item as JournalItem;
						if (journalItem != null)
						{
							journalItem.Move(dstFolder);

							Marshal.ReleaseComObject(journalItem);
							journalItem = null;

							return;
						}

						PostItem postItem = item as PostItem;
						if (postItem != null)
						{
							postItem.Move(dstFolder);

							Marshal.ReleaseComObject(postItem);
							postItem = null;

							return;
						}

						DistListItem distListItem = item as DistListItem;
						if (distListItem != null)
						{
							distListItem.Move(dstFolder);

							Marshal.ReleaseComObject(distListItem);
							distListItem = null;

							return;
						}

						DocumentItem docItem = item as DocumentItem;
						if (docItem != null)
						{
							docItem.Move(dstFolder);

							Marshal.ReleaseComObject(docItem);
							docItem = null;

							return;
						}

						RemoteItem remoteItem = item as RemoteItem;
						if (remoteItem != null)
						{
							remoteItem.Move(dstFolder);

							Marshal.ReleaseComObject(remoteItem);
							remoteItem = null;

							return;
						}

						ReportItem reportItem = item as ReportItem;
						if (reportItem != null)
						{
							reportItem.Move(dstFolder);

							Marshal.ReleaseComObject(reportItem);
							reportItem = null;

							return;
						}
					}
					catch (Exception ex)
					{
						Log.ClientLog.Error(string.Format("Error occured while trying to move item to folder = '[{0}]'", dstFolder.Name), ex);
					}
					finally
					{
						Marshal.ReleaseComObject(dstFolder);
						dstFolder = null;
					}
				}
			}
			catch (Exception ex)
			{
				if (AddInManager.IsComRelatedException(ex))
				{
					Log.ClientLog.Error("Error (COMException) occured on 'ABFolderItems_ItemAdd'", ex);
					_am.IncreaseComExceptionCounter();
				}
				else
					Log.ClientLog.Error("Error occured on new item added to ABFolder", ex);
			}
			finally
			{
				if (mailItem != null && Marshal.IsComObject(mailItem))
				{
					Marshal.ReleaseComObject(mailItem);
					mailItem = null;
				}
			}
		}

		/// <summary>
		/// Undoes a folder edit made in Outlook: when no add-in operation key is present, the
		/// folder is deleted and NotSupportedException is thrown back to the event source. The "ab
		/// today" name is compared case-insensitively. While any operation key is present, the
		/// change is allowed.
		/// </summary>
		private void ABFolderFolders_ActionNotSupported(OutlookMAPIFolder folder)
		{
			// Outside any active SelraNia operation, a folder change made directly in Outlook is
			// undone by deleting the folder. "ab today" is exempt because the add-in creates it
			// itself.
			if (ActivatedSelraNiaEvent.Keys.Count == 0 && folder.Name.ToLower() != "ab today")
			{
				Log.ClientLog.Error("Trying to Edit folders through outlook: the Action is no longer supported");
				folder.Delete();
				throw new System.NotSupportedException();
			}
		}

		/// <summary>
		/// Handles new folders created in SelraNia folder or one of its subfolders, outside SelraNia.
		/// </summary>
		/// <param name="folder">Added folder.</param>
		private void ABFolderFolders_FolderAdd(OutlookMAPIFolder folder)
		{
			// A known Entry-ID means the folder was registered before, so this event is a move
			// rather than a new folder.
			string oldPath;
			bool folderPathExists = m_folderPathTable.TryGetValue(folder.EntryID, out oldPath);

			//.FullFolderPath throws an expcetion if the folder is not commited to thr store
			//thus we are iterating the folder searching for system message
			MailItem systemMessageItem = GetFirstSystemItemFound(folder);

			Log.ClientLog.Debug("Folder added - " + folder.FullFolderPath);
			if (folderPathExists)
			{
				if (systemMessageItem != null && !folder.FullFolderPath.Equals(oldPath))
				{
					// GetBaseFolderPath trims a path to its ActionBox or delegator root. Worked
					// case: "\\Mailbox\\ActionBox\\Tasks" gives "\\Mailbox\\ActionBox", while
					// "\\Mailbox\\ActionBox\\Delegated Accounts\\Bob\\X" gives "...\\Delegated
					// Accounts\\Bob". So a move between the user's tree and a delegator's tree
					// changes the base.
					string oldPathInsideAB = GetBaseFolderPath(oldPath);
					string newPathInsideAB = GetBaseFolderPath(folder.FullFolderPath);

					Log.ClientLog.Debug(" system detected folder added from " + oldPathInsideAB + " to " + newPathInsideAB);
					// AB/Delegates folder changed?
					if (!newPathInsideAB.Equals(oldPathInsideAB))
					{
						Log.ClientLog.Debug(" system detected folder added from " + oldPathInsideAB + " to " + newPathInsideAB +
							"  folder and items will be deleted");

						// With folder support on, a folder moved across bases is deleted.
						// Otherwise it is moved back, below.
						if (AddInManager.Instance.Proxy.ABSettings.Data.EnableFoldersSupport)
						{
							folder.Delete();
							return;
						}

						// Move back to the directory where it was moved to by MAPI (BRUTE FORCE)!
						string oldPathOrigin = Path.GetDirectoryName(oldPath);
						string oldPathOriginFolderPath = GetFolderPath(oldPathOrigin, true);

						long oldItemUserID = MailItemManipulator.Instance.GetMAPIPropertyUserID(systemMessageItem);
						OutlookMAPIFolder dedicatedFolder = GetDedicatedFolderForUserID(oldItemUserID);
						long oldItemEntityID = MailItemManipulator.Instance.GetMAPIPropertyEntityID(systemMessageItem);

						OutlookMAPIFolder oldFolder =
							_am.OutlookFolderManager.CreateFolderRecursive(
							  dedicatedFolder, oldPathOriginFolderPath, oldItemEntityID);

						// Moving the folder back raises folder events of its own, which are
						// handled by the same handlers.
						folder.MoveTo(oldFolder);
						return;
					}
				}
			}

			// New folder created?
			registerSelraNiaFolderAndSubFoldersEvents(folder);

			// A folder created might contain SelraNia items?
			// NOTE: Implementation differs from the actual event, so that we can load beforehand.
			if (systemMessageItem != null)
			{
				// A known folder that did not change base but did change path is reported to the
				// server using its old ActionBox-relative path, before its items are loaded.
				if (folderPathExists)
				{
					TryHandleFolderMove(folder, GetFolderPath(oldPath));
				}
				long userID = GetUserIDByFolder(folder);
				_am.MailItemsManager.LoadAllItemsToDictionaries(userID, folder, false);
			}

			// Add dummy item so that the folder's reminders are handled properly and user properties are added (2007)
			createUPsSetReminderInFolderAndSubfolders(folder);
		}

		/// <summary>
		/// Handles folder update in SelraNia folder or one of its subfolders - or more accurately changes in its path.
		/// </summary>
		/// <param name="folder">Left intentionally, not removed and breaking the understanding purpose, this behavior should not be changed</param>
		private void ABFolderFolders_FolderChange(OutlookMAPIFolder folder)
		{
			// Reacts only to folders already in m_folderPathTable. The stored path is updated
			// first, and the move is reported to the server unless either the old or the new path
			// is reserved, that is ActionBox, the delegated-accounts root or a delegator folder.
			if (!m_folderPathTable.ContainsKey(folder.EntryID))
			{
				//this will be notified attempted to handle when it is empty (new) folder moved to
				//registered folders
				return;
			}
			string oldPath = m_folderPathTable[folder.EntryID];
			if (!folder.FullFolderPath.Equals(oldPath))
			{
				m_folderPathTable[folder.EntryID] = folder.FullFolderPath;
				if (!IsReservedFolder(oldPath) && !IsReservedFolder(folder.FullFolderPath))
					TryHandleFolderMove(folder, GetFolderPath(oldPath));
			}
		}

		/// <summary>
		/// Handles folder removal from SelraNia folder or one of its subfolders.
		/// </summary>
		private void ABFolderFolders_FolderRemove()
		{
			// The event does not say which folder went, so every registered item collection whose
			// parent path does not start with the current user's ActionBox path is treated as
			// removed. For each one, its item and folder collections and its registered path are
			// dropped. Path-table entries are then removed when their key is one of those folders'
			// Entry-IDs or their stored path equals one of those folders' paths.
			lock (m_locker)
			{
				GetDeletedItemsFolder();

				string userDedicatedPath = GetDedicatedFolderForUserID(AddInManager.Instance.UserAccountID).FullFolderPath;

				List<OutlookMAPIFolder> folders = new List<OutlookMAPIFolder>();

				//delete delegate fodlers
				foreach (Items items in m_itemCollections)
				{
					OutlookMAPIFolder folder = (OutlookMAPIFolder)items.Parent;
					if (!folder.FullFolderPath.StartsWith(userDedicatedPath)) //if the folder is a delegate folder
						folders.Add(folder);
				}

				//are there any folders deleted?
				if (folders.Count == 0)
					return;

				Log.ClientLog.InfoFormat("Detected delition of {0} folder(s).", folders.Count);

				foreach (OutlookMAPIFolder deletedFolder in folders)
				{
					Log.ClientLog.InfoFormat("Unregistering: '{0}'.", deletedFolder.FullFolderPath);

					//remove existing Items collection that have already been deleted
					m_itemCollections.RemoveAll(x => ((OutlookMAPIFolder)x.Parent).EntryID.Equals(deletedFolder.EntryID));
					//remove existing Folders collection that have already been deleted
					m_folderCollections.RemoveAll(x => ((OutlookMAPIFolder)x.Parent).EntryID.Equals(deletedFolder.EntryID));
					//remove from registered folders collection
					string oldPath;
					if (m_folderPathTable.TryGetValue(deletedFolder.EntryID, out oldPath))
						m_registeredFoldersCollection.Remove(oldPath);
				}

				//remove all mapped folders that drifted away from registered folders
				Log.ClientLog.Info("Cleaning up folders mapping.");
				// Keys are collected first and removed afterwards because a Dictionary cannot be
				// changed while its Keys are being enumerated.
				List<string> toRemoveList = new List<string>();
				foreach (string key in m_folderPathTable.Keys)
				{
					if (folders.Exists(x => x.EntryID.Equals(key) || x.FullFolderPath.Equals(m_folderPathTable[key])))
						toRemoveList.Add(key);
				}
				toRemoveList.ForEach(x => m_folderPathTable.Remove(x));

				folders.Clear();
			}
		}

		#region ToggleReminder

		/// <summary>
		/// Visits subfolders depth-first from the highest index down, then adds a dummy item to
		/// this folder if it is empty. "AB Today" and the delegated-accounts folder are skipped.
		/// Each call has its own try, so a failure in one subfolder is logged there and its
		/// siblings are still visited.
		/// </summary>
		private void createUPsSetReminderInFolderAndSubfolders(OutlookMAPIFolder folder)
		{
			string folderName = "NOT ASSIGNED";
			try
			{
				Folders subFolders = folder.Folders;
				for (int folderIndex = subFolders.Count; folderIndex >= 1; folderIndex--)
				{
					createUPsSetReminderInFolderAndSubfolders(subFolders[folderIndex]);
				}

				folderName = folder.Name;
				if (!folderName.Equals("AB Today") && !folderName.Equals(UI.Resx.MiscResx.DelegatedAccounts)
				  && folder.Items.Count == 0)
				{
					AddDummyItem(folder);
				}
			}
			catch (Exception ex)
			{
				Log.ClientLog.Debug(string.Format("Failed to load folder=[{0}]  with dummy item and/or dry adding to OL's Reminders folder",
						folderName), ex);
			}
		}
		#endregion
		/// <summary>
		/// If the folder has any items, it returns the first one as a MailItem, or null when that
		/// item is of another type, without looking further. An empty folder is searched
		/// depth-first through its subfolders.
		/// </summary>
		private static MailItem GetFirstItemFound(OutlookMAPIFolder folder)
		{
			if (folder.Items.Count > 0)
				return folder.Items[1] as MailItem;

			foreach (object subForlderObj in folder.Folders)
			{
				MailItem systemMessageItem = GetFirstItemFound(subForlderObj as OutlookMAPIFolder);
				if (systemMessageItem != null)
					return systemMessageItem;
			}

			return null;
		}

		/// <summary>
		/// Returns the first mail item, depth-first through the tree, that
		/// IsSelraNiaItemAccordingToUserProperties accepts, or null when there is none.
		/// </summary>
		private static MailItem GetFirstSystemItemFound(OutlookMAPIFolder folder)
		{
			// Items that are not MailItems are skipped.
			foreach (object folderItem in folder.Items)
			{
				MailItem item = folderItem as MailItem;
				if (item != null && MailItemManipulator.Instance.IsSelraNiaItemAccordingToUserProperties(item))
					return item;
			}

			foreach (object subForlderObj in folder.Folders)
			{
				MailItem systemMessageItem = GetFirstSystemItemFound(subForlderObj as OutlookMAPIFolder);
				if (systemMessageItem != null)
					return systemMessageItem;
			}

			return null;
		}

		#region Disovering recording

		/// <summary>
		/// Selects folder in OL and returns the entity IDs.
		/// </summary>
		/// <returns></returns>
		public Dictionary<long, int> SelectFoldersAndGetEntityIDs()
		{
			// Shows Outlook's folder picker. Cancelling gives an empty list and therefore an empty
			// result.
			List<OutlookMAPIFolder> newDiscoveringFolders = new List<OutlookMAPIFolder>();
			OutlookMAPIFolder pickedFolder = m_mapiNamespace.PickFolder();
			if (pickedFolder != null)
				newDiscoveringFolders.Add(pickedFolder);
			return GetEntityIDsForFolders(newDiscoveringFolders);
		}

		/// <summary>
		/// Resolves each ActionBox path to a folder and merges every folder's entities into one
		/// dictionary.
		/// </summary>
		public Dictionary<long, int> GetEntityIDsForFolders(List<string> folders)
		{
			Dictionary<long, int> ret = new Dictionary<long, int>();
			foreach (string folder in folders)
			{
				getEntityIDsForFolder(ref ret, folder);
			}
			return ret;
		}

		/// <summary>
		/// Merges every folder's entities into one dictionary keyed by entity ID.
		/// </summary>
		public Dictionary<long, int> GetEntityIDsForFolders(List<OutlookMAPIFolder> folders)
		{
			Dictionary<long, int> ret = new Dictionary<long, int>();
			foreach (OutlookMAPIFolder folder in folders)
			{
				getEntityIDsForFolder(ref ret, folder);
			}
			return ret;
		}

		/// <summary>
		/// Resolves the path with getMAPIFolderFromAbsolutePath, which walks from the cached
		/// ActionBox.
		/// </summary>
		private void getEntityIDsForFolder(ref Dictionary<long, int> entities, string folder)
		{
			getEntityIDsForFolder(ref entities, getMAPIFolderFromAbsolutePath(folder));
		}

		/// <summary>
		/// Adds entity ID to timestamp pairs for Task, Decision and Meeting items with a non-zero
		/// entity ID. Other types are skipped, and folders outside ActionBox are ignored.
		/// Dictionary.Add throws when the same entity appears twice across the merged folders.
		/// </summary>
		private void getEntityIDsForFolder(ref Dictionary<long, int> entities, OutlookMAPIFolder folder)
		{
			if (entities == null)
				entities = new Dictionary<long, int>();

			if (!IsSelraNiaFolder(folder))
			{
				return;
			}

			foreach (MailItem item in folder.Items)
			{
				long entityID = MailItemManipulator.Instance.GetMAPIPropertyEntityID(item);
				int timeStamp = MailItemManipulator.Instance.GetMAPIPropertyTimeStamp(item);
				ABMailType mailType = MailItemManipulator.Instance.GetMAPIPropertyABMailType(item);
				if (entityID != 0)
				{
					switch (mailType)
					{
						case ABMailType.Task:
						case ABMailType.Decision:
						case ABMailType.Meeting:
							{
								entities.Add(entityID, timeStamp);
								break;
							}
						default:
							{
								break;
							}
					}
				}
			}
		}

		/// <summary>
		/// Keeps the text after the first "ActionBox" and walks the remaining segments down from
		/// the cached ActionBox. Fewer than two segments gives null. Worked cases:
		/// "\\Mailbox\\ActionBox\\Projects\\A" gives [Projects, A] and resolves ActionBox, then
		/// Projects, then A; "\\Mailbox\\ActionBox\\Projects" has one segment and gives null.
		/// </summary>
		private OutlookMAPIFolder getMAPIFolderFromAbsolutePath(string absoluteFolderPath)
		{
			absoluteFolderPath = absoluteFolderPath.Substring(absoluteFolderPath.IndexOf("ActionBox") + "ActionBox".Length);
			string[] folders = absoluteFolderPath.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
			if (folders == null || folders.Length < 2)
			{
				return null;
			}
			object parentFolder = GetSelraNiaFolder();
			foreach (string folder in folders)
			{
				// The walk starts from the ActionBox folder, so the first remaining segment is a
				// direct subfolder of it.
				parentFolder = OutlookFolderHelper.FindFolder(folder, parentFolder, false);
			}
			return parentFolder as OutlookMAPIFolder;
		}
		#endregion Disovering recording
		#endregion Misc
		#region Not Supported
		/// <summary>
		/// NOT SUPPORTED - not implemented.
		/// </summary>
		/// <param name="newDelegate"></param>
		/// <returns></returns>
		public bool TryRemovePermissionsFromMyMailBox(string newDelegate)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// NOT SUPPORTED - or implemented in offline sync, here for BWC.
		/// </summary>
		/// <param name="newDelegate"></param>
		/// <returns></returns>
		public bool TryGivePermissionsOnMyMailBox(string newDelegate)
		{
			throw new NotSupportedException();
		}

		// New delegator
		public void SendDelegateMail(string newDelegate, bool add)
		{
			if (add)
			{
				sendAddDelegateMail(
					  m_mapiNamespace,
					  m_mapiNamespace.CurrentUser.Name,
					  newDelegate);
			}
			else
			{
				sendRemoveDelegateMail(
					  m_mapiNamespace,
					  m_mapiNamespace.CurrentUser.Name,
					  newDelegate);
			}
		}

		/// <summary>
		/// Creates an HTML mail, adds the delegate as recipient, and sends it. Failures are logged
		/// with the delegate's name and not rethrown.
		/// </summary>
		private static void sendDelegateMail(
		  NameSpace nameSpace,
		  string currentUserName,
		  string newDelegate,
		  string subject,
		  string body)
		{
			try
			{
				MailItem mailItemRemoveDelegate = (MailItem)
				  nameSpace.Application.CreateItem(OlItemType.olMailItem);
				MailItemManipulator.Instance.MailItemSetBodyFormat(mailItemRemoveDelegate, OlBodyFormat.olFormatHTML);
				MailItemManipulator.Instance.MailItemSetSubject(mailItemRemoveDelegate, subject);
				MailItemManipulator.Instance.MailItemAddDelegate(mailItemRemoveDelegate, newDelegate);
				MailItemManipulator.Instance.MailItemSetHtmlBody(mailItemRemoveDelegate, body);
				mailItemRemoveDelegate.Send();
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error(
				  "Could not send \"Add/Remove delegate\" mail to " + newDelegate, ex);
			}
		}

		/// <summary>
		/// The body is followed by the same fixed HTML comment that the add mail uses.
		/// </summary>
		private static void sendRemoveDelegateMail(
		  NameSpace nameSpace,
		  string currentUserName,
		  string newDelegate)
		{
			sendDelegateMail(nameSpace,
				currentUserName, newDelegate,
				MessageHelper.CreateDelegateMailSubject(currentUserName, DelegateMessageType.RemoveDelegate),
				MessageHelper.CreateDelegateMailBody(currentUserName, DelegateMessageType.RemoveDelegate) +
				"<!-- {961E6F6D-B442-4f6d-8455-F19F40CB1DLG} -->");
		}

		/// <summary>
		/// The same fixed HTML comment as in the remove mail is appended after the body.
		/// </summary>
		private static void sendAddDelegateMail(
		  NameSpace nameSpace,
		  string currentUserName,
		  string newDelegate)
		{
			sendDelegateMail(nameSpace,
				currentUserName, newDelegate,
				MessageHelper.CreateDelegateMailSubject(currentUserName, DelegateMessageType.AddDelegate),
				MessageHelper.CreateDelegateMailBody(currentUserName, DelegateMessageType.AddDelegate) +
				"<!-- {961E6F6D-B442-4f6d-8455-F19F40CB1DLG} -->");
		}
		#endregion

		#region Recyling Bin
		/// <summary>
		/// Checks recycling bin for recovered folders and fixes them.
		/// </summary>
		/// <param name="folder">Folder added to recycling bin.</param>
		internal void folderAddedToRecyclingBin(OutlookMAPIFolder folder)
		{
			// Acts only when the folder tree's first item is a SelraNia item. That item is looked
			// up among locally stored MTD items under the current folder's user. Only when it is
			// found locally, not fetched from the database, is the folder moved to the deepest
			// existing folder on that item's stored path. If not even the first segment of that
			// path exists, the folder stays where it is.
			MailItem systemMessageItem = GetFirstItemFound(folder);

			if (systemMessageItem == null)
				return;

			if (!MailItemManipulator.Instance.IsSelraNiaItemAccordingToUserProperties(systemMessageItem))
				return;

			long entityID = MailItemManipulator.Instance.GetMAPIPropertyEntityID(systemMessageItem);
			long currentFolderUserID = GetUserID(CurrentFolder);
			bool mailItemFetchedFromDB = false;
			ABMailItem correctPlacementReferenceMailItem =
			  _am.MailItemsManager.GetABMailItemStoredLocally(currentFolderUserID, entityID, ABMailType.MTD, ref mailItemFetchedFromDB);

			if (!mailItemFetchedFromDB && correctPlacementReferenceMailItem != null)
			{
				OutlookMAPIFolder existingFolderForSystemmessageItem = ExtractDeepestExistingFolderFromPath(correctPlacementReferenceMailItem.FullPath);
				if (existingFolderForSystemmessageItem == null)
					return;
				folder.MoveTo(existingFolderForSystemmessageItem);
			}
		}

		internal OutlookMAPIFolder ExtractDeepestExistingFolderFromPath(string path)
		{
			//"\user\mailbox\ActionBox\Tasks\sub folder"
			object parentFolder = m_mapiNamespace;

			string[] folders = path.Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string folder in folders)
			{
				OutlookMAPIFolder findFolder = OutlookFolderHelper.FindFolder(folder, parentFolder, false);
				if (findFolder == null)
					break;

				parentFolder = findFolder;
			}

			return parentFolder as OutlookMAPIFolder;
		}
		#endregion
		#region Unmanaged
		/// <summary>
		/// Fully releases the namespace, the static ActionBox cache shared by all instances, the
		/// synchronisation object and every stored Folders and Items collection. Each object is
		/// checked to be a COM object first.
		/// </summary>
		protected override void ReleaseUnmanagedResources()
		{
			if (m_mapiNamespace != null && Marshal.IsComObject(m_mapiNamespace)) FinalReleaseComObject(m_mapiNamespace);
			if (_selraNiaMAPIFolder != null && Marshal.IsComObject(_selraNiaMAPIFolder)) FinalReleaseComObject(_selraNiaMAPIFolder);
			if (m_synchronizingObject != null && Marshal.IsComObject(m_synchronizingObject)) FinalReleaseComObject(m_synchronizingObject);

			if (m_folderCollections != null)
			{
				foreach (Folders folderCollection in m_folderCollections)
				{
					if (folderCollection != null && Marshal.IsComObject(folderCollection)) FinalReleaseComObject(folderCollection);
				}
			}

			if (m_itemCollections != null)
			{
				foreach (Items itemCollection in m_itemCollections)
				{
					if (itemCollection != null && Marshal.IsComObject(itemCollection)) FinalReleaseComObject(itemCollection);
				}
			}
		}
		#endregion
		#region Move handling

		/// <summary>
		/// Updates path of a folder and its containing items.
		/// </summary>
		/// <param name="folder"></param>
		/// <param name="oldPath">Old path of folder to map it with the folder in database.</param>
		private void TryHandleFolderMove(OutlookMAPIFolder folder, string oldPath)
		{
			// Logs and swallows any failure, so folder event handlers continue after a failed move
			// report.
			try
			{
				HandleFolderMove(folder, oldPath);
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error("Failed to handle folder move.", ex);
			}
		}

		/// <summary>
		/// Not used anymore as it pulls the path from the MailItem's DB. Consider just delegating to the second overload if needed.
		/// </summary>
		/// <param name="folder"></param>
		[Obsolete("Use overload with accepts path.", true)]
		private void HandleFolderMove(OutlookMAPIFolder folder)
		{
			if (folder == null) { return; }

			// Try to get first item in folder to retreive its original folder path.
			var item = GetFirstSystemItemFound(folder);
			if (item == null)
			{
				Log.ClientLog.DebugFormat("HandleFolderMove: No item found for '{0}'.", folder.Name);
				return;
			}

			CDocDataSet item_docSet = MailItemManipulator.Instance.GetCDocDataSetFromCache(item);
			if (item_docSet == null)
			{
				Log.ClientLog.WarnFormat("HandleFolderMove: No data found for '{0}'.", item.Subject);
				COMObjectWrapper.ReleaseObject(item);
				return;
			}

			if (item_docSet.PrimaryDoc.IsFolderIDNull())
			{
				Log.ClientLog.WarnFormat("HandleItemMove: Empty folder in item #{0}.", item_docSet.PrimaryDoc.DocID);
				COMObjectWrapper.ReleaseObject(item);
				return;
			}

			string oldPath = GetFolderPath(item_docSet.PrimaryDoc.FolderName);

			// Forward to overload.
			HandleFolderMove(folder, oldPath);
		}

		/// <summary>
		/// Explicit handling of user correct folder move.
		/// </summary>
		/// <param name="folder">Target folder.</param>
		/// <param name="oldPath">Original path from database cache.</param>
		private void HandleFolderMove(OutlookMAPIFolder folder, string oldPath)
		{
			// Compares the folder's ActionBox-relative path with oldPath and, if they differ,
			// tells the server to move the items of the folder and its subfolders. A folder whose
			// full path ends with the delegated-accounts name is skipped. Worked case: old
			// "ActionBox\\Projects\\A" and new "ActionBox\\Archive\\A" lead to
			// MoveFolderItems(user, old, new, MoveFolderAndSubFolder).
			if (folder == null)
				return;

			#region Get current path.

			string currentPath = GetFolderPath(folder);
			if (string.IsNullOrEmpty(currentPath))
			{
				Log.ClientLog.WarnFormat("HandleFolderMove: No path found for '{0}'.", folder.Name);
				return;
			}

			if (IsDelegateFolder(folder.FullFolderPath))
			{
				Log.ClientLog.WarnFormat("HandleItemMove: Path is ignored '{0}'.", folder.FullFolderPath);
				return;
			}
			#endregion

			// Changed at all?
			if (string.Compare(currentPath, oldPath) != 0)
			{
				// Get user from folder.
				long userId = GetUserIDByFolder(folder);

				Log.ClientLog.DebugFormat("User #{0} moved folder '{1}' to '{2}'.", userId, oldPath, currentPath);
				ABClientAPI.IpcProxy.EntityAPI.MoveFolderItems(userId, oldPath, currentPath, UpdateFolderOptions.MoveFolderAndSubFolder);
			}
		}

		/// <summary>
		/// Updates path of a MailItem.
		/// </summary>
		/// <param name="item"></param>
		private void TryHandleItemMove(MailItem item)
		{
			// Logs and swallows any failure, so item-arrival handling ends normally.
			try
			{
				HandleItemMove(item);
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error("Failed to handle item move.", ex);
			}
		}

		/// <summary>
		/// Updates path of a MailItem.
		/// </summary>
		/// <param name="item"></param>
		private void HandleItemMove(MailItem item)
		{
			// Compares the item's current ActionBox-relative folder path with the folder name
			// stored in its cached data. While any add-in operation key is present, the move is
			// only logged. Otherwise a mismatch shows an error message, unless suppressed in the
			// settings. The server is not updated here.
			if (item == null)
				return;

			CDocDataSet item_docSet = MailItemManipulator.Instance.GetCDocDataSetFromCache(item);
			if (item_docSet == null)
			{
				Log.ClientLog.WarnFormat("HandleItemMove: No data found for '{0}'.", item.Subject);
				return;
			}

			if (item_docSet.PrimaryDoc.IsFolderIDNull())
			{
				Log.ClientLog.WarnFormat("HandleItemMove: Empty folder in item #{0}.", item_docSet.PrimaryDoc.DocID);
				return;
			}

			OutlookMAPIFolder itemParent;
			string newFolderPath = GetFolderPath(item, out itemParent);
			if (string.IsNullOrEmpty(newFolderPath))
			{
				Log.ClientLog.WarnFormat("HandleItemMove: No path found for '{0}'.", item.Subject);
				COMObjectWrapper.ReleaseObject(itemParent);
				return;
			}

			if (IsDelegateFolder(itemParent.FullFolderPath))
			{
				Log.ClientLog.WarnFormat("HandleItemMove: Path is ignored '{0}'.", itemParent.FullFolderPath);
				COMObjectWrapper.ReleaseObject(itemParent);
				return;
			}

			// The stored folder name goes through the same path conversion, so both sides have the
			// "ActionBox\\..." form before they are compared.
			string currentFolderPath = GetFolderPath(item_docSet.PrimaryDoc.FolderName);
			// Any active SelraNia operation lets the move through without comparing paths, since
			// the add-in itself moves items while syncing.
			if (ActivatedSelraNiaEvent.Keys.Count > 0)
			{
				Log.ClientLog.Debug("Item move event from SelraNia event - allowing item "
					+ item_docSet.PrimaryDoc.DocID + " to move to folder " + newFolderPath +
					" from folder " + currentFolderPath);
			}
			else if (string.Compare(newFolderPath, currentFolderPath) != 0)
			{
				long userId = GetUserIDByFolder(itemParent);

				Log.ClientLog.Error("Item move event not from SelraNia event");
				if (!ABClientAPI.IpcProxy.ABSettings.UI.SupressFoldersErrorMessage)
					MessageBox.Show(
						Shared.Resources.Messages.Errors.ErrorFolderChangeFromLabelsDialogOnly,
						Shared.Resources.Messages.Errors.ActionNotSupported,
						MessageBoxButtons.OK);
			}
		}

		/// <summary>
		/// Gets the relative path of a mail item.
		/// </summary>
		/// <param name="item">MailItem to get path of.</param>
		/// <returns></returns>
		public string GetFolderPath(MailItem item)
		{
			// Releases the parent folder that the two-argument overload hands back once the path
			// has been computed.
			OutlookMAPIFolder itemParent;
			string result = GetFolderPath(item, out itemParent);
			COMObjectWrapper.ReleaseObject(itemParent);
			return result;
		}

		/// <summary>
		/// Gets the relative path of a mail item and passes through the parent (containing) folder.
		/// </summary>
		/// <param name="item">MailItem to get path of.</param>
		/// <param name="folder">Folder containing the item.</param>
		/// <returns></returns>
		public string GetFolderPath(MailItem item, out OutlookMAPIFolder folder)
		{
			// The out folder is null when the item's parent is not a folder. Otherwise the caller
			// owns it and must release it.
			folder = item.Parent as OutlookMAPIFolder;
			if (folder == null)
				return null;

			return GetFolderPath(folder);
		}

		/// <summary>
		/// Gets the relative path of provided folder.
		/// </summary>
		/// <param name="folder"></param>
		/// <returns></returns>
		public string GetFolderPath(OutlookMAPIFolder folder)
		{
			// Uses FullFolderPath, so the result depends on how the store is named in that path.
			return GetFolderPath(folder.FullFolderPath);
		}

		/// <summary>
		/// Gets the path relative to 'ActionBox'.
		/// </summary>
		/// <param name="fullPath">Full unparsed folder path of folder or item.</param>
		/// <returns>Path relative to 'ActionBox'.</returns>
		public string GetFolderPath(string fullPath)
		{
			// Keeps "ActionBox" as the first segment of the result.
			return GetFolderPath(fullPath, false);
		}

		/// <summary>
		/// Gets the path relative to 'ActionBox'.
		/// </summary>
		/// <param name="fullPath">Full unparsed folder path of folder or item.</param>
		/// <param name="relative">Whether relative to main-level 'ActionBox' or also contain it.</param>
		/// <returns>Path relative to 'ActionBox'.</returns>
		public string GetFolderPath(string fullPath, bool relative)
		{
			// parse and join only the relative.
			List<string> parts = new List<string>(fullPath.Split('\\'));

			// Worked case, relative false: "\\\\Mailbox\\ActionBox\\Delegated
			// Accounts\\Bob\\Tasks" splits to ["", "", Mailbox, ActionBox, Delegated Accounts,
			// Bob, Tasks]. The three segments before ActionBox are cut, then the
			// delegated-accounts and delegator pair is cut, giving "ActionBox\\Tasks". With
			// relative true, ActionBox is cut too, giving "Tasks". A path with no "ActionBox"
			// segment comes back rebuilt as it was.
			int folderIndex = parts.LastIndexOf("ActionBox");

			Log.ClientLog.Debug("AB fullPath  =" + fullPath);
			Log.ClientLog.Debug("AB folderIndex  =" + folderIndex);
			if (folderIndex != -1)
			{
				// Cut ActionBox\ partition.
				parts.RemoveRange(0, relative ? (folderIndex + 1) : folderIndex);

				Log.ClientLog.Debug("MiscResx.DelegatedAccounts=" + UI.Resx.MiscResx.DelegatedAccounts);
				AddInManager.Instance.fixThreadLanguege(); // Workaround for aproblem in oultook RIBBON UI, threads lose languege info
				Log.ClientLog.Debug("MiscResx.DelegatedAccounts1=" + UI.Resx.MiscResx.DelegatedAccounts);

				// The delegated-accounts segment is matched first by the localized resource, then
				// by the English literal, then by the Hebrew literal, so paths created under any
				// of these names are reduced.
				folderIndex = parts.LastIndexOf(UI.Resx.MiscResx.DelegatedAccounts);
				if (folderIndex == -1)
				{
					folderIndex = parts.LastIndexOf("Delegated Accounts");
				}
				if (folderIndex == -1)
				{
					folderIndex = parts.LastIndexOf("חשבונות משותפים");
				}

				Log.ClientLog.Debug("folderIndex  =" + folderIndex);
				// Cut 'Delegated Accounts'/XXX/ partition if needed.
				// Make sure that the user picked a child of it.
				if (folderIndex != -1 && (parts.Count - folderIndex) >= 2)
				{
					parts.RemoveRange(folderIndex, 2);
				}

			}

			return string.Join(@"\", parts.ToArray());
		}

		/// <summary>
		/// Gets only the base folder for an AB folder (to which it was originally moved to).
		/// </summary>
		/// <param name="fullPath"></param>
		/// <returns></returns>
		public string GetBaseFolderPath(string fullPath)
		{
			// Trims a full path to the ActionBox folder, or to the delegator folder when the path
			// goes through the delegated-accounts root, which is matched here only by its
			// localized name. A path without "ActionBox" is returned unchanged. Worked case: ["",
			// "", Mailbox, ActionBox, Delegated Accounts, Bob, X] has index 3 for ActionBox and 4
			// for the root, raised to 5, so six segments are joined, ending at "Bob".
			string[] parts = fullPath.Split('\\');

			int abFolderIndex = Array.IndexOf(parts, "ActionBox");
			int delegateRootFolderIndex = Array.IndexOf(parts, UI.Resx.MiscResx.DelegatedAccounts);

			if (abFolderIndex == -1)
				return fullPath;

			// If found - shift (by +2 since we get nonzero starting relative index).
			if (delegateRootFolderIndex != -1)
				delegateRootFolderIndex++;

			int relativeMaxFolderIndex = Math.Max(abFolderIndex, delegateRootFolderIndex);

			// Return only the start unchanged + the '\\' prefixed name of the folder from index.
			return string.Join(@"\", parts, 0, relativeMaxFolderIndex + 1);
		}

		// Folders that are the root of a store.
		public bool IsReservedFolder(string path)
		{
			// True for a path ending in "ActionBox" or in the localized delegated-accounts name,
			// or one whose parent segment is that name. Worked cases: "...\\ActionBox" gives true,
			// "...\\Delegated Accounts\\Bob" gives true, and "...\\ActionBox\\Tasks" gives false.
			// An empty or null path gives false.
			if (string.IsNullOrEmpty(path))
				return false;

			string[] parts = path.Split('\\');

			string lastPart = parts[parts.Length - 1];

			// Returns true if the paths equals to 'ActionBox' or 'Delegated Accounts' or '< User >\Delegated Accounts'.
			return lastPart.Equals("ActionBox") || lastPart.Equals(UI.Resx.MiscResx.DelegatedAccounts)
			  || (parts.Length > 1 && parts[parts.Length - 2].Equals(UI.Resx.MiscResx.DelegatedAccounts));
		}

		/// <summary>
		/// Matches only the delegated-accounts root itself. Worked cases: "...\\Delegated Accounts"
		/// gives true, and "...\\Delegated Accounts\\Bob" gives false.
		/// </summary>
		private bool IsDelegateFolder(string path)
		{
			return path.EndsWith(UI.Resx.MiscResx.DelegatedAccounts);
		}
		#endregion

		#region Fields
		/// <summary>
		/// Maps operation name to its number of outstanding marks, and is shared by every instance.
		/// Any key present means an add-in operation is in progress, which
		/// ABFolderFolders_ActionNotSupported and HandleItemMove check through Keys.Count.
		/// Increments and decrements happen under a lock on this dictionary.
		/// </summary>
		public static Dictionary<string, int> ActivatedSelraNiaEvent = new Dictionary<string, int>();

		/// <summary>
		/// Static, so the profile name is logged once per process, by whichever thread first
		/// creates a Redemption session.
		/// </summary>
		private static bool IsProfileNamePrinted = false;
		/// <summary>
		/// Set when a legacy "SelraNia" root is renamed to "ActionBox" in any mailbox.
		/// </summary>
		private static bool s_legacyRootFolderExits = false;
		internal bool LegacyRootFolderExits { get { return s_legacyRootFolderExits; } }

		/// <summary>
		/// Static cache of the primary ActionBox, filled by createSelraNiaFolderInMailbox or
		/// GetSelraNiaFolder() and shared by every instance.
		/// </summary>
		private static OutlookMAPIFolder _selraNiaMAPIFolder = null;

		public const Char PathSeparator = '\\';
		/// <summary>
		/// Delegator user ID mapped to that delegator's folder under delegated accounts. It is
		/// filled by LoadAllDelegators and AddNewDelegatorFolder, pruned by RemoveDelegatorFolder,
		/// and read for user lookups and folder mirroring.
		/// </summary>
		private readonly Dictionary<long, MailFolderDetails> m_mailFoldersByUsersID =
		  new Dictionary<long, MailFolderDetails>();

		/// <summary>
		/// Registered mailboxes by principal name. addSelraNiaMailBox fills this map together with
		/// the ID and store maps.
		/// </summary>
		private readonly Dictionary<string, MailBoxDetails> m_mailBoxesByUserName =
		  new Dictionary<string, MailBoxDetails>();
		/// <summary>
		/// Registered mailboxes by principal ID. GetSelraNiaFolder(long) depends on this map.
		/// </summary>
		private readonly Dictionary<long, MailBoxDetails> m_mailBoxesByUsersID =
		  new Dictionary<long, MailBoxDetails>();
		/// <summary>
		/// Registered mailboxes by store ID. It is seeded with a blank entry for the primary store,
		/// and IsSelraNiaFolder tests a folder's store against it.
		/// </summary>
		private readonly Dictionary<string, MailBoxDetails> m_mailBoxesByStoreID =
		  new Dictionary<string, MailBoxDetails>();
		/// <summary>
		/// Registered folder paths. ABFolderFolders_FolderRemove drops a removed folder's old path
		/// from here.
		/// </summary>
		private readonly List<string> m_registeredFoldersCollection = new List<string>();
		/// <summary>
		/// Folder collections kept referenced so that their events keep firing. Removed folders'
		/// collections are dropped in ABFolderFolders_FolderRemove, and all are released on
		/// disposal.
		/// </summary>
		private readonly List<Folders> m_folderCollections = new List<Folders>();
		/// <summary>
		/// Item collections kept referenced for their ItemAdd events. ABFolderFolders_FolderRemove
		/// scans them to find which folders went.
		/// </summary>
		private readonly List<Items> m_itemCollections = new List<Items>();

		/// <summary>
		/// Folder Entry-ID mapped to its last known full path. Folder-add and folder-change
		/// handlers compare against it to detect moves.
		/// </summary>
		private readonly Dictionary<string, string> m_folderPathTable = new Dictionary<string, string>();
		/// <summary>
		/// Serialises event registration and folder-removal cleanup.
		/// </summary>
		private readonly object m_locker = new object();

		// Delegate Account Sync.
		private bool isInitialSyncEndOccured;
		/// <summary>
		/// Read by FinalizeSelraNiaLoad to decide whether templates are queued for sync.
		/// </summary>
		private bool m_syncTemplates;
		private long m_syncUserID;
		/// <summary>
		/// Assigned only in the constructor, and used for default folders, item creation and the
		/// folder picker.
		/// </summary>
		private readonly NameSpace m_mapiNamespace;
		private SyncObject m_synchronizingObject;

		/// <summary>
		/// False stops delegate loading, which is meant to avoid extra downloads.
		/// </summary>
		private bool m_loadDelegates; //mimic user = false
		private bool m_isLoadingComplete;
		private readonly AddInManager _am;
		private OutlookMAPIFolder _primaryMailbox;
		/// <summary>
		/// Returns a new list each time, so callers can change it without affecting the map.
		/// </summary>
		internal List<long> DelegatorsIDs { get { return new List<long>(m_mailFoldersByUsersID.Keys); } }

		// Redemption
		private readonly Dictionary<int, RDOSessionClass> m_rdoSessionByThreadID =
		  new Dictionary<int, RDOSessionClass>();
		/// <summary>
		/// Gets related <see cref="RDOSessionClass"/> instance by explicit static request.
		/// </summary>
		internal RDOSessionClass RdoSession
		{
			[DebuggerNonUserCode]
			get
			{
				// Each managed thread ID gets its own Redemption session, created the first time
				// that thread asks for one under a lock on the map. The session is attached to
				// Outlook's MAPI object, and Logon is called only if that leaves it logged off.
				// The session then stays in the map for later calls from the same thread ID.
				lock (m_rdoSessionByThreadID)
				{
					int tid = Thread.CurrentThread.ManagedThreadId;

					if (!m_rdoSessionByThreadID.ContainsKey(tid))
					{
						RDOSessionClass sess = new RDOSessionClass();

						// Check #1
						// Manual connection by stored COM instance.
						sess.MAPIOBJECT = AddInManager.Instance.GetOLApplicationMAPIObject();

						// Check #2
						// NOTE: This has been added for build machine usage.
						// No profile logged in where RDO wasn't attached. Explicit connection.
						if (!sess.LoggedOn)
						{
							Log.ClientLog.Debug("RDO session.LoggedOn = false. Explicit logOn.");
							sess.Logon();
						}
						else
						{
							Log.ClientLog.Debug("RDO session connected to Outlook session.");
						}

						// Profile print only once, per first time set.
						if (!IsProfileNamePrinted)
						{
							Log.ClientLog.Debug(string.Format("Outlook Profile Name - {0}", sess.ProfileName));
							IsProfileNamePrinted = true;
						}

						m_rdoSessionByThreadID.Add(tid, sess);
					}

					return m_rdoSessionByThreadID[tid];
				}
			}
		}
		// Saved items.
		private const string PROP_STRING =
		  "http://schemas.microsoft.com/mapi/string/{{00020329-0000-0000-C000-000000000046}}/{0}";
		/// <summary>
		/// Folder IDs by user ID and folder Entry-ID (for the user and delegate accounts).
		/// </summary>
		private Dictionary<long, Dictionary<string, long>> m_FolderIDsByUserIDAndEntryID = new Dictionary<long, Dictionary<string, long>>();
		#endregion

	}
}
