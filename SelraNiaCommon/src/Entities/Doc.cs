/*
 * Wraps one DataRow of a doc table as a business object for tasks, decisions and meetings. It
 * exposes typed column values with defaults for null, lazily built related data, and permission
 * and notification checks evaluated for the current account taken from Entity. The constructor
 * runs InternalInitialize, which caches the DataColumn objects that every column property reads,
 * so that lookup must happen before any getter runs. Related data (principals, settings, rights,
 * custom fields, attachments, activities, parent and child docs) is built on first access under
 * one per-instance lock and then reused; child IDs come from named relations of the row, and
 * objects are fetched from caches. Permission properties chain into each other, so CanEdit,
 * CanAddActivity and CanAddAttachments all end in CanViewDoc, which combines impersonation,
 * administrator rights, delegate privacy and search access.
 */
using System;
using System.Collections.Generic;
using System.Data;

using SelraNia.Common.API;
using SelraNia.Common.Config;
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.StateMachines;
using SelraNia.Common.Types;

namespace SelraNia.Common.Entities
{
	public abstract class Doc : StandAlone
	{

        /// <summary>
        /// Single lock object shared by every lazily built cache in this instance, so two threads
        /// that both find a cache empty still build it only once per instance.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        readonly object locker = new object();

        /// <summary>
        /// Builds the doc over an existing data row. InternalInitialize must run here because every
        /// typed property reads through the column fields it fills, and those fields stay null
        /// until it runs.
        /// </summary>
        internal protected Doc(System.Data.DataRow row) : base(row)
        {
            this.InternalInitialize();
        }

        #region properties

        /// <summary>
        /// Returns the name of the doc's custom template, or the localized name of its doc type
        /// </summary>
        public string TypeName
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // The name is computed once and cached; if GetTypeName yields null (no template
                // name and no resource entry), the lookup repeats on each read.
                if(this.typeName == null)
                    this.typeName = this.GetTypeName();
                
