/*
 * Keeps a light handle on an Outlook mail item that stands for a server document: it holds the
 * item's store, folder and entry IDs plus cached copies of its named MAPI properties, and looks
 * the live item up through the session whenever it must read or write. Lazily loaded values
 * (timestamp, entity ID, mail type, version, actions) are read from the item on first use and
 * written to both the item and the cache when set. Assigning a document dataset to Dataset sets
 * the identity properties, fills recipients, body, named properties and custom fields through
 * SetMailItemFieldsForMTD, and saves with retries. EnsureDataIsUpdated compares timestamps to
 * decide whether a dataset or a second wrapper replaces the current content, and HardDelete clears
 * the parent IDs so ShouldBeDeleted reports true. Items from versions older than the cancel or
 * archive permission bits get those bits checked against the server once per instance.
 */
namespace SelraNia.Office.OutlookAddIn.ABObjects
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Xml;

    //// ReSharper disable ExplicitCallerInfoArgument
    using SelraNia.Common;
    using SelraNia.Common.ClientDataSets;
    using SelraNia.Common.DocPreview;
    using SelraNia.Common.Entities;
    using SelraNia.Common.Logging;
    using SelraNia.Common.Types;
    using SelraNia.Client.Common.Unmanaged;
    using SelraNia.Client.API;
    using SelraNia.Client.Common.Interfaces.ClientProxy;
    using SelraNia.Client.Logic.Document;
    using SelraNia.Office.OutlookAddIn.Helpers;
    using SelraNia.Office.OutlookAddIn.Managers;

    using Microsoft.Office.Interop.Outlook;
    using SelraNia.Client.Common.Interfaces.ClientProxy.Commands;

    using Exception = System.Exception;
    using MailItem = Microsoft.Office.Interop.Outlook.MailItem;

    // ReSharper restore ExplicitCallerInfoArgument

    /// <summary>
    ///     Wraps an Outlook mail item that represents a document.
    /// </summary>
    internal class ABMailItem : UnmanagedResourceHandler
    {

        #region Fields

        /// <summary>
        /// Shared add-in manager taken from its singleton in both constructors; FixABActions
        /// returns early when it is null.
        /// </summary>
        private readonly AddInManager _am;
        /// <summary>
        /// Cached document timestamp; 0 means not yet read, so TimeStamp fetches it from the item
        /// for as long as it stays 0.
        /// </summary>
        private int m_timeStamp;
        private string m_subject;
        /// <summary>
        /// Cached document ID; as with the timestamp, 0 means not yet read and makes EntityID fetch
        /// it from the item.
        /// </summary>
        private long m_entityID;
        /// <summary>
        /// NonAB doubles as the not-known marker: the MailType getter re-reads the item while this
        /// holds NonAB.
        /// </summary>
        private ABMailType m_mailType;
        /// <summary>
        /// Null until first read; ReadABActions replaces a missing property with an empty
        /// ABActions(0), so after a read this is non-null.
        /// </summary>
        private ABActions m_actions;
        /// <summary>
        /// Together with the folder entry ID, empty values mean the wrapper has no parent, which is
        /// what ShouldBeDeleted tests.
        /// </summary>
        private string m_storeID;
        private string m_mailItemEntryID;
        private string m_folderEntryID;
        /// <summary>
        /// Set only by the UpdateFolderVariables overloads; null until one of them runs.
        /// </summary>
        private string m_fullPath;
        /// <summary>
        /// Released in ReleaseUnmanagedResources and cleared by HardDelete.
        /// </summary>
        private MailItem m_mailItem;
        private bool m_isQuickDoc;
        /// <summary>
        /// Stored by EnsureDataIsUpdated(long, DataSet) before Dataset is assigned, and passed on
        /// as the viewing user for the preview and for private custom fields.
        /// </summary>
        private long _userId;
        /// <summary>
        /// Set once FixABActions has run, whether or not it changed anything, so the server is
        /// queried at most once per instance.
        /// </summary>
        private bool _fixedABActions;
        /// <summary>
        /// Null until read; ReadABVersion turns a missing property into an empty Version, so
        /// EnsureABVersion does not read again.
        /// </summary>
        private Version m_version;

        #endregion Fields

        /// <summary>
        ///     This constructor with parameters called when Dictionary object returns all mail items that
        ///     user has on current folder.
        /// </summary>
        /// <param name="mailItemProperties">
        ///     The mail Item Properties.
        /// </param>
        internal ABMailItem(MailItemProperties mailItemProperties)
        {
            // Builds the wrapper purely from a properties record, so no COM call is made here; the
            // live item is looked up later only when a member needs it.
            _am = AddInManager.Instance;
            m_folderEntryID = mailItemProperties.PARENTENTRYID;
            m_storeID = mailItemProperties.STOREID;
            MailItemEntryID = mailItemProperties.ENTRYID;
            m_entityID = mailItemProperties.DocID;
            m_timeStamp = mailItemProperties.TIMESTAMP;
            m_version = mailItemProperties.ABVERSION;
            m_mailType = mailItemProperties.TYPE;
            m_actions = mailItemProperties.ACTIONS;
            m_subject = mailItemProperties.SUBJECT;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ABMailItem" /> class. 
        ///     This constructor with parameters called when Dictionary object returns all mail items that
        ///     user has on current folder.
        /// </summary>
        /// <param name="mailItem">
        ///     The mail Item.
        /// </param>
        /// <param name="subject">
        ///     The subject.
        /// </param>
        internal ABMailItem(MailItem mailItem, string subject)
            : this(mailItem)
        {
            // Runs after the MailItem constructor, which stores no subject, so the value given
            // here is the only subject this path keeps.
            m_subject = subject;
        }

        /// <summary>
        ///     This constructor with parameters called when Dictionary object returns all mail items that
        ///     user has on current folder.
        /// </summary>
        /// <param name="mailItem">
        ///     The mail Item.
        /// </param>
        internal ABMailItem(MailItem mailItem)
        {
            // Reads everything straight from the live item. The store ID and entry ID must be
            // stored before ReadABVersion and ReadABActions, because those read through the
            // MailItem property, which finds the item by exactly these two IDs.
            _am = AddInManager.Instance;
            MAPIFolder folder = MailItemManipulator.Instance.MailItemGetParent(mailItem);
            m_folderEntryID = folder.EntryID;
            m_storeID = folder.StoreID;
            // Regular mail actions are disabled on the item before any document property is read
            // from it.
            disableAllRegularMailItemActions(mailItem);
            MailItemEntryID = MailItemManipulator.Instance.MailItemGetEntryID(mailItem);
            m_entityID = MailItemManipulator.Instance.GetMAPIPropertyEntityID(mailItem);
            m_timeStamp = MailItemManipulator.Instance.GetMAPIPropertyTimeStamp(mailItem);
            m_mailType = MailItemManipulator.Instance.GetMAPIPropertyABMailType(mailItem);
            // Version and actions are read eagerly here, whereas the properties-record constructor
            // takes them from the record.
            ReadABVersion();
            ReadABActions();
        }

        /// <summary>
        ///     Gets Type.
        /// </summary>
        public ABMailType Type
        {
            get
            {
                return m_mailType;
            }
        }

        /// <summary>
        ///     Gets Subject.
        /// </summary>
        public string Subject
        {
            get
            {
                // A subject never set, as after the MailItem-only constructor, comes out as an
                // empty string rather than null.
                return m_subject ?? String.Empty;
            }
        }

        /// <summary>
        ///     Gets MailItem.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public MailItem MailItem
        {
            get
            {
                // When no item reference is held, the item is looked up from the session by entry
                // ID and store ID; a result that is not a MailItem comes back as null through the
                // cast.
                if (m_mailItem == null)
                {
                    try
                    {
                        return _am.OutlookApplication.Session.GetItemFromID(m_mailItemEntryID, m_storeID) as MailItem;
                    }
                    catch (Exception ex)
                    {
                        m_mailItem = null;        //the reference to the item probably died, so zero out this object
                        Log.ClientLog.Debug(
                            string.Format("ABMail item failed to locate mail item in OL according to dictionary item entry ID for docID={0}. The item will be removed from dictionary, if exists", m_entityID), ex);

                        // After a failed lookup the entity is removed from the current user's
                        // dictionary when it is there, so later scans do not keep finding a dead
                        // entry; both branches return null.
                        if (_am.MailItemsManager.UserMTDs.ContainsKey(_am.OutlookFolderManager.CurrentUserID) &&
                            _am.MailItemsManager.UserMTDs[_am.OutlookFolderManager.CurrentUserID].ContainsKey(m_entityID))
                        {
                            _am.MailItemsManager.UserMTDs[_am.OutlookFolderManager.CurrentUserID].Remove(m_entityID);
                        }
                        else
                        {
                            Log.ClientLog.Debug(
                                    string.Format("Mail item not exists in dictionary entry is corrupted. docID={0}", m_entityID));
                            return null;
                        }

                        return null;
                    }
                }

                return m_mailItem;
            }
        }

        /// <summary>
        ///     Determine if ABMailItem should be removed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool ShouldBeDeleted
        {
            get
            {
                // True when Parent is null: either both folder and store IDs are empty or the
                // folder manager could not resolve them.
                return Parent == null;
            }

            set
            {
                // Assigning false leaves the IDs untouched, so a wrapper cannot be un-marked this
                // way.
                if (value)
                {
                    Parent = null;
                }
            }
        }

        /// <summary>
        ///     Gets the parent folder of the mail item
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal MAPIFolder Parent
        {
            get
            {
                // Only both IDs empty counts as no parent here; if just one is empty the folder
                // lookup is still attempted.
                if (string.IsNullOrEmpty(m_folderEntryID) && string.IsNullOrEmpty(m_storeID))
                {
                    return null;
                }

                return _am.OutlookFolderManager.GetFolderFromID(m_folderEntryID, m_storeID);
            }

            set
            {
                if (value == null)
                {
                    // Clearing both IDs is what marks the wrapper for deletion through
                    // ShouldBeDeleted.
                    m_folderEntryID = m_storeID = string.Empty;
                }
                else
                {
                    m_folderEntryID = value.EntryID;
                    m_storeID = value.StoreID;
                }
            }
        }

        /// <summary>
        ///     Gets or sets actions.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ABActions ABActions
        {
            [DebuggerNonUserCode]
            get
            {
                // Non-SelraNia items carry no actions, so null is returned without reading
                // the item.
                if (m_mailType == ABMailType.NonAB)
                {
                    return null;
                }

                // Reads the actions from the item on first use; a missing property becomes an
                // empty ABActions(0).
                EnsureABActions();

                // The upgrade for older item versions runs once per instance; later calls return
                // the cached actions as they are.
                if (!_fixedABActions)
                {
                    FixABActions();
                }

                return m_actions;
            }

            [DebuggerNonUserCode]
            set
            {
                // Only meeting, decision and task items keep actions; any other type ignores the
                // assignment. MailType may itself read the item when the cached type is NonAB.
                if (MailType != ABMailType.Meeting && MailType != ABMailType.Decision && MailType != ABMailType.Task)
                {
                    return;
                }

                // The item property is written before the cache, so an exception in the write
                // leaves the cached actions unchanged.
                MailItemManipulator.Instance.SetMAPIPropertyABActions(MailItem, value);
                m_actions = value;
            }
        }

        /// <summary>
        ///     To check item version according to current Outlook/ECO version.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Version ABVersion
        {
            [DebuggerNonUserCode]
            get 
            {
                if (m_mailType == ABMailType.NonAB)
                {
                    return null;
                }

                EnsureABVersion();
                // EnsureABVersion already replaces a missing version with an empty Version, so any
                // type other than NonAB gets a non-null result.
                return m_version ?? new Version();
            }

            [DebuggerNonUserCode]
            set
            {
                // Same type filter as the ABActions setter: only meeting, decision and task items
                // accept a version.
                if (MailType != ABMailType.Meeting && MailType != ABMailType.Decision && MailType != ABMailType.Task)
                {
                    return;
                }

                MailItemManipulator.Instance.SetMAPIPropertyABVersion(MailItem, value);
                m_version = value;
            }
        }

        /// <summary>
        ///     Gets or sets TimeStamp.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int TimeStamp
        {
            [DebuggerNonUserCode]
            get
            {
                // Zero is taken as not loaded: the value is fetched from the item and, if the item
                // also holds 0, fetched again on the next call.
                if (m_timeStamp == 0)
                {
                    m_timeStamp = MailItemManipulator.Instance.GetMAPIPropertyTimeStamp(MailItem);
                }

                return m_timeStamp;
            }

            [DebuggerNonUserCode]
            set
            {
                // Writes the item property first, then the cache; this setter does not save the
                // item, the Dataset setter saves after all its writes.
                MailItemManipulator.Instance.SetMAPIPropertyTimeStamp(MailItem, value);
                m_timeStamp = value;
            }
        }

        /// <summary>
        ///     Gets FullPath.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string FullPath
        {
            [DebuggerNonUserCode]
            get
            {
                return m_fullPath;
            }
        }

        /// <summary>
        ///     Gets or sets MailItemEntryID.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string MailItemEntryID
        {
            [DebuggerNonUserCode]
            get
            {
                return m_mailItemEntryID;
            }

            set
            {
                m_mailItemEntryID = value;
            }
        }

        /// <summary>
        ///     Gets or sets MailType.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ABMailType MailType
        {
            [DebuggerNonUserCode]
            get
            {
                // NonAB is both the default and the not-loaded marker, so a genuine non-SelraNia
                // item is re-read from the item on every call.
                if (m_mailType == ABMailType.NonAB)
                {
                    m_mailType = MailItemManipulator.Instance.GetMAPIPropertyABMailType(MailItem);
                }

                return m_mailType;
            }

            [DebuggerNonUserCode]
            set
            {
                // The item property is written before the cached type, so an exception in the
                // write leaves the cache as it was.
                MailItemManipulator.Instance.SetMAPIPropertyABMailType(MailItem, value);
                m_mailType = value;
            }
        }

        /// <summary>
        ///     Gets or sets MailIsQuickDoc.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool MailIsQuickDoc
        {
            [DebuggerNonUserCode]
            set
            {
                // Only the Dataset setter assigns this, and only for meeting documents.
                MailItemManipulator.Instance.SetMAPIPropertyABIsQuickDoc(MailItem, value);
                m_isQuickDoc = value;
            }
        }

        /// <summary>
        ///     Gets TemplateIdAndName.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal KeyValuePair<string, long> TemplateIdAndName
        {
            [DebuggerNonUserCode]
            get
            {
                // Only a non-SelraNia item yields its subject and entity ID; every other type
                // yields the pair ("No Type", -1).
                return MailType != ABMailType.NonAB ? new KeyValuePair<string, long>("No Type", -1) : new KeyValuePair<string, long>(m_subject, EntityID);
            }
        }

        /// <summary>
        ///     Gets or Sets EntityID.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal long EntityID
        {
            [DebuggerNonUserCode]
            get
            {
                // As with TimeStamp, 0 means not loaded and triggers a read from the item; an item
                // that also holds 0 is read again next time.
                if (m_entityID == 0)
                {
                    m_entityID = MailItemManipulator.Instance.GetMAPIPropertyEntityID(MailItem);
                }

                return m_entityID;
            }

            [DebuggerNonUserCode]
            set
            {
                MailItemManipulator.Instance.SetMAPIPropertyEntityID(MailItem, value);
                m_entityID = value;
            }
        }

        /// <summary>
        ///     Use to update mail item using the client side datarow.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DataSet Dataset
        {
            // Write-only: assigning a dataset pushes a document onto the item and saves it. For a
            // CDocDataSet it sets the quick-doc flag for meetings, then type, entity ID and
            // timestamp, then the visible fields, then actions; a template dataset is refused with
            // ArgumentException.
            set
            {
                MailItem item = null;
                try
                {
                    // fill the fields
                    DataSet ds = value;
                    if (ds.DataSetName == typeof(CDocDataSet).Name)
                    {
                        var cds = ds as CDocDataSet;

                        if (cds != null)
                        {
                            // Only the first Docs row is read for type, ID and timestamp.
                            var docType = (DocTypeEnum)cds.Docs[0].DocType; 
                            if (docType == DocTypeEnum.Meeting)
                            {
                                MailIsQuickDoc = cds.IsQuickDoc();
                            }

                            // MailType is set before ABActions below, because the ABActions setter
                            // ignores values unless the type is meeting, decision or task.
                            MailType = EnumConvert.ToABMailType(docType);
                            EntityID = cds.Docs[0].DocID;
                            TimeStamp = cds.Docs[0].TStamp;

                            // The item is fetched after the identity properties are written; this
                            // reference goes to the field writer and is released in finally.
                            item = MailItem;
                            SetMailItemFieldsForMTD(item, cds.Docs[0], _userId, EntityID, false);
                            ABActions = new ABActions(cds);
                        }
                    }
                    else if (ds.DataSetName == typeof(CTemplateDataset).Name)
                    {
                        throw new ArgumentException("Outlook host no longer stores templates");
                    }

                    // Fetches the item when the document branch above did not.
                    if (item == null)
                    {
                        item = MailItem;
                    }

                    // override primary document Reference
                    // We do reference changes anyway, even though MTD is no more refreshed,
                    // to not lose the primary document binding
                    var cds1 = ds as CDocDataSet;
                    // The current billing text is kept, the primary document reference written,
                    // and the kept text put back, all before the first save.
                    var billingInformation = item.BillingInformation;
                    item.BillingInformation = cds1.PrimaryDoc.Reference;
                    item.BillingInformation = billingInformation;

                    // Saved once after the field and reference updates and again after the
                    // subject, each time with up to three attempts.
                    SaveItemWithReties(item);

                    // The primary document subject is passed directly to the MailItem level
                    MailItemManipulator.Instance.SetMAPIPropertySubject(item, cds1.PrimaryDoc.Subject);

                    SaveItemWithReties(item);
                }
                finally
                {
                    // Releases the item reference fetched in this setter, even when a step above
                    // throws.
                    FinalReleaseComObject(item);
                }
            }
        }

        /// <summary>
        /// Tries the save up to three times and stops as soon as Outlook reports the item as Saved.
        /// A COMException is logged with the attempt index (0 to 2) and followed by a 100 ms pause;
        /// any other exception leaves the method at once. If all three attempts fail, the method
        /// returns without signalling it.
        /// </summary>
        private void SaveItemWithReties(MailItem mailItem)
        {
            for (var i = 0; i < 3; i++)
            {
                try
                {
                    MailItemManipulator.Instance.MailItemSave(mailItem);

                    // A save that returns without error but leaves Saved false is retried straight
                    // away, with no pause.
                    if (mailItem.Saved)
                    {
                        break;
                    }
                }
                catch (COMException ex)
                {
                    Log.ClientLog.Debug(
                        string.Format("An error occured while trying to persist mailItem, retry# {0}. DocID = {1}.", i, EntityID), ex);

                    if (i < 3)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                }
            }
        }

        /// <summary>
        /// Static pass-through used by the MailItem constructor before it reads any document
        /// property.
        /// </summary>
        private static void disableAllRegularMailItemActions(MailItem mailItem)
        {
            MailItemManipulator.Instance.DisableAllRegularMailItemActions(mailItem);
        }

        /// <summary>
        /// Looks up the principal's name in the dataset's Users table, stores it in the named
        /// property given by userType, and returns it so the caller can reuse it, as the CreatedBy
        /// branch does for the From field.
        /// </summary>
        private static string enterMAPIPropertyForUserNames(MailItem item, CDocDataSet dataset, string userType, long principalID)
        {
            var userName = dataset.Users.FindByPrincipalID(principalID).PrincipalName;

            setMAPIPropertyValue(item, userType, userName);

            return userName;
        }

        /// <summary>
        /// Default form of the writer, allowing two attempts.
        /// </summary>
        private static void setMAPIPropertyValue<T>(MailItem item, string propertyName, T Value)
        {
            setMAPIPropertyValue(item, propertyName, Value, 2);
        }

        /// <summary>
        /// Each failed attempt is logged with its 1-based number and followed by a 100 ms pause,
        /// including the last one; success stops the loop. When every attempt fails the method just
        /// returns, and with retries of 0 nothing is written.
        /// </summary>
        private static void setMAPIPropertyValue<T>(MailItem item, string propertyName, T Value, int retries)
        {
            for (var i = 0; i < retries; i++)
            {
                if (
                    MailItemManipulator.Instance.SetMAPIPropertyValue(item, propertyName,
                                                                      MailItemManipulator.MAPIPropertyType.NamedProperty,
                                                                      typeof(T), Value))
                {
                    break;
                }

                Log.ClientLog.WarnFormat("Failed while setting value '{0}' to MAPI property '{1}'. Attempt #{2}.", Value, propertyName, i + 1);
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Clears the folder and store IDs so ShouldBeDeleted reads true, asks the manipulator to
        /// delete the item permanently, then drops the held reference.
        /// </summary>
        internal void HardDelete()
        {
            ShouldBeDeleted = true;
            MailItemManipulator.Instance.HardDelete(MailItem);
            m_mailItem = null;
        }

        /// <summary>
        /// Sets the mail item fields.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="document">The document.</param>
        /// <param name="userID">The user ID.</param>
        /// <param name="docID">The doc ID.</param>
        /// <param name="needToHandleCreatorReminder">Indicate if
        /// that method should handle initiator reminder during status "On Execution" for document.</param>
        internal static void SetMailItemFieldsForMTD(MailItem item, CDocDataSet.DocsRow document, long userID, long docID, bool needToHandleCreatorReminder)
        {
            // default to normal sensitivity
            var senivity = OlSensitivity.olNormal;

            // Writes a document row onto an Outlook item in a fixed order: sensitivity, To and CC,
            // HTML body, common named properties, custom fields, then type-specific properties and
            // follow-up flags for tasks and meetings. It does not save the item; the Dataset
            // setter saves afterwards. Sensitivity is always reset to normal first.
            MailItemManipulator.Instance.SetMAPIPropertySensitivity(item, senivity);

            var documentRecipients = document.Recipients;
            var documentViewers = document.Viewers;

            if (string.IsNullOrEmpty(documentRecipients))
            {
                documentRecipients = string.Empty;
            }

            if (string.IsNullOrEmpty(documentViewers))
            {
                documentViewers = string.Empty;
            }

            // Lists longer than 1000 characters are cut to their first 997 plus "...", exactly
            // 1000: a 1500-character list becomes 997 characters and the ellipsis. The trimmed
            // values are also what task, decision and meeting items store as Recipients and
            // Viewers.
            if (documentRecipients.Length > 1000)
            {
                Log.ClientLog.Debug("---->documentRecipients.Length= " + documentRecipients.Length);
                documentRecipients = documentRecipients.Substring(0, 997) + "...";
            }

            if (documentViewers.Length > 1000)
            {
                Log.ClientLog.Debug("---->documentViewers.Length= " + documentViewers.Length);
                documentViewers = documentViewers.Substring(0, 997) + "...";
            }

            // To is always set, even to an empty string; CC is set only when the viewers list is
            // not empty.
            MailItemManipulator.Instance.MailItemAddTo(item, documentRecipients);

            if (!String.IsNullOrEmpty(documentViewers))
            {
                MailItemManipulator.Instance.MailItemAddCC(item, documentViewers);
            }

            // User settings are fetched for the account, and the thin-client decision takes either
            // the local setting or the dataset's check against those settings.
            var userSettingsDs = AddInManager.Instance.Proxy.DelegateAgentAPI.GetUserSettings(AddInManager.Instance.Proxy.DelegateAgentAPI.UserAccountId, false);
            var DocDS = document.Table.DataSet as CDocDataSet;     
            
            if (AddInManager.Instance.Proxy.ABSettings.Data.ThinClient || DocDS.IsServerThinClient(userSettingsDs.ThinClient))
            {     
                // Thin-client hosts get the thin preview, which is not passed a user ID and skips
                // the template hiding step.
                var thinBody = CDocPreview.HostPreviewThin(DocDS, PreviewHost.Outlook); 

                MailItemManipulator.Instance.MailItemSetHtmlBody(item, thinBody);
                
            }            
            else if (document.DocType == (int)DocTypeEnum.Meeting && AddInManager.Instance.Proxy.ABSettings.Data.PreviewMeetingProtocol)
            {
                // Meetings with protocol preview switched on show the stored description HTML as
                // it is.
                MailItemManipulator.Instance.MailItemSetHtmlBody(item, document.DescriptionHTML);
            }
            else
            {
                // The start time is taken here so the preview's duration can be logged, which
                // happens only when verbose logging is on.
                var now = DateTime.Now; // log performance

                var body = CDocPreview.HostPreview(DocDS, PreviewHost.Outlook, userID);

                // hide the fields that the template rules hide from the viewer
                if (DocDS.PrimaryDoc.CustomTemplateID > 0)
                {
                    var template = ABClientAPI.TemplateManager.GetTemplate(userID, DocDS.PrimaryDoc.CustomTemplateID);
                    List<string> hiddenFields = DocumentRuleHelper.Instance.GetHiddenFields(userID, "View", DocDS, template);
                    body = PreviewRulesHelper.HideFields(body, hiddenFields, true);
                }

                Log.ClientLog.Debug(string.Format("Generated preview for item {0} user {1}", DocDS.PrimaryDoc.DocID, userID));

                if (AddInManager.VerboseLogging)
                {
                    Log.ClientLog.Debug("--> CDocPreview.HostPreview= " + Math.Round(DateTime.Now.Subtract(now).TotalSeconds, 2) + " sec");
                }
                
                MailItemManipulator.Instance.MailItemSetHtmlBody(item, body);
                
            }

            // The document ID is stored as a double, as are the type and status values below.
            setMAPIPropertyValue(item, "ID", (double)document.DocID);
            if (document.IsDocTypeNull() == false)
            {
                // TypeCaption is the localized name of the document type unless the document has a
                // custom template name, which then takes its place.
                if (string.IsNullOrEmpty(document.CustomTemplateName))
                {
                    setMAPIPropertyValue(item, "TypeCaption", Shared.Resources.Enums.DocTypeEnum.ResourceManager.GetString(((DocTypeEnum)document.DocType).ToString()));
                }
                else
                {
                    setMAPIPropertyValue(item, "TypeCaption", document.CustomTemplateName);
                }

                setMAPIPropertyValue(item, "TypeValue", (double)document.DocType);
            }

            if (document.IsStatusNull() == false)
            {
                // Status and user status each get a localized caption plus the numeric value, and
                // only when the row holds them.
                setMAPIPropertyValue(item, "StatusCaption", Shared.Resources.Enums.StatusEnum.ResourceManager.GetString(((StatusEnum)document.Status).ToString()));
                setMAPIPropertyValue(item, "StatusValue", (double)document.Status);
            }

            if (document.IsUserStatusNull() == false)
            {
                setMAPIPropertyValue(item, "UserStatusCaption", Shared.Resources.Enums.StatusEnum.ResourceManager.GetString(((StatusEnum)document.UserStatus).ToString()));
                setMAPIPropertyValue(item, "UserStatusValue", (double)document.UserStatus);
            }

            // Date properties are written only when present; a missing one leaves whatever value
            // the item already held.
            if (document.IsCreatedOnNull() == false)
            {
                setMAPIPropertyValue(item, "CreatedOn", document.CreatedOn);
            }

            if (document.IsPublishedDateNull() == false)
            {
                setMAPIPropertyValue(item, "PublishedDate", document.PublishedDate);
            }

            if (document.IsStartDateNull() == false)
            {
                setMAPIPropertyValue(item, "StartDate", document.StartDate);
            }

            if (document.IsModifiedOnNull() == false)
            {
                setMAPIPropertyValue(item, "ModifiedOn", document.ModifiedOn);
            }

            if (document.IsDeletionDateNull() == false)
            {
                setMAPIPropertyValue(item, "DeletionDate", document.DeletionDate);
            }

            if (document.IsStatusDateNull() == false)
            {
                setMAPIPropertyValue(item, "StatusDate", document.StatusDate);
            }

            // User properties store display names looked up in the dataset, not principal IDs.
            if (document.IsFromUserNull() == false)
            {
                enterMAPIPropertyForUserNames(item, document.Table.DataSet as CDocDataSet, "FromUser", document.FromUser);
            }

            if (document.IsModifiedByNull() == false)
            {
                enterMAPIPropertyForUserNames(item, document.Table.DataSet as CDocDataSet, "ModifiedBy", document.ModifiedBy);
            }

            if (document.IsCreatedByNull() == false)
            {
                var createdByFullName = enterMAPIPropertyForUserNames(item, document.Table.DataSet as CDocDataSet, "CreatedBy", document.CreatedBy); 
                // The creator's name also becomes the item's From.
                MailItemManipulator.Instance.SetMAPIPropertyFrom(item, createdByFullName);
            }

            if (document.IsCreateByDelegateNull() == false)
            {
                enterMAPIPropertyForUserNames(item, document.Table.DataSet as CDocDataSet, "CreateByDelegate", document.CreateByDelegate);
            }

            // Unlike the other optional fields, AppearsIn is explicitly cleared to an empty string
            // when missing.
            if (document.IsAppearsInNull() == false)
            {
                setMAPIPropertyValue(item, "AppearsIn", document.AppearsIn);
            }
            else
            {
                setMAPIPropertyValue(item, "AppearsIn", "");
            }

            if (document.IsReferenceNull() == false)
            {
                setMAPIPropertyValue(item, "Reference", document.Reference);
            }

            if (document.IsCustomTemplateNameNull() == false)
            {
                setMAPIPropertyValue(item, "CustomTemplateName", document.CustomTemplateName);
            }

            if (document.IsPriorityNull() == false)
            {
                // Document priority is mapped onto the item's importance only when the row has
                // one.
                MailItemManipulator.Instance.MailItemSetImportance(item, (PriorityEnum)document.Priority);
            }
            
            // Need to add CustomFields as MailUserProperty, within huge XML
            try
            {
                // Custom fields for this document are written both as individual user properties
                // and as one XML block of the form <T><F><N>name</N><V>value</V></F>...</T> in the
                // CustomFields named property.
                var docAll = new XmlDocument();
                var tDocAll = docAll.CreateElement("T");
                docAll.AppendChild(tDocAll);

                foreach (CDocDataSet.CustomFieldsRow row in ((CDocDataSet)document.Table.DataSet).CustomFields)
                {
                    // Rows of other documents in the same dataset are skipped; private-recipient
                    // fields are kept only when the row's principal is the user passed in, so a
                    // viewer gets no other recipient's private value.
                    if (row.DocID == docID)
                    {
                        if ((row.FieldUsage != (int)FieldUsageEnum.RECIPIENTS_PRIVATE) || (row.PrincipalID == userID))
                        {
                            MailItemManipulator.Instance.SetUserProperty(item, row.FieldName, typeof (string), row.FieldDisplayString);

                            var fDocAll = docAll.CreateElement("F");
                            var nDocAll = docAll.CreateElement("N");
                            var vDocAll = docAll.CreateElement("V");

                            nDocAll.InnerText = row.FieldName;
                            vDocAll.InnerText = row.FieldDisplayString;

                            fDocAll.AppendChild(nDocAll);
                            fDocAll.AppendChild(vDocAll);

                            tDocAll.AppendChild(fDocAll);
                        }
                    }
                }

                // The XML property is written only if at least one field qualified, so an item
                // with no visible fields keeps its previous CustomFields value.
                if (tDocAll.ChildNodes.Count > 0)
                {
                    setMAPIPropertyValue(item, "CustomFields", docAll.InnerXml);
                }
            }

            catch (Exception exception)
            {
                // Custom field errors are logged and swallowed, so the type-specific properties
                // below are still written.
                Log.ClientLog.Debug("Error occured on creating custom fields rows.", exception);
            }

            // Only task, decision and meeting documents get extra properties; other types stop
            // here.
            switch (document.DocType)
            {
                case (int)DocTypeEnum.Task:
                    {
                        if (document.IsRecipientsNull() == false)
                        {
                            setMAPIPropertyValue(item, "Recipients", documentRecipients);
                        }

                        if (document.IsViewersNull() == false)
                        {
                            setMAPIPropertyValue(item, "Viewers", documentViewers);
                        }

                        if (document.IsOriginalDueDateNull() == false)
                        {
                            setMAPIPropertyValue(item, "OriginalDueDate", document.OriginalDueDate);
                        }

                        // A due date counts only if it is non-null and not the entity null-date
                        // value; otherwise DueDate is set to DateTime.MinValue, the reminder time
                        // cleared with Type.Missing and the flag removed.
                        if ((document.IsDueDateNull() == false) && Entity.IsNullDate(document.DueDate) == false)
                        {
                            DateTime dueDate = document.DueDate;
                            setMAPIPropertyValue(item, "DueDate", dueDate);
                            // Task flags follow the user's own status: overdue marks complete, or
                            // no flag for another user on Outlook 2007 or later; finished or
                            // irrelevant states drop the flag; open states mark the flag with a
                            // reminder. Statuses not listed leave flag and reminder as they were.
                            switch ((StatusEnum)document.UserStatus)
                            {
                                case StatusEnum.OverdueUser:
                                    if (AddInManager.Instance.IsOutlook2007OrLater && userID != AddInManager.Instance.UserAccountID)
                                    {
                                        MailItemManipulator.Instance.SetMAPIPropertyFlagStatus(item, OlFlagStatus.olNoFlag);
                                    }
                                    else
                                    {
                                        MailItemManipulator.Instance.SetMAPIPropertyFlagStatus(item, OlFlagStatus.olFlagComplete);
                                    }
                                    MailItemManipulator.Instance.SetMAPIPropertyReplayTime(item, DateTime.MaxValue);
                                    break;

                                case StatusEnum.ActiveUser:
                                case StatusEnum.IrrelevantUser:
                                case StatusEnum.CompletedUser:
                                case StatusEnum.OverdueCompletedUser:
                                    MailItemManipulator.Instance.SetMAPIPropertyFlagStatus(item, OlFlagStatus.olNoFlag);
                                    MailItemManipulator.Instance.SetMAPIPropertyReplayTime(item, DateTime.MaxValue);
                                    break;

                                case StatusEnum.PendingUser:
                                case StatusEnum.DeferredUser:
                                case StatusEnum.CommittedUser:
                                case StatusEnum.CommittedOutdatedUser:
                                case StatusEnum.StoppedUser:
                                    MailItemManipulator.Instance.SetMAPIPropertyFlagStatus(item, OlFlagStatus.olFlagMarked);
                                    // Time of day is dropped before adding a day: a due date at
                                    // 15:30 gives midnight at the start of the following day.
                                    var dt = new DateTime(dueDate.Year, dueDate.Month, dueDate.Day).AddDays(1);
                                    MailItemManipulator.Instance.SetMAPIPropertyReplayTime(item, dt);
                                    break;
                            }
                        }
                        else
                        {
                            setMAPIPropertyValue(item, "DueDate", DateTime.MinValue);
                            MailItemManipulator.Instance.SetMAPIPropertyReplayTime(item, System.Type.Missing);
                            MailItemManipulator.Instance.SetMAPIPropertyFlagStatus(item, OlFlagStatus.olNoFlag);
                        }

                        // CompletionDate uses the status date only when the document status equals
                        // OverdueUser; otherwise it is set to DateTime.MinValue.
                        if ((document.IsStatusDateNull() == false) && (document.Status == (int)StatusEnum.OverdueUser))
                        {
                            setMAPIPropertyValue(item, "CompletionDate", document.StatusDate);
                        }
                        else
                        {
                            setMAPIPropertyValue(item, "CompletionDate", DateTime.MinValue);
                        }
                    }

                    break;

                // Decisions store recipients, viewers and who decided and when; no flag or
                // reminder is touched.
                case (int)DocTypeEnum.Decision:
                    {
                        if (document.IsRecipientsNull() == false)
                        {
                            setMAPIPropertyValue(item, "Recipients", documentRecipients);
                        }

                        if (document.IsViewersNull() == false)
                        {
                            setMAPIPropertyValue(item, "Viewers", documentViewers);
                        }

                        if (document.IsDecidedByNull() == false)
                        {
                            setMAPIPropertyValue(item, "DecidedBy", document.DecidedBy);
                        }

                        if (document.IsDecidedOnNull() == false)
                        {
                            setMAPIPropertyValue(item, "DecidedOn", document.DecidedOn);
                        }
                    }

                    break;

                // Meetings store participants rather than recipients, and their flag below follows
                // the document status, not the user's.
                case (int)DocTypeEnum.Meeting:
                    {
                        if ((document.IsDueDateNull() == false) && Entity.IsNullDate(document.DueDate) == false)
                        {
                            setMAPIPropertyValue(item, "DueDate", document.DueDate);
                        }
                        else
                        {
                            setMAPIPropertyValue(item, "DueDate", DateTime.MinValue);
                        }

                        if (document.IsParticipantsNull() == false)
                        {
                            setMAPIPropertyValue(item, "Participants", document.Participants);
                        }

                        if (document.IsViewersNull() == false)
                        {
                            setMAPIPropertyValue(item, "Viewers", documentViewers);
                        }

                        if (document.IsAbsentsNull() == false)
                        {
                            setMAPIPropertyValue(item, "Absents", document.Absents);
                        }

                        if (document.IsAgendaNull() == false)
                        {
                            setMAPIPropertyValue(item, "Agenda", document.Agenda);
                        }

                        if (document.IsScratchPadNull() == false)
                        {
                            setMAPIPropertyValue(item, "ScratchPad", document.ScratchPad);
                        }

                        if (document.IsEndDateNull() == false)
                        {
                            setMAPIPropertyValue(item, "EndDate", document.EndDate);
                        }

                        if (document.IsMinutedByNull() == false)
                        {
                            enterMAPIPropertyForUserNames(item, document.Table.DataSet as CDocDataSet, "MinutedBy", document.MinutedBy);
                        }

                        // Same flag logic as tasks, applied to the document status: overdue,
                        // finished and held states, and draft or stopped states with a next-day
                        // reminder.
                        if ((document.IsDueDateNull() == false) && Entity.IsNullDate(document.DueDate) == false)
                        {
                            switch ((StatusEnum)document.Status)
                            {
                                case StatusEnum.OverdueStatus:
                                    if (AddInManager.Instance.IsOutlook2007OrLater && userID != AddInManager.Instance.UserAccountID)
                                    {
                                        MailItemManipulator.Instance.SetMAPIPropertyFlagStatus(item, OlFlagStatus.olNoFlag);
                                    }
                                    else
                                    {
                                        MailItemManipulator.Instance.SetMAPIPropertyFlagStatus(item, OlFlagStatus.olFlagComplete);
                                    }
                                    MailItemManipulator.Instance.SetMAPIPropertyReplayTime(item, DateTime.MaxValue);
                                    break;

                                case StatusEnum.CompletedStatus:
                                case StatusEnum.OverdueCompletedStatus:
                                case StatusEnum.IncompleteStatus:
                                case StatusEnum.HeldStatus:
                                    MailItemManipulator.Instance.SetMAPIPropertyFlagStatus(item, OlFlagStatus.olNoFlag);
                                    MailItemManipulator.Instance.SetMAPIPropertyReplayTime(item, DateTime.MaxValue);
                                    break;

                                case StatusEnum.DraftStatus:
                                case StatusEnum.StoppedStatus:
                                    MailItemManipulator.Instance.SetMAPIPropertyFlagStatus(item, OlFlagStatus.olFlagMarked);
                                    var dueDate = document.DueDate;
                                    var dt = new DateTime(dueDate.Year, dueDate.Month, dueDate.Day).AddDays(1);
                                    MailItemManipulator.Instance.SetMAPIPropertyReplayTime(item, dt);
                                    break;
                            }
                        }
                        else
                        {
                            MailItemManipulator.Instance.SetMAPIPropertyReplayTime(item, System.Type.Missing);
                            MailItemManipulator.Instance.SetMAPIPropertyFlagStatus(item, OlFlagStatus.olNoFlag);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Applies a dataset only when its timestamp is not older than the item's: with an item
        /// timestamp of 12, a dataset stamped 11 returns false and changes nothing, while 12 or 13
        /// is written through Dataset and returns true. The user ID is stored first because the
        /// Dataset setter passes it to the field writer.
        /// </summary>
        internal bool EnsureDataIsUpdated(long userID, DataSet value)
        {
            _userId = userID;

            // Reading TimeStamp may fetch the value from the item when it is not cached.
            var tStamp = TimeStamp;

            // contains Timestamp less value than your MailItem. So it should not update in folder.
            if (MailItemManipulator.Instance.GetTimeStampFromABDataSet(value) < tStamp)
            {
                return false;
            }

            Dataset = value;

            return true;
        }

        /// <summary>
        /// Resolves two wrappers for the same document by timestamp and hard-deletes one. If the
        /// new one is older it is deleted and false is returned; on a tie or a newer timestamp this
        /// wrapper's item is deleted and true is returned, so old 7 and new 7 removes the old one.
        /// A null argument only logs and returns false.
        /// </summary>
        internal bool EnsureDataIsUpdated(ABMailItem newMailItem)
        {
            var actionWasTaken = false;
            if (newMailItem == null)
            {
                Log.ClientLog.Debug("newMailItem is null");
                return actionWasTaken;
            }

            //------------------------------------------------
            var tStamp = TimeStamp; // Old item

            //--- Change item reference if the old one has a smaller timestamp ---
            if (newMailItem.TimeStamp < tStamp)
            {
                newMailItem.HardDelete();
                return actionWasTaken;
            }

            //--- Else delete the old item ---
            HardDelete();
            actionWasTaken = true;
            return actionWasTaken;
        }

        internal void UpdateFolderVariables(MailItem mailItem)
        {
            // Refreshes the entry ID, folder ID and full path from a live item; the store ID is
            // kept, and when the item has no parent only the entry ID changes.
            MailItemEntryID = MailItemManipulator.Instance.MailItemGetEntryID(mailItem);
            var mapiFolder = MailItemManipulator.Instance.MailItemGetParent(mailItem);
            if (mapiFolder == null)
            {
                return;
            }

            m_folderEntryID = mapiFolder.EntryID;
            m_fullPath = mapiFolder.FullFolderPath;
        }

        internal void UpdateFolderVariables(
            string mailItemEntryID, string parentMapiFolderEntryID, string parentMapiFolderFullFolderPath)
        {
            // The entry ID is always replaced, even with null or empty; folder ID and path change
            // only when non-empty values are passed.
            m_mailItemEntryID = mailItemEntryID;
            if (!string.IsNullOrEmpty(parentMapiFolderEntryID))
            {
                m_folderEntryID = parentMapiFolderEntryID;
            }

            if (!string.IsNullOrEmpty(parentMapiFolderFullFolderPath))
            {
                m_fullPath = parentMapiFolderFullFolderPath;
            }
        }

        private void EnsureABVersion()
        {
            // After ReadABVersion the field is non-null, so later calls skip the read.
            if (m_version == null)
            {
                ReadABVersion();
            }
        }

        private void ReadABVersion()
        {
            // A missing property becomes an empty Version (0.0), so the version is never left null
            // after a read.
            m_version = MailItemManipulator.Instance.GetMAPIPropertyABVersion(MailItem);
            if (m_version == null)
            {
                m_version = new Version();
            }
        }

        private void EnsureABActions()
        {
            if (m_actions == null)
            {
                ReadABActions();
            }
        }

        private void ReadABActions()
        {
            // A missing property becomes ABActions(0), an empty mask, so EnsureABActions does not
            // read again.
            m_actions = MailItemManipulator.Instance.GetMAPIPropertyABActions(MailItem);
            if (m_actions == null)
            {
                m_actions = new ABActions(0);
            }
        }

        private void FixABActions()
        {
            // Brings actions of items stored by older versions up to date: for each permission bit
            // the item's version predates, the server is asked whether the current user may
            // perform it. The cached actions are replaced only if a bit was added and are not
            // written back to the item. The flag set in finally makes this run once per instance
            // even when a server call throws.
            EnsureABVersion();

            //// NOTICE: this will prevent checking forever every time 
            //// you ask for the ABActions. fix or not we will check only flag.
            //// For old item version it should bring new bit value to mail item bitmask.
            try
            {
                var originalBitMask = m_actions.ToInt();
                var bitMask = originalBitMask;
                if (_am == null)
                {
                    return;
                }

                var userID = _am.OutlookFolderManager.CurrentUserID;

                bool bitMaskChanged = false;

                // Old version of item can not see CanCancel and CanArchive permissions separately.
                bool actionsChecked = false;
                // m_version is non-null here because EnsureABVersion ran first.
                if (m_version < m_actions.FirstVersionWithCanCancel)
                {
                    actionsChecked = true;
                    var canCancelCommand = new CanCancelCommand(userID, this.m_entityID);
                    _am.Proxy.EntityAPI.ExecuteCommand(ref canCancelCommand);

                    bitMaskChanged |= FixABActionsBitMask(ref bitMask, canCancelCommand, ABActions.Actions.CanCancel);
                }

                if (m_version < m_actions.FirstVersionWithCanArchive)
                {
                    actionsChecked = true;
                    var canArchiveCommand = new CanArchiveCommand(userID, m_entityID);
                    _am.Proxy.EntityAPI.ExecuteCommand(ref canArchiveCommand);

                    bitMaskChanged |= FixABActionsBitMask(ref bitMask, canArchiveCommand, ABActions.Actions.CanArchive);
                }

                Log.ClientLog.Debug(string.Format(
                    "ABActions: User {0} Item {1} Version {2} ({3}) ({4}) BitMask: {5} Original: {6}",
                            userID,
                            m_entityID,
                            m_version,
                            actionsChecked ? "checked" : "not checked",
                            bitMaskChanged ? "changed" : "not changed",
                            bitMask,
                            originalBitMask));

                // A new ABActions is built from the mask only when a bit was added, so an
                // unchanged mask keeps the original object.
                if (bitMaskChanged)
                {
                    this.m_actions = new ABActions(bitMask);
                }
            }
            finally
            {
                // Make sure to tag for checking only once!
                _fixedABActions = true;
            }
        }

        private static bool FixABActionsBitMask(
            ref int bitMask, MultipleDocBoolCommand cmd, ABActions.Actions action)
        {
            // Adds the action's bit only when the command returned exactly one result and it is
            // true; bits already set stay set. Any other outcome returns false and leaves the
            // mask, with a warning for a null or wrongly sized result; a single false is not
            // logged.
            if (cmd.Result != null && cmd.Result.Length == 1 && cmd.Result[0])
            {
                bitMask = bitMask | ((int)action);
                return true;
            }
            else
            {
                if (cmd.Result == null)
                {
                    Log.ClientLog.Warn(cmd.GetType().Name + ".Result is NULL!");
                }
                else if (cmd.Result.Length != 1)
                {
                    Log.ClientLog.Warn(
                        cmd.GetType().Name + ".Result.Length is expected to have a value of 1. Actual value is " + cmd.Result.Length);
                }

                return false;
            }
        }

        protected override void ReleaseUnmanagedResources()
        {
            // Releases only the reference held in m_mailItem, which HardDelete clears.
            FinalReleaseComObject(m_mailItem);
        }
    }
}
