/*
 * Caches a summary of one document item together with per-account access rights and lists of
 * recipient and viewer names. It answers view-permission questions for the session attached to the
 * current thread: every rights check reads AccountID through CommonSessionInfo.GetThreadSession,
 * so one instance can answer differently on different threads. Derived values are lazy. ItemName
 * and the recipient and viewer strings are rebuilt through DocHelper only after a setter or an add
 * or remove marks them dirty, and IsAccessible is asked once of the search logic and then kept.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using SelraNia.Common.Config;
using SelraNia.Common.Entities;
using SelraNia.Common.Helpers;

namespace SelraNia.Common.Types
{
    public class ItemBriefInfo
    {
        /// <summary>
        /// Guards only the one-time computation of isAccessible; the other lazily built fields are
        /// updated without locking.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly object locker = new object();

        private readonly long itemID;

        private DocTypeEnum itemType;
        private int timestamp;
        private int detailsTimestamp;
        private DateTime createdOn;
        private long originatorID;
        private string subject;

        private string descriptionText;
        private string descriptionHtml;
        private string reference;
        private StatusEnum status;
        private long typeID;
        private string typeName;

        private string itemName;
        /// <summary>
        /// Starts false, so ItemName returns null until ItemType or TypeName has been set at least
        /// once.
        /// </summary>
        private bool itemNameIsDirty;

        private DateTime dueDate;
        private DateTime originalDueDate;

        /// <summary>
        /// Maps an account ID to the rights it holds on this item; each value is a list rather than
        /// a set, so the same right can appear more than once.
        /// </summary>
        private Dictionary<long, List<DocRightsEnum>> accessRights;

        private List<string> recipients;
        private string recipientsString;
        private bool recipientsAreDirty;

        private List<string> viewers;
        private string viewersString;
        private bool viewersAreDirty;

        /// <summary>
        /// Null until IsAccessible is first read; afterwards it holds the cached answer for the
        /// lifetime of this instance.
        /// </summary>
        private bool? isAccessible;


        public ItemBriefInfo(long itemID)
        {
            this.itemID = itemID;
            accessRights = new Dictionary<long, List<DocRightsEnum>>();
            recipients = new List<string>();
            viewers = new List<string>();
        }

        /// <summary>
        /// Read afresh on every access, so UserID, AccountID and all rights checks follow whichever
        /// session is attached to the calling thread.
        /// </summary>
        public CommonSessionInfo Session
        {
            [DebuggerNonUserCode]
            get { return CommonSessionInfo.GetThreadSession(); }
        }

        public long UserID
        {
            [DebuggerNonUserCode]
            get { return Session.UserID; }
        }

        public long AccountID
        {
            [DebuggerNonUserCode]
            get { return Session.AccountID; }
        }

        public long ItemID
        {
            [DebuggerNonUserCode]
            get { return itemID; }
        }

        public DocTypeEnum ItemType
        {
            [DebuggerNonUserCode]
            get { return itemType; }
            [DebuggerNonUserCode]
            set { itemNameIsDirty = true;itemType = value; }
        }

        public int Timestamp
        {
            [DebuggerNonUserCode]
            get { return timestamp; }
            [DebuggerNonUserCode]
            set { timestamp = value; }
        }

        public int DetailsTimestamp
        {
            [DebuggerNonUserCode]
            get { return detailsTimestamp; }
            [DebuggerNonUserCode]
            set { detailsTimestamp = value; }
        }

        public DateTime CreatedOn
        {
            [DebuggerNonUserCode]
            get { return createdOn; }
            [DebuggerNonUserCode]
            set { createdOn = value; }
        }

        public long OriginatorID
        {
            [DebuggerNonUserCode]
            get { return originatorID; }
            [DebuggerNonUserCode]
            set { originatorID = value; }
        }

        public string Subject
        {
            [DebuggerNonUserCode]
            get { return subject; }
            [DebuggerNonUserCode]
            set { subject = value; }
        }

        public string DescriptionText
        {
            [DebuggerNonUserCode]
            get { return descriptionText; }
            [DebuggerNonUserCode]
            set { descriptionText = value; }
        }

        public string DescriptionHtml
        {
            [DebuggerNonUserCode]
            get { return descriptionHtml; }
            [DebuggerNonUserCode]
            set { descriptionHtml = value; }
        }

        public string Reference
        {
            [DebuggerNonUserCode]
            get { return reference; }
            [DebuggerNonUserCode]
            set { reference = value; }
        }

        public StatusEnum Status
        {
            [DebuggerNonUserCode]
            get { return status; }
            [DebuggerNonUserCode]
            set { status = value; }
        }

        public long TypeID
        {
            [DebuggerNonUserCode]
            get { return typeID; }
            [DebuggerNonUserCode]
            set { typeID = value; }
        }

        public string TypeName
        {
            [DebuggerNonUserCode]
            get { return typeName; }
            [DebuggerNonUserCode]
            set { itemNameIsDirty = true;typeName = value; }
        }

        public string ItemName
        {
            get
            {
                if (itemNameIsDirty)
                {
                    itemNameIsDirty = false;
                    // Rebuilt from the current type and type name only after one of them changed;
                    // setting ItemType and then TypeName leaves a single rebuild pending, done on
                    // the next read.
                    itemName = DocHelper.GetTypeName(ItemType, TypeName);
                }

                return itemName;
            }
        }

        public DateTime DueDate
        {
            [DebuggerNonUserCode]
            get { return dueDate; }
            [DebuggerNonUserCode]
            set { dueDate = value; }
        }

        public DateTime OriginalDueDate
        {
            [DebuggerNonUserCode]
            get { return originalDueDate; }
            [DebuggerNonUserCode]
            set { originalDueDate = value; }
        }

        public string RecipientsAsString
        {
            get
            {
                // The null test forces a first build even when no recipient was ever added, so the
                // string for an empty list is produced once and then reused.
                if (recipientsAreDirty || recipientsString == null)
                {
                    recipientsAreDirty = false;
                    recipientsString = DocHelper.GetPrincipalsList(recipients.ToArray());
                }

                return recipientsString;
            }
        }

        public string ViewersAsString
        {
            get
            {
                if (viewersAreDirty || viewersString == null)
                {
                    viewersAreDirty = false;
                    viewersString = DocHelper.GetPrincipalsList(viewers.ToArray());
                }

                return viewersString;
            }
        }

        public bool IsAdmin
        {
            // Rights are looked up under the session's AccountID; an account with no entry has no
            // rights, and ContainsKey guards the indexer against a missing key.
            [DebuggerNonUserCode]
            get { return accessRights.ContainsKey(AccountID) && accessRights[AccountID].Contains(DocRightsEnum.ADMINISTRATOR); }
        }

        public bool IsRecipient
        {
            [DebuggerNonUserCode]
            get { return accessRights.ContainsKey(AccountID) && accessRights[AccountID].Contains(DocRightsEnum.RECIPIENT); }
        }

        public bool IsViewer
        {
            [DebuggerNonUserCode]
            get { return accessRights.ContainsKey(AccountID) && accessRights[AccountID].Contains(DocRightsEnum.VIEWER); }
        }

        public bool IsRecipientOrViewer
        {
            [DebuggerNonUserCode]
            get { return IsRecipient || IsViewer; }
        }

        public bool HasAnyRight
        {
            // Not cached: each read asks DocLogic again for the implicit rights of the current
            // account.
            [DebuggerNonUserCode]
            get { return GlobalSettings.Logic.DocLogic.HasImplicitRight(ItemID, AccountID); }
        }

        public bool IsAccessible
        {
            [DebuggerNonUserCode]
            get
            {
                if (isAccessible == null)
                {
                    // Double-checked locking: the outer test avoids the lock once a value exists,
                    // and the inner test stops a thread that waited on the lock from repeating the
                    // search query.
                    lock (locker)
                    {
                        if (isAccessible == null)
                            isAccessible = GlobalSettings.Logic.SearchLogic.IsCrossDataSearchResult(AccountID, ItemID);
                    }
                }

                return (bool)isAccessible;
            }
        }

        public bool IsDraft
        {
            [DebuggerNonUserCode]
            get { return status == StatusEnum.TaskDraft || status == StatusEnum.MeetingDraft || Status == StatusEnum.DecisionDraft; }
        }

        public bool CanView
        {
            [DebuggerNonUserCode]
            get
            {
                // Administrators can always view; drafts are otherwise hidden from recipients,
                // viewers and holders of implicit rights, while IsAccessible grants view even on a
                // draft. The || chain short-circuits, so the implicit-rights and search queries
                // run only when the cheaper checks fail.
                return IsAdmin || (!IsDraft && (IsRecipientOrViewer || HasAnyRight)) || IsAccessible;
            }
        }

        /// <summary>
        /// Duplicates are kept, so a right added twice needs two RemoveAccessRight calls before it
        /// is gone.
        /// </summary>
        public void AddAccessRight(long userID, DocRightsEnum accessRight)
        {
            if (!accessRights.ContainsKey(userID))
                accessRights[userID] = new List<DocRightsEnum>();

            accessRights[userID].Add(accessRight);
        }

        public void RemoveAccessRight(long userID, DocRightsEnum accessRight)
        {
            if (!accessRights.ContainsKey(userID))
                return;

            // List.Remove drops only the first occurrence; an unknown account or an absent right
            // is ignored without error.
            if (accessRights[userID].Contains(accessRight))
                accessRights[userID].Remove(accessRight);
        }

        /// <summary>
        /// Every add or remove marks the cached string dirty, even when Remove finds no such name,
        /// so the next RecipientsAsString read rebuilds it.
        /// </summary>
        public void AddRecipient(string name)
        {
            recipientsAreDirty = true;
            recipients.Add(name);
        }

        public void RemoveRecipient(string name)
        {
            recipientsAreDirty = true;
            recipients.Remove(name);
        }

        public void AddViewer(string name)
        {
            viewersAreDirty = true;
            viewers.Add(name);
        }

        public void RemoveViewer(string name)
        {
            viewersAreDirty = true;
            viewers.Remove(name);
        }
    }
}