                return typeName;
            }
        }

        public int DetailsTimestamp
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // A null DetailsTStamp column reads as 0.
                if (!this.row.IsNull(this.colDetailsTimestamp)) return (int)this.row[this.colDetailsTimestamp];
                else                                            return 0;
            }
        }

        public long ModifiedBy
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // A null ModifiedBy reads as 0.
                if (!this.row.IsNull(this.colModifiedBy)) return (long)this.row[this.colModifiedBy];
                else                                        return 0;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set { this.row[this.colModifiedBy] = value; }
        }

        public DateTime ModifiedOn
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // A null modification date reads as NULL_DATE, the same sentinel the other date
                // properties use for an unset value.
                if (!this.row.IsNull(this.colModifiedOn)) return (DateTime)this.row[this.colModifiedOn];
                else                                        return NULL_DATE;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set { this.row[this.colModifiedOn] = value; }
        }

        public long From
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // A null or zero FromUser falls back to CreatedBy, so a doc without an explicit
                // sender reports its creator; e.g. FromUser 0 and CreatedBy 42 give 42.
                long retVal = this.row.IsNull(this.colFrom) ? 0 : (long)this.row[this.colFrom];
                if(retVal != 0)
                {
                    return retVal;
                }
                return CreatedBy;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set { this.row[this.colFrom] = value; }
        }



        public SendMailEnum MailOptionKey
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // A null mail option defaults to SendMailEnum.REQUESTED.
                if (!this.row.IsNull(this.colMailOptionKey)) return (SendMailEnum)this.row[this.colMailOptionKey];
                else return SendMailEnum.REQUESTED;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set { this.row[this.colMailOptionKey] = value; }
        }

        public DelegatePrivacyFlags DelegatePrivacy
        {
            // The getter is per viewer: it resolves privacy for the current account through
            // GetDelegatePrivacy. The setter writes the doc-wide DelegatePrivacy column, which
            // CreatorDelegatePrivacy reads back unchanged.
            [System.Diagnostics.DebuggerNonUserCode]
            get { return GetDelegatePrivacy(Entity.AccountID); }
            [System.Diagnostics.DebuggerNonUserCode]
            set { this.row[this.colDelegatePrivacy] = value; }
        }

        public DelegatePrivacyFlags CreatorDelegatePrivacy 
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Raw doc-wide privacy flags as stored on the row, or NONE when null; no
                // per-principal override is applied here.
                if (!this.row.IsNull(this.colDelegatePrivacy)) return (DelegatePrivacyFlags)this.row[this.colDelegatePrivacy];
                else return DelegatePrivacyFlags.NONE;
            }
        }

        public bool Routed
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get { return !this.row.IsNull(this.colRouted) && (bool)this.row[this.colRouted]; }
            [System.Diagnostics.DebuggerNonUserCode]
            set { this.row[this.colRouted] = value; }
        }

        public string Subject
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Text columns return null, not an empty string, when the column is null.
                if (!this.row.IsNull(this.colSubject)) return (string)this.row[this.colSubject];
                else return null;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.row[this.colSubject] = value;
            }
        }

        public string DescriptionText
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                if (!this.row.IsNull(this.colDescriptionText)) return (string)this.row[this.colDescriptionText];
                else return null;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.row[this.colDescriptionText] = value;
            }
        }

        public string DescriptionHtml
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                if (!this.row.IsNull(this.colDescriptionHtml)) return (string)this.row[this.colDescriptionHtml];
                else return null;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.row[this.colDescriptionHtml] = value;
            }
        }

        public string Reference
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // A null column returns null; otherwise the stored value is cast to string.
                if (!this.row.IsNull(this.colReference)) return (string)(this.row[this.colReference] != null ? this.row[this.colReference] : "");
                else return null;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.row[this.colReference] = value;
            }
        }

        public DateTime InitiatorReminder
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                if (!this.row.IsNull(this.colInitiatorReminder)) return (DateTime)this.row[this.colInitiatorReminder];
                else return NULL_DATE;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                // NULL_DATE is stored as DBNull so that the getter maps it back to NULL_DATE; any
                // other date is stored as given.
                this.row[this.colInitiatorReminder] = value == NULL_DATE ? (object)DBNull.Value : value;
            }
        }

        public DateTime PublishedDate
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // A null PublishedDate reads as NULL_DATE.
                if (!this.row.IsNull(this.colPublishedDate)) return (DateTime)this.row[this.colPublishedDate];
                else return NULL_DATE;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                // Stores the value as given; NULL_DATE is not translated to DBNull here, unlike in
                // InitiatorReminder. StartDate behaves the same way.
                this.row[this.colPublishedDate] = value;
            }
        }


        public DateTime StartDate
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                if (!this.row.IsNull(this.colStartDate)) return (DateTime)this.row[this.colStartDate];
                else return NULL_DATE;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.row[this.colStartDate] = value;
            }
        }

        public StatusEnum Status
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get 
            {
                // Any failure while reading the status, such as a DBNull that cannot be unboxed to
                // StatusEnum, is swallowed and reported as StatusEnum.NoStatus.
                var retVal = StatusEnum.NoStatus;
                try
                {
                    retVal =
                        (StatusEnum)row[this.colStatus];
                }
                catch (Exception)
                {
                    retVal = StatusEnum.NoStatus;
                }
                return retVal;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set
            {

                this.row[this.colStatus] = value;
            }
        }

        public long CustomTemplateID
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // 0 means no custom template; GetTypeName, DocMetaData and HasStateMachine all key
                // off this value.
                if (!this.row.IsNull(this.colCustomTemplateID))
                    return (long)this.row[this.colCustomTemplateID];
                else
                    return 0;
            }
        }

        public OptionsFlags Flags
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Null flags read as OptionsFlags.NONE, so HasFlag returns false for every flag.
                if (!this.row.IsNull(this.colFlags))
                    return (OptionsFlags)this.row[this.colFlags];
                else
                    return OptionsFlags.NONE;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.row[this.colFlags] = value;
            }
        }
        public PriorityEnum Priority
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Priority defaults to Normal when the column is null.
                if (!this.row.IsNull(this.colPriority))
                    return (PriorityEnum)this.row[this.colPriority];
                else
                    return PriorityEnum.Normal;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.row[this.colPriority] = value;
            }
        }

        public DocTypeEnum DocType 
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get 
            {
                // There is no null check, so the column must hold a value; unboxing DBNull to
                // DocTypeEnum throws InvalidCastException.
                return (DocTypeEnum)this.row[this.colDocType];
            } 
        }

        public bool HideFromAncestors
        {
            // Null hide flags read as false.
            [System.Diagnostics.DebuggerNonUserCode]
            get { return !row.IsNull(this.colHideFromAncestors) && (bool)this.row[this.colHideFromAncestors];}
            [System.Diagnostics.DebuggerNonUserCode]
            set { this.row[this.colHideFromAncestors] = value; }
        }

        public bool HideFromParentRecipient
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get { return !row.IsNull(this.colHideFromParentRecipient) && (bool)this.row[this.colHideFromParentRecipient];}
            [System.Diagnostics.DebuggerNonUserCode]
            set { this.row[this.colHideFromParentRecipient] = value; }
        }

        public int AttachmentCount
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Counting forces the Attachments list to be built, which resolves each attachment
                // through AttachmentCache.
                if (this.Attachments != null)
                    return this.Attachments.Count;
                return 0;
            }
        }

        public SettingsCollection Properties
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Double-checked lazy parse of the Properties column. The outer test skips the
                // lock once parsing is done, and the inner test stops a second waiting thread from
                // parsing again.
                if (properties == null)
                {
                    lock (this.locker)
                    {
                        if (properties == null)
                        {
                            var value = this.row[this.colProperties];
                            // A null value, a DBNull (whose ToString() is empty) or an empty
                            // string gives an empty SettingsCollection; anything else is parsed
                            // from its string form.
                            if (value == null || value.ToString().Equals(String.Empty))
                            {
                                properties = new SettingsCollection();
                            }
                            else
                            {
                                properties = new SettingsCollection((String)value);
                            }
                        }
                    }
                }

                return properties;
            }
        }

        public DocPrincipalCollection DocPrincipals
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Same lazy pattern as Properties: the collection receives this doc, is created
                // once and is reused for the doc's lifetime, since this class never resets the
                // field. DocSettings, DocCustomFields and DocAccessRights work identically.
                if (this.principals == null)
                {
                    lock (this.locker)
                    {
                        if (this.principals == null)
                        {
                            this.principals = new DocPrincipalCollection(this);
                        }
                    }
                }

                return this.principals;
            }
        }

        public DocSettingsCollection DocSettings
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                if (this.settings == null)
                {
                    lock (this.locker)
                    {
                        if (this.settings == null)
                        {
                            settings = new DocSettingsCollection(this);
                        }
                    }
                }

                return this.settings;
            }
        }

        public DocCustomFieldCollection DocCustomFields
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                if (this.customFields == null)
                {
                    lock (this.locker)
                    {
                        if (this.customFields == null)
                        {
                            this.customFields = new DocCustomFieldCollection(this);
                        }
                    }
                }

                return this.customFields;
            }
        }

        public DocRightCollection DocAccessRights
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                if (this.rights == null)
                {
                    lock (this.locker)
                    {
                        if (this.rights == null)
                        {
                            this.rights = new DocRightCollection(this);
                        }
                    }
                }

                return this.rights;
            }
        }


        public DocStateMetaData DocMetaData
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Metadata is filled once with the counts of activities, attachments, parents and
                // sub docs, plus whether any custom field value applies to the doc as a whole.
                if (!metaDataSet)
                {
                    lock (this.locker)
                    {
                        if (!metaDataSet)
                        {
                            metaDataSet = true;

                            this.metaData.ActivityCount = this.ActivityIDs.Length;
                            // Reading AttachmentCount loads the attachment objects themselves, not
                            // just their IDs.
                            this.metaData.AttachmentCount = this.AttachmentCount;
                            this.metaData.ParentCount = this.ParentDocIDs.Length;
                            this.metaData.SubDocCount = this.ChildDocIDs.Length;
                            // Custom fields are scanned only when the doc uses a custom template.
                            // A field with PrincipalID 0 that holds a non-null value marks a
                            // global value and ends the scan.
                            if (this.CustomTemplateID != 0)
                            {
                                foreach (DocCustomField docField in this.DocCustomFields)
                                {
                                    if (docField.PrincipalID == 0 && !docField.IsNullValue)
                                    {
                                        this.metaData.HasGlobalCustomValue = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                return this.metaData;
            }
        }

        /// <summary>
        /// Completed, cancelled and frozen tasks; cancelled and frozen decisions; rejected,
        /// completed, cancelled and frozen meetings; and sent items count as final. Every other
        /// status, including NoStatus, returns false.
        /// </summary>
        public static bool IsFinalizedStatus(StatusEnum status)
        {
            switch (status)
            {
                case StatusEnum.TaskCompleted:
                case StatusEnum.TaskCancelled:
                case StatusEnum.TaskFrozen:
                case StatusEnum.DecisionCancelled:
                case StatusEnum.DecisionFrozen:
                case StatusEnum.MeetingRejected:
                case StatusEnum.MeetingCompleted:
                case StatusEnum.MeetingCancelled:
                case StatusEnum.MeetingFrozen:
                case StatusEnum.ItemSent:
                    return true;
            }

            return false;

        }

        public abstract bool IsDraft { [System.Diagnostics.DebuggerNonUserCode] get; }
        public abstract bool IsNew { [System.Diagnostics.DebuggerNonUserCode] get; }
        public abstract bool IsFinalized { [System.Diagnostics.DebuggerNonUserCode] get; }
        public abstract bool IsCompleted { [System.Diagnostics.DebuggerNonUserCode] get; }
        public abstract bool CanAddSubDocs { [System.Diagnostics.DebuggerNonUserCode] get; }
        public abstract bool CanAddViewers { [System.Diagnostics.DebuggerNonUserCode] get; }

        /// <summary>
        /// Overdue means the due date is strictly before midnight of today's local date and the
        /// status is not final. For example, a TaskInProgress due yesterday is overdue, one due at
        /// midnight today is not, and a TaskCompleted is never overdue.
        /// </summary>
        public static bool IsOverdue(StatusEnum status, DateTime dueDate)
        {
            return dueDate < DateTime.Today && !IsFinalizedStatus(status);
        }

        /// <summary>
        /// Role checks use the session account from Entity.AccountID and only those rights entries
        /// whose DocID equals this doc.
        /// </summary>
        public bool IsAdmin { [System.Diagnostics.DebuggerNonUserCode] get { return this.HasRight(Entity.AccountID, DocRightsEnum.ADMINISTRATOR); } }
        /// <summary>
        /// From falls back to CreatedBy, so the creator counts as originator when no sender is
        /// stored.
        /// </summary>
        public bool IsOriginator { [System.Diagnostics.DebuggerNonUserCode] get { return this.From == Entity.AccountID; } }
        /// <summary>
        /// An owner either holds the administrator right or is the originator.
        /// </summary>
        public bool IsOwner { [System.Diagnostics.DebuggerNonUserCode] get { return this.IsAdmin || this.IsOriginator; } }

        /// <summary>
        /// Returns true if user is the creator of the doc or one of its delegates, false otherwise
        /// </summary>
        public bool IsCreator { [System.Diagnostics.DebuggerNonUserCode] get { return Entity.AccountID == CreatedBy; } }

        /// <summary>
        /// Every right check scans the whole rights collection for an exact match.
        /// </summary>
        public bool IsRecipient { [System.Diagnostics.DebuggerNonUserCode] get { return this.HasRight(Entity.AccountID, DocRightsEnum.RECIPIENT); } }
        public bool IsViewer { [System.Diagnostics.DebuggerNonUserCode] get { return this.HasRight(Entity.AccountID, DocRightsEnum.VIEWER); } }

        /// <summary>
        /// Either right suffices; both are checked through HasRight.
        /// </summary>
        public bool IsRecipientOrViewer { [System.Diagnostics.DebuggerNonUserCode] get { return this.HasRight(Entity.AccountID, DocRightsEnum.RECIPIENT) || this.HasRight(Entity.AccountID, DocRightsEnum.VIEWER); } }

        /// <summary>
        /// Compares the current account's folder with 101. FolderID returns 100 when the account
        /// has no principal row, so such accounts never count as being in the recycle folder.
        /// </summary>
        public bool IsInRecycleFolder { [System.Diagnostics.DebuggerNonUserCode] get { return this.FolderID(Entity.AccountID) == 101; } }

        public bool HasAnyRight
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Delegates to the doc logic layer. CanViewDoc uses this when the account holds
                // neither a recipient nor a viewer right on this doc.
                return GlobalSettings.Logic.DocLogic.HasImplicitRight(this.EntityID, Entity.AccountID);
            }
        }

        public bool IsAccessible
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Asks the search logic whether this doc appears in cross-data search results for
                // the current account; CanViewDoc falls back to this answer when its direct checks
                // do not grant access.
                return GlobalSettings.Logic.SearchLogic.IsCrossDataSearchResult(Entity.AccountID, this.EntityID);
            }
        }


        #region Convenience Properties

        /// <summary>
        /// The base class never reports pending approval; CanMoveToRecycle reads this, so a
        /// subclass that overrides it widens when a doc can be recycled.
        /// </summary>
        public virtual bool IsStatusPendingApproval { [System.Diagnostics.DebuggerNonUserCode] get { return false; } }

        /// <summary>
        /// Returns a list with all IDs of the principals having recipient role on this document.
        /// </summary>
        public Int64[] Recipients
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                if (this.recipientIDs == null)
                {
                    lock (this.locker)
                    {
                        if (this.recipientIDs == null)
                        {
                            // Built once from the rights collection, ordered by sort index; this
                            // class never resets the cached array. Viewers follows the same
                            // pattern with the viewer role.
                            this.recipientIDs = this.DocUsers(DocRightsEnum.RECIPIENT);
                        }
                    }
                }

                return this.recipientIDs;
            }
        }

        /// <summary>
        /// Returns a list with all IDs of the principals having viewer role on this document.
        /// </summary>
        public Int64[] Viewers
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                if (this.viewerIDs == null)
                {
                    lock (this.locker)
                    {
                        if (this.viewerIDs == null)
                        {
                            this.viewerIDs = this.DocUsers(DocRightsEnum.VIEWER);
                        }
                    }
                }

                return this.viewerIDs;
            }
        }
        #endregion

        public Int64[] ParentDocIDs
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                if (this.parentDocIDs == null)
                {
                    lock (this.locker)
                    {
                        // IDs come from the child rows of the named relation on this row; an empty
                        // relation yields a shared empty array, never null. ActivityIDs and
                        // ChildDocIDs work the same way with their own relations.
                        if (this.parentDocIDs == null)
                            this.parentDocIDs = getChildIDs("ABDocsV_DocParents");
                    }
                }

                return this.parentDocIDs;
            }
        }

        public Int64[] ActivityIDs
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                if (this.activityIDs == null)
                {
                    lock (this.locker)
                    {
                        if (this.activityIDs == null)
                            this.activityIDs = getChildIDs("ABDocsV_DocActivities");
                    }
                }
                return this.activityIDs;
            }
        }

        public Int64[] ChildDocIDs
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                if (this.childDocIDs == null)
                {
                    lock (this.locker)
                    {
                        if (this.childDocIDs == null)
                            this.childDocIDs = getChildIDs("ABDocsV_DocChildren");
                    }
                }
                return this.childDocIDs;
            }
        }

        #endregion

        #region can*

        public virtual bool CanPublish 
        { 
            [System.Diagnostics.DebuggerNonUserCode]
            get
            { 
                // Only administrators may publish, and only while the doc is in one of the three
                // draft statuses.
                if (!IsAdmin)
                    return false;
                
                switch(Status)
                {
                    case StatusEnum.DecisionDraft:
                    case StatusEnum.MeetingDraft:
                    case StatusEnum.TaskDraft:
                        return true;
                }

                return false; 
            } 
        }

        public virtual bool CanDelete
        {
            // The base class allows deletion unconditionally.
            [System.Diagnostics.DebuggerNonUserCode]
            get { return true; }
        }

        public virtual bool CanEdit   
        {
            // In the base class, editing equals viewing. CanAddActivity and CanAddAttachments both
            // follow CanEdit, so overriding CanEdit in a subclass changes all three.
            [System.Diagnostics.DebuggerNonUserCode]
            get { return this.CanViewDoc; }
        }
        public virtual bool CanAddActivity 
        { 
            [System.Diagnostics.DebuggerNonUserCode]
            get { return this.CanEdit; }
        }
        public virtual bool CanAddAttachments 
        { 
            [System.Diagnostics.DebuggerNonUserCode]
            get { return this.CanEdit; }
        }
        public virtual bool CanForward
        { 
            // The workflow actions from here down to CanReopen default to false in the base class.
            [System.Diagnostics.DebuggerNonUserCode]
            get { return false; }
        }
        public virtual bool CanReject 
        { 
            [System.Diagnostics.DebuggerNonUserCode]
            get { return false; }
        }
        public virtual bool CanComplete 
        { 
            [System.Diagnostics.DebuggerNonUserCode]
            get { return false; }
        }
        public virtual bool CanCancel 
        { 
            [System.Diagnostics.DebuggerNonUserCode]
            get { return false; }
        }
        public virtual bool CanUnreject 
        { 
            [System.Diagnostics.DebuggerNonUserCode]
            get { return false; }
        }
        public virtual bool CanReopen
        { 
            [System.Diagnostics.DebuggerNonUserCode]
            get { return false; }
        }

        public virtual bool CanMoveToRecycle 
        { 
            [System.Diagnostics.DebuggerNonUserCode]
            get 
            {
                // With a state machine attached, the only condition is that the doc is not already
                // in the recycle folder. Otherwise the doc must also be a draft, final or pending
                // approval, or the current account must be a viewer.
                if (this.HasStateMachine)
                {
                    return !this.IsInRecycleFolder;
                }

                return !this.IsInRecycleFolder &&
                        (this.IsDraft ||
                        this.IsFinalized ||
                        this.IsStatusPendingApproval ||
                        this.IsViewer);
            }
        }
        public virtual bool CanRestore    
        { 
            // Restore is offered exactly when the current account's folder is the recycle folder.
            [System.Diagnostics.DebuggerNonUserCode]
            get { return this.IsInRecycleFolder; }
        }

        public bool CanViewDoc
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Impersonated sessions can view every doc.
                if (Entity.SessionInfo.Impersonate)
                {
                    return true;
                }
                else if (IsAdmin && !this.HideFromCurrentDelegate) 
                {
                    // An administrator sees the doc unless the session is a delegate and the
                    // administrator's effective privacy hides the doc from delegates.
                    return true;
                }
                else if (IsDraft ||
                         (!IsRecipientOrViewer && 
                          !HasAnyRight) ||
                          this.HideFromCurrentRecipientDelegate )
                {
                    // Three cases are visible only if the search logic reports the doc as
                    // accessible: drafts, docs where the account has neither a recipient/viewer
                    // right nor an implicit right, and docs hidden from the current recipient's
                    // delegate. All remaining cases are visible.
                    return IsAccessible;
                }
                return true;
            }
        }

        /// <summary>
        /// Returns true if the user can freeze, false otherwise
        /// </summary>
        public virtual bool CanFreeze
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Freezing requires an administrator and a task that is new, started or in
                // progress.
                return IsAdmin && (
                        Status == StatusEnum.TaskStarted ||
                        Status == StatusEnum.TaskInProgress || 
                        Status == StatusEnum.TaskStarted ||
                        Status == StatusEnum.TaskNew);
            }
        }

        /// <summary>
        /// Returns true if the user can start, false otherwise
        /// </summary>
        public virtual bool CanStart
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // The base class never offers starting.
                return false; 
            }
        }
        #endregion

        /// <summary>
        /// List of child Attachments for this doc. 
        /// Doc attachments should be blind! There is no need to examine the child rows
        /// in the dataset, getting a blind list of attachment ids from the Attachment
        /// relation and forcing SelraNia to fetch all Attachments from the 
        /// database if they don't exist in cache at the moment. Please do NOT change this!  
        /// </summary>
        public List<Attachment> Attachments
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                if (this.attachments == null)
                {
                    lock (this.locker)
                    {
                        if (this.attachments == null)
                        {
                            // Attachment IDs are read from the relation rows only, and the objects
                            // are resolved through AttachmentCache.GetAttachments.
                            long[] attIDs = this.getChildIDs("ABDocsV_DocAttachments");

                            this.attachments = AttachmentCache.GetAttachments(attIDs);
                        }
                    }
                }

                return this.attachments;
            }
        }

        /// <summary>
        /// List of child Activities for this doc. 
        /// Doc activities should be blind! There is no need to examine the child rows
        /// in the dataset, getting a blind list of activity ids from the activity
        /// relation and forcing SelraNia to fetch all Activities from the database if 
        /// they don't exist in cache at the moment. Please do NOT change this!  
        /// </summary>
        public List<Activity> Activities
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                if (this.activities == null)
                {
                    lock (this.locker)
                    {
                        if (this.activities == null)
                        {
                            // Reads the activity relation again rather than reusing ActivityIDs,
                            // then resolves the objects through ActivityCache.
                            long[] actIDs = this.getChildIDs("ABDocsV_DocActivities");

                            this.activities = ActivityCache.GetActivities(actIDs);
                        }
                    }
                }

                return this.activities;
            }
        }


        /// <summary>
        /// List of parent Doc objects for this doc object. 
        /// Doc parents should be blind! There is no need to examine the child rows
        /// in the dataset, getting a blind list of doc ids from the doc
        /// relation and forcing SelraNia to fetch all Docs from the database if 
        /// they don't exist in cache at the moment. Please do NOT change this!  
        /// </summary>
        public List<Doc> ParentDocs
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                if (this.parentDocs == null)
                {
                    lock (this.locker)
                    {
                        if (this.parentDocs == null)
                        {
                            // Parent docs are resolved through DocCache from ParentDocIDs, so the
                            // ID array and the object list are cached separately; ChildDocs does
                            // the same with ChildDocIDs.
                            this.parentDocs = DocCache.GetDocs(this.ParentDocIDs);
                        }
                    }
                }

                return this.parentDocs;
            }
        }

        /// <summary>
        /// List of child Doc objects for this doc. 
        /// Doc doces should be blind! There is no need to examine the child rows
        /// in the dataset, getting a blind list of doc ids from the doc
        /// relation and forcing SelraNia to fetch all Docs from the database if 
        /// they don't exist in cache at the moment. Please do NOT change this!  
        /// </summary>
        public List<Doc> ChildDocs
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get 
            {
                if (this.childDocs == null)
                {
                    lock (this.locker)
                    {
                        if (this.childDocs == null)
                        {
                            this.childDocs = DocCache.GetDocs(this.ChildDocIDs);
                        }
                    }
                }

                return this.childDocs; 
            }
        }

        /// <summary>
        /// A convenience property: Returns the current user's reminder date. If the entry doesn't
        /// exist in the database then it returns NULL_DATE.
        /// CAUTION!! This is the user's own reminder, which he/she SETS OBVIOUSLY AS THE INITIATOR OF THE
        /// ACTION, not the one who gets the reminder.
        /// </summary>           
        public DateTime InitiatorReminderUtc
        {
            get
            {
                var retVal = NULL_DATE;
                // Looks up the settings entry for the logged-in user acting for the current
                // account; a missing entry leaves NULL_DATE.
                if (this.DocSettings[Entity.UserID, Entity.AccountID] != null)
                {
                    retVal = this.DocSettings[Entity.UserID, Entity.AccountID].Reminder;
                }

                // Only real dates are shifted by Entity.CurrentUtcOffset, so NULL_DATE comes back
                // untouched and callers can still detect that no reminder exists. For example, an
                // offset of +02:00 turns 10:00 into 12:00.
                if (!Entity.IsNullDate(retVal))
                {
                    retVal = retVal.Add(Entity.CurrentUtcOffset);
                }
                return retVal;
                

            }
        }

        /// <summary>
        /// A convenience property: Returns the current user's reminder date. If the entry doesn't
        /// exist in the database then it returns NULL_DATE.
        /// CAUTION!!This is the one who receives reminders set by the Action initiator. Do not
        /// mix it up with the InitiatorReminder!!!
        /// </summary>           
        public DateTime RecipientReminderUtc
        {
            get
            {
                var retVal = NULL_DATE;
                // Administrators read the doc-level entry keyed (0, 0) when it exists. If that
                // entry is missing, or the user is not an administrator, the current user's own
                // settings entry is used instead.
                if (this.IsAdmin && this.DocSettings[0, 0] != null)
                {
                    retVal = this.DocSettings[0, 0].Reminder;
                }
                else
                {
                    if (this.DocSettings.CurrentUserSettings != null)
                    {
                        retVal = this.DocSettings.CurrentUserSettings.Reminder;
                    }
                }

                if (!Entity.IsNullDate(retVal))
                {
                    retVal = retVal.Add(Entity.CurrentUtcOffset);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Returns the docs calendar ScheduledTo entry as a UTC datetime
        /// </summary>
        public DateTime ScheduledToUtc
        {
            get
            {
                var scheduledTo = DateTime.Now;

                // ScheduledTo comes from the entry for the logged-in user acting for the current
                // account, or is NULL_DATE when there is no such entry.
                scheduledTo = this.DocSettings[Entity.UserID, Entity.AccountID] != null ?
                              this.DocSettings[Entity.UserID, Entity.AccountID].ScheduledTo : NULL_DATE;

                if (!Entity.IsNullDate(scheduledTo))
                {
                    scheduledTo = scheduledTo.Add(Entity.CurrentUtcOffset);
                }
                return scheduledTo;
            }
        }

        /// <summary>
        /// A convenience property: Returns the calendar reference. If the entry doesn't
        /// exist in the database then it returns string.empty.
        /// </summary>           
        public string CalendarReference
        {
            get
            {
                string calendarNr = string.Empty;

                // The result stays an empty string when the user/account entry does not exist.
                if (this.DocSettings[Entity.UserID, Entity.AccountID] != null)
                {
                    calendarNr = this.DocSettings[Entity.UserID, Entity.AccountID].CalendarReference;
                }
                return calendarNr;
            }
        }


        /// <summary>
        /// Returns ids, subject and status for sub documents
        /// </summary>
        public System.Collections.Generic.ICollection<ItemBriefInfo> SubItemsBriefInfo
        {
            get
            {
                if (this.subItems == null)
                {
                    lock (this.locker)
                    {
                        if (this.subItems == null)
                        {
                            // Fetches brief info for all child docs in one call, then orders it by
                            // the ordinals stored in the DocChildren rows; the ordered collection
                            // is cached.
                            ICollection<ItemBriefInfo> items
                                                        = GlobalSettings.Logic.DocLogic.GetItemsBreifInfo(this.ChildDocIDs);
                             this.subItems
                                                        = OrderSubItems(this, items);
                        }
                    }
                }

                return this.subItems;
            }
        }

        public bool HasStateMachine 
        { 
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Loads the machine for the custom template on every call; the doc counts as
                // having one unless the factory returns an EmptyStateMachine.
                return !(StateMachineFactory.LoadMachine(CustomTemplateID) is EmptyStateMachine);
            }
        }

        public EntityState State { 
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Each read builds a new EntityState from the template's machine, the doc status
                // and the current account's per-user status, so it reflects the row at the time of
                // the call.
                return new EntityState(StateMachineFactory.LoadMachine(CustomTemplateID), Status, UserStatus(Entity.AccountID));
            } 
        }

        public bool HasCreatorAdminRight
        {
            get
            {
                // The setting is read once per doc without locking, so concurrent first reads may
                // each query it. If reading throws, the error is logged and false is cached, and
                // the read is not retried for this instance.
                if (!hasCreatorAdminRight.HasValue)
                {
                    try { hasCreatorAdminRight = GetHasCreatorAdminRight(); }
                    catch (Exception ex)
                    {
                        hasCreatorAdminRight = false;
                        Log.GetLog().Error("Failed to get HasCreatorAdminRight flag. Default value will be used.", ex);
                    }
                }

                return hasCreatorAdminRight.Value;
            }
        }

        /// <summary>
        /// Returns true actual user has doc as hidden from his delegates
        /// </summary>
        public bool HideFromDelegates
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Evaluates the privacy of the current account, so the answer depends on whether
                // that account is the creator, a principal with its own choice, or neither.
                return IsHiddenFromDelegates(Entity.AccountID);
            }
        }

        /// <summary>
        /// Returns true actual user has doc as hidden to his recipients delegates
        /// </summary>
        public bool HideFromRecipientsDelegates
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return IsHiddenFromRecipientsDelegates(Entity.AccountID);
            }
        }

        /// <summary>
        /// Returns true if current user is delegate for administrator, and administrator has doc hidden from delegates
        /// </summary>
        public bool HideFromCurrentDelegate
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // True only for a delegate session on an administrator account whose effective
                // privacy hides the doc from delegates; CanViewDoc then withholds the
                // administrator shortcut.
                return IsAdmin && Entity.SessionInfo.IsDelegate && HideFromDelegates;
            }
        }

        /// <summary>
        /// Returns true if current user is delegate for recipient, and recipient has doc hidden from his delegates
        /// </summary>
        public bool HideFromCurrentRecipientDelegate
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // The matching check for recipients and viewers. A delegate session on such an
                // account counts as hidden when the recipients-delegates flag is set, which sends
                // CanViewDoc to the search-access check.
                return IsRecipientOrViewer && Entity.SessionInfo.IsDelegate && HideFromRecipientsDelegates;
            }
        }

        #region properties get/set wrappers

        public string GetProperty(string section, string key)
        {
            // Returns null when the section lacks the key; the typed overloads below return the
            // supplied default instead.
            if (Properties[section].ContainsKey(key))
            {
                return Properties[section][key];   
            }

            return null;
        }

        public string GetProperty(string section, string key, string defaultValue)
        {
            return Properties[section].AsString(key, defaultValue);
        }

        public int GetProperty(string section, string key, int defaultValue)
        {
            return Properties[section].AsInt(key, defaultValue);
        }

        public long GetProperty(string section, string key, long defaultValue)
        {
            return Properties[section].AsLong(key, defaultValue);
        }

        public bool GetProperty(string section, string key, bool defaultValue)
        {
            return Properties[section].AsBool(key, defaultValue);
        }

        /// <summary>
        /// Changes only the parsed Properties collection; nothing in this class writes it back to
        /// the Properties column.
        /// </summary>
        public void SetProperty(string section, string key, object value)
        {
            Properties[section].Set(key, value);
        }
        #endregion

        #region DocParentByID(long parentID)

        public Doc DocParentByID(long parentID)
        {
            // Linear scan of the parent docs, which loads all of them on first use; returns null
            // when parentID is not a parent.
            foreach (Doc parentDoc in ParentDocs)
            {
                if (parentDoc.EntityID == parentID)
                {
                    return parentDoc;
                }
            }

            return null;

        }

        #endregion

        #region Helper static methods

        /// <summary>
        ///  Returns true if the given DocTypeEnum is a meeting type, false otherwise
        /// </summary>
        public static bool isMeeting(DocTypeEnum docType)
        {
            return docType == DocTypeEnum.Meeting;
        }

        /// <summary>
        ///  Returns true if the given DocTypeEnum is a decision type, false otherwise
        /// </summary>
        public static bool isDecision(DocTypeEnum docType)
        {
            return docType == DocTypeEnum.Decision;
        }

        /// <summary>
        ///  Returns true if the given DocTypeEnum is a task type, false otherwise
        /// </summary>
        public static bool isTask(DocTypeEnum docType)
        {
            return docType == DocTypeEnum.Task;
        }
        #endregion Helper static methods

        /// <summary>
        /// Used in meetings and lefr empty for the other two types (task, decision)
        /// </summary>
        public bool IsQuickDoc()
        {
            // Only meetings can be quick docs; tasks and decisions return false.
            if (this.DocType != DocTypeEnum.Meeting)
                return false;

            if (this.Attachments == null)
                return false;

            // Any attachment whose type maps to the ActionDoc context disqualifies the meeting, so
            // a meeting with no attachments counts as a quick doc.
            foreach (Attachment att in this.Attachments)
            {
                if (AttachmentInfo.GetContext(att.AttachType) == AttachmentContextEnum.ActionDoc)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns all IDs of the principals having the given role for this document.
        /// </summary>
        public Int64[] DocUsers(DocRightsEnum role)
        {
            // Sort indexes are stored as doubles so that two principals with the same SortIndex
            // can both be kept, the later one slotted just after the earlier. SortedDictionary
            // then yields the IDs in sort order.
            var sortedPrincipals = new SortedDictionary<double, Int64>();
            foreach (DocRight dr in this.DocAccessRights)
            {
                if (dr.AccessRight == role)
                {
                    // Only rights for this doc itself count; entries whose DocID names another doc
                    // are skipped.
                    if (dr.DocID == this.EntityID)
                    {
                        // For example, rights with SortIndex 2, 2 and 1 become keys 2, 2 +
                        // 1/Int32.MaxValue and 1. The output is the index-1 principal, then the
                        // two index-2 principals in the order they were met.
                        var index = sortedPrincipals.ContainsKey(dr.SortIndex) ? this.getNextSortIndex(sortedPrincipals, dr.SortIndex) : dr.SortIndex;
                        sortedPrincipals.Add(index, dr.PrincipalID);
                    }
                }
            }

            // The values are copied in ascending key order into a fresh array.
            Int64[] retVal = new Int64[sortedPrincipals.Values.Count];
            sortedPrincipals.Values.CopyTo(retVal, 0);

            return retVal;
        }

        public bool HasRight(Int64 principalID, DocRightsEnum right)
        {
            foreach (DocRight docRight in this.DocAccessRights)
            {
                // A right counts only on an exact match of right, principal and this doc's ID; no
                // hierarchy between rights is applied here.
                if (docRight.AccessRight == right && docRight.PrincipalID == principalID && docRight.DocID == this.EntityID)
                {
                    return true;
                }
            }

            return false;
        }

        public DocPrincipal DocPrincipalForUser(Int64 principalID)
        {
            // Returns the first principal row for the ID, or null. FolderID, UserStatus,
            // UserStatusDate and GetDelegatePrivacy each have their own fallback for the null
            // case.
            foreach (DocPrincipal docPrincipal in this.DocPrincipals)
            {
                if (docPrincipal.PrincipalID == principalID)
                {
                    return docPrincipal;
                }
            }

            return null;
        }


        public DocRight GetAccessRight(Int64 principalID)
        {
            // Returns the first rights entry for the principal in collection order. Unlike
            // HasRight it does not compare DocID, and when a principal has several rights only the
            // first is seen.
            foreach (DocRight docRight in this.DocAccessRights)
            {
                if (docRight.PrincipalID == principalID)
                {
                    return docRight;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns access right of current user for this doc
        /// </summary>
        public DocRightsEnum AccessRight
        {
            get
            {
                var retVal = GetAccessRight(Entity.AccountID);
                // Returns NONE when the current account has no rights entry.
                if (retVal != null)
                {
                    return retVal.AccessRight;
                }
                return DocRightsEnum.NONE;
            }
        }

        public DocCustomField DocCustomFieldForUserAndField(Int64 principalID, Int64 fieldID)
        {
            // Returns the first entry that matches both principal and field, or null.
            foreach (DocCustomField docCustomField in this.DocCustomFields)
            {
                if (docCustomField.PrincipalID == principalID && docCustomField.FieldID == fieldID)
                {
                    return docCustomField;
                }
            }
            return null;

        }

        public long FolderID(long principalID)
        {
            DocPrincipal dp = this.DocPrincipalForUser(principalID);
            if (dp == null)
            {
                // Returns 100 when the principal has no row on this doc.
                return 100;
            }

            return dp.FolderID;
        }

        public StatusEnum UserStatus(long principalID)
        {
            DocPrincipal dp = this.DocPrincipalForUser(principalID);
            // A per-user status of zero or below means none is set, so the doc-wide status is
            // used.
            if (dp == null || dp.UserStatus <= 0)
            {
                return this.Status;
            }
            return dp.UserStatus;
        }

        public DateTime UserStatusDate(long principalID)
        {
            DocPrincipal dp = this.DocPrincipalForUser(principalID);
            if (dp != null)
            {
                return dp.StatusDate;
            }

            // Returns NULL_DATE when the principal has no row.
            return NULL_DATE;
        }

        public DateTime UserScheduledToDate(long principalID)
        {
            // The logged-in user comes from the thread's session here, not from Entity.
            long userID = CommonSessionInfo.GetThreadSession().UserID;

            DateTime retVal = NULL_DATE;
            try
            {
                // First tries the settings entry for the logged-in user acting for principalID and
                // shifts it by Entity.CurrentUtcOffset; any exception is logged at debug level and
                // leaves NULL_DATE.
                retVal = this.DocSettings.RequireDocSettings(userID, principalID) != null ?
                         this.DocSettings.RequireDocSettings(userID, principalID).ScheduledTo.
                                            Add(Entity.CurrentUtcOffset) : NULL_DATE;
            }
            catch (Exception ex)
            {
                Log.GetLog().Debug(string.Format("Failed to get UserScheduledToDate for user {0} and delegate {1}. Default value will be used.", userID, principalID), ex);
            }

            try
            {
                // If the first lookup gave NULL_DATE, the principal's own entry (principalID,
                // principalID) is tried the same way; if both fail, the result stays NULL_DATE.
                if (retVal == NULL_DATE)
                {
                    retVal = this.DocSettings.RequireDocSettings(principalID, principalID) != null ?
                             this.DocSettings.RequireDocSettings(principalID, principalID).ScheduledTo.
                                 Add(Entity.CurrentUtcOffset) : NULL_DATE;
                }
            }
            catch (Exception ex)
            {
                Log.GetLog().Debug(string.Format("Failed to get UserScheduledToDate for user {0} and delegate {1}. Default value will be used.", principalID, principalID), ex);
            }

            return retVal;
        }



        public bool HasNotifyOption(Principal delegateUser, Principal account, SelraNia.Common.Types.NotificationOptionsEnum notificationOption, bool asCC)
        {
            // When the two arguments are the same Principal object, the single-account overload is
            // used, so a user acting for themself skips the delegation check.
            if (delegateUser == account)
            {
                return this.HasNotifyOption(account, notificationOption, asCC);
            }

            // The account must have granted delegateUser a right; without one, the call throws
            // LogicException with ILLEGAL_ACCOUNT_DELEGATE_STATE.
            PrincipalRight right = account.GetRightData(delegateUser.EntityID);
            if (right == null)
            {
                throw new LogicException(string.Format(SelraNia.Shared.Resources.Messages.Errors.WarningNotDelegate, delegateUser.EntityID, account.EntityID), ServerErrorCodes.ILLEGAL_ACCOUNT_DELEGATE_STATE);
            }

            long docAccountID = delegateUser.EntityID;
            // A doc-level setting for the delegate acting for the account overrides everything
            // below when it holds True or False; NA falls through.
            DocSetting setting = this.DocSettings[docAccountID, account.EntityID];
            if (setting != null)
            {
                TriStateBool val = setting.GetNotifyValue(notificationOption);
                if (val != TriStateBool.NA)
                {
                    return val ==  TriStateBool.True;
                }
            }


            // For CC delivery the delegate must also have the AS_CC option, resolved the same way
            // as the requested option.
            if (asCC && !this.hasDirectNotifyOption(NotificationOptionsEnum.AS_CC, delegateUser, right))
            {
                return false;
            }

            return this.hasDirectNotifyOption(notificationOption, delegateUser, right);
        }

        public bool HasNotifyOption(Principal account, SelraNia.Common.Types.NotificationOptionsEnum notificationOption, bool asCC)
        {
            // Reads the account's own settings entry; a True or False value there decides
            // directly.
            DocSetting ds = this.DocSettings.RequireDocSettings(account.EntityID, account.EntityID);
            TriStateBool val = ds.GetNotifyValue(notificationOption);
            if (val != TriStateBool.NA)
            {
                return val == TriStateBool.True;
            }

            // For CC delivery the account must allow CC notifications; otherwise the answer is the
            // account's default for the option.
            if (asCC & !account.NotifyAsCC)
            {
                return false;
            }
            return account.HasNotifyValue(notificationOption);
        }

        public bool HasFlag(OptionsFlags flag)
        {
            // True when any bit of flag is set, so a combined mask matches even if only one of its
            // bits is present.
            return (Flags & flag) != 0;
        }

        /// <summary>
        /// Returns a list of activities, count defined by arg. If args are -1, returns ALL
        /// </summary>
        /// <param name="lastActivityID">last activity id</param>
        /// <param name="activityCount">activity billboard count</param>
        public List<Activity> GetLatestActivities(long lastActivityID, int activityCount, bool responseOnly, bool ensureResponse)
        { 
            // This overload discards the paging counts.
            int pagerCurr;
            int pagerMax;

            return this.GetLatestActivities(lastActivityID, activityCount, 
                                            responseOnly, ensureResponse,
                                            out pagerCurr, out pagerMax);
        }

        /// <summary>
        /// Returns a list of activities, count defined by arg. If args are -1, returns ALL
        /// </summary>
        public List<Activity> GetLatestActivities(long lastActivityID, 
                                                  int activityCount, 
                                                  out int currentActivities,
                                                  out int totalActivities)
        {
            // Same as the full overload with responseOnly and ensureResponse both false.
            return GetLatestActivities(lastActivityID, activityCount, false, false, out currentActivities, out totalActivities); 
        }


        public List<Activity> GetLatestActivities(long lastActivityID, 
                                                  int activityCount,
                                                  bool responseOnly, bool ensureResponse,
                                                  out int currentActivities,
                                                  out int totalActivities)
        {
            // -1 means no limit for either argument.
            if (lastActivityID == -1)
                lastActivityID = Int64.MaxValue;
            if (activityCount == -1)
                activityCount = Int32.MaxValue;

            // Both counts stay -1 unless the trimming branch runs.
            currentActivities = -1;
            totalActivities = -1;

            // In response-only mode just User activities are kept. Otherwise the whole list is
            // copied, so the removal below never touches the cached Activities list.
            var actList = responseOnly ? 
                            Activities.FindAll(delegate(Activity x) { return x.ActivityType == ActivityTypeEnum.User; })
                          : new List<Activity>(Activities);

            // Types listed in ActivityTypeList.Exclude are dropped in both modes.
            actList.RemoveAll(delegate(Activity x) { return ActivityTypeList.Exclude.Contains(x.ActivityType); });

            //Trim
            if (activityCount < Int32.MaxValue && Activities.Count > activityCount)
            {
                // Trimming runs only when a real limit was given and the unfiltered Activities
                // count exceeds it; only this branch applies lastActivityID, keeping activities
                // whose ID is at most that value.
                var acts = new List<Activity>();

                int joinIndex = -1;

                foreach (var act in actList)
                {
                    if (act.EntityID <= lastActivityID)
                        acts.Add(act);
                }

                SortActivities(ref acts);

                // Counting works by transaction: consecutive activities that share a TransactionID
                // form one group, and each group counts once towards activityCount.
                Int64 lastTransID = 0;
                long currTransNeg = 0;
                int ts = 0;
                for (int i = 0; i < acts.Count; i++)
                {
                    // A TransactionID of 0 gets a fresh negative number, so each such activity
                    // forms its own group. Because lastTransID starts at 0 and no transID is 0,
                    // the first activity always opens group 1.
                    var transID = acts[i].TransactionID == 0 ?
                                  --currTransNeg :
                                  acts[i].TransactionID;

                    if (transID != lastTransID)
                    {
                        lastTransID = transID;
                        ts++;
                    }

                    // The cut falls at the first item of group activityCount + 1. For example,
                    // with limit 2 and transaction IDs 7, 7, 0, 5, 0 the groups are 1, 1, 2, 3, 4.
                    // At index 3 ts becomes 3, so the cut is at 3: three activities are returned,
                    // currentActivities is 2 and totalActivities is 4.
                    if (joinIndex == -1 && ts > activityCount)
                    {
                        // In ensureResponse mode (not response-only), the cut is postponed while
                        // the items up to and including this one hold fewer User activities than
                        // the limit. The test repeats for each later item until enough responses
                        // are included.
                        var canEnsureResponse = !responseOnly && 
                                                ensureResponse && 
                                                acts.GetRange(0, i+1).FindAll(delegate(Activity x) { return x.ActivityType == ActivityTypeEnum.User; }).Count < activityCount;
                        if (!canEnsureResponse)
                        {
                            // With ensureResponse the current item is kept and the cut follows it;
                            // otherwise the cut starts at the current item, leaving exactly
                            // activityCount groups.
                            joinIndex = !responseOnly && ensureResponse ? 
                                         i + 1 : 
                                         i;
                        }
                        // Records the number of complete groups before the cut, and keeps updating
                        // it while the cut is postponed.
                        currentActivities = ts - 1;
                    }
                }

                if (joinIndex >= 0)
                {
                    // Drops everything from the cut to the end; when no cut was set, every
                    // matching activity is returned.
                    acts.RemoveRange(joinIndex, acts.Count - (joinIndex));
                }

                // A value of 0 (limit 0, cut at the first group) is replaced by the total group
                // count; when no group exceeded the limit, the value remains -1.
                currentActivities = currentActivities == 0 ? ts : currentActivities;
                totalActivities = ts;

                return acts;
            }
                

            // Without trimming, the filtered list is returned in full, sorted the same way, and
            // lastActivityID is not applied.
            SortActivities(ref actList);

            return actList;
        }

        private void SortActivities(ref List<Activity> activities)
        {
            activities.Sort(); //uses CompareTo
            // Reversing the ascending Activity.CompareTo order puts the highest-ranked activities
            // first, which the trimming loop relies on when it keeps the leading groups.
            activities.Reverse();
        }


        public EntityState GetNextState(ActionName actionName)
        {
            // The next state depends on the current account's access right as well as on the
            // action.
            return this.State.GetNextState(actionName, this.AccessRight);
        }


        /// <summary>
        /// Find and return an entity's ordinal from a DocChildren row.
        /// </summary>
        /// <param name="childID">Child ID to lookup</param>
        public int GetChildOrdinal(Int64 childID)
        {
            DocDataSet DS;
            DocDataSet.V_DocChildrenRow row;

            // The row's table must belong to a DocDataSet; the cast throws otherwise.
            DS = (DocDataSet)this.row.Table.DataSet;
            row = DS.V_DocChildren.FindByDocIDChildID(this.EntityID, childID);

            // Throws when this doc has no DocChildren row for childID; a row with a null ordinal
            // gives 0.
            if (row == null)
                throw new Exception("Child #" + childID + " not found.");

            if (!row.IsOrdinalNull())
                return row.Ordinal;

            return 0;
        }


        /// <summary>
        /// Sorts relative items based on sub documents ordinals
        /// </summary>
        public static ICollection<ItemBriefInfo> OrderSubItems(Doc parentDoc, ICollection<ItemBriefInfo> unsortedSubItems)
        {
            // Sub items are keyed by ordinal, so the sorted dictionary returns them in ordinal
            // order.
            SortedDictionary<int, ItemBriefInfo> children = new SortedDictionary<int, ItemBriefInfo>();
            // Tracks the highest ordinal placed so far, starting at 0.
            int lastOrdinal = 0;

            foreach (ItemBriefInfo subItem in unsortedSubItems)
            {
                int ordinal = parentDoc.GetChildOrdinal(subItem.ItemID);

                // A duplicate ordinal is moved to one past the highest ordinal seen so far. For
                // example, ordinals 0, 2, 2, 0 become keys 0, 2, 3, 4, in that order.
                if (children.ContainsKey(ordinal))
                    ordinal = ++lastOrdinal;
                else if (ordinal > lastOrdinal)
                    lastOrdinal = ordinal;

                children.Add(ordinal, subItem);
            }

            // Returns the dictionary's value collection, which SubItemsBriefInfo caches.
            return children.Values;
        }

        /// <summary>
        /// Returns doc privacy flags, considering global and current user privacy options
        /// </summary>
        public DelegatePrivacyFlags GetDelegatePrivacy(long principalID)
        {
            // Doc-wide flags, or NONE when the column is null.
            DelegatePrivacyFlags globalPrivacy = row.IsNull(this.colDelegatePrivacy) ? DelegatePrivacyFlags.NONE : (DelegatePrivacyFlags)this.row[this.colDelegatePrivacy];
            
            // The creator gets the doc-wide flags unchanged, even if a principal row exists for
            // them.
            if(CreatedBy == principalID)
            {
                //logged in user is creator - global flags are enough.
                return globalPrivacy;
            }

            DocPrincipal principal = DocPrincipalForUser(principalID);
            // A principal without a row on this doc gets no privacy flags at all, not the doc-wide
            // ones.
            if(principal == null)
            {
                return DelegatePrivacyFlags.NONE;
            }

            TriStateBool userHideFromDelegates = principal.HideFromDelegates;
            // NA means the principal made no choice, so the doc-wide flags apply.
            if(userHideFromDelegates == TriStateBool.NA)
            {
                return globalPrivacy;
            }
            

            // Only the HIDE_FROM_DELEGATES bit is replaced by the principal's choice; other bits
            // stay as stored. For example, stored HIDE_FROM_DELEGATES |
            // HIDE_FROM_RECIPIENTS_DELEGATES with a False choice gives
            // HIDE_FROM_RECIPIENTS_DELEGATES only.
            return (globalPrivacy & ~DelegatePrivacyFlags.HIDE_FROM_DELEGATES) | (userHideFromDelegates == TriStateBool.True ? DelegatePrivacyFlags.HIDE_FROM_DELEGATES : 0);
        }


        public bool IsHiddenFromDelegates(long principalID)
        {
            // True when the flag is present in that principal's effective privacy.
            return (GetDelegatePrivacy(principalID) & DelegatePrivacyFlags.HIDE_FROM_DELEGATES) == DelegatePrivacyFlags.HIDE_FROM_DELEGATES;
        }

        public bool IsHiddenFromRecipientsDelegates(long principalID)
        {
            // The recipients-delegates bit is never overridden per principal, so it follows the
            // doc-wide value, except for non-creators without a row, who get NONE.
            return (GetDelegatePrivacy(principalID) & DelegatePrivacyFlags.HIDE_FROM_RECIPIENTS_DELEGATES) == DelegatePrivacyFlags.HIDE_FROM_RECIPIENTS_DELEGATES;
        }

        public SelraNia.Common.Types.FlowType GetFlowType()
        {
            // The workflow type is stored as an integer under key FlowType in section Workflow,
            // and a missing entry yields 0 cast to FlowType; GetSplitItem reads its value the same
            // way.
            int flowType = Properties["Workflow"].AsInt("FlowType", 0);
            return (SelraNia.Common.Types.FlowType)flowType;
        }

        public SelraNia.Common.Types.SplitItem GetSplitItem()
        {
            int splitItem = Properties["SplitItem"].AsInt("SplitItem", 0);
            return (SelraNia.Common.Types.SplitItem)splitItem;
        }

        private string GetTypeName()
        {
            string retVal = null;
            // A template name wins when the doc has a template that TemplateCache can resolve.
            if(this.CustomTemplateID > 0)
            {
                Template template = TemplateCache.GetTemplate(CustomTemplateID);
                if(template != null)
                {
                    retVal = template.Name;
                }
            }

            if(retVal == null)
            {
                // Otherwise the doc type's enum name is looked up in the localized resources;
                // ResourceManager.GetString returns null when no entry exists.
                retVal = SelraNia.Shared.Resources.Enums.DocTypeEnum.ResourceManager.GetString(this.DocType.ToString());
            }

            return retVal;
        }

        #region private and protected methods

        private long[] getChildIDs(string relationName)
        {
            // The relation name must be defined in the row's DataSet.
            System.Data.DataRow[] childRows = this.row.GetChildRows(relationName);
            if (childRows == null || childRows.Length == 0)
                return NULL_RETURN_ARR;

            // Each child row's second column is read as the linked ID; it must hold a long,
            // because the unboxing cast accepts no other type.
            long[] retArr = new long[childRows.Length];
            for (int i = 0; i < retArr.Length; i++)
                retArr[i] = (long)childRows[i][1];

            return retArr;
        }

        /// <summary>
        /// One shared empty array represents "no children" for every doc; since it has zero length,
        /// nothing can be written into it.
        /// </summary>
        private static readonly Int64[] NULL_RETURN_ARR = new Int64[0];

        private double getNextSortIndex(SortedDictionary<double, Int64> users, int index)
        {
            // A null dictionary leaves the index unchanged.
            if (users == null)
            {
                return index;
            }

            // The step is 1/Int32.MaxValue (about 4.66e-10), so many collisions fit below the next
            // integer. For example, index 3 tries 3 + step, 3 + 2·step and so on until a free key
            // is found, staying below 4.
            var step = (double)1 / (Int32.MaxValue);

            double indexTemp = index + step;

            while (indexTemp < index + 1)
            {
                if (!users.ContainsKey(indexTemp))
                {
                    break; // key does not exist, we can use it
                }

                indexTemp += step;
            }
            

            return indexTemp;
        }

     

        private bool hasDirectNotifyOption(SelraNia.Common.Types.NotificationOptionsEnum notificationOptions, Principal delegateUser, PrincipalRight right)
        {
            if (right != null)
            {
                // The right stores options as strings and decides only when a value is present, by
                // comparing it with "True" (the text of true.ToString()); otherwise the delegate
                // user's own default is used.
                var rightVal = right.GetNotifyValue(notificationOptions);
                if (rightVal != null)
                {
                    return rightVal == true.ToString();
                }
            }

            return delegateUser.HasNotifyValue(notificationOptions);
        }

        protected override void InternalInitialize()
        {
            // Columns are looked up by name once. A name missing from the table leaves its field
            // null, because DataColumnCollection returns null for unknown names.
            DataColumnCollection columns = this.row.Table.Columns;
            this.colDetailsTimestamp = columns["DetailsTStamp"];
            this.colCreatedByField = columns["CreatedBy"];
            this.colCreatedOnField = columns["CreatedOn"];
            this.colTimestampField = columns["TStamp"];
            this.colCreatedByDelegateField = columns["CreatedByDelegate"];
            this.colModifiedBy = columns["ModifiedBy"];
            this.colModifiedOn = columns["ModifiedOn"];
            this.colProperties = columns["Properties"];
            this.colSubject = columns["Subject"];
            this.colDescriptionText = columns["DescriptionText"];
            this.colDescriptionHtml = columns["DescriptionHtml"];
            this.colReference = columns["Reference"];
            this.colFlags = columns["Flags"];
            this.colCustomTemplateID = columns["CustomTemplateID"];
            this.colDocType = columns["DocType"];
            this.colTimestampField = columns["TStamp"];
            this.colInitiatorReminder = columns["InitiatorReminder"];
            this.colPublishedDate = columns["PublishedDate"];
            this.colStartDate = columns["StartDate"];
            this.colStatus = columns["Status"];
            this.colPriority = columns["Priority"];
            this.colFrom = columns["FromUser"];
            this.colMailOptionKey = columns["MailOptionKey"];
            this.colDelegatePrivacy = columns["DelegatePrivacy"];
            this.colRouted = columns["Routed"];
            this.colCreatedByDelegateField = columns["CreatedByDelegate"];

            colNotifyModified = columns["NotifyModified"];
            colNotifyClosed = columns["NotifyClosed"];
            colNotifyClosedByOtherRecipient = columns["NotifyClosedNotifyClosedByOtherRecipient"];
            colNotifyTypes = columns["NotifyTypes"];

            this.colAttachmentCount = columns["AttachmentCount"];
            this.colHideFromAncestors = columns["HideFromAncestors"];
            this.colHideFromParentRecipient = columns["HideFromParentRecipient"];
        }

        #region member variables

        /// <summary>
        /// Column fields filled by InternalInitialize; they stay null until it runs, and every
        /// column property getter reads through them.
        /// </summary>
        System.Data.DataColumn colDetailsTimestamp;
        System.Data.DataColumn colModifiedBy;
        System.Data.DataColumn colModifiedOn;

        System.Data.DataColumn colFrom;

        private System.Data.DataColumn colProperties;
        private System.Data.DataColumn colSubject;
        private System.Data.DataColumn colDescriptionText;
        private System.Data.DataColumn colDescriptionHtml;

        private System.Data.DataColumn colReference;
        private System.Data.DataColumn colFlags;
        private System.Data.DataColumn colCustomTemplateID;
        private System.Data.DataColumn colDocType;

        private System.Data.DataColumn colInitiatorReminder;
        private System.Data.DataColumn colPublishedDate;
        private System.Data.DataColumn colStartDate;
        private System.Data.DataColumn colStatus;

        private System.Data.DataColumn colPriority;

        System.Data.DataColumn colMailOptionKey;
        System.Data.DataColumn colDelegatePrivacy;
        System.Data.DataColumn colRouted;
        System.Data.DataColumn colNotifyModified;
        System.Data.DataColumn colNotifyClosed;
        System.Data.DataColumn colNotifyClosedByOtherRecipient;
        System.Data.DataColumn colNotifyTypes;
        

        System.Data.DataColumn colAttachmentCount;
        System.Data.DataColumn colHideFromAncestors;
        System.Data.DataColumn colHideFromParentRecipient;

      
        /// <summary>
        /// Lazily built collections, guarded by locker.
        /// </summary>
        DocPrincipalCollection principals;
        DocSettingsCollection settings;
        DocRightCollection rights;
        DocCustomFieldCollection customFields;

        SettingsCollection properties;



        // children
        private System.Int64[] parentDocIDs;
        private System.Int64[] childDocIDs;
        private List<Doc> childDocs;
        private List<Doc> parentDocs;


        private System.Int64[] activityIDs;
        private List<Activity> activities;

        /// <summary>
        /// Cached results of DocUsers for the recipient and viewer roles.
        /// </summary>
        private System.Int64[] recipientIDs;
        private System.Int64[] viewerIDs;

        private List<Attachment> attachments;      

        /// <summary>
        /// Filled once, guarded by metaDataSet under locker.
        /// </summary>
        private DocStateMetaData metaData;
        private bool metaDataSet = false;

        private string typeName;
        private ICollection<ItemBriefInfo> subItems;

        /// <summary>
        /// Null until HasCreatorAdminRight first reads the setting; after that it holds the value
        /// read, or false after a failure.
        /// </summary>
        private bool? hasCreatorAdminRight;

        private bool GetHasCreatorAdminRight()
        {
            // Reads the global HasCreatorAdminRight setting, passing false as the default.
            return GlobalSettings.Logic.SettingsLogic.Read(SettingsKey.HasCreatorAdminRight, false);
        }
        #endregion

        #endregion
    }
}
