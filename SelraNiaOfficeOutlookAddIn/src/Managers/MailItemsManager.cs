/*
 * Keeps an in-memory index of the Outlook mail items that stand for SelraNia documents, keyed
 * first by user ID and then by entity ID, and keeps those items in step with document changes. A
 * full load walks each mailbox folder tree through a Redemption MAPITable and passes each tagged
 * row to MailItemArrivedAtSelraNiaInbox2, which registers, moves or deletes it. Client API and
 * entity events mostly enqueue create, update, move and remove requests on the processing queue
 * rather than touching Outlook directly. IsDocumentStoredLocally checks an index entry against the
 * store and drops entries whose item was deleted or is gone, and most lookups go through it.
 * Creates and moves raise counters in OutlookFolderManager.ActivatedSelraNiaEvent, and
 * FinilizeDragAndDroping reads those counters before sending a dragged item back to its folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;

using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;
using MAPITable = Interop.Redemption.MAPITable;
using MAPITableClass = Interop.Redemption.MAPITableClass;
using MAPIUtils = Interop.Redemption.MAPIUtils;
using MessageItem = Interop.Redemption.MessageItem;
using RDOMail = Interop.Redemption.RDOMail;

using SelraNia.Office.OutlookAddIn.ABObjects;
using SelraNia.Office.OutlookAddIn.Helpers;

using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.Utils.Attachments;

using SelraNia.Common;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities;
using SelraNia.Common.Utilities.Attachments;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.DocPreview;

namespace SelraNia.Office.OutlookAddIn.Managers
{
  /// <summary>
  /// Implements IStorageManager. The storage queries answer from m_userMTDs.
  /// IsDocumentStoredLocally and NewestDocumentStoredLocally also check the Outlook store, while
  /// GetDocsIdsAndTSs reads the index alone. The inner per-user maps are plain Dictionary instances
  /// held inside the thread-safe outer map.
  /// </summary>
  internal class MailItemsManager : BaseManager, IStorageManager
  {
    /// <summary>
    /// Passed to the ThreadSafeDictionary constructor in ResetMailItemsManager as the read and
    /// write lock timeouts of the outer user map.
    /// </summary>
    const int READ_LOCK_TIMEOUT = 1000;
    const int WRITE_LOCK_TIMEOUT = 2000;

    /// <summary>
    /// Restrict filter for FindMailItem, filled by string.Format with {0} as the user ID and {1} as
    /// the entity ID. Each property is matched under two names, the plain one and its /0x00000005
    /// form, so an item carrying either form matches. The doubled braces around the GUID come out
    /// as single braces after formatting.
    /// </summary>
    const string MAPI_FIND_ITEM_SQL = "@SQL=((\"http://schemas.microsoft.com/mapi/string/{{00020329-0000-0000-C000-000000000046}}/UserID\" = {0} OR \"http://schemas.microsoft.com/mapi/string/{{00020329-0000-0000-C000-000000000046}}/UserID/0x00000005\" = {0}) AND (\"http://schemas.microsoft.com/mapi/string/{{00020329-0000-0000-C000-000000000046}}/ID\" = {1} OR \"http://schemas.microsoft.com/mapi/string/{{00020329-0000-0000-C000-000000000046}}/ID/0x00000005\" = {1}))";

    /// <summary>
    /// Monitor object held by RefreshStorage and RefreshSchedules, so a storage sync and a
    /// scheduling sync on this manager never run at the same time and m_syncManager is created in
    /// one place at a time.
    /// </summary>
    object locker = new object();

    /// <summary>
    /// Column sets for the MAPITable in registerAllItems2, built by LoadAllItemsInitialization.
    /// namedPropsArr is tried first. namedPropsArr1 and namedPropsArr2 hold the same tags as signed
    /// integers and serve as fallbacks; they are filled only on the non-legacy path.
    /// </summary>
    object[] namedPropsArr = null;
    object[] namedPropsArr1 = null;
    object[] namedPropsArr2 = null;

    /// <summary>
    /// Index of shadow items: the outer key is the user ID and the inner key is the entity
    /// (document) ID. LoadAllItemsToDictionaries rebuilds a user's inner map, AddOrUpdateMTD and
    /// AddOrUpdateMTD2 add to it, and IsDocumentStoredLocally and RemoveMTD take entries out.
    /// </summary>
    SelraNia.Common.MultiThreading.ThreadSafeDictionary<long, Dictionary<long, ABMailItem>> m_userMTDs;

    OutlookSynchronizeManager m_syncManager;

    /// <summary>
    /// Progress state for the full load. LoadAllItemsToDictionaries and
    /// SetCallBackForLoadingAllItems reset the counter. registerAllItems2 raises it once per row
    /// while the callback is set and passes the running value as the current position.
    /// </summary>
    int m_currentMailItemLoadingCount;
    LoadAllItemsCallBack m_loadAllItemsCallBack;

    /// <summary>
    /// Reminders read from legacy rows. Only LoadAllItemsToDictionaries creates the list, and only
    /// when the legacy root folder exists. While the list is non-null, registerAllItems2 reads
    /// reminder columns 11 and 12, and the collected list is sent to the server after the load.
    /// </summary>
    List<UserReminderDetails> m_userReminders;

    /// <summary>
    /// Relevant only for legacy folder support.
    /// </summary>
    MailItem remindersItem;

    #region CurrentUserMTDs

    internal IDictionary<long, Dictionary<long, ABMailItem>> UserMTDs
    {
      [DebuggerNonUserCode]
      get
      {
        // Returns the live ThreadSafeDictionary itself, so callers see and change the same maps
        // this class uses. ResetMailItemsManager swaps in a new instance, and a reference obtained
        // earlier then no longer reflects the index.
        return m_userMTDs;
      }
    }
    #endregion

    internal MailItemsManager()
    {
      ResetMailItemsManager();
    }

    internal void ResetMailItemsManager()
    {
      // Replaces the whole index with an empty one, dropping every user's entries. The constructor
      // calls this, so m_userMTDs is non-null before any other member runs.
      m_userMTDs = new SelraNia.Common.MultiThreading.ThreadSafeDictionary<long, Dictionary<long, ABMailItem>>(false, READ_LOCK_TIMEOUT, WRITE_LOCK_TIMEOUT);
    }

    #region Register for ABClientAPI events

    internal int SetCallBackForLoadingAllItems(LoadAllItemsCallBack callBack, long userID, MAPIFolder mapiFolder)
    {
      // Resets the progress counter and stores the callback. It then returns the count of tagged
      // items under the folder tree, so the caller can show progress as current out of total.
      m_currentMailItemLoadingCount = 0;
      m_loadAllItemsCallBack = callBack;
      return CountAllItems(userID, mapiFolder);
    }

    public void RegisterEvents()
    {
      // These += subscriptions are not removed first, so RegisterEvents should run once per
      // manager. A second call would make each handler run twice per event.
      AddInManager.Instance.ClientAPI.ItemChanged += new EventHandler<DataSetEventArgs>(ABClientAPI_ItemChange);
      AddInManager.Instance.ClientAPI.SendMail += new EventHandler<DataSetEventArgs>(ABClientAPI_SendMail);
      RegisterFavoriteTypesUpdated();
    }

    public void RegisterFavoriteTypesUpdated()
    {
      // Removing before adding keeps exactly one subscription however often this runs. Delegates
      // created from the same instance method on the same target compare equal, so -= drops an
      // earlier one and does nothing when none exists.
      SelraNia.Client.API.ABClientAPI.TemplateManager.FavoriteTemplatesUpdated -= new EventHandler<SelraNia.Client.Common.EventArgs<long>>(Templates_FavoriteTemplatesUpdated);
      SelraNia.Client.API.ABClientAPI.TemplateManager.FavoriteTemplatesUpdated += new EventHandler<SelraNia.Client.Common.EventArgs<long>>(Templates_FavoriteTemplatesUpdated);
    }

    private void Templates_FavoriteTemplatesUpdated(object sender, SelraNia.Client.Common.EventArgs<long> e)
    {
      // e.Argument is the user ID whose favorite templates changed; only that mailbox's template
      // selection list is rebuilt.
      _am.ExplorerManager.RepopulateTemplateSelectionListForCurrentMailBox(e.Argument);
    }

    #endregion

    public List<UserReminderDetails> UserReminders
    {
      [DebuggerNonUserCode]
      get
      {
        return m_userReminders;
      }
    }

    #region SyncManager

    public OutlookSynchronizeManager SyncManager
    {
      get
      {
        return m_syncManager;
      }
    }

    #endregion

    // We added a method which counts all of the items in all folders ,(including in deactivated objects)
    // in order to keep record of all deleted items from user's mailbox
    internal int CountAllItems(long userID, MAPIFolder folder)
    {
      // Counts from the folder alone; the result does not depend on userID.
      return CountAllItems(folder);
    }

    // We added a method which counts all of the items in all folders ,(including in deactivated objects)
    // in order to keep record of all deleted items from user's mailbox
    internal int CountAllItems(MAPIFolder folder)
    {
      // Adds this folder's tagged items to those of every subfolder. The "AB Today" folder and the
      // delegated-accounts folder are not counted. Their subtrees are skipped as well, because the
      // recursion happens inside the same check.
      int itemsCount = 0;
      try
      {

        // we decided to skip today items and delegated accounts
        if (!folder.Name.Equals("AB Today") &&
          !folder.Name.Equals(SelraNia.Office.OutlookAddIn.UI.Resx.MiscResx.DelegatedAccounts))
        {
          // Gets all SelraNia items count in all Accounts
          Items folderItems = folder.Items;
          if (folderItems != null)
          {
            // Keeps only items where at least one form of the ID named property is set: NOT(a IS
            // NULL AND b IS NULL) is true unless both are missing. registerAllItems2 uses a wider
            // filter that also accepts items with only a UserID, so this count can be lower than
            // the number of rows loaded.
            Items folderItemsRestricted = folderItems.Restrict("@SQL=NOT(\"http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/ID\" IS NULL AND \"http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/ID/0x00000005\" IS NULL)");
            if (folderItemsRestricted != null)
            {
              itemsCount = folderItemsRestricted.Count;
              // Each Items collection is released right after its count is read, so its RCW does
              // not keep store objects open while the recursion walks further folders.
              if (Marshal.IsComObject(folderItemsRestricted)) Marshal.ReleaseComObject(folderItemsRestricted);
              folderItemsRestricted = null;
            }
            if (Marshal.IsComObject(folderItems)) Marshal.ReleaseComObject(folderItems);
            folderItems = null;
          }

          // Get all items throughout the directory tree recorrsivly.
          Folders subDirs = folder.Folders;
          // Folders is 1-based in the Outlook object model, so indexes run from Count down to 1; a
          // folder with 3 subfolders visits 3, 2, 1. Each recursive call catches its own failures,
          // so a broken subfolder adds 0 instead of aborting the sum.
          for (int i = subDirs.Count; i >= 1; i--)
          {
            itemsCount += CountAllItems(subDirs[i]);
          }
          if (subDirs != null && Marshal.IsComObject(subDirs))
          {
            Marshal.ReleaseComObject(subDirs);
            subDirs = null;
          }
        }
      }
      catch (Exception ex)
      {
        Log.ClientLog.Error("CountAllItems failed!", ex);
        // A failure at this level discards what was already summed here, including counts returned
        // by subfolders, and reports 0 for the whole subtree.
        itemsCount = 0;
      }
      return itemsCount;
    }

    internal void LoadAllItemsToDictionaries(object[] args)
    {
      // Entry point for the processing queue. args must be { userID (long), syncEntireMailbox
      // (bool) }; when the validation helper rejects them, the call only logs.
      if (!MailItemProcessQueueHelper.ArgsValidation(args, new Type[] { typeof(long), typeof(bool) }))
      {
        Log.ClientLog.Debug("The previous validation failed before LoadAllItemsToDictionaries");
        return;
      }

      try
      {
        long userID = (long)args[0];

        // Loads from the user's dedicated folder. Exceptions from the folder lookup or from
        // loading, including a column failure rethrown by registerAllItems2, are logged here and
        // end the request.
        MAPIFolder workingFolder = _am.OutlookFolderManager.GetDedicatedFolderForUserID(userID);

        LoadAllItemsToDictionaries(userID, workingFolder, (bool)args[1]);
      }
      catch (Exception ex)
      {
        Log.ClientLog.Error("Failed to load items to the dictionary ", ex);
      }
    }

    internal void LoadAllItemsToDictionaries(long userID, MAPIFolder SelraNiaFolder, bool SyncEntireMailbox)
    {
      // The write lock on the outer map is held for the whole scan, from clearing this user's
      // entries through the last row and the reminder upload.
      using (m_userMTDs.Lock.WriteLock())
      {
        m_currentMailItemLoadingCount = 0;

        // The user's inner map is created on first load and cleared on every later one, so entries
        // left from a previous load are dropped before the folders are read again.
        if (!m_userMTDs.ContainsKey(userID))
        {
          m_userMTDs.Add(userID, new Dictionary<long, ABMailItem>());
        }

        m_userMTDs[userID].Clear();

        // When the whole mailbox is not being synced, a user other than the current account who
        // has no delegator details is skipped after the clear. That user is left with an empty
        // map.
        if (!SyncEntireMailbox
          && userID != AddInManager.Instance.UserAccountID
          && _am.OutlookFolderManager.GetDelegatorDetails(userID) == null
          )
        {
          //File exists in SharedDocs but delegation rights had been revoked
          return;
        }

        // Column tags must be resolved before registerAllItems2 opens any MAPITable, because the
        // named-property IDs are looked up on this folder's store.
        LoadAllItemsInitialization(SelraNiaFolder);

        // Creating the list turns on reminder collection in registerAllItems2. This class does not
        // set the field back to null, so after a legacy run later loads also collect and upload
        // reminders.
        if (_am.OutlookFolderManager.LegacyRootFolderExits)
        {
          m_userReminders = new List<UserReminderDetails>();
        }

        loadAllItemsToDictionary(userID, SelraNiaFolder, SyncEntireMailbox);

        // Uploads the reminders gathered by the scan for the current account, reading the list
        // back through _am.MailItemsManager.UserReminders.
        if (m_userReminders != null)
        {
          Log.ClientLog.Debug("Legacy - Reminders count to migrate: " + m_userReminders.Count);
          _am.Proxy.EntityAPI.UpdateUserReminders(AddInManager.Instance.UserAccountID, _am.MailItemsManager.UserReminders.ToArray());
        }
      }
    }

    void loadAllItemsToDictionary(long userID, MAPIFolder abFolder, bool SyncEntireMailbox)
    {
      // Recurses depth-first through the folder tree. "AB Today" is skipped together with its
      // subtree. The delegated-accounts folder is entered only on a full-mailbox sync, and even
      // then registerAllItems2 returns at once for it, so only its subfolders are read.
      if (!abFolder.Name.Equals("AB Today"))
      {
        if (SyncEntireMailbox  // In Case of a full mailbox synchronization, every mailItem under the Mailbox is being taken
          || !abFolder.Name.Equals(SelraNia.Office.OutlookAddIn.UI.Resx.MiscResx.DelegatedAccounts)) // In Case it is a "Cached Exchange connection" this exception is needed
        {
          registerAllItems2(abFolder);
          // Shutdown is checked before each subfolder, so a long scan stops promptly when the
          // add-in closes. The current folder has already been processed by then.
          foreach (MAPIFolder subFolder in abFolder.Folders)
          {
            //if addin is shutting down, exits recursion loops
            if (_am.AddInShutdownStarted)
            {
              return;
            }

            loadAllItemsToDictionary(userID, subFolder, SyncEntireMailbox);
          }
        }
      }
    }

    private void registerAllItems2(MAPIFolder ABFolder)
    {
      bool isEmptyFolder = false;

      string folderName = ABFolder.Name;

      // Rows directly in the delegated-accounts folder are never read; the recursion in
      // loadAllItemsToDictionary handles its subfolders.
      if (folderName.Equals(SelraNia.Office.OutlookAddIn.UI.Resx.MiscResx.DelegatedAccounts))
      {
        return;
      }

      LoggingTimer timer = new LoggingTimer();

      int i = 0;
      long returnID = 0;
      // Takes every item that carries either form of the ID property or either form of the UserID
      // property. Items with neither are not seen by the scan and stay untouched.
      Items ABItemsRestricted = ABFolder.Items.Restrict("@SQL=(NOT(\"http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/ID\" IS NULL AND \"http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/ID/0x00000005\" IS NULL) OR NOT(\"http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/UserID\" IS NULL AND \"http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/UserID/0x00000005\" IS NULL))");

      // The restricted Outlook Items collection is handed to a Redemption MAPITable, so rows can
      // be read in bulk by property tag instead of opening each item.
      MAPITable mapiTable = new MAPITableClass();
      mapiTable.Item = ABItemsRestricted;
      try
      {
        // Tries the unsigned tag set first, then the same tags cast to int, then the int set built
        // directly. When all three assignments throw, the exception leaves this method and ends
        // the rest of the load, reminder upload included, up to the catch in
        // LoadAllItemsToDictionaries(object[]).
        mapiTable.Columns = namedPropsArr;
      }
      catch (Exception ex)
      {
        Log.ClientLog.Error("Error 1 in MAPITable.Columns = namedPropsArr.", ex);
        try
        {
          mapiTable.Columns = namedPropsArr1;
        }
        catch (Exception ex1)
        {
          Log.ClientLog.Error("Error 2 in MAPITable.Columns = namedPropsArr1.", ex1);
          try
          {
            mapiTable.Columns = namedPropsArr2;
          }
          catch (Exception ex2)
          {
            Log.ClientLog.Error("Error 2 in MAPITable.Columns = namedPropsArr1.", ex2);
            throw;
          }
        }
      }

      // Positions the table at the first row before the batched GetRows calls.
      mapiTable.GoToFirst();

      long rowcount = (long)mapiTable.RowCount;

      if (rowcount > 0)
      {
        // Rows are fetched 100 at a time, and rowcount drops by 100 after each batch. For example,
        // 250 rows take three batches of 100, 100 and 50; rowcount then reaches -50 and the loop
        // ends.
        int requestRows = 100;

        MAPIUtils mapiUtil = MailItemManipulator.Instance.MAPIUtils;

        do
        {
          // Stops Thread and Exits
          if (_am.AddInShutdownStarted)
          {
            return;
          }

          // GetRows returns an array of rows, each itself an object array of column values in
          // namedPropsArr order. A null batch is skipped but still counts against rowcount.
          object[] RowsBatch = mapiTable.GetRows(requestRows) as object[];

          if (RowsBatch != null) // Not sure why we get NULL sometimes.
          {
            for (int j = 0; j < RowsBatch.Length; j++)
            {
              // Stops Thread and Exits
              if (_am.AddInShutdownStarted)
              {
                return;
              }
              object[] singleRow = RowsBatch[j] as object[];

              MailItemProperties currentMailItem = null;
              try
              {
                Version version = null;
                // ABVERSION is a string column. When the value is not a string, version stays
                // null; an empty string becomes new Version(), which is 0.0.
                if (singleRow[9] is string)
                {
                  string v = (string)singleRow[9];
                  version = string.IsNullOrEmpty(v) ? new Version() : new Version(v);
                }

                // Columns are read by position and follow the order of namedPropsArr: 0 entry ID,
                // 1 subject, 2 parent entry ID, 3 store ID, 4 ABMID, 5 UserID, 6 ABTYPE, 7
                // TimeStamp, 8 ABACTIONS, 9 ABVERSION, 10 TypeValue, and, for the legacy layout
                // only, 11 ReminderSet and 12 ReminderTime. Reordering either array without
                // changing these indexes would feed the wrong values into MailItemProperties.
                // Numeric named properties come back as double and are narrowed here. A UserID
                // whose text starts with "-" becomes 0, and MailItemArrivedAtSelraNiaInbox2 later
                // maps 0 to the current account.
                currentMailItem = new MailItemProperties(
                  mapiUtil.HrArrayToString(singleRow[0]),
                  (string)singleRow[1],
                  mapiUtil.HrArrayToString(singleRow[2]),
                  mapiUtil.HrArrayToString(singleRow[3]),
                  (long)((double)singleRow[4]),
                  (long)(singleRow[5].ToString().StartsWith("-") ? 0 : (double)singleRow[5]),
                  (ABMailType)((int)((double)singleRow[6])),
                  (int)((double)singleRow[7]),
                  new ABActions((int)((double)singleRow[8])),
                  version,
                  (double)singleRow[10]
                  );

                // Reminder columns 11 and 12 exist only in the legacy column set. Failures while
                // reading them are logged as warnings and do not stop registration of the row.
                if (m_userReminders != null)
                {
                  // more exception to avoid breaking the legacy handle reminders functionallity
                  try
                  {
                    bool reminderIsSet = (bool)singleRow[11];
                    if (reminderIsSet)
                    {
                      DateTime reminderTime = (DateTime)singleRow[12];

                      // Only reminders still in the future are kept. The column value is compared
                      // with the current UTC time and then converted with ToLocalTime before it is
                      // stored in UserReminderDetails.
                      if (reminderTime.CompareTo(DateTime.Now.ToUniversalTime()) > 0)
                      {
                        DateTime reminderUniversalTime = (DateTime)singleRow[12];
                        DateTime reminderLocalTime = reminderUniversalTime.ToLocalTime();

                        m_userReminders.Add(new UserReminderDetails(AddInManager.Instance.UserAccountID, currentMailItem.UserID, currentMailItem.DocID, reminderLocalTime));
                      }
                    }
                  }
                  catch (Exception ex)
                  {
                    Log.ClientLog.Warn("Failed to handle legacy reminder", ex);
                  }
                }

                // A negative TypeValue marks the item for deletion. HideMailItem produces such a
                // value by negating the property, so hidden items are hard-deleted from the store
                // on the next full load instead of being registered.
                if (currentMailItem.TYPEVALUE < 0) //Mark for delete
                {
                  DeleteItem(currentMailItem.ENTRYID);

                }
                else
                {
                  // returnID keeps the value from the last row that reached this call. Rows that
                  // are deleted or fail do not reset it, and the progress title below uses it.
                  returnID = MailItemArrivedAtSelraNiaInbox2(currentMailItem);
                }

                // i counts rows processed without an exception and is reported in the folder
                // summary log.
                i++;
              }
              catch (Exception ex)
              {
                // The log identifiers come from the parsed properties when parsing succeeded.
                // Otherwise they come from raw columns 1 and 4, and failing that they stay "Not
                // Available". A failure while reading the raw columns is ignored.
                string docIDString = "Not Available";
                string userIDString = "Not Available";
                string subjectString = "Not Available";

                if (currentMailItem != null)
                {
                  docIDString = currentMailItem.DocID.ToString();
                  userIDString = currentMailItem.UserID.ToString();
                  subjectString = currentMailItem.SUBJECT;
                }
                else
                {
                  try
                  {
                    if (singleRow != null)
                    {
                      subjectString = singleRow[1].ToString();
                      docIDString = singleRow[4].ToString();
                    }
                  }
                  catch { }
                }

                // Any exception for a row leads to a hard delete of that row's item by entry ID.
                // This covers parsing failures and errors from MailItemArrivedAtSelraNiaInbox2,
                // such as its ArgumentException for a missing parent folder. A failure of the
                // delete itself is ignored.
                try
                {
                  // Last resort, deleting corrupted mail items from store.
                  if (singleRow != null)
                  {
                    string entryID = mapiUtil.HrArrayToString(singleRow[0]);
                    DeleteItem(entryID);
                  }
                }
                catch { };

                // Rows whose subject equals Consts.DUMMY_MAILITEM_SUBJECT are deleted without
                // logging; other rows log the folder, document, subject and user.
                if (!subjectString.Equals(Consts.DUMMY_MAILITEM_SUBJECT))
                  Log.ClientLog.Error(String.Format("Error Occured >>registerAllItems2. Item will be deleted! folder='{0}', docID='{1}', subject='{2}', userID='{3}'", folderName, docIDString, subjectString, userIDString), ex);
              }

              // The counter rises for every row while a callback is set, but the callback fires
              // only for rows that parsed. The shown position can therefore skip numbers where
              // rows failed to parse.
              if (m_loadAllItemsCallBack != null)
              {
                this.m_currentMailItemLoadingCount++;

                // The title prefix is the entity ID followed by a tab when returnID is positive.
                // With returnID 42, folder Tasks and subject Plan, the description is "42:\t
                // Tasks\Plan".
                string title = returnID > 0 ? returnID + ":\t " : string.Empty;

                if (currentMailItem != null)
                {
                  m_loadAllItemsCallBack(currentMailItem.SUBJECT, title + folderName + @"\" + currentMailItem.SUBJECT, m_currentMailItemLoadingCount);
                }
              }
            }
          }

          rowcount -= requestRows;
        } while (rowcount > 0);
      }
      else
      {
        // A folder with no tagged rows gets a dummy item from OutlookFolderManager and is reported
        // as empty in the summary below.
        _am.OutlookFolderManager.AddDummyItem(ABFolder);
        isEmptyFolder = true;
        Log.ClientLog.Info(timer.End("Added dummy item"));
      }

      Log.ClientLog.Info(timer.End(string.Format("Folder:'{0}' Processed: '{1}' mail items succesfully. {2}.", folderName, i, isEmptyFolder ? "DummyItem added." : string.Empty)));
    }

    private void DeleteItem(string entryID)
    {
      //Delete it since it's marked as deleted
      MailItem deletedMailItem = MailItemManipulator.Instance.MailItemGet(_am.OutlookApplication, entryID, string.Empty);
      // Opens the item by entry ID with an empty store ID and hard-deletes it. Used for rows
      // marked with a negative TypeValue and for rows that failed to register.
      MailItemManipulator.Instance.HardDelete(deletedMailItem);
    }

    #region LoadAllItems Initialize namedProps

    private void LoadAllItemsInitialization(MAPIFolder SelraNiaFolder)
    {
      #region Fixed MAPI properties
      // Fixed MAPI property tags, kept as uint for namedPropsArr and as int for namedPropsArr2;
      // both forms hold the same bit pattern.
      uint PR_ENTRYID = 0x0FFF0102;
      uint PR_SUBJECT = 0x0037001E;
      uint PR_PARENT_ENTRYID = 0x0E090102;
      uint PR_STORE_ENTRYID = 0x0FFB0102;

      int PR_ENTRYID_int = 0x0FFF0102;
      int PR_SUBJECT_int = 0x0037001E;
      int PR_PARENT_ENTRYID_int = 0x0E090102;
      int PR_STORE_ENTRYID_int = 0x0FFB0102;

      // legacy props
      string PR_OCS_INTERNET_REMINDER_SET_legacy = "ReminderSet";
      string PR_OCS_INTERNET_REMINDER_TIME_legacy = "ReminderTime";
      #endregion

      // Named-property IDs are resolved against this folder's MAPI object, so the tags belong to
      // the store the folder lives in. The wrapper is disposed at the end of the using block.
      using (COMObjectWrapper mapiFolder = new COMObjectWrapper(SelraNiaFolder.MAPIOBJECT))
      {
        // Each named property is resolved to a tag from its name and value type: the numeric ones
        // as double and ABVERSION as string. These types decide how registerAllItems2 casts
        // columns, where numbers arrive as double.
        uint PR_OCS_INTERNET_ENTITYID = (uint)MailItemManipulator.Instance.GetMAPIPropertyPropID(mapiFolder.Object, "ABMID", typeof(double));
        uint PR_OCS_INTERNET_USERID = (uint)MailItemManipulator.Instance.GetMAPIPropertyPropID(mapiFolder.Object, "UserID", typeof(double));
        uint PR_OCS_INTERNET_ABTYPE = (uint)MailItemManipulator.Instance.GetMAPIPropertyPropID(mapiFolder.Object, "ABTYPE", typeof(double));
        uint PR_OCS_INTERNET_TIMESTAMP = (uint)MailItemManipulator.Instance.GetMAPIPropertyPropID(mapiFolder.Object, "TimeStamp", typeof(double));
        uint PR_OCS_INTERNET_ABVERSION = (uint)MailItemManipulator.Instance.GetMAPIPropertyPropID(mapiFolder.Object, "ABVERSION", typeof(string));
        uint PR_OCS_INTERNET_ABACTIONS = (uint)MailItemManipulator.Instance.GetMAPIPropertyPropID(mapiFolder.Object, "ABACTIONS", typeof(double));
        uint PR_OCS_INTERNET_TYPEVALUE = (uint)MailItemManipulator.Instance.GetMAPIPropertyPropID(mapiFolder.Object, "TypeValue", typeof(double));

        // The same lookups again, keeping the int result as returned, for namedPropsArr2.
        int PR_OCS_INTERNET_ENTITYID_int = MailItemManipulator.Instance.GetMAPIPropertyPropID(mapiFolder.Object, "ABMID", typeof(double));
        int PR_OCS_INTERNET_USERID_int = MailItemManipulator.Instance.GetMAPIPropertyPropID(mapiFolder.Object, "UserID", typeof(double));
        int PR_OCS_INTERNET_ABTYPE_int = MailItemManipulator.Instance.GetMAPIPropertyPropID(mapiFolder.Object, "ABTYPE", typeof(double));
        int PR_OCS_INTERNET_TIMESTAMP_int = MailItemManipulator.Instance.GetMAPIPropertyPropID(mapiFolder.Object, "TimeStamp", typeof(double));
        int PR_OCS_INTERNET_ABVERSION_int = MailItemManipulator.Instance.GetMAPIPropertyPropID(mapiFolder.Object, "ABVERSION", typeof(string));
        int PR_OCS_INTERNET_ABACTIONS_int = MailItemManipulator.Instance.GetMAPIPropertyPropID(mapiFolder.Object, "ABACTIONS", typeof(double));
        int PR_OCS_INTERNET_TYPEVALUE_int = MailItemManipulator.Instance.GetMAPIPropertyPropID(mapiFolder.Object, "TypeValue", typeof(double));

        // The legacy layout adds the two reminder properties by name as columns 11 and 12. This
        // branch does not rebuild namedPropsArr1 and namedPropsArr2, so they keep whatever an
        // earlier run left, which is null on first use.
        if (_am.OutlookFolderManager.LegacyRootFolderExits)
        {
          namedPropsArr = new object[]
      {
        PR_ENTRYID,
        PR_SUBJECT,
        PR_PARENT_ENTRYID,
        PR_STORE_ENTRYID,

        PR_OCS_INTERNET_ENTITYID,
        PR_OCS_INTERNET_USERID,
        PR_OCS_INTERNET_ABTYPE,
        PR_OCS_INTERNET_TIMESTAMP,
        PR_OCS_INTERNET_ABACTIONS,
        PR_OCS_INTERNET_ABVERSION,
        PR_OCS_INTERNET_TYPEVALUE,

        PR_OCS_INTERNET_REMINDER_SET_legacy,
        PR_OCS_INTERNET_REMINDER_TIME_legacy,
      };
        }
        else
        {
          // Non-legacy layout: the same eleven columns in the same order, plus two signed copies.
          // namedPropsArr1 casts each uint tag to int, which leaves the bits unchanged in an
          // unchecked context.
          namedPropsArr = new object[]
           {
             PR_ENTRYID,
             PR_SUBJECT,
             PR_PARENT_ENTRYID,
             PR_STORE_ENTRYID,

             //--
             PR_OCS_INTERNET_ENTITYID,
             PR_OCS_INTERNET_USERID,
             PR_OCS_INTERNET_ABTYPE,
             PR_OCS_INTERNET_TIMESTAMP,
             PR_OCS_INTERNET_ABACTIONS,
             PR_OCS_INTERNET_ABVERSION,
             PR_OCS_INTERNET_TYPEVALUE
           };

          //Legacy old 32 bit integrated values
          namedPropsArr1 = new object[]//legacy
         {
           (int)PR_ENTRYID,
           (int)PR_SUBJECT,
           (int)PR_PARENT_ENTRYID,
           (int)PR_STORE_ENTRYID,

           //--
           (int)PR_OCS_INTERNET_ENTITYID,
           (int)PR_OCS_INTERNET_USERID,
           (int)PR_OCS_INTERNET_ABTYPE,
           (int)PR_OCS_INTERNET_TIMESTAMP,
           (int)PR_OCS_INTERNET_ABACTIONS,
           (int)PR_OCS_INTERNET_ABVERSION,
           (int)PR_OCS_INTERNET_TYPEVALUE
         };


          // namedPropsArr2 uses the int values as first obtained, with no round trip through uint.
          namedPropsArr2 = new object[]//legacy
         {
           PR_ENTRYID_int,
           PR_SUBJECT_int,
           PR_PARENT_ENTRYID_int,
           PR_STORE_ENTRYID_int,

           //--
           PR_OCS_INTERNET_ENTITYID_int,
           PR_OCS_INTERNET_USERID_int,
           PR_OCS_INTERNET_ABTYPE_int,
           PR_OCS_INTERNET_TIMESTAMP_int,
           PR_OCS_INTERNET_ABACTIONS_int,
           PR_OCS_INTERNET_ABVERSION_int,
           PR_OCS_INTERNET_TYPEVALUE_int
         };

        }
      }
    }
    #endregion

    #region Item Upadting event handling & internals

    /// <summary>
    /// Registers a mail item as one of our mail items 
    /// </summary>
    /// <param name="entityID"></param>
    /// <param name="userID"></param>
    /// <param name="mailItem"></param>
    internal long RegisterOrRemoveItem(long entityID, long userID, MailItem mailItem, bool saveReminders)
    {
      //add the item to our dictionary
      if (MailItemManipulator.Instance.IsSelraNiaItemAccordingToUserProperties(mailItem) &&
           !MailItemManipulator.Instance.IsSelraNiaDeleteOrder(mailItem))
      {
        // Items that carry the SelraNia user properties and are not delete orders are wrapped and
        // indexed, and their entity ID is returned. Anything else is hard-deleted and 0 is
        // returned.
        ABMailItem currentABMailItem = new ABMailItem(mailItem);

        registerItem(userID, currentABMailItem);

        return currentABMailItem.EntityID;
      }
      else// must have had some error while handling the mailitem so delete it, or item is marked as deleted.
      {
        Log.ClientLog.Debug(MailItemManipulator.Instance.MailItemGetSubject(mailItem) + " is NOT an selrania mail item - HARD DELETE");
        MailItemManipulator.Instance.HardDelete(mailItem);
        Log.ClientLog.Debug(MailItemManipulator.Instance.MailItemGetSubject(mailItem) + " is NOT an selrania mail item - HARD DELETE - END");
      }

      return 0;
    }

    /// <summary>
    /// Search in the current folder and sub-folders
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [Obsolete("Not In use !!!", true)]
    internal MailItem FindMailItemByID(long id)
    {
      return MailItemManipulator.Instance.FindMailItemByIDRecursive(_am.OutlookFolderManager.GetSelraNiaFolder(), id);
    }

    /// <summary>
    /// Register the item in the proper user dictionary
    /// </summary>
    /// <param name="userID"></param>
    /// <param name="abMailItem"></param>
    private void registerItem(long userID, ABMailItem abMailItem)
    {
      // Only Meeting, Task and Decision items reach the index. The legacy reminders item is kept
      // in remindersItem, a Template throws InvalidOperationException, and every other type is
      // ignored.
      ABMailType type = abMailItem.MailType;

      #region swich: single line comments for readability ;
      switch (type)
      {
        case ABMailType.RemindersLocalStorage: //Legacy item type - support (Auto-Migration)
          remindersItem = abMailItem.MailItem;
          return;

        case ABMailType.Template: //Templates are not registered as we do not synchronize templates anymore
          throw new InvalidOperationException("Item type must not be a template.");

        case ABMailType.Meeting:
        case ABMailType.Task:
        case ABMailType.Decision:
          break;

        default:
          return;
      }
      #endregion

      try
      {
        // Only a COMException whose message contains "The item has been moved or deleted" is
        // swallowed. Any other COMException, and any non-COM exception, reaches the caller.
        AddOrUpdateMTD(userID, abMailItem);
      }
      catch (COMException ex)
      {
        Log.ClientLog.Error("Error (COMException) occured on 'registerItem'", ex);
        if (!ex.Message.Contains("The item has been moved or deleted"))
        {
          throw;
        }
      }
    }

    private void registerItem2(long userID, ABMailItem abMailItem, bool IsDocumentStoredLocally)
    {
      ABMailType type = abMailItem.MailType;

      #region switch: comments remain for readability
      switch (type)
      {
        case ABMailType.RemindersLocalStorage: //Legacy item type - support (Auto-Migration)
          remindersItem = abMailItem.MailItem;
          return;

        case ABMailType.Template: //Templates are not registered as we do not synchronize templates anymore
          // Here a template item is not an error. Its ID and name update the user's template list,
          // and the Outlook item is hard-deleted instead of being indexed.
          _am.ExplorerManager.UpdateTemplateName(userID, abMailItem.TemplateIdAndName.Value, abMailItem.TemplateIdAndName.Key);
          //Hard delete
          MailItemManipulator.Instance.HardDelete(abMailItem.MailItem);
          return;

        case ABMailType.Meeting:
        case ABMailType.Task:
        case ABMailType.Decision:
          // now stores requests as well as tasks (request => mail item colored/flagged/representative of a TBW task)
          break;

        default:
          return;
      }
      #endregion

      try
      {
        // Follows the same swallowing rule as registerItem, except that every COMException is also
        // counted through IncreaseComExceptionCounter before the message test.
        AddOrUpdateMTD2(userID, abMailItem, IsDocumentStoredLocally);
      }
      catch (COMException ex)
      {
        Log.ClientLog.Error("Error (COMException) occured on 'registerItem2'", ex);
        _am.IncreaseComExceptionCounter();
        if (!ex.Message.Contains("The item has been moved or deleted"))
        {
          throw;
        }
      }
    }

    /// <summary>
    /// Add a new mail [MTD entry] or update an existing one.
    /// </summary>
    /// <param name="userID"></param>
    /// <param name="abMailItem"></param>
    private void AddOrUpdateMTD(long userID, ABMailItem abMailItem)
    {
      Log.ClientLog.Debug("AddOrUpdateMTD started");

      // IsDocumentStoredLocally decides between update and add. It may itself drop a stale entry
      // (deleted by the user or gone from its folder), in which case the item is added as new.
      bool deletedByUser = false;
      ///mailitem is already registered
      if (IsDocumentStoredLocally(userID, abMailItem.EntityID, ref deletedByUser))
      {
        Log.ClientLog.Debug("AddOrUpdateMTD doc stored locally.");

        // An existing entry is replaced only when EnsureDataIsUpdated on the old instance returns
        // true. Any exception from that call is ignored, and the old entry stays.
        try
        {
          //MTD's must be updated as abMailItem instances are replaced on every sync. 
          if (UserMTDs[userID][abMailItem.EntityID].EnsureDataIsUpdated(abMailItem))
          {
            Log.ClientLog.Debug("AddOrUpdateMTD add mail item to dictionary.");
            UserMTDs[userID][abMailItem.EntityID] = abMailItem;
          }
        }
        catch (Exception)
        {
        }
      }
      else
      {
        // The user's inner map is created on demand, so items can be indexed for a user who has
        // not had a full load.
        if (!UserMTDs.ContainsKey(userID))
        {
          m_userMTDs.Add(userID, new Dictionary<long, ABMailItem>());
        }

        Log.ClientLog.Debug("AddOrUpdateMTD add mail item to dictionary.");
        // Dictionary.Add throws ArgumentException when the key is already present, and that
        // exception is not caught here.
        UserMTDs[userID].Add(abMailItem.EntityID, abMailItem);
      }
    }

    /// <summary>
    /// Add a new mail [MTD entry] or update an existing one.
    /// </summary>
    /// <param name="userID"></param>
    /// <param name="abMailItem"></param>
    /// <param name="IsDocumentStoredLocally"></param>
    private void AddOrUpdateMTD2(long userID, ABMailItem abMailItem, bool IsDocumentStoredLocally)
    {
      ///mailitem is already registered
      if (IsDocumentStoredLocally)
      {
        // The caller says whether the entity is already indexed, so the store is not checked
        // again. Callers in this file pass false, and MailItemArrivedAtSelraNiaInbox2 calls
        // RemoveMTD before replacing, so the Add below finds the key free.
        try
        {
          //MTD's must be updated as abMailItem instances are replaced on every sync. 
          if (UserMTDs[userID][abMailItem.EntityID].EnsureDataIsUpdated(abMailItem))
          {
            UserMTDs[userID][abMailItem.EntityID] = abMailItem;
          }
        }
        catch (Exception)
        {
        }
      }
      else
      {
        if (!UserMTDs.ContainsKey(userID))
        {
          m_userMTDs.Add(userID, new Dictionary<long, ABMailItem>());
        }

        UserMTDs[userID].Add(abMailItem.EntityID, abMailItem);
      }
    }

    /// <summary>
    /// Remove the mail's MTD entry from the dictionary.
    /// </summary>
    /// <param name="args"></param>
    internal void RemoveMTD(object[] args)
    {
      // Queue entry point; args must be { userID (long), entityID (long) }.
      if (!MailItemProcessQueueHelper.ArgsValidation(args, new Type[] { typeof(long), typeof(long) }))
      {
        Log.ClientLog.Debug("The previous validation failed before RemoveMTD");
        return;
      }

      RemoveMTD((long)args[0], (long)args[1]);
    }

    internal void RemoveMTD(long userID, ABMailItem item)
    {
      // Hard-deletes the Outlook item first and only then drops the index entry, so the entry is
      // kept if the delete throws.
      item.HardDelete();
      UserMTDs[userID].Remove(item.EntityID);
    }

    internal void RemoveMTD(long userID, long docID)
    {
      bool deletedByUser = false;
      // Goes through the store check. When deletedByUser comes back set, IsDocumentStoredLocally
      // has already removed the entry and nothing more is done.
      ABMailItem itemToremove = GetABMailItemStoredLocally(userID, docID, ABMailType.DeleteMTD, ref deletedByUser);

      if (!deletedByUser && itemToremove != null)
      {
        RemoveMTD(userID, itemToremove);
      }
    }

    /// <summary>
    /// Items already tagged as SelraNia items are only sent back to their original folder. Untagged
    /// items are turned into a new task through the dialog flow.
    /// </summary>
    internal long MailItemArrivedAtSelraNiaInbox(MailItem newMailItem, MAPIFolder originalParentFolder, bool registrationProcess)
    {
      string newMailItemSubject = MailItemManipulator.Instance.MailItemGetSubject(newMailItem);
      long newMailItemUserID = GetUserIDByMailItem(newMailItem);

      // An item that is already tagged is just sent back through FinilizeDragAndDroping, without
      // registration. Both branches return 0.
      if (MailItemManipulator.Instance.IsSelraNiaItemAccordingToUserProperties(newMailItem))
      {
        //no register needed in this case, and there is no need to move to any other folder...
        FinilizeDragAndDroping(newMailItem, originalParentFolder);
        return 0;
      }
      else
      {
        //In order to move dragged mailitem to activebox folder, we need to make sure its not running in thread of outlook
        Log.ClientLog.Info(String.Format("New mailitem ['{0}'] is NOT an SelraNia mail item. Trying to create Ation Item.", newMailItemSubject));
        // Off the main thread, the item is passed to the UI thread as an entry ID and store ID and
        // reopened there by the public CreateABTaskFromOutlookObject overload. The COM object
        // itself is not handed across threads.
        if (!AddInManager.IsMainThread())
          _am.RunInUIThread(new CreateABTaskFromOLItem(CreateABTaskFromOutlookObject), new object[] { MailItemManipulator.Instance.MailItemGetEntryID(newMailItem), MailItemManipulator.Instance.MailItemGetParentStoreID(newMailItem), originalParentFolder, true });
        else
          CreateABTaskFromOutlookObject(newMailItem, originalParentFolder, true);
      }
      return 0;
    }

    bool TryToLocateMailItemByEntryID(ABMailItem abMailItem)
    {
      MailItem mailItemByEntryID = null;

      try
      {
        // Reports whether the wrapper's MailItem property yielded an item. The returned RCW is
        // released in finally when one was obtained.
        mailItemByEntryID = abMailItem.MailItem;

        if (mailItemByEntryID == null)
          return false;
        else
          return true;
      }
      finally
      {
        if (mailItemByEntryID != null)
        {
          Marshal.ReleaseComObject(mailItemByEntryID);
          mailItemByEntryID = null;
        }        
      }
    }
    
    internal long MailItemArrivedAtSelraNiaInbox2(MailItemProperties newMailItem)
    {
      ABMailItem abDestinationItem;

      string newMailItemSubject = newMailItem.SUBJECT;

      // The parent folder is looked up from the row's parent entry ID and store ID. It is compared
      // with the indexed item's folder below and decides which user's tree a new item belongs to.
      MAPIFolder orgMailItemOriginalParentFolder = _am.OutlookFolderManager.GetFolderFromID(newMailItem.PARENTENTRYID, newMailItem.STOREID);
      long newMailItemUserID = newMailItem.UserID;
      long currentUserID = AddInManager.Instance.UserAccountID;

      // A UserID of 0 means the current account, as in GetUserIDByMailItem. This includes negative
      // values, which parsing in registerAllItems2 maps to 0.
      if (newMailItemUserID == 0)
      {
        newMailItemUserID = currentUserID;
      }

      long newMailItemEntityID = newMailItem.DocID;

      int newMailItemTimestamp = newMailItem.TIMESTAMP;

      // Delete orders are carried out at once. The item is opened and marked read, then passed to
      // handleDeleteOrder, which queues index removal for MTD orders and hard-deletes the item.
      // The entity ID is returned.
      if (MailItemManipulator.Instance.isSelraNiaDeleteOrder(newMailItem.TYPE))
      {
        //delete
        MailItem mailItem = MailItemManipulator.Instance.MailItemGet(_am.OutlookApplication, newMailItem.ENTRYID, newMailItem.STOREID);
        MailItemManipulator.Instance.MailItemSetUnRead(mailItem, false);
        handleDeleteOrder(mailItem, newMailItemUserID, newMailItemEntityID);
        return newMailItemEntityID;
      }
      else
      {
        bool deletedByUser = false;

        // Looks up the entity with the store check. An entry whose item was deleted by the user or
        // is missing is dropped there, so such an entity takes the new-item path.
        abDestinationItem = GetABMailItemStoredLocally(newMailItemUserID, newMailItemEntityID, newMailItem.TYPE, ref deletedByUser);

        if (abDestinationItem == null) //No local para mail item was found, new mail item, register and work...
        {
          // A new entity is indexed only when its folder belongs to the item's user, and the
          // entity ID is then returned. Otherwise the item is queued to move to that user's
          // dedicated folder, or hard-deleted when the user has none, and 0 is returned.
          if (_am.OutlookFolderManager.GetUserIDByFolder(orgMailItemOriginalParentFolder) == newMailItemUserID)
          {
            abDestinationItem = new ABMailItem(newMailItem);
            registerItem2(newMailItemUserID, abDestinationItem, false);
            return newMailItemEntityID;
          }
          else
          {
            MAPIFolder delegatedFolder = GetDedicatedFolderForUserID(newMailItemUserID);
            MailItem deletedItem = MailItemManipulator.Instance.MailItemGet(_am.OutlookApplication, newMailItem.ENTRYID, newMailItem.STOREID);

            // The move is enqueued rather than done now, so it runs on the processing queue after
            // this row.
            if (delegatedFolder != null)
            {
              moveItemToFolder(deletedItem, delegatedFolder, true);
            }
            else
            {
              Log.ClientLog.Debug(String.Format("UserID '{0}' is not delegator. MailItem with subject '{1}' will be deleted", newMailItemUserID, newMailItemSubject));
              MailItemManipulator.Instance.HardDelete(deletedItem);
            }
          }
        }
        else //Found new mail item registered, go on and work...
        {
          MAPIFolder destinationParentFolder = abDestinationItem.Parent;
          if (destinationParentFolder != null && orgMailItemOriginalParentFolder != null)
          {
            // If the index places the entity in another folder, and that folder is not the
            // SelraNia root, the new copy is moved there and left for a later pass. The index is
            // not changed here.
            if (destinationParentFolder.EntryID != orgMailItemOriginalParentFolder.EntryID &&
               destinationParentFolder.EntryID != _am.OutlookFolderManager.GetSelraNiaFolder().EntryID)
            {
              MailItem movedMailItem = MailItemManipulator.Instance.MailItemGet(_am.OutlookApplication, newMailItem.ENTRYID, newMailItem.STOREID);

              moveItemToFolder(movedMailItem, destinationParentFolder, true);
              return newMailItemEntityID;
            }

            int existingABItemTimestamp = abDestinationItem.TimeStamp;

            // The newer copy wins, and a tie goes to the arrival. With an indexed timestamp of 5,
            // an arrival at 5 or 7 replaces the entry, and RemoveMTD hard-deletes the old Outlook
            // item. An arrival at 3 is hard-deleted itself. Both branches return 0.
            if (newMailItemTimestamp >= existingABItemTimestamp)
            {
              RemoveMTD(newMailItemUserID, abDestinationItem);
              abDestinationItem = new ABMailItem(newMailItem);
              registerItem2(newMailItemUserID, abDestinationItem, false);
            }
            else
            {
              Log.ClientLog.Debug("Deleting newly arrived mail item since TS is older then original item");
              MailItem SameABItemWithFakeEntryID = MailItemManipulator.Instance.MailItemGet(_am.OutlookApplication, newMailItem.ENTRYID, newMailItem.STOREID);
              MailItemManipulator.Instance.HardDelete(SameABItemWithFakeEntryID);
            }
          }
          else
          {
            // Thrown when either folder is null. registerAllItems2 catches it and hard-deletes the
            // row's item.
            throw new ArgumentException("Either original or new mail item which was recieved in SelraNia had an illegal parent folder information");
          }
        }
      }

      return 0;
    }

    private void AddItemToTODOBar(ABMailItem abItem)
    {
      // Applies only to Meeting items; nothing happens when the wrapper yields no MailItem.
      MailItem mailItem = abItem.MailItem;

      if (mailItem == null)
        return;

      if (abItem.Type == ABMailType.Meeting)
      {
        // The status comes from the StatusValue named property, with 0 as the default when it is
        // missing.
        StatusEnum currentStatus = (StatusEnum)MailItemManipulator.Instance.GetMAPIPropertyValue(mailItem, "StatusValue", MailItemManipulator.MAPIPropertyType.NamedProperty, typeof(int), (object)0);

        switch (currentStatus)
        {
          case StatusEnum.Finished:
          case StatusEnum.Approved:
          case StatusEnum.Rejected:
          case StatusEnum.Canceled:
            // Closed statuses are written with DateTime.MaxValue for both dates and 0 as the last
            // argument. Open statuses use the item's StartDate and DueDate with 1. Any status not
            // listed leaves the item unchanged.
            DateTime trackInboxItem = DateTime.MaxValue;
            MailItemManipulator.Instance.SetMAPIPropertyShowItemOnToDoBar(abItem, trackInboxItem, trackInboxItem, 0);            
            return;//no todobar mark needed

          case StatusEnum.NotStarted:
          case StatusEnum.InProgress:
          case StatusEnum.Waiting:
          case StatusEnum.Deferred:
          case StatusEnum.PendingApproval:
            //Not finished tasks only
            break;

          default:
            return;
        }

        DateTime startDate = GetDateTimePropertyByType(mailItem, "StartDate");
        DateTime dueDate = GetDateTimePropertyByType(mailItem, "DueDate");

        //Show item in TODOBar
        MailItemManipulator.Instance.SetMAPIPropertyShowItemOnToDoBar(abItem, startDate, dueDate, 1);
      }
    }

    private DateTime GetDateTimePropertyByType(MailItem mailItem, string dateTimeType)
    {
      // Returns DateTime.MaxValue when the named property is missing, so an open meeting without
      // dates is written with MaxValue dates.
      return (DateTime)MailItemManipulator.Instance.GetMAPIPropertyValue(mailItem, dateTimeType, MailItemManipulator.MAPIPropertyType.NamedProperty, typeof(DateTime), (object)DateTime.MaxValue);
    }

    internal long GetUserIDByMailItem(MailItem mailItem)
    {
      // A stored UserID of 0 stands for the current account.
      long newMailItemUserID = MailItemManipulator.Instance.GetMAPIPropertyUserID(mailItem);

      if (newMailItemUserID == 0)
      {
        newMailItemUserID = AddInManager.Instance.UserAccountID;
      }
      return newMailItemUserID;
    }

    private MAPIFolder GetDedicatedFolderForUserID(long userID)
    {
      return _am.OutlookFolderManager.GetDedicatedFolderForUserID(userID);
    }

    private void CloneMailItemDetails(ABMailItem abMailItem, MailItem newMailItem)
    {
      #region Desktop version
      MailItem mailItem = null;

      try
      {
        // Copies the categories onto the new item, plus the flag icon only when the source is
        // flagged. It then applies custom fields and saves once. The source RCW is released in
        // finally on every path.
        mailItem = abMailItem.MailItem;

        // copies categories and flags
        ((_MailItem)newMailItem).Categories = ((_MailItem)mailItem).Categories;
        OlFlagIcon flagCommand = ((_MailItem)mailItem).FlagIcon;

        if (flagCommand != OlFlagIcon.olNoFlagIcon)
          ((_MailItem)newMailItem).FlagIcon = flagCommand;

        // Custom fields are read from newMailItem itself, not from the source. saveMailItem is
        // false because the Save below covers them.
        AddUserCustomFields(newMailItem, false);

        ((_MailItem)newMailItem).Save();

        return;
      }
      catch (System.Xml.XmlException ex)
      {
        Log.ClientLog.Error("Error occured!!!. Clone mail item details. Reason: Faied clone custom fields ", ex);
      }
      catch (Exception ex)
      {
        Log.ClientLog.Error("Error occured!!!. Clone mail item details. ", ex);
      }
      finally
      {
        FinalReleaseComObject(mailItem);
      }
      #endregion
    }

    private void AddUserCustomFields(MailItem newMailItem, bool saveMailItem)
    {
      // Custom fields are an XML string stored on the item; nothing happens when that string is
      // null or empty.
      string CustomUserFields = MailItemManipulator.Instance.GetMPAIPropertyCustomFields(newMailItem);

      if (!string.IsNullOrEmpty(CustomUserFields))
      {
        string fieldName = "UNAVAILABLE FIELD NAME";
        string fieldValue = "UNAVAILABLE FIELD VALUE";

        XmlDocument xDoc;
        XmlNodeList fieldsList;

        try
        {
          xDoc = new XmlDocument();
          // With XmlResolver set to null, external resources referenced by the XML are not fetched
          // while loading.
          xDoc.XmlResolver = null;
          xDoc.Load(new StringReader(CustomUserFields));
          // Each F element is one field, with N holding the name and V the value;
          // <Fs><F><N>Cost</N><V>10</V></F></Fs> sets a string user property Cost to "10". A field
          // lacking N or V throws NullReferenceException into the outer catch, which stops the
          // remaining fields and skips the save.
          fieldsList = xDoc.SelectNodes("//F");

          foreach (XmlNode node in fieldsList)
          {
            fieldName = node.SelectSingleNode("N").InnerText;
            fieldValue = node.SelectSingleNode("V").InnerText;

            try
            {
              AddCustomField(newMailItem, fieldName, fieldValue);
            }
            catch (Exception ex)
            {
              Log.ClientLog.Debug(String.Format("Failed to add custom field. fieldName={0}", fieldName), ex);
            }

            // Names are reset after each field. The outer error log therefore shows the field that
            // was being read when the failure happened, or the placeholders.
            fieldName = "UNAVAILABLE FIELD NAME";
            fieldValue = "UNAVAILABLE FIELD VALUE";
          }

          if (saveMailItem)
          {
            ((_MailItem)newMailItem).Save();
          }
        }
        catch (Exception ex)
        {
          Log.ClientLog.Error(String.Format("Error occured while trying to add user template's custom fields. Field name = {0}, field value = {1}", fieldName, fieldValue), ex);
        }
      }
    }

    private void AddCustomField(MailItem mailItem, string fieldName, string fieldValue)
    {
      // Stores the value as a string user property on the item.
      MailItemManipulator.Instance.SetUserProperty(mailItem, fieldName, typeof(string), fieldValue);
    }

    /// <summary>
    /// Because we cant move a mail item between two stores with a guid (PR_EntryID), we are sure that when a mail item is moved
    /// The enetity id is the same, but the portion of the entry_id of the mail item is somehow different.
    /// </summary>
    /// <param name="oldABMailItem"></param>
    /// <param name="newMailItem"></param>
    /// <returns></returns>
    private bool WasItemMovedFromLocalFolder(ABMailItem oldABMailItem, MailItem newMailItem)
    {
      // Returns false when the timestamps differ and true when the Recovered named property is
      // set. Otherwise it scans the old item's parent folder: another item with the same entity ID
      // gives false, none gives true, and an exception while scanning also gives true.
      if (oldABMailItem.TimeStamp != MailItemManipulator.Instance.GetMAPIPropertyTimeStamp(newMailItem))
      {
        return false;
      }

      if (((bool)MailItemManipulator.Instance.GetMAPIPropertyValue(newMailItem, "Recovered", MailItemManipulator.MAPIPropertyType.NamedProperty, typeof(bool), (object)false)) == true)
      {
        return true;
      }

      try
      {
        long entityID = MailItemManipulator.Instance.GetMAPIPropertyEntityID(newMailItem);

        MAPIFolder existingMailItemParentFolder = oldABMailItem.Parent;

        //Validate that the item exists in the same folder...
        for (int i = 1; i <= existingMailItemParentFolder.Items.Count; i++)
        {
          // Items is 1-based and re-read on each pass; non-mail items are skipped by the as cast.
          MailItem possibleItem = existingMailItemParentFolder.Items[i] as MailItem;

          if (possibleItem != null)
          {
            if (MailItemManipulator.Instance.GetMAPIPropertyEntityID(possibleItem) == entityID)
            {
              return false; // Just an original item, its ABMailItem instance has replaced with "newer" (outlook-changed) mail item
            }
          }
        }

        return true;
      }
      catch (Exception ex)
      {
        Log.ClientLog.Debug("Failed to get MAPI Property", ex);
      }


      return true;
    }

    private void handleDeleteOrder(MailItem mailItem, long userID, long entityID)
    {
      // Reads the mail type from the item itself before dispatching.
      ABMailType type = MailItemManipulator.Instance.GetMAPIPropertyABMailType(mailItem);

      handleDeleteOrder(mailItem, type, userID, entityID);
    }

    /// <summary>
    /// For backward implementation, and for internal delete (preventing multi-threading on ItemChange event)
    /// </summary>
    /// <param name="type"></param>
    /// <param name="userID"></param>
    /// <param name="entityID"></param>
    internal void HandleDeleteOrder(ABMailType type, long userID, long entityID)
    {
      // No Outlook item is passed, so only the index and cache work in the switch happens and
      // nothing is hard-deleted.
      handleDeleteOrder(null, type, userID, entityID);
    }

    internal void EnqueueHandleDeleteOrder(ABMailType type, long userID, long entityID)
    {
      // Queues the delete with args { type, userID, entityID }. The method group resolves to the
      // object[] overload, which the queue later runs through handleDelete.
      _am.ProcessingQueueManager.ProcessQueue.Enqueue(
        new MailItemProcessQueueManager.ProcessRequestEntry(
          this,
          new object[] { type, userID, entityID },
          null,
          this.handleDeleteOrder)
        );
    }

    /// <summary>
    /// To be called from processing thread
    /// </summary>
    /// <param name="args"></param>
    private void handleDeleteOrder(object[] args)
    {
      // args must be { ABMailType, userID (long), entityID (long) }.
      if (!MailItemProcessQueueHelper.ArgsValidation(args, new Type[] { typeof(ABMailType), typeof(long), typeof(long) }))
      {
        Log.ClientLog.Debug("The previous validation failed before handleDeleteOrder");
        return;
      }

      handleDelete((ABMailType)args[0], (long)args[1], (long)args[2]);
    }

    private void handleDelete(ABMailType type, long userID, long entityID)
    {
      // Only DeleteMTD and MTD remove the index entry, and every other type is ignored.
      if (type == ABMailType.DeleteMTD || type == ABMailType.MTD)
      {
        //Remove item from the MTD dictionary
        RemoveMTD(userID, entityID);
        return;
      }
    }

    private void handleDeleteOrder(MailItem mailItem, ABMailType type, long userID, long entityID)
    {
      switch (type)
      {
        // MTD removes the index entry on the processing queue and drops the client
        // cache. DeleteTemplate only drops the cached template. Other delete types do nothing here apart
        // from deleting the item below.
        case ABMailType.MTD:

          //Remove item from the MTD dictionary
          this._am.ProcessingQueueManager.ProcessQueue.Enqueue(new MailItemProcessQueueManager.ProcessRequestEntry(this, new object[] { userID, entityID }, null, this.RemoveMTD));

          if (AddInManager.Instance.IsABAPILoaded)
          {
            AddInManager.Instance.ClientAPI.RemoveCachedDocument(userID, entityID);
          }

          break;


        case ABMailType.DeleteTemplate:

          if (AddInManager.Instance.IsABAPILoaded)
          {
            SelraNia.Client.API.ABClientAPI.TemplateManager.RemoveCachedTemplate(userID, entityID);
          }

          break;
      }

      // When an Outlook item is given, it is hard-deleted after the switch, whatever the type.
      if (mailItem != null)
      {
        MailItemManipulator.Instance.HardDelete(mailItem);
      }
    }
    #endregion

    #region ClientAPI ItemChange notification

    void ABClientAPI_ItemChange(object sender, DataSetEventArgs e)
    {
      try
      {
        // outlook is in use and doesnt pump messages
        System.Windows.Forms.Application.DoEvents();
      }
      catch
      {
      }

      // Negative item IDs are dropped before any dispatch.
      if (e.ItemID < 0)
      {
        return;
      }

      try
      {
        switch (e.Operation)
        {
          case DataSetEventArgs.DataSetOperation.Created:
            {
              // Created events for templates are ignored; other datasets are queued for creation
              // in the folder named by the event.
              if (!(e.Data is CTemplateDataset))
              {
                createNewMailItemFromDS(e, true);
              }
            }
            break;

          case DataSetEventArgs.DataSetOperation.Modified:
            {
              // Modified events are handled only for CDocDataSet data; the same test excludes
              // settings and template datasets.
              if (e.Data != null && !(e.Data is CSettingsDataSet) && !(e.Data is CTemplateDataset) && e.Data is CDocDataSet)
              {
                updateMailItem(e);
              }
              break;
            }

          case DataSetEventArgs.DataSetOperation.Deleted:
            {
              bool deletedByUser = false;
              // The store check runs on the event thread and may itself remove a stale entry.
              // Removal of a live entry is queued, with the event sender as the first argument of
              // the request entry.
              bool isStored = IsDocumentStoredLocally(e.UserID, e.ItemID, ref deletedByUser);

              if (!deletedByUser && isStored)
              {
                _am.ProcessingQueueManager.ProcessQueue.Enqueue(new MailItemProcessQueueManager.ProcessRequestEntry(sender, new object[] { e.UserID, e.ItemID }, null, this.RemoveMTD));
              }
            }
            break;

          case DataSetEventArgs.DataSetOperation.TemplateDeleted:
            break;
        }
      }
      catch (Exception ex)
      {
        // Failures are logged with the event's IDs, or with zeros when the event is null.
        long userID = 0, entityID = 0;

        if (e != null)
        {
          userID = e.UserID;
          entityID = e.ItemID;
        }

        Log.ClientLog.Error(String.Format("Error occured on ItemChange. DocID={0}, UserID={1}", entityID, userID), ex);
      }
    }

    /// <summary>
    /// Update the given mail item.
    /// </summary>
    /// <param name="dataSetEventArgsObject"></param>
    private void updateMailItem(object dataSetEventArgsObject)
    {
      DataSetEventArgs e = dataSetEventArgsObject as DataSetEventArgs;
      if (e != null)
      {
        // Applies the event's culture to the calling thread before queueing. If setting
        // CurrentCulture throws NotSupportedException, the startup settings culture is used
        // instead.
        Thread.CurrentThread.CurrentUICulture = e.Culture;

        try
        {
          Thread.CurrentThread.CurrentCulture = e.Culture;
        }
        catch (System.NotSupportedException)
        {
          Thread.CurrentThread.CurrentCulture = AddInManager.Instance.Startup_ABSettingsCulture;
        }

        // forceUpdate is false, so UpdateMailItem applies the change only when the event's
        // timestamp is newer than the indexed one.
        EnqueueUpdateMailItem(e.UserID, e.Data, e.ItemID, e.ItemTimeStamp, false);
        return;
      }
    }


    internal void EntityAPI_EntityChanged(EntityChangedEventArgs args)
    {
      // Operations other than Added, Deleted and Updated are ignored.
      switch (args.Operation)
      {
        case Operation.Added:
          EntityOperationAdded(args);
          break;
        case Operation.Deleted:
          EntityOperationDeleted(args);
          break;
        case Operation.Updated:
          EntityOperationUpdated(args);
          break;
      }
    }

    private void EntityOperationAdded(EntityChangedEventArgs args)
    {
      CDocDataSet dataSetDoc = args.Data as CDocDataSet;
      if (dataSetDoc != null)
      {
        // The new item is left read when the document was last modified by the same user the event
        // is for, and marked unread otherwise. It is created under the "ActionBox" folder name.
        bool markAsUnread = true;

        if (dataSetDoc.PrimaryDoc.ModifiedBy == args.UserID)
        {
          markAsUnread = false;
        }

        EnqueueCreateMailItemFromDS(args.UserID, dataSetDoc, dataSetDoc.PrimaryDoc.DocID, markAsUnread, "ActionBox", true);
        return;
      }
    }

    private void EntityOperationDeleted(EntityChangedEventArgs args)
    {
      // An explicit EntityIDs list takes precedence; the dataset is used only when that list is
      // null or empty.
      if (args.EntityIDs != null && args.EntityIDs.Length > 0)
      {
        foreach (long entityID in args.EntityIDs)
        {
          EnqueueRemoveMTD(args.UserID, entityID);
        }
        return;
      }

      CDocDataSet dataSetDoc = args.Data as CDocDataSet;
      if (dataSetDoc != null)
      {
        long entityID = dataSetDoc.PrimaryDoc.DocID;

        EnqueueRemoveMTD(args.UserID, entityID);
      }
    }

    private void EntityOperationUpdated(EntityChangedEventArgs args)
    {
      CDocDataSet dataSetDoc = args.Data as CDocDataSet;
      if (dataSetDoc != null)
      {
        // Uses the dataset's own timestamp, without forcing.
        EnqueueUpdateMailItem(args.UserID, dataSetDoc, dataSetDoc.PrimaryDoc.DocID, dataSetDoc.PrimaryDoc.TStamp, false);        
      }
    }

    internal void EnqueueRemoveMTD(long userID, long entityID)
    {
      // The removal runs later on the processing queue through RemoveMTD(object[]).
      _am.ProcessingQueueManager.ProcessQueue.Enqueue(new MailItemProcessQueueManager.ProcessRequestEntry(this, new object[] { userID, entityID }, null, RemoveMTD));
    }

    internal void EnqueueUpdateMailItem(long userID, DataSet data, long entityID, int itemTimeStamp, bool forceUpdate)
    {
      // The args follow the order that UpdateMailItem(object[]) validates: userID, data, entityID,
      // timestamp, forceUpdate.
      _am.ProcessingQueueManager.ProcessQueue.Enqueue(new MailItemProcessQueueManager.ProcessRequestEntry(this, new object[] { userID, data, entityID, itemTimeStamp, forceUpdate }, null, UpdateMailItem));
    }

    internal void UpdateMailItem(object[] args)
    {
      // The second argument is expected to be a CDocDataSet; when validation fails, the call is
      // dropped after a log line.
      if (!MailItemProcessQueueHelper.ArgsValidation(args, new Type[] { typeof(long), typeof(CDocDataSet), typeof(long), typeof(int), typeof(bool) }))
      {
        Log.ClientLog.Debug("The previous validation failed before UpdateMailItem");
        return;
      }

      UpdateMailItem((long)args[0], (DataSet)args[1], (long)args[2], (int)args[3], (bool)args[4]);
    }

    internal void UpdateMailItem(long userID, DataSet data, long entityID, int itemTimeStamp, bool forceUpdate)
    {
      bool deletedByUser = false;

      try
      {
        // DeleteMTD is passed only as a type that selects the index lookup; it deletes nothing.
        ABMailItem abMailItem = GetABMailItemStoredLocally(userID, entityID, ABMailType.DeleteMTD, ref deletedByUser);

        if (deletedByUser || abMailItem == null) //no such item or user deleted?
          return;

        // Updates only when forced or strictly newer. With an indexed timestamp of 4, an incoming
        // 4 is ignored and an incoming 5 is applied.
        if (forceUpdate || (itemTimeStamp > abMailItem.TimeStamp))
        {
          // The Outlook item is saved before EnsureDataIsUpdated rewrites the wrapper from the
          // dataset.
          MailItem updatedMailItem = abMailItem.MailItem;
          ((_MailItem)updatedMailItem).Save();

          //Update the ABMailItem
          abMailItem.EnsureDataIsUpdated(userID, data);

          // To-Do Bar flags are set only for the current account on Outlook 2007 or later.
          if (AddInManager.Instance.IsOutlook2007OrLater && userID == AddInManager.Instance.UserAccountID)
          {
            AddItemToTODOBar(abMailItem);
          }

          // A forced update never marks the item unread, whatever the helper decides.
          if (MarkAsUnReadHelper.markUpdatedItemAsUnread((CDocDataSet)data, userID) && forceUpdate == false)
          {
            MailItemManipulator.Instance.MailItemSetUnRead(updatedMailItem, true);
          }

          //Add icons to mail item
          if (((CDocDataSet)data).PrimaryDoc.DocType == (int)DocTypeEnum.Meeting)
          {
            // Meeting documents that are not quick documents get the Task icon; quick ones keep
            // their icon.
            bool isAsapDoc = ((CDocDataSet)data).IsQuickDoc();
            if (!isAsapDoc)
              MailItemManipulator.Instance.SetMAPIPropertyIcon(updatedMailItem, ABMailType.Task, isAsapDoc);
          }
        }
      }
      catch (Exception ex)
      {
        if (AddInManager.IsComRelatedException(ex))
        {
          Log.ClientLog.Error("Error (COMException) occured on 'UpdateMailItem'", ex);
          _am.IncreaseComExceptionCounter();
        }
        else
        {
          Log.ClientLog.Debug("Error occured on 'UpdateMailItem'.", ex);
        }
      }
      finally
      {
        // Runs on every path, including the early return when the entity is not indexed.
        MailItemManipulator.Instance.AddOpenRpcConnection();
      }
    }

    private void createNewMailItemFromDS(object dataSetEventArgsObject, bool needToHandleCreatorReminder)
    {
      DataSetEventArgs e = dataSetEventArgsObject as DataSetEventArgs;
      if (e != null)
      {
        Thread.CurrentThread.CurrentUICulture = e.Culture;

        try
        {
          Thread.CurrentThread.CurrentCulture = e.Culture;
        }
        catch (System.NotSupportedException)
        {
          Thread.CurrentThread.CurrentCulture = AddInManager.Instance.Startup_ABSettingsCulture;
        }

        // Queued with markAsUnread false and the folder name taken from the event.
        EnqueueCreateMailItemFromDS(e.UserID, e.Data, e.ItemID, false, e.FolderName, false);
        return;
      }
    }

    internal void EnqueueCreateMailItemFromDS(long userID, DataSet data, long entityID, bool markAsUnread, string folderName, bool needToHandleCreatorReminder)
    {
      // Queues CreateNewMailItemFromDS with the six validated arguments, plus a second callback
      // that starts the decrement timer for the "CreateNewMailItemFromDS" counter.
      _am.ProcessingQueueManager.ProcessQueue.Enqueue(
                new MailItemProcessQueueManager.ProcessRequestEntry(
                  this,
                  new object[] { userID, data, entityID, markAsUnread, folderName, needToHandleCreatorReminder },
                  null,
                  this.CreateNewMailItemFromDS,
                  (args) =>
                  {
                    // The timer fires once after 20000 ms, since the handler calls Stop, and
                    // lowers the counter. FinilizeDragAndDroping does not send dragged items back
                    // while any counter key exists, so each creation keeps that suppression on for
                    // about 20 seconds after this callback runs.
                    System.Timers.Timer tmr = new System.Timers.Timer();
                    tmr.Interval = 20000;
                    tmr.Elapsed += (sender, e) =>
                    {
                      Log.ClientLog.Debug("Resetting IsSelraNiaEvent Flag (CreateNewMailItemFromDS)");
                      // The lock's body is the whole if statement that follows, so the check,
                      // decrement and removal all happen under the same lock as the increment in
                      // CreateNewMailItemFromDS. Removing at 0 or below also clears the key if
                      // decrements outnumber increments.
                      lock (OutlookFolderManager.ActivatedSelraNiaEvent)
                      if (OutlookFolderManager.ActivatedSelraNiaEvent.ContainsKey("CreateNewMailItemFromDS"))
                      {
                        OutlookFolderManager.ActivatedSelraNiaEvent["CreateNewMailItemFromDS"]--;
                        if (OutlookFolderManager.ActivatedSelraNiaEvent["CreateNewMailItemFromDS"]<=0)
                        {
                          OutlookFolderManager.ActivatedSelraNiaEvent.Remove("CreateNewMailItemFromDS");
                        }
                      }
                      tmr.Stop();
                    };
                    tmr.Start();
                  }
                  )
             );

    }

    internal void CreateNewMailItemFromDS(object[] args)
    {
      Log.ClientLog.Debug("Entering CreateNewMailItemFromDS");

      // args must be { userID, CDocDataSet, entityID, markAsUnread, folderName,
      // needToHandleCreatorReminder }.
      if (!MailItemProcessQueueHelper.ArgsValidation(args, new Type[] { typeof(long), typeof(CDocDataSet), typeof(long), typeof(bool), typeof(string), typeof(bool) }))
      {
        Log.ClientLog.Debug("The previous validation failed before CreateNewMailItemFromDS");
        return;
      }

      CreateNewMailItemFromDS((long)args[0], (DataSet)args[1], (long)args[2], (bool)args[3], (string)args[4], (bool)args[5]);

      Log.ClientLog.Debug("Exiting CreateNewMailItemFromDS");
    }

    internal void CreateNewMailItemFromDS(long userID, DataSet data, long entityID, bool markAsUnread, string folderName, bool needToHandleCreatorReminder)
    {
      MailItem newMailItem = null;
      string tmpSubjectString = "Unavailable";

      try
      {
        Log.ClientLog.Debug("@@@@@@@@ CreateNewMailItemFromDS started! entityID: " + entityID + ", folderName: " + folderName);

        // check if it's in Locked folder or alreadt exists in one of users folders, if so - return
        long lockedFolderID = FolderConstants.RECYCLE_FOLDER;
        bool deletedByUser = false;
        // Nothing is created for a document in the recycle folder, or for one that is already
        // indexed with its item present.
        if (((CDocDataSet)data).PrimaryDoc.FolderID == lockedFolderID || IsDocumentStoredLocally(userID, entityID, ref deletedByUser))
        {
          Log.ClientLog.Debug("@@@@@@@@ stored locally @@@@@@@@@");
          return;
        }

        // The user's dedicated folder is the root under which the relative target path is created.
        MAPIFolder ABWorkingMailBoxFolder = _am.OutlookFolderManager.GetDedicatedFolderForUserID(userID);
        Log.ClientLog.Debug("@@@@@@@@ working folder: " + (ABWorkingMailBoxFolder != null ? ABWorkingMailBoxFolder.Name : "Empty folder"));
        
        Log.ClientLog.Debug("Setting IsSelraNiaEvent Flag (CreateNewMailItemFromDS)");

        // The counter is raised before any Outlook change, so FinilizeDragAndDroping does not send
        // back the items created and moved below. The queued callback lowers it again later.
        lock (OutlookFolderManager.ActivatedSelraNiaEvent)
        if (!OutlookFolderManager.ActivatedSelraNiaEvent.ContainsKey("CreateNewMailItemFromDS"))
        {
          OutlookFolderManager.ActivatedSelraNiaEvent.Add("CreateNewMailItemFromDS", 1);
        }
        else
        {
          OutlookFolderManager.ActivatedSelraNiaEvent["CreateNewMailItemFromDS"]++;
        }
        
        // Makes sure the user folders exist under the SelraNia root for the current account before
        // the target path is resolved.
        _am.OutlookFolderManager.CreateAllUsersFolders(_am.OutlookFolderManager.GetSelraNiaFolder(), AddInManager.Instance.UserAccountID);
        Log.ClientLog.Debug("@@@@@@@@ CreateAllUsersFolders finished for user: " + AddInManager.Instance.UserAccountID);

        // create folders from relative path in root folder, returns target folder.
        string relativePath = _am.OutlookFolderManager.GetFolderPath(folderName, true);
        Log.ClientLog.Debug("@@@@@@@@ relativePath is: " + relativePath);
        
        // Creates any missing folders along the relative path under the working folder and returns
        // the deepest one.
        MAPIFolder targetFolder = _am.OutlookFolderManager.CreateFolderRecursive(ABWorkingMailBoxFolder, relativePath, entityID);
        Log.ClientLog.Debug("@@@@@@@@ targetFolder is: " + targetFolder.Name + ", full path: " + targetFolder.FullFolderPath);

        //create a new mail item
        newMailItem = (MailItem)_am.OutlookApplication.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olMailItem);
        Log.ClientLog.Debug("@@@@@@@@ mailItem was created!");

        // A null item from CreateItem ends the request after logging; the finally block still
        // runs.
        if (newMailItem == null)
        {
          Log.ClientLog.Error("Failed to create new mail item. Created mail item is NULL");
          return;
        }

        // SelraNia item: mark item as sent to get a proper tag in favor of the user
        MailItemManipulator.Instance.MakeItemAppearSent(newMailItem);
        Log.ClientLog.Debug("@@@@@@@@ MakeItemAppearSent");

        //set information in the email
        CDocDataSet tasksDS = data as CDocDataSet;
        ABMailItem abMailItem;
        if (tasksDS != null)
        {
          Log.ClientLog.Debug("@@@@@@@@ CreateNewMailItemFromDS setting CDoc properties");

          // Only the first document row supplies the subject and properties.
          tmpSubjectString = tasksDS.Docs[0].Subject;
          MailItemManipulator.Instance.MailItemSetSubject(newMailItem, tmpSubjectString);

          // Writes the core properties that the full scan and FindMailItem filter on, namely
          // document ID and user ID, along with the timestamp, mail type, field, action and
          // version properties.
          MailItemManipulator.Instance.SetCoreSelraNiaMAPIProperties(newMailItem, tasksDS.Docs[0].DocID, userID, tasksDS.Docs[0].TStamp, EnumConvert.ToABMailType((DocTypeEnum)tasksDS.Docs[0].DocType), tasksDS.IsQuickDoc(), String.Empty);
          ABMailItem.SetMailItemFieldsForMTD(newMailItem, tasksDS.Docs[0], userID, entityID, false);
          MailItemManipulator.Instance.SetMAPIPropertyABActions(newMailItem, new ABActions(tasksDS));
          MailItemManipulator.Instance.SetMAPIPropertyABVersion(newMailItem, _am.ABVersion);
        }
        else
        {
          Log.ClientLog.Debug("@@@@@@@@ CreateNewMailItemFromDS setting Ctemplate properties");
          // Template datasets get only a subject and core properties, with the template XML stored
          // on the item.
          CTemplateDataset templateDS = data as CTemplateDataset;

          if (templateDS != null)
          {
            MailItemManipulator.Instance.MailItemSetSubject(newMailItem, templateDS.Template[0].Name);
            MailItemManipulator.Instance.SetCoreSelraNiaMAPIProperties(newMailItem, templateDS.Template[0].TemplateID, templateDS.Template[0].TStamp, ABMailType.Template, templateDS.GetXml());
          }
        }

        Log.ClientLog.Debug("@@@@@@@@ MailItemMove from: " + MailItemManipulator.Instance.GetMailItemFolderPath(newMailItem) + " to: " + targetFolder.Name);
        // MailItemMove returns the moved item. It replaces newMailItem, so the later calls and the
        // final release act on the copy in the target folder.
        newMailItem = MailItemManipulator.Instance.MailItemMove(newMailItem, targetFolder);
        
        Log.ClientLog.Debug("@@@@@@@@ MailItem setting unread " + MailItemManipulator.Instance.GetMailItemFolderPath(newMailItem));
        MailItemManipulator.Instance.MailItemSetUnRead(newMailItem, markAsUnread);

        Log.ClientLog.Debug("@@@@@@@@ MailItem AddOrUpdateMTD " + MailItemManipulator.Instance.GetMailItemFolderPath(newMailItem));
        // Registered through AddOrUpdateMTD, which checks the store again before adding.
        abMailItem = new ABMailItem(newMailItem);
        AddOrUpdateMTD(userID, abMailItem);
        
        Log.ClientLog.Debug("@@@@@@@@ CreateNewMailItemFromDS finished! " + MailItemManipulator.Instance.GetMailItemFolderPath(newMailItem));
      }
      catch (Exception ex)
      {
        // COM failures are counted and logged as errors. Other failures are logged only at debug
        // level, with the subject read so far.
        if (AddInManager.IsComRelatedException(ex))
        {
          Log.ClientLog.Error("Error (COMException) occured on 'CreateNewMailItemFromDS'", ex);
          _am.IncreaseComExceptionCounter();
        }
        else
        {
          Log.ClientLog.Debug(String.Format("An error occured while trying to create an SelraNia Item. Details: userID='{0}', docID='{1}', subject='{2}'", userID, entityID, tmpSubjectString), ex);
        }
      }
      finally
      {
        // Runs on every path and fully releases the RCW of the created or moved item.
        MailItemManipulator.Instance.AddOpenRpcConnection();
        if (newMailItem != null && Marshal.IsComObject(newMailItem)) FinalReleaseComObject(newMailItem);
      }
    }

    private MailItem FindMailItem(long userID, long itemID)
    {
      MAPIFolder folder = _am.OutlookFolderManager.GetDedicatedFolderForUserID(userID);

      return FindMailItem(folder, userID, itemID);
    }

    private MailItem FindMailItem(MAPIFolder folder, long userID, long itemID)
    {
      // Builds the Restrict filter from MAPI_FIND_ITEM_SQL for this user and entity.
      string sql = string.Format(MAPI_FIND_ITEM_SQL, userID, itemID);

      Items items = folder.Items.Restrict(sql);

      // A folder counts as a hit only with exactly one match. Zero or several matches send the
      // search depth-first into subfolders, and the first subfolder that yields an item wins.
      if (items.Count == 1)
      {
        return items[1] as MailItem;
      }
      else
      {
        foreach (MAPIFolder subFolder in folder.Folders)
        {
          MailItem item = FindMailItem(subFolder, userID, itemID);

          if (item != null)
          {
            return item;
          }
        }
      }

      return null;
    }
    #endregion

    #region Move mail item
    internal void EnqueueMoveEntity(long userID, CDocDataSet data, long entityID, bool markAsUnread)
    {
      // Follows the same pattern as EnqueueCreateMailItemFromDS, with args { userID, data,
      // entityID, markAsUnread } and the "MoveEntity" counter.
      _am.ProcessingQueueManager.ProcessQueue.Enqueue(
        new MailItemProcessQueueManager.ProcessRequestEntry(
        this,
        new object[] { userID, data, entityID, markAsUnread },
        null,
        this.MoveEntity,
        (args) =>
        {
          // Fires once after 20000 ms and lowers the "MoveEntity" counter raised in MoveEntity,
          // removing the key at 0 or below.
          System.Timers.Timer tmr = new System.Timers.Timer();
          tmr.Interval = 20000;
          tmr.Elapsed += (sender, e) =>
          {
            Log.ClientLog.Debug("Resetting IsSelraNiaEvent Flag (MoveEntity)");
            lock (OutlookFolderManager.ActivatedSelraNiaEvent)
            if (OutlookFolderManager.ActivatedSelraNiaEvent.ContainsKey("MoveEntity"))
            {
              OutlookFolderManager.ActivatedSelraNiaEvent["MoveEntity"]--;
              if (OutlookFolderManager.ActivatedSelraNiaEvent["MoveEntity"] <= 0)
              {
                OutlookFolderManager.ActivatedSelraNiaEvent.Remove("MoveEntity");
              }
            }
            tmr.Stop();
          };
          tmr.Start();
        }
        )
        );
    }

    internal void MoveEntity(object[] args)
    {
      // -------------------------------------------
      Log.ClientLog.Debug("Entring MoveEntity");
      Log.ClientLog.Debug("Setting IsSelraNiaEvent Flag to true");
      // --------------------------------------------

      if (!MailItemProcessQueueHelper.ArgsValidation(args, new Type[] { typeof(long), typeof(CDocDataSet), typeof(long), typeof(bool) }))
      {
        Log.ClientLog.Debug("MoveEntity arguments didn't pass validation.");
        return;
      }

      // args must be { userID (long), CDocDataSet, entityID (long), markAsUnread (bool) }.
      MoveEntity((long)args[0], (CDocDataSet)args[1], (long)args[2], (bool)args[3]);

      Log.ClientLog.Debug("Exiting MoveEntity");
    }

    internal void MoveEntity(long userID, CDocDataSet data, long entityID, bool markAsUnread)
    {
      // A null dataset or a missing primary row ends the call with a warning.
      if (data == null || data.PrimaryDoc == null)
      {
        Log.ClientLog.Warn("Unexpected empty dataset.");
        return;
      }

      // Gets the current ABMialItem stored loacally, the local item is needed
      bool docExisted = false;
      // The ref flag receives the deleted-by-user result of IsDocumentStoredLocally. Creation is
      // queued instead of a move when the entity is not indexed, has no Outlook item, or was
      // deleted by the user. The store check has already dropped a stale entry, so
      // CreateNewMailItemFromDS does not treat it as stored.
      ABMailItem abMailItem = GetABMailItemStoredLocally(userID, entityID, ABMailType.DeleteMTD, ref docExisted);

      if (abMailItem == null || abMailItem.MailItem == null || docExisted) //mail item has no been added yet?
      {
        Log.ClientLog.DebugFormat("MoveEntity: Entity #{0} not found and will be created.", entityID);
        EnqueueCreateMailItemFromDS(userID, data, entityID, markAsUnread, data.PrimaryDoc.FolderName, false);
        return;
      }


      // Checks whether the folder has been actually changed.
      string currentFolder = _am.OutlookFolderManager.GetFolderPath(abMailItem.MailItem);
      string desitnationFolder = data.PrimaryDoc.FolderName;

      // Folder paths are compared with String.Compare, which is case-sensitive and culture-aware.
      // Any difference triggers a move, and the counter is raised first so that drag-and-drop
      // handling does not undo the move.
      Log.ClientLog.DebugFormat("MoveEntity: '{0}' -> '{1}'.", currentFolder, desitnationFolder);

      // If the destination folder is not the same as the local folder, move the item there.
      if (String.Compare(currentFolder, desitnationFolder) != 0)
      {
        // We need to make acare the desitnationFolder exists, if not we should create it on demand

        SelraNia.Common.Logging.Log.ClientLog.Debug("Setting IsSelraNiaEvent Flag (MoveEntity)");

        lock (OutlookFolderManager.ActivatedSelraNiaEvent)
        if (!OutlookFolderManager.ActivatedSelraNiaEvent.ContainsKey("MoveEntity"))
        {
          OutlookFolderManager.ActivatedSelraNiaEvent.Add("MoveEntity", 1);
        }
        else
        {
          OutlookFolderManager.ActivatedSelraNiaEvent["MoveEntity"]++;
        }

        MAPIFolder ABWorkingMailBoxFolder = _am.OutlookFolderManager.GetDedicatedFolderForUserID(userID);

        _am.OutlookFolderManager.CreateAllUsersFolders(_am.OutlookFolderManager.GetSelraNiaFolder(), AddInManager.Instance.UserAccountID);

        // create folders from relative path in root folder, returns target folder.
        string relativePath = _am.OutlookFolderManager.GetFolderPath(desitnationFolder, true);

        // The target path is created on demand under the user's working folder. The moved item
        // gets a new wrapper, and AddOrUpdateMTD replaces the existing entry when
        // EnsureDataIsUpdated approves.
        MAPIFolder targetFolder = _am.OutlookFolderManager.CreateFolderRecursive(ABWorkingMailBoxFolder, relativePath, entityID);

        //Move item to target folder
        ABMailItem destinationABItem = new ABMailItem(MailItemManipulator.Instance.MailItemMove(abMailItem.MailItem, targetFolder));

        //Update mailItem on MTD dictionary
        AddOrUpdateMTD(userID, destinationABItem);
      }
    }

    #endregion

    #region ClientAPI.SendMail notification

    void ABClientAPI_SendMail(object sender, DataSetEventArgs e)
    {
      try
      {
        // Only CDocDataSet data is handled; anything else is logged as an error.
        CDocDataSet dataSet = e.Data as CDocDataSet;

        if (dataSet == null)
        {
          Log.ClientLog.Error("Error occured on ABClientAPI_SendMail. Reason: argument is NULL");
          return;
        }

        //build a recepient list of users that are in the same document's accessright list as the given user but dissmiss
        //the user.
        string semicolon = ";";
        DocTypeEnum docType = DocTypeEnum.Meeting;
        string subject = dataSet.Docs[0].Subject;
        // Non-meeting documents use the Outlook-hosted preview as the body. Meetings use their
        // DescriptionHTML, or the placeholder text when it is null.
        string body = (dataSet.Docs[0].DocType != (int)docType) ? CDocPreview.HostPreview(dataSet, PreviewHost.Outlook) : dataSet.Docs[0].DescriptionHTML ?? "Description HTML unavailable";
        string sendTo = String.Empty;
        string copyTo = String.Empty;

        // The requesting user is skipped. Each other user's address is appended with a trailing
        // semicolon, so two recipients A and B give "A;B;".
        foreach (CDocDataSet.UsersRow user in dataSet.Users)
        {
          if (user.PrincipalID == e.UserID)
            continue;

          //check if there is a view doc right to be the isEdit level user that suppose to get mail.
          if (dataSet.Rights.FindByPrincipalIDRight(user.PrincipalID, (int)DocRightsEnum.VIEWER) != null && docType != DocTypeEnum.Meeting)
          {
            copyTo += user.Email + semicolon;
          }
          else
          {
            sendTo += user.Email + semicolon;
          }
        }

        // Opens a new compose window with an HTML body rather than sending anything.
        _am.OutlookFolderManager.OpenNewMailItemInspector(sendTo, copyTo, subject, body, OlBodyFormat.olFormatHTML);
      }
      catch (Exception ex)
      {
        Log.ClientLog.Error("Error occured on ABClientAPI_SendMail", ex);
      }
    }
    #endregion

    /// <summary>
    /// Marks the shadow mail item of an entity read or unread; entities missing locally or deleted
    /// by the user are left alone.
    /// </summary>
    public void SetMailItemUnread(long userID, long entityID, bool unread)
    {
      try
      {
        bool deletedByUser = false;
        ABMailItem abMailItem = GetABMailItemStoredLocally(userID, entityID, ABMailType.DeleteMTD, ref deletedByUser);

        // Changes nothing when the entity is missing, was deleted by the user, or its wrapper
        // yields no MailItem. Errors are logged, not thrown.
        if (!deletedByUser && abMailItem != null && abMailItem.MailItem != null)
        {
          MailItemManipulator.Instance.MailItemSetUnRead(abMailItem.MailItem, unread);
        }
      }
      catch (Exception ex)
      {
        Log.ClientLog.Error("Error occurred >>>>> SetMailItemUnread .", ex);
      }
    }

    public void SetMailItemReadIfNeeded(long userID, long entityID)
    {
      MailItem mailItem = null;
      try
      {
        bool deletedByUser = false;
        ABMailItem abMailItem = GetABMailItemStoredLocally(userID, entityID, ABMailType.DeleteMTD, ref deletedByUser);

        if (!deletedByUser && abMailItem != null)
        {
          mailItem = abMailItem.MailItem;
          if (mailItem != null)
          {
            MailItemManipulator.Instance.MailItemSetUnRead(abMailItem.MailItem, false);
          }
        }
      }
      catch (Exception ex)
      {
        Log.ClientLog.Error("Error occurred >>>>> SetMailItemReadIfNeeded .", ex);
      }
      finally
      {
        // Releases the RCW fetched into mailItem. The read flag itself is set on a second fetch of
        // abMailItem.MailItem.
        FinalReleaseComObject(mailItem);
      }
    }

    // We needed to use restrict since its work much more faster
    private long GetFolderItemCount(MAPIFolder parent, string filter)
    {
      Items mappedItems = null;
      Items unMappedItems = null;
      try
      {
        // Counts the items matching the filter with Restrict instead of walking Items; a null
        // collection gives 0.
        unMappedItems = parent.Items;

        long unMappedItemsCount = 0;

        if (unMappedItems != null)
        {
          mappedItems = unMappedItems.Restrict(filter);
        }

        if (mappedItems != null)
        {
          unMappedItemsCount = mappedItems.Count;
        }
        return unMappedItemsCount;
      }
      finally
      {

        // Both collections are released in finally even when Restrict or Count throws, so a retry
        // in IsDocumentStoredLocally starts from fresh COM objects.
        if (mappedItems != null && Marshal.IsComObject(mappedItems))
        {
          Marshal.ReleaseComObject(mappedItems);
          mappedItems = null;
        }

        if (unMappedItems != null && Marshal.IsComObject(unMappedItems))
        {
          Marshal.ReleaseComObject(unMappedItems);
          unMappedItems = null;
        }
      }
    }

    #region IStorageManager Members

    public bool IsDocumentStoredLocally(long userID, long entityID, ref bool deletedByUser)
    {
      // Combines an index lookup with a store check. True means indexed and present. False with
      // deletedByUser set means the entry was just removed, because the item is under Deleted
      // Items or no longer matches in its folder. False without the flag means not indexed or no
      // parent folder; in the null-parent case the entry is kept.
      if (UserMTDs.ContainsKey(userID) && UserMTDs[userID].ContainsKey(entityID))
      {
        MAPIFolder folder = UserMTDs[userID][entityID].Parent;

        // Integrity issue: This occurs when changing to host non-cached mode
        if (folder == null)
        {
          Log.ClientLog.Debug("Parent folder is null. Happens when switching from cached to non-cached mode.");
          return false;
        }

        // we must check if the item is located under the deleted items folder, in this case it was deleted by user.
        MAPIFolder outlookDeleteItemsFolder = _am.OutlookFolderManager.GetDeletedItemsFolder();
        // The Deleted Items test is a prefix match on FullFolderPath, so subfolders of Deleted
        // Items count as well.
        if (folder.FullFolderPath.StartsWith(outlookDeleteItemsFolder.FullFolderPath))
        {
          Log.ClientLog.DebugFormat("Item #{0} found in '{1}' folder.", entityID, outlookDeleteItemsFolder.Name);
          deletedByUser = true;
          try
          {
            UserMTDs[userID].Remove(entityID);
          }
          catch { }

          return false;
        }
        else
        {
          string filter;

          // For the current account, the entity ID alone must match. For another user, both ID and
          // UserID must match, so an item with that ID but another user ID does not count.
          if (userID == AddInManager.Instance.UserAccountID)
            filter = string.Format("@SQL=(\"http://schemas.microsoft.com/mapi/string/{{00020329-0000-0000-C000-000000000046}}/ID\"={0} OR \"http://schemas.microsoft.com/mapi/string/{{00020329-0000-0000-C000-000000000046}}/ID/0x00000005\"={0})", entityID);
          else
            filter = string.Format("@SQL=((\"http://schemas.microsoft.com/mapi/string/{{00020329-0000-0000-C000-000000000046}}/ID\"={0} OR \"http://schemas.microsoft.com/mapi/string/{{00020329-0000-0000-C000-000000000046}}/ID/0x00000005\"={0}) AND (\"http://schemas.microsoft.com/mapi/string/{{00020329-0000-0000-C000-000000000046}}/UserID\"={1} OR \"http://schemas.microsoft.com/mapi/string/{{00020329-0000-0000-C000-000000000046}}/UserID/0x00000005\"={1}))", entityID, userID);
          try
          {
            // Two attempts are made. On the first COMException, a full GC is run and pending
            // finalizers are waited for, releasing unreachable COM wrappers, and the count is
            // retried. A second COMException is rethrown. Non-COM exceptions are not caught here.
            for (int i = 0; i <= 1; i++) // try 2 times...
            {
              try
              {
                // A count of 0 means the item is no longer in the indexed folder. It is treated
                // like a user deletion, and the entry is removed.
                if (GetFolderItemCount(folder, filter) == 0)
                {
                  deletedByUser = true;
                  try
                  {
                    UserMTDs[userID].Remove(entityID);
                  }
                  catch { }

                  return false;
                }

                return true;
              }
              catch (COMException ex) // In some cases, need to wait for UnMappedItems to refresh
              {
                Log.ClientLog.Debug("Error getting items count", ex);
                if (i == 0)
                {
                  GC.Collect();
                  GC.WaitForPendingFinalizers();
                }
                else
                {
                  throw;
                }
              }
            }
          }
          finally
          {
            // The parent folder RCW taken from the entry is released in finally, however the check
            // ended.
            if (folder != null && Marshal.IsComObject(folder))
            {
              Marshal.ReleaseComObject(folder);
              folder = null;
            }
          }
        }
      }

      return false;
    }

    public int NewestDocumentStoredLocally(long userID, long entityID)
    {
      bool deletedByUser = false;
      bool isStored = IsDocumentStoredLocally(userID, entityID, ref deletedByUser);

      if (!deletedByUser && isStored)
      {
        // Returns the indexed timestamp, or -1 when the entity is not indexed, was deleted by the
        // user, or is missing.
        return UserMTDs[userID][entityID].TimeStamp;
      }

      return -1;
    }

    public CDocDataSet GetDocumentStoredLocally(long userID, long entityID)
    {
      bool revert = AddInManager.Instance.Proxy.ABSettings.Data.ThinClient;

      return null;
    }

    /// <summary>
    /// Return the ABMailItem
    /// </summary>
    /// <param name="userID"></param>
    /// <param name="entityID"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    internal ABMailItem GetABMailItemStoredLocallyWithoutPhysicalValidation(long userID, long entityID, ABMailType type)
    {
      // Reads the index without touching the store, so an entry whose item is gone can still be
      // returned. Template types throw ArgumentException, and other unlisted types give null.
      ABMailItem abMailItem = null;

      switch (type)
      {
        case ABMailType.Meeting:
        case ABMailType.Task:
        case ABMailType.Decision:
        case ABMailType.DeleteMTD:
        case ABMailType.MTD:
          if (UserMTDs.ContainsKey(userID) && UserMTDs[userID].ContainsKey(entityID))
          {
            abMailItem = UserMTDs[userID][entityID];
          }
          break;

        case ABMailType.Template:
        case ABMailType.DeleteTemplate:
          throw new ArgumentException("Outlook host no longer stores Templates");

        default:
          break;
      }

      return abMailItem;
    }
    /// <summary>
    /// Return the ABMailItem
    /// </summary>
    /// <param name="userID"></param>
    /// <param name="entityID"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    internal ABMailItem GetABMailItemStoredLocally(long userID, long entityID, ABMailType type, ref bool deletedByUser)
    {
      // Works like the method above but goes through IsDocumentStoredLocally. As a side effect of
      // the lookup, a stale entry is removed and deletedByUser is set.
      ABMailItem abMailItem = null;

      switch (type)
      {
        case ABMailType.Meeting:
        case ABMailType.Task:
        case ABMailType.Decision:
        case ABMailType.DeleteMTD:
        case ABMailType.MTD:
          if (IsDocumentStoredLocally(userID, entityID, ref deletedByUser))
          {
            abMailItem = UserMTDs[userID][entityID];
          }
          break;

        case ABMailType.Template:
        case ABMailType.DeleteTemplate:
          throw new ArgumentException("Outlook host no longer stores Templates");

        default:
          break;
      }

      return abMailItem;
    }
    
    /// <summary>
    /// IsEntityTStampUpToDate
    /// </summary>
    /// <param name="userID"></param>
    /// <param name="entityID"></param>
    /// <param name="itemType"></param>
    /// <param name="TStamp"></param>
    /// <returns></returns>
    internal bool? IsEntityTStampUpToDate(long userID, long entityID, ABMailType itemType, int TStamp, ref bool deletedByUser)
    {
      // Gives a three-way answer: null when deleted by the user or not indexed, otherwise whether
      // the local timestamp is at least TStamp. A local 8 against 8 gives true; against 9 it gives
      // false.
      ABMailItem abItem = GetABMailItemStoredLocally(userID, entityID, itemType, ref deletedByUser);

      if (deletedByUser)
      {
        return null;
      }
      else if (abItem != null)
      {
        return new Nullable<bool>(abItem.TimeStamp >= TStamp);
      }

      return null;
    }

    /// <summary>
    /// IsEntityFolderUpToDate
    /// </summary>
    /// <param name="userID"></param>
    /// <param name="entityID"></param>
    /// <param name="itemType"></param>
    /// <param name="folderName"></param>
    /// <returns></returns>
    internal bool? IsEntityFolderUpToDate(long userID, long entityID, ABMailType itemType, string folderName, ref bool deletedByUser)
    {
      // Null when deleted or not available; otherwise true when the item's current folder path
      // equals folderName under String.Compare.
      ABMailItem abItem = GetABMailItemStoredLocally(userID, entityID, itemType, ref deletedByUser);

      if (deletedByUser)
      {
        return null;
      }
      else if (abItem != null && abItem.MailItem != null)
      {
        return new Nullable<bool>(String.Compare(_am.OutlookFolderManager.GetFolderPath(abItem.MailItem), folderName) == 0);
      }

      return null;
    }

    public EntityIDDataSet GetDocsIdsAndTSs(long userID)
    {
      // A snapshot of entity IDs and timestamps for one user, taken straight from the index
      // without checking the store.
      return GetABMailItemStoredLocally(UserMTDs[userID]);
    }

    private static EntityIDDataSet GetABMailItemStoredLocally(IDictionary<long, ABMailItem> dictionary)
    {
      EntityIDDataSet localFilesDS = new EntityIDDataSet();

      foreach (ABMailItem abMailItem in dictionary.Values)
      {
        localFilesDS.IDS.AddIDSRow(abMailItem.EntityID, abMailItem.TimeStamp);
      }

      // AcceptChanges leaves every row in the Unchanged state, so the dataset carries no pending
      // inserts.
      localFilesDS.AcceptChanges();

      return localFilesDS;
    }

    public event EventHandler<DocumentArrivedEventArgs> DocumentArrived;
    #endregion

    [Obsolete("Not in use, due to new reminders implementaiton.")]
    public DateTime? GetReminder(long userID, long docID, DateTime? reminderTime)
    {
      ABMailItem ABItem = GetABMailItemStoredLocallyWithoutPhysicalValidation(userID, docID, ABMailType.DeleteMTD);

      if (ABItem != null)
      {
        MailItem mailItem = null;
        try
        {
          mailItem = ABItem.MailItem;
          DateTime? remianderTime = default(DateTime?);

          return remianderTime;
        }
        catch (Exception ex)
        {
          Log.ClientLog.Error(String.Format("Error occured while trying retrieve mailItem's Reminder for user={0}, docID={1}", userID, docID), ex);
          return default(DateTime?);
        }
        finally
        {
          FinalReleaseComObject(mailItem);
        }
      }
      return default(DateTime?);
    }

    [Obsolete("not in use, due to new reminder's implementation", true)]
    public void SetReminder(long userID, long docID, DateTime? reminderTime)
    {
      if (UserMTDs.ContainsKey(userID) && UserMTDs[userID].ContainsKey(docID))
      {
        MailItem mailItem = null;
        try
        {
          mailItem = UserMTDs[userID][docID].MailItem;
        }
        catch (Exception ex)
        {
          Log.ClientLog.Error(String.Format("Error occured while trying set mailItem's Reminder for user={0}, docID={1}", userID, docID), ex);
        }
        finally
        {
          FinalReleaseComObject(mailItem);
        }
      }
    }

    [Obsolete("not in use, due to new reminder's implementation", true)]
    public void UpdateReminderSetIgnoreUpdate(long userID, long docID, DateTime? reminderTime, bool ignore)
    {
      MailItem newMailItem = null;
      try
      {
        if (UserMTDs.ContainsKey(userID) && UserMTDs[userID].ContainsKey(docID))
        {
          newMailItem = UserMTDs[userID][docID].MailItem;
          //nothing is being done here
        }
      }
      catch (Exception ex)
      {
        Log.ClientLog.Error(String.Format("Error occured while trying SetIgnoreReminder for user={0}, docID={1}", userID, docID), ex);
      }
      finally
      {
        FinalReleaseComObject(newMailItem);
      }
    }

    internal void RefreshStorage(long userID)
    {
      // Serialized with RefreshSchedules through locker; whichever of the two runs first creates
      // the sync manager.
      lock (locker)
      {
        // Should we choose create new mailItems Manager ? or keep the current mailItemsManager ?
        // we decided to choose the second option

        if (m_syncManager == null)
        {
          m_syncManager = new OutlookSynchronizeManager();
        }

        // A user without a dedicated folder is not synchronized; the log gives missing delegate
        // permissions as the reason.
        MAPIFolder workingFolder = _am.OutlookFolderManager.GetDedicatedFolderForUserID(userID);

        if (workingFolder != null)
        {
          Log.ClientLog.Info(String.Format("=========== SelraNia server sync started... for userID= '{0}', folder= '{1}'", userID, workingFolder.Name));

          m_syncManager.Synchronize(userID, workingFolder);
        }
        else
        {
          Log.ClientLog.Error(String.Format("Error Occured!! >>>>>>RefreshStorage. Folder pointing to NULL for userID={0}. Reason: no delegate permissions.", userID));
        }
      }
    }

    #region MoveEntity Helper methods
    /// <summary>
    /// Signature used to hand task creation to the UI thread by IDs rather than by COM object.
    /// </summary>
    private delegate void CreateABTaskFromOLItem(string mailItemEntryID, string mailItemStoreEntryID, MAPIFolder originalParentFolder, bool moveBackAfterConvert);

    /// <summary>
    /// Progress callback arguments: a short title, a description made of entity ID, folder and
    /// subject, and the running row count.
    /// </summary>
    public delegate void LoadAllItemsCallBack(string title, string description, int current);

    public void CreateABTaskFromOutlookObject(string mailItemEntryID, string mailItemStoreEntryID, MAPIFolder originalParentFolder, bool moveBackAfterConvert)
    {
      // Reopens the item from its IDs on the current thread before running the shared conversion
      // flow.
      MailItem mailItem = MailItemManipulator.Instance.MailItemGet(_am.OutlookApplication, mailItemEntryID, mailItemStoreEntryID);

      CreateABTaskFromOutlookObject(mailItem, originalParentFolder, moveBackAfterConvert);
    }
    private void CreateABTaskFromOutlookObject(object item, MAPIFolder originalParentFolder, bool moveBackAfterConvert)
    {
      string subject, body, bodyHTML;
      MAPIFolder originAndSendBack = null;
      MAPIFolder outLookCurrentFolder;
      Attachments attachments;
      OlImportance oLImportance;

      /* Gets the Outlook information from the Outlook item */
      if (item is MailItem)
      {
        MailItem mailItem = (MailItem)item;

        try
        {
          // The item goes back to the folder given here, or to the explorer's current folder when
          // none is given.
          originAndSendBack = originalParentFolder ?? _am.OutlookFolderManager.CurrentFolder;

          MAPIFolder itemParentFolder = _am.OutlookFolderManager.GetFolderFromID(MailItemManipulator.Instance.MailItemGetParentEntryID(mailItem), MailItemManipulator.Instance.MailItemGetParentStoreID(mailItem));

          try
          {
            // Switching the explorer to the item's folder also makes that folder the CurrentFolder
            // whose ID becomes the new document's FolderID below.
            _am.OutlookFolderManager.CurrentFolder = itemParentFolder; // forces refresh
          }
          catch (Exception ex)
          {
            Log.ClientLog.Error("Error while trying to set the current folder", ex);
          }

          // When drag-and-drop conversion is turned off in the settings, the item is only sent
          // back.
          if (AddInManager.Instance.Proxy.ABSettings.UI.EnableOutlookDragAndDrop == false)
          {
            Log.ClientLog.Info("Otulook Drag & Drop is disabled");

            if (originAndSendBack != null)
            {
              Log.ClientLog.Info("Item will be returned to orginal location");
              FinilizeDragAndDroping(item, originAndSendBack);
            }
            else
            {
              Log.ClientLog.Info("Failed to return the item to original location. Reason: Failed on getting oroginal location (folder)");
            }

            return;
          }

          // All item data is read up front; any failure sends the item back and ends the flow
          // before the dialog opens.
          outLookCurrentFolder = MailItemManipulator.Instance.MailItemGetParent(mailItem);

          attachments = MailItemManipulator.Instance.MailItemGetAttachments(mailItem);
          oLImportance = MailItemManipulator.Instance.MailItemGetImportance(mailItem);
          subject = MailItemManipulator.Instance.MailItemGetSubject(mailItem);
          body = MailItemManipulator.Instance.MailItemGetBody(mailItem);
          bodyHTML = MailItemManipulator.Instance.GetHTMLBodySafe(mailItem);
        }
        catch (Exception ex)
        {
          Log.ClientLog.Error(@"Error occured >>>CreateABTaskFromOutlookObject. While trying to read item's details.", ex);               

          if (originAndSendBack != null)
          {
            Log.ClientLog.Info("Item will be returned to orginal location");
            FinilizeDragAndDroping(item, originAndSendBack);
          }
          else
          {
            Log.ClientLog.Info("Failed to return the item to original location. Reason: Failed on getting oroginal location (folder)");
          }

          return;
        }
      }
      else
      {
        Log.ClientLog.Error("Invalid file type to convert to AB task");
        return;
      }

      try
      {
        /* Gets/Create contact list information from Outlook Item */
        PriorityEnum itemPriority = MailItemManipulator.Instance.ConvertOLImportanceEnumToPriorityEnum(oLImportance);
        // The user is the one whose tree contains the item's folder; the wizard offers that user's
        // favorite Task templates.
        long userID = _am.OutlookFolderManager.GetUserIDByFolder(outLookCurrentFolder);
        SelraNia.Client.UI.Documents.Dialogs.MeetingSummaryWizard f = new SelraNia.Client.UI.Documents.Dialogs.MeetingSummaryWizard(SelraNia.Client.API.ABClientAPI.TemplateManager.GetFavoriteTemplatesFromSettings(userID, SelraNia.Common.Types.DocTypeEnum.Task), userID);
        f.ShowDialog();
        // OK uses the template chosen in the wizard. Abort opens the template manager and uses its
        // result. Any other result ends here, and the finally block still sends the item back.
        if (f.DialogResult != DialogResult.OK && f.DialogResult != DialogResult.Abort)
        {
          return;
        }

        // Abort: The new template option

        long templateID = f.SelectedTemplate;
        if (f.DialogResult == DialogResult.Abort)
        {
          templateID = SelraNia.Client.API.ABClientAPI.TemplateManager.OpenManagerAsDialog(userID);
        }

        // Generates list of attachments as full file names from email attachments, Saves the attachments to %TEMP%
        List<string> attachmentData = new List<string>();
        // Attachments are copied only when there is at least one and the user confirms.
        if (attachments.Count > 0 && SelraNia.Client.API.ABClientAPI.MessagesHandler.AskYesNo(SelraNia.Shared.Resources.Messages.Confirmations.MoveAttachmentsFromMailToTask) == SelraNia.Client.UI.MessageBoxExLib.DialogResultEx.Yes)
        {
          string attachmentName = string.Empty;
          foreach (Attachment att in attachments)
          {
            try
            {
              attachmentName = att.FileName;
              // Each attachment is saved into its own random folder under the temp path, so equal
              // file names do not overwrite each other.
              string tempFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
              Directory.CreateDirectory(tempFolder);
              string attachmentPath = Path.GetFullPath(Path.Combine(tempFolder, Path.GetFileName(attachmentName)));
              // Path.GetFileName strips directory parts from the attachment name, and the resolved
              // path must sit directly in the new folder. An attachment that fails this test is
              // logged and skipped.
              if (!string.Equals(Path.GetDirectoryName(attachmentPath), Path.GetFullPath(tempFolder), StringComparison.OrdinalIgnoreCase))
              {
                throw new IOException("Invalid attachment file name.");
              }
              attachmentName = attachmentPath;
              att.SaveAsFile(attachmentName);
              attachmentData.Add(attachmentName);
            }
            catch (Exception ex)
            {
              LogAttachmentError(ex, attachmentName);
            }
          }
        }

        // Prepars the CDocDataset with mail items info, then opens an ABInfo
        CDocDataSet infoDocument = SelraNia.Client.API.ABClientAPI.DocFactory.CreateDraft(userID, DocTypeEnum.Task, templateID);
        infoDocument.PrimaryDoc.Subject = subject;
        // Three blank lines go above the copied body text, and the HTML body gets a separator
        // header.
        infoDocument.PrimaryDoc.DescriptionText = "\r\n\r\n\r\n" + body;
        string htmlHeader = @"<p class=MsoNormal dir=RTL><span dir=LTR><o:p>&nbsp;</o:p></span></p><p class=MsoNormal dir=RTL><span dir=LTR><o:p>&nbsp;</o:p></span></p><div><div style='border:none;border-top:solid #E1E1E1 1.0pt;padding:3.0pt 0cm 0cm 0cm'>&nbsp;</div>";
        infoDocument.PrimaryDoc.DescriptionHTML = htmlHeader + bodyHTML;
        infoDocument.PrimaryDoc.Priority = (int)itemPriority;

        // FolderID is looked up from the explorer's current folder, which was set to the item's
        // folder above.
        infoDocument.PrimaryDoc.FolderID = _am.OutlookFolderManager.GetFolderIDByFolderEntryID(userID, _am.OutlookFolderManager.CurrentFolder.EntryID);
        if (attachmentData.Count > 0)
        {
          string errorMessage = null;
          string warningMessage = null;
          bool userCanceled;
          IAttachmentAppender attachmentAppender = new CDocAttachmentAppender(infoDocument, userID);
          // Saved files are added as embedded attachments. An error message from a failure, or a
          // warning from a success, is logged and published to the user.
          bool succeeded = AttachmentHelper.Attach(attachmentData.ToArray(), null, AttachmentTypeEnum.EMBEDDED, attachmentAppender, -1, out errorMessage, out warningMessage, out userCanceled);

          string message = null;
          if (!succeeded)
            message = errorMessage;
          else if (!string.IsNullOrEmpty(warningMessage))
            message = warningMessage;

          if (message != null)
          {
            Log.ClientLog.Error("Error while trying to attach the file(s) : " + message);
            SelraNia.Client.API.ABClientAPI.ExceptionHandler.Publish(message);
          }
        }

        //Open document
        AddInManager.Instance.Proxy.EntityAPI.Open(userID, infoDocument);
      }
      catch (Exception ex)
      {
        SelraNia.Client.API.ABClientAPI.ExceptionHandler.Publish(ex, SelraNia.Shared.Resources.Messages.Errors.TaskCreationFailed);
      }
      finally
      {
        // Runs on every exit from the conversion try, including a cancelled dialog, so the dragged
        // item is sent back whenever a return folder is known.
        if (item != null)
        {
          if (originAndSendBack != null)
            FinilizeDragAndDroping(item, originAndSendBack);
        }
      }
    }

    private void LogAttachmentError(Exception ex, string filename)
    {
      Log.ClientLog.Error(string.Format("Error while trying to attach the file '{0}'.", filename), ex);
    }

    #region Drag and Drop related functions
    void FinilizeDragAndDroping(object item, MAPIFolder originAndSendBack)
    {
      // The item is moved back only when no add-in operation is active and the target is a
      // SelraNia folder. The explorer is switched back in any case.
      if (OutlookFolderManager.ActivatedSelraNiaEvent.Keys.Count == 0)
      {
        // ActivatedSelraNiaEvent holds counters raised while the add-in creates or moves items.
        // While any key is present, the item stays where it was dropped.
        Log.ClientLog.Debug("IsSelraNiaEvent is false = Moving item to original location " + originAndSendBack.FullFolderPath);

        if (_am.OutlookFolderManager.IsSelraNiaFolder(originAndSendBack) == false)
        {
          Log.ClientLog.Debug("@@@@@@@@ FinilizeDragAndDroping cancelled move due to not SelraNia folder");
          // Returning here also skips the explorer switch below.
          return;
        } 
        
        moveItemToFolder(item, originAndSendBack);
      }
      try
      {
        _am.OutlookFolderManager.CurrentFolder = originAndSendBack;
      }
      catch (Exception ex)
      {
        Log.ClientLog.Error("Error while trying to set the current folder", ex);
      }
    }

    /// <summary>
    /// Moves item to destinationFolder.
    /// </summary>
    /// <param name="destinationFolder">The destination folder</param>
    object moveItemToFolder(object item, MAPIFolder destinationFolder)
    {
      // Performs the move directly and synchronously.
      return moveItemToFolder(item, destinationFolder, false);
    }

    /// <summary>
    /// Moves item to destinationFolder.
    /// </summary>
    /// <param name="destinationFolder">The destination folder</param>
    /// <param name="enqueueRequest">Whther the request should be deferred: This should be used wisely, only with none user initiated events.</param>
    object moveItemToFolder(object item, MAPIFolder destinationFolder, bool enqueueRequest)
    {
      MailItem mailItem = item as MailItem;

      try
      {
        // Logs the item's subject and the full stack trace at debug level; a failure while logging
        // is ignored.
        Log.ClientLog.Debug("@@@@@@@@ moveItemToFolder was called for item " + (mailItem != null?mailItem.Subject:"Unknown!!!") + ", Destination folder: " + destinationFolder.FullFolderPath);
        Log.ClientLog.Debug("Stack trace: " + Environment.StackTrace);
      }
      catch (Exception) { }


      MailItem result = null;

      // A queued move returns null at once. A direct move returns the moved item when it is a
      // MailItem, and null for a TaskItem because of the as cast.
      if (enqueueRequest)
      {
        _am.ProcessingQueueManager.ProcessQueue.Enqueue(new MailItemProcessQueueManager.ProcessRequestEntry(this, new object[] { item, destinationFolder }, null, this.handleMailItemMove));
      }
      else
      {
        result = handleMailItemMove(item, destinationFolder) as MailItem;
      }

      return result;
    }

    private void handleMailItemMove(object[] args)
    {
      // Queue entry point with args { item, destination folder }; a destination that is not a
      // MAPIFolder becomes null.
      handleMailItemMove(args[0], args[1] as MAPIFolder);
    }
    
    private object handleMailItemMove(object item, MAPIFolder destinationFolder)
    {
      // A MailItem moves through the manipulator and a TaskItem through its own Move. Other item
      // types are not moved and give null.
      if (item is MailItem)
      {
        MailItem newItem = item as MailItem;
        return MailItemManipulator.Instance.MailItemMove(newItem, destinationFolder);
      }
      else if (item is TaskItem)
      {
        TaskItem newItem = item as TaskItem;
        return newItem.Move(destinationFolder);
      }

      return null;
    }
    #endregion

    #endregion

    /// <summary>
    /// Retrieves the mail item which holds all the reminders
    /// </summary>
    /// <returns></returns>
    [Obsolete("This method is not in use anymore")]
    internal MailItem GetRemindersMailItem()
    {
      throw new Exception("This Porperty is not in use");
    }


    #region Handling selected text from outlook
    public List<long> GetDraggedAndDroppedMessagesIds(string data)
    {
      List<long> ids = new List<long>();

      Explorer activeExplorer = _am.OutlookApplication.ActiveExplorer();

      try
      {
        Selection selection = activeExplorer.Selection;

        for (int i = 1; i <= selection.Count; i++)
        {
          MailItem tmpMessage = selection[i] as MailItem;

          if (tmpMessage != null)
          {
            long tmpEntityID = MailItemManipulator.Instance.GetMAPIPropertyEntityID(tmpMessage);

            // Only items with a positive entity ID are returned. On failure the error is logged
            // and the IDs gathered so far are returned.
            if (tmpEntityID > 0)
            {
              ids.Add(tmpEntityID);
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log.ClientLog.Error("Error occured ..." + ex);
      }

      return ids;
    }

    public long GetSelectedTemplateID(long userID, DocTypeEnum docType)
    {
      // Returns the TypeID of the type that the first explorer's command manager remembers for
      // this user and document type.
      return GetSelectedType(userID, docType).TypeID;
    }

    public List<string> GetDraggedAndDroppedMessages(string data)
    {
      List<string> savedMessageLocation = new List<string>();

      Explorer activeExplorer = _am.OutlookApplication.ActiveExplorer();

      try
      {
        XmlDataDocument tmpXmlDoc = new XmlDataDocument();
        tmpXmlDoc.LoadXml(activeExplorer.CurrentFolder.CurrentView.XML);

        // The first line of the dropped text, split on tabs, must consist of column headings of
        // the current view. For example, "Subject\tFrom" passes when the view has both columns.
        // Otherwise nothing is saved and an empty list is returned.
        if (isOutlookHeadingsList(data.Split(new string[] { "\t\r\n" }, StringSplitOptions.RemoveEmptyEntries)[0].Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries), tmpXmlDoc) == false)
        {
          return savedMessageLocation;
        }

        Selection selection = activeExplorer.Selection;
        MailItem itm;
        string itemSubject;

        // All messages from one drop go into one new random folder under the temp path.
        string dirPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dirPath);

        for (int i = 1; i <= selection.Count; i++)
        {
          itm = selection[i] as MailItem;
          if (itm != null)
          {
            itemSubject = MailItemManipulator.Instance.MailItemGetSubject(itm);
            if (String.IsNullOrEmpty(itemSubject))
            {
              itemSubject = "No subject";
            }
            // Characters not allowed in file names are removed from the subject; an empty subject
            // becomes "No subject".
            foreach (char c in Path.GetInvalidFileNameChars())
            {
              itemSubject = itemSubject.Replace(c.ToString(), string.Empty);
            }
            string entryID = MailItemManipulator.Instance.MailItemGetEntryID(itm);
            string parentStoreID = MailItemManipulator.Instance.MailItemGetParentStoreID(itm);
            // Both a MAPIUtils MessageItem and a Redemption RDOMail are fetched; the first
            // non-null one saves the message.
            MessageItem messageItem = MailItemManipulator.Instance.MAPIUtils.GetItemFromID(entryID, parentStoreID);
            RDOMail rdomail = _am.OutlookFolderManager.RdoSession.GetMessageFromID(entryID, parentStoreID, Type.Missing);
            string fullFileName = dirPath + "\\" + itemSubject + ".msg";
            int fileCounter = 0;
            // Names are made unique with a counter: a second "Plan.msg" becomes "Plan(1).msg" and
            // a third "Plan(2).msg".
            while (File.Exists(fullFileName))
            {
              fileCounter++;
              fullFileName = dirPath + "\\" + itemSubject + "(" + fileCounter + ").msg";
            }
            if (messageItem != null)
            {
              messageItem.SaveAs(fullFileName, OlSaveAsType.olMSG);
            }
            else if (rdomail != null)
            {
              rdomail.SaveAs(fullFileName, OlSaveAsType.olMSG);
            }
            else
            {
              Log.ClientLog.Debug("Error occured on GetDraggedAndDroppedMessages, MessageItem and RDOMail are NULL.");
            }
            savedMessageLocation.Add(fullFileName);
          }
        }
      }
      catch (Exception ex)
      {
        Log.ClientLog.Error("Error occured ..." + ex);
      }

      return savedMessageLocation;
    }

    private static bool isOutlookHeadingsList(string[] headings, XmlDocument outlookHeadingsXML)
    {
      // Collects the view's heading texts from the view/column/heading nodes. Each dropped heading
      // must be among them, and an empty list of dropped headings passes.
      List<string> tmpHeadings = new List<string>();

      foreach (XmlNode node in outlookHeadingsXML.SelectNodes(@"view/column/heading"))
      {
        tmpHeadings.Add(node.InnerText);
      }

      foreach (string heading in headings)
      {
        if (!tmpHeadings.Contains(heading))
        {
          return false;
        }
      }

      return true;
    }
    #endregion


    #region Persistance of deleted items
    #region properties
    private List<DeletedItemQueueEntry> DeletedItemsQ
    {
      get
      {
        // Loads the queue lazily on first access, from the file when it exists.
        if (m_deletedItemsQ == null)
        {
          DeletedItemsManagerStartup();
        }
        return m_deletedItemsQ;
      }
    }

    /// <summary>
    /// Name of the persisted queue file under ApplicationData\ActionBox.
    /// </summary>
    const string DELETED_ITEMS_QUEUE_FILE = "~abdelq.abl";
    /// <summary>
    /// Cap on queue entries; AddToDeletedItemsQueue drops the oldest entry once the count goes past
    /// it.
    /// </summary>
    const int DELETED_ITEMS_QUEUE_SIZE = 200;
    #endregion

    #region Members
    List<DeletedItemQueueEntry> m_deletedItemsQ;
    string m_deletedItemsListFile;
    #endregion

    #region Startup \\ Shutdown

    internal void DeletedItemsManagerStartup()
    {
      // Builds the path under the roaming ApplicationData folder; LoadDeletedItemsQueue reads the
      // file.
      m_deletedItemsListFile = Path.Combine(Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
        "ActionBox"), DELETED_ITEMS_QUEUE_FILE);

      LoadDeletedItemsQueue();
    }

    [Obsolete("Not in Use.", true)]
    internal void DeletedItemsManagerShutdown()
    {
      SaveDeletedItemsQueue();
    }
    #endregion

    #region Persistance Methods
    /// <summary>
    /// Marked obsolete with the error flag, so calls from code that is not itself obsolete fail to
    /// compile. Its callers in this class are obsolete members as well.
    /// </summary>
    [Obsolete("Not in Use.", true)]
    internal void SaveDeletedItemsQueue()
    {
      SaveDeletedItemsQueue(m_deletedItemsListFile);
    }

    [Obsolete("Not in Use.", true)]
    internal void SaveDeletedItemsQueue(string fileName)
    {
      try
      {
        if (File.Exists(fileName))
        {
          File.Delete(fileName);
        }

        XmlSerializer serializer = SerializerFactory.Instance.CreateSerializer(DeletedItemsQ.GetType());

        StreamWriter sw = new StreamWriter(fileName);
        serializer.Serialize(sw, DeletedItemsQ);
        sw.Close();
        File.SetAttributes(fileName, FileAttributes.Hidden);
      }
      catch (Exception ex)
      {
        Log.ClientLog.Error(String.Format("Faild to delete queue file {0}. " + ex.Message, fileName));
      }
    }

    internal void LoadDeletedItemsQueue()
    {
      // Uses the path set by DeletedItemsManagerStartup. Before startup the path is null,
      // File.Exists returns false, and the queue starts empty.
      LoadDeletedItemsQueue(m_deletedItemsListFile);
    }

    // this is a queue for knowing witch Items were deleted so in ItemsRegister
    // we wont make any changes to previously changed items
    internal void LoadDeletedItemsQueue(string fileName)
    {
      // A missing file, or one that fails to deserialize, gives an empty queue; a load error is
      // logged at debug level.
      if (!File.Exists(fileName))
      {
        m_deletedItemsQ = new List<DeletedItemQueueEntry>();
        return;
      }

      try
      {
        XmlSerializer serializer = SerializerFactory.Instance.CreateSerializer(new List<DeletedItemQueueEntry>().GetType());
        StreamReader sr = new StreamReader(fileName);
        m_deletedItemsQ = (List<DeletedItemQueueEntry>)serializer.Deserialize(sr);
      }
      catch (Exception ex)
      {
        Log.ClientLog.Debug("Error loading deleted items queue file: " + ex.Message);
        m_deletedItemsQ = new List<DeletedItemQueueEntry>();
        Log.ClientLog.Debug("Created new deleted items queue.");
      }
    }
    #endregion

    [Obsolete("Not in use due to new deletion logic", true)]
    internal bool IsMailItemShouldBeIgnored(long userID, long docID, int timeStamp)
    {
      // this function works on every mail recieved, so we need to make it as fast as possible
      // the queue has a file so when reloaded it would check it with the current mails and delete duplicates
      DeletedItemQueueEntry deletedItem = FindDeletedItem(userID, docID);

      // An entry with an older timestamp than the incoming item is removed and the item is
      // accepted; otherwise the item is ignored. With a deletion recorded at 3, an incoming 5 is
      // accepted and an incoming 3 is ignored.
      if (deletedItem == null)
      {
        //not in the deleted item queue, continue ...
        return false;
      }

      // the deleted item TimeStamp is older, so we will delete it from the queue and continue
      if (deletedItem.TimeStamp < timeStamp)
      {
        DeletedItemsQ.Remove(deletedItem);
        SaveDeletedItemsQueue();
        return false;
      }
      // in the deleted queue, we will ignore this message ...
      return true;
    }

    private DeletedItemQueueEntry FindDeletedItem(long userID, long docID)
    {
      // Returns the first entry whose user and document IDs both match, or null.
      DeletedItemQueueEntry deletedItem = DeletedItemsQ.Find(
        delegate(DeletedItemQueueEntry dItem) { return dItem.UserID == userID && dItem.DocID == docID; }
        );

      return deletedItem;
    }
    
    [Obsolete("Not in Use.", true)]
    internal void AddToDeletedItemsQueue(long userID, long docID, int timeStamp)
    {
      DeletedItemsQ.Add(new DeletedItemQueueEntry(userID, docID, timeStamp));

      // When the 201st entry is added, the oldest one at index 0 is removed, keeping 200.
      if (DeletedItemsQ.Count > DELETED_ITEMS_QUEUE_SIZE)
      {
        DeletedItemsQ.RemoveAt(0);
      }

      SaveDeletedItemsQueue();
    }

    #endregion

    #region Types command manager
    public SelraNia.Office.OutlookAddIn.UI.SelectedType GetSelectedType(long userID, DocTypeEnum docType)
    {
      // Reads the remembered type from the first explorer's command manager.
      return _am.ExplorerManager.FirstExplorer.CommandManager.SelectedTypeMemory.Get(userID, docType);
    }
    #endregion Types command manager

    private void InvertMailItemDocType(long userID, long docID, bool hide)
    {
      // Nothing happens for an entity that is not indexed; the store is not checked.
      if (!UserMTDs.ContainsKey(userID) || !UserMTDs[userID].ContainsKey(docID))
      {
        return;
      }

      try
      {
        MailItem newMailItem = UserMTDs[userID][docID].MailItem;

        // Reads TypeValue as a double, with 0 when it is missing. A value of 0 has no sign, so it
        // is never changed.
        object typeValueObject =  MailItemManipulator.Instance.GetMAPIPropertyValue(newMailItem, "TypeValue", MailItemManipulator.MAPIPropertyType.NamedProperty, typeof(double), (object)(0));
        if (typeValueObject==null)
        {
          return;
        }

        double typeValue = (double)typeValueObject;

        // Hide turns a positive value negative and unhide turns a negative one positive; other
        // cases leave it as it is. Hiding 3 writes -3, and a second hide leaves -3. The full load
        // hard-deletes items with a negative TypeValue.
        if ((hide && typeValue > 0) || (!hide && typeValue < 0))
        {
          double invertedTypeValue = typeValue * -1;
          MailItemManipulator.Instance.SetMAPIPropertyValue(newMailItem, "TypeValue", MailItemManipulator.MAPIPropertyType.NamedProperty, typeof(double), (object)(invertedTypeValue));
        }
      }
      catch (Exception ex)
      {
        Log.ClientLog.Debug(String.Format("Error occured. Failed to Invert mailItem for userID={0}, docID={1}", userID, docID), ex);
      }
    }

    public void HideMailItem(long userID, long docID)
    {
      InvertMailItemDocType(userID, docID, true);
    }

    public void UnHideMailItem(long userID, long docID)
    {
      InvertMailItemDocType(userID, docID, false);
    }

    public void SendMail(CDocDataSet data, string toList)
    {
      try
      {
        // Opens a compose window addressed to toList, with the document's DescriptionText as an
        // HTML body.
        _am.OutlookFolderManager.OpenNewMailItemInspector(toList, string.Empty, data.PrimaryDoc.Subject, data.PrimaryDoc.DescriptionText, OlBodyFormat.olFormatHTML);
      }
      catch (Exception ex)
      {
        Log.ClientLog.Error("Error occured on ABClientAPI_SendMail", ex);
      }
    }

    protected override void ReleaseUnmanagedResources()
    {
      // Releases the legacy reminders item kept by registerItem and registerItem2.
      FinalReleaseComObject(remindersItem);
    }

    protected override void ReleaseManagedResources()
    {
      // Disposes the sync manager when RefreshStorage or RefreshSchedules has created one.
      if (m_syncManager != null)
      {
        this.m_syncManager.Dispose();
      }
    }

    internal void RefreshSchedules(long userID)
    {
      // Shares locker with RefreshStorage, so a scheduling sync waits while a storage sync is
      // running.
      lock (locker)
      {
        // Should we choose create new mailItems Manager ? or keep the current mailItemsManager ?
        // we decided to choose the second option

        if (m_syncManager == null)
        {
          m_syncManager = new OutlookSynchronizeManager();
        }

        Log.ClientLog.Info(String.Format("=========== SelraNia server sync started... for userID= '{0}'", userID));

        // Unlike RefreshStorage, this resolves no folder; the sync manager works from the user ID
        // alone.
        m_syncManager.SynchronizeScheduling(userID);

      }
    }
  }

}
