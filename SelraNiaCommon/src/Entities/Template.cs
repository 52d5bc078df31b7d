#pragma warning disable 1591

namespace SelraNia.Common.Entities {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using SelraNia.Common;
    using SelraNia.Common.Utilities;

    
    /// <summary>
    /// Represents a SelraNia.Server.DataSets.TemplateDataSet.ABTemplatesRow
    /// </summary>
    public class Template :StandAlone {

        #region private declarations
        // fields unique to Template, used as cached values
        private DataColumn colStateMachineID;
        private DataColumn colName;
        private DataColumn colDescription;
        private DataColumn colDocType;
        private DataColumn colOwnerID;
        private DataColumn colCreatorForm;
        private DataColumn colRecipientForm;
        private DataColumn colIsRightToLeft;
        private DataColumn colDisabled;
        private DataColumn colTaskTo;
        private DataColumn colTaskCC;
        private DataColumn colDecisionTo;
        private DataColumn colDecisionCC;
        private DataColumn colMeetingParticipants;
        private DataColumn colMeetingAbsents;
        private DataColumn colMeetingDistribution;
        private DataColumn colDefaultSubject;
        private DataColumn colDefaultDescription;
        private DataColumn colHasDueDate;        
        private DataColumn colHasDescription;
        private DataColumn colDefaultDuration;        
        private DataColumn colAllowReject;
        private DataColumn colAllowSkipPendingApproval;
        private DataColumn colAllowForward;
        private DataColumn colAllowModifyCCList;
        private DataColumn colMeetingTemplate;
        private DataColumn colRequireResponseOnComplete;
        private DataColumn colIsParentItem;
        private DataColumn colIsCorrespondence;
        private DataColumn colIsRecurrent;
        private DataColumn colRecurrenceRunTime;
        private DataColumn colRecurrenceDuration;
        private DataColumn colRecurrenceSubTypeID;
        private DataColumn colSelfTask;
        private DataColumn colDuration;
        
        // unique caches
        private TemplateRightCollection rights = null;
        private TemplateFieldsCollection fields = null;
        private TemplateFieldsDefaultsCollection fieldsDefaults = null;        
        private Types.DocTypeEnum docType = Types.DocTypeEnum.None;

        #region One-to-Many cached collections
        private SelraNia.Common.Utilities.DBLongArray taskTo = null;
        private SelraNia.Common.Utilities.DBLongArray taskCC = null;
        private SelraNia.Common.Utilities.DBLongArray decisionTo = null;
        private SelraNia.Common.Utilities.DBLongArray decisionCC = null;
        private SelraNia.Common.Utilities.DBLongArray meetingParticipants = null;
        private SelraNia.Common.Utilities.DBLongArray meetingAbsents = null;
        private SelraNia.Common.Utilities.DBLongArray meetingDistribution = null;

        #endregion
        
        #endregion
        #region c-tor
        /// <summary>
        /// Creates a new Template using a data row
        /// </summary>
        /// <param name="row"></param>
        protected internal Template(System.Data.DataRow row) : base(row) {
            // set cached data columns
            System.Data.DataColumnCollection col = row.Table.Columns;
            // Caching the columns once lets each property index the row by DataColumn instead of
            // looking the column up by name on every access.
            colStateMachineID = col["StateMachineID"];                
            // These three columns belong to the base class; they are assigned here so the base can
            // read creation and timestamp data from this table's own columns.
            colCreatedOnField = col["CreatedOn"];
            colCreatedByField = col["CreatedBy"];
            colTimestampField = col["TStamp"];
            colName = col["Name"];
            colDescription = col["Description"];
            colDocType = col["DocType"];
            colOwnerID = col["OwnerID"];
            colCreatorForm = col["CreatorForm"];
            colRecipientForm = col["RecipientForm"];                
            colIsRightToLeft = col["IsRightToLeft"];
            colDisabled = col["Disabled"];
            colTaskTo = col["TaskTo"];
            colTaskCC = col["TaskCC"];
            colDecisionTo = col["DecisionTo"];
            colDecisionCC = col["DecisionCC"];
            colMeetingParticipants = col["MeetingParticipants"];
            colMeetingAbsents = col["MeetingAbsents"];
            colMeetingDistribution = col["MeetingDistribution"];
            colDefaultSubject = col["DefaultSubject"];
            colDefaultDescription = col["DefaultDescription"];
            colHasDueDate = col["HasDueDate"];
            colDefaultDuration = col["DefaultDuration"];
            colAllowReject = col["AllowReject"];
            colAllowSkipPendingApproval = col["AllowSkipPendingApproval"];
            colAllowForward = col["AllowForward"];
            colAllowModifyCCList = col["AllowModifyCCList"];
            colMeetingTemplate = col["MeetingTemplate"];
            colRequireResponseOnComplete = col["RequireResponseOnComplete"];
            colIsParentItem = col["IsParentItem"];
            colIsCorrespondence = col["IsCorrespondence"];
            colIsRecurrent = col["IsRecurrent"];
            colRecurrenceRunTime = col["RecurrenceRunTime"];
            colRecurrenceDuration = col["RecurrenceDuration"];
            colRecurrenceSubTypeID = col["RecurrenceSubTypeID"];
            colHasDescription = col["HasDescription"];
            colSelfTask = col["SelfTask"];
            // Every name above must exist in the table; a missing column yields a null DataColumn,
            // and the first property that uses it fails rather than the constructor.
            colDuration = col["Duration"];
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the state machine ID of this item
        /// </summary>
        /// <remarks>state machine can be null for 'full' templates (without state machine definition)</remarks>
        public long StateMachineID { 
            // A null state machine reads as 0, which FullLifeCycle treats as "no state machine".
            get { return (this.row.IsNull(colStateMachineID)) ? 0 : (long)row[colStateMachineID]; }
        }

        

        /// <summary>
        /// Gets or sets the name of this item
        /// </summary>
        public string Name { 
            // No DBNull check, so a null Name in the row throws an InvalidCastException on read.
            get { return (string)row[colName]; }
            set {row[colName] = (object)value;}
        }

        /// <summary>
        /// Gets or sets the description of this item
        /// </summary>
        public string Description { 
            get { 
                // DBNull is mapped to null so callers never see DBNull.Value.
                return (row[colDescription] != DBNull.Value) ? (string)row[colDescription] : null;
            }
            set { row[colDescription] = (object)value; }
        }

        /// <summary>
        /// Gets or sets the document type of this template item
        /// </summary>
        public Types.DocTypeEnum DocType { 
            get {
                // None doubles as "not cached yet", so a template whose stored type is None, or
                // null, goes back to the row on every read.
                if (docType == Types.DocTypeEnum.None) {
                    if (row.IsNull(colDocType))
                        docType = Types.DocTypeEnum.None;
                    else
                        docType = (Types.DocTypeEnum)row[colDocType];
                }
                return docType; 
            }
            set {
                // The row is written before the cache so both always hold the same value after a
                // set.
                row[colDocType] = (object)value;
                docType = value;
            }
        }

        /// <summary>
        /// Gets or sets the creator form of this item
        /// </summary>
        public string CreatorForm { 
            get {
                return (row[colCreatorForm] != DBNull.Value) ? (string)row[colCreatorForm] : null;
            }
            set { row[colCreatorForm] = (object)value; }
        }

        /// <summary>
        /// Gets or sets the task form of this item
        /// </summary>
        public string RecipientForm { 
            get {
                return (row[colRecipientForm] != DBNull.Value) ? (string)row[colRecipientForm] : null;
            }
            set { row[colRecipientForm] = (object)value; }
        }

        /// <summary>
        /// Gets or sets the owner ID of this item
        /// </summary>
        public long OwnerID {
            // No null check, so OwnerID must never be null in the row.
            get { return (long)row[colOwnerID]; }
            set { row[colOwnerID] = (object)value; }
        }

        /// <summary>
        /// Gets or sets whether this template is RightToLeft
        /// </summary>
        public bool IsRightToLeft { 
            // A null flag reads as false; the same rule holds for every nullable boolean below.
            get { return ((row[colIsRightToLeft] != DBNull.Value) && (bool)row[colIsRightToLeft]); }
            set { row[colIsRightToLeft] = (object)value; }
        }

        /// <summary>
        /// Gets or sets whether this item is disabled
        /// </summary>
        public bool Disabled { 
            // Unlike the other flags, a null Disabled throws on read.
            get { return (bool)row[colDisabled]; }
            set { row[colDisabled] = (object)value; }
        }

        /// <summary>
        /// One-to-many one-way collection
        /// </summary>
        public long[] TaskTo {
            // The wrapper is built on first read and then reused; writes through this property
            // replace it, but a direct write to the row column would leave the cached wrapper
            // stale.
            get {
                if (taskTo == null) {
                    taskTo = new SelraNia.Common.Utilities.DBLongArray(row, colTaskTo);
                }
                return taskTo.Array;
            }
            set {
                // The row is written first so the new wrapper is built from the value just stored.
                row[colTaskTo] = (object)value;
                taskTo = new SelraNia.Common.Utilities.DBLongArray(row, colTaskTo);
            }
        }

        /// <summary>
        /// One-to-many one-way collection
        /// </summary>
        public long[] TaskCC
        {
            get
            {
                if (taskCC == null)
                {
                    taskCC = new SelraNia.Common.Utilities.DBLongArray(row, colTaskCC);
                }
                return taskCC.Array;
            }
            set
            {
                row[colTaskCC] = (object)value;
                taskCC = new SelraNia.Common.Utilities.DBLongArray(row, colTaskCC);
            }
        }

        /// <summary>
        /// One-to-many one-way collection
        /// </summary>
        public long[] DecisionTo
        {
            get
            {
                if (decisionTo == null)
                {
                    decisionTo = new SelraNia.Common.Utilities.DBLongArray(row, colDecisionTo);
                }
                return decisionTo.Array;
            }
            set
            {
                row[colDecisionTo] = (object)value;
                decisionTo = new SelraNia.Common.Utilities.DBLongArray(row, colDecisionTo);
            }
        }

        /// <summary>
        /// One-to-many one-way collection
        /// </summary>
        public long[] DecisionCC
        {
            get
            {
                if (decisionCC == null)
                {
                    decisionCC = new SelraNia.Common.Utilities.DBLongArray(row, colDecisionCC);
                }
                return decisionCC.Array;
            }
            set
            {
                row[colDecisionCC] = (object)value;
                decisionCC = new SelraNia.Common.Utilities.DBLongArray(row, colDecisionCC);
            }
        }

        /// <summary>
        /// One-to-many one-way collection
        /// </summary>
        public long[] MeetingParticipants
        {
            get
            {
                if (meetingParticipants == null)
                {
                    meetingParticipants = new SelraNia.Common.Utilities.DBLongArray(row, colMeetingParticipants);
                }
                return meetingParticipants.Array;
            }
            set
            {
                row[colMeetingParticipants] = (object)value;
                meetingParticipants = new SelraNia.Common.Utilities.DBLongArray(row, colMeetingParticipants);
            }
        }

        /// <summary>
        /// One-to-many one-way collection
        /// </summary>
        public long[] MeetingAbsents
        {
            get
            {
                if (meetingAbsents == null)
                {
                    meetingAbsents = new SelraNia.Common.Utilities.DBLongArray(row, colMeetingAbsents);
                }
                return meetingAbsents.Array;
            }
            set
            {
                row[colMeetingAbsents] = (object)value;
                meetingAbsents = new SelraNia.Common.Utilities.DBLongArray(row, colMeetingAbsents);
            }
        }

        /// <summary>
        /// One-to-many one-way collection
        /// </summary>
        public long[] MeetingDistribution
        {
            get
            {
                if (meetingDistribution == null)
                {
                    meetingDistribution = new SelraNia.Common.Utilities.DBLongArray(row, colMeetingDistribution);
                }
                return meetingDistribution.Array;
            }
            set
            {
                row[colMeetingDistribution] = (object)value;
                meetingDistribution = new SelraNia.Common.Utilities.DBLongArray(row, colMeetingDistribution);
            }
        }
       
        /// <summary>
        /// Gets or sets the default subject
        /// </summary>
        public string DefaultSubject { 
            get {
                return (row[colDefaultSubject] != DBNull.Value) ? (string)row[colDefaultSubject] : null;
            }
            set { row[colDefaultSubject] = (object)value; }
        }

        /// <summary>
        /// Gets or sets the default description
        /// </summary>
        public string DefaultDescription { 
            get {
                return (row[colDefaultDescription] != DBNull.Value) ? (string)row[colDefaultDescription] : null;
            }
            set { row[colDefaultDescription] = (object)value; }
        }

        /// <summary>
        /// Gets or sets whether this item has due date
        /// </summary>
        public bool HasDueDate { 
            get { return (row[colHasDueDate] != DBNull.Value) && (bool)row[colHasDueDate]; }
            set { row[colHasDueDate] = (object)value; }
        }

        /// <summary>
        /// Gets or sets whether this item has Description
        /// </summary>
        public bool HasDescription {
            get { return (row[colHasDescription] != DBNull.Value) && (bool)row[colHasDescription]; }
            set { row[colHasDescription] = (object)value; }
        }

        /// <summary>
        /// Gets or sets whether this item has due child item
        /// </summary>
        public bool IsParentItem {
            get { return (row[colIsParentItem] != DBNull.Value) && (bool)row[colIsParentItem]; }
            set { row[colIsParentItem] = (object)value; }
        }

        /// <summary>
        /// Gets or sets whether this item has due parent item
        /// </summary>
        public bool IsCorrespondence {
            get { return (row[colIsCorrespondence] != DBNull.Value) && (bool)row[colIsCorrespondence]; }
            set { row[colIsCorrespondence] = (object)value; }
        }

        /// <summary>
        /// Gets or sets whether this item has recurrency
        /// </summary>
        public bool IsRecurrent {
            get { return (row[colIsRecurrent] != DBNull.Value) && (bool)row[colIsRecurrent]; }
            set { row[colIsRecurrent] = (object)value; }
        }

        /// <summary>
        /// Gets or sets the run time
        /// </summary>
        public string RecurrenceRunTime {
            // A null run time reads as an empty string, not null, unlike the other text columns.
            get { return (row[colRecurrenceRunTime] != DBNull.Value) ? (string)row[colRecurrenceRunTime] : ""; }
            set { row[colRecurrenceRunTime] = (object)value; }
        }

        /// <summary>
        /// Gets or sets the recurrency duration
        /// </summary>
        public long RecurrenceDuration {
            // A null duration or sub type reads as 0, so 0 cannot be told apart from "not set".
            get { return (row[colRecurrenceDuration] != DBNull.Value) ? (long)row[colRecurrenceDuration] : 0; }
            set { row[colRecurrenceDuration] = (object)value; }
        }

        /// <summary>
        /// Gets or sets the recurrency sub type 
        /// </summary>
        public long RecurrenceSubTypeID {
            get { return (row[colRecurrenceSubTypeID] != DBNull.Value) ? (long)row[colRecurrenceSubTypeID] : 0; }
            set { row[colRecurrenceSubTypeID] = (object)value; }
        }
        
        /// <summary>
        /// Gets or sets the default due date
        /// </summary>
        public int DefaultDuration { 
            get { 
                // The column is read as int, while the recurrence columns above are read as long;
                // the cast must match the column's stored type.
                return (row[colDefaultDuration] != DBNull.Value) ? (int)row[colDefaultDuration] : 0; 
            }
            set { row[colDefaultDuration] = (object)value; }
        }

        /// <summary>
        /// Gets or sets whether this item allows rejection
        /// </summary>
        public bool AllowReject { 
            get { return (row[colAllowReject] != DBNull.Value) && (bool)row[colAllowReject]; }
            set { row[colAllowReject] = (object)value; }
        }

        /// <summary>
        /// Gets or sets whether this item allows skipping pending children 
        /// </summary>
        public bool AllowSkipPendingApproval { 
            get { return (row[colAllowSkipPendingApproval] != DBNull.Value) && (bool)row[colAllowSkipPendingApproval]; }
            set { row[colAllowSkipPendingApproval] = (object)value; }
        }

        /// <summary>
        /// Gets or sets whether this item allows forwarding
        /// </summary>
        public bool AllowForward { 
            get { return (row[colAllowForward] != DBNull.Value) && (bool)row[colAllowForward]; }
            set { row[colAllowForward] = (object)value; }
        }

        /// <summary>
        /// Gets or sets whether this item allows adding users to a CC list
        /// </summary>
        public bool AllowModifyCCList
        {
            get { return (row[colAllowModifyCCList] != DBNull.Value) && (bool)row[colAllowModifyCCList]; }
            set { row[colAllowModifyCCList] = (object)value; }
        }


        /// <summary>
        /// Gets or sets whether this item allows self-task
        /// </summary>
        public bool SelfTask
        {
            get { return (row[colSelfTask] != DBNull.Value) && (bool)row[colSelfTask]; }
            set { row[colSelfTask] = (object)value; }
        }
        
        /// <summary>
        /// Gets or sets the name of the meeting template
        /// </summary>
        public string MeetingTemplate { 
            get { return (row[colMeetingTemplate] != DBNull.Value) ? (string)row[colMeetingTemplate] : null; }
            set { row[colMeetingTemplate] = (object)value; }
        }

        /// <summary>
        /// Gets the attachments of this template
        /// </summary>
        public List<Attachment> Attachments { 
            get { 
                // Each child row's second column (index 1) is taken as the attachment ID, so the
                // column order of the attachments table matters.
                System.Data.DataRow[] rows = row.GetChildRows("ABTemplatesABTemplateAttachments");
                // No attachments gives null, not an empty list, so callers must check for null.
                if (rows == null || rows.Length == 0)
                    return null;
                long[] IDs = new long[rows.Length];
                for (int i = 0; i < rows.Length; i++)
                    IDs[i] = (long)rows[i][1];
                return AttachmentCache.GetAttachments(IDs);                
            }
        }

        /// <summary>
        /// Gets  the collection of access rights from this template
        /// </summary>
        public TemplateRightCollection AccessRights {
            get { 
                // Double-checked lock: the outer test skips locking once the collection exists,
                // the inner test stops two threads that both saw null from building it twice.
                if (rights == null) {
                    lock (this) {
                        if (rights == null)
                            rights = new TemplateRightCollection(this);
                        
                    }
                }
                return rights;
            }
        }

        /// <summary>
        /// Gets a collection of template fields
        /// </summary>
        public TemplateFieldsCollection Fields {
            get {
                if (fields == null) {
                    lock (this) {
                        if (fields == null) {
                            fields = new TemplateFieldsCollection(this);
                        }
                    }
                }
                return fields;
            }
        }

        /// <summary>
        /// Gets a collection of template fields defaults
        /// </summary>
        public TemplateFieldsDefaultsCollection FieldsDefaults
        {
            get
            {
                if (fieldsDefaults == null)
                {
                    lock (this)
                    {
                        if (fieldsDefaults == null)
                        {
                            fieldsDefaults = new TemplateFieldsDefaultsCollection(this);
                        }
                    }
                }
                return fieldsDefaults;
            }
        }

        /// <summary>
        /// Returns whether this template has a full life cycle or uses a state machine
        /// </summary>
        public bool FullLifeCycle { 
            // True only when StateMachineID is 0, which covers both a stored 0 and a null column.
            get { return (StateMachineID == 0); }
        }

        /// <summary>
        /// Gets or sets whether this template requires response to complete
        /// </summary>
        public bool RequireResponseOnComplete
        {
            get { return !row.IsNull(colRequireResponseOnComplete) && (bool)row[colRequireResponseOnComplete]; }
            set { row[colRequireResponseOnComplete] = (object)value; }
        }

        /// <summary>
        /// Returns -1 when the column is null or the stored value cannot be cast to int, so -1
        /// means "no usable duration".
        /// </summary>
        public int Duration
        {
            get {
                int duration = -1;
                try {
                    if (row[colDuration] != DBNull.Value) {
                        duration = (int)row[colDuration];
                    }
                }
                catch (Exception) {
                    duration = -1;
                }
                return duration; 
            }
            set { row[colDuration] = (object)value; }
        }
        #endregion
        #region methods
        /// <summary>
        /// Gets a field by a given field ID
        /// </summary>
        /// <param name="fieldID">field ID to retrieve the field</param>
        public TemplateField TemplateFieldByID(long fieldID) {
            // Linear scan of the cached field collection; the first match wins if IDs repeat.
            foreach (TemplateField tf in this.Fields) {
                if (tf.FieldID == fieldID)
                    return tf;
            }

            // Null when no field has the given ID.
            return null;
        }

        /// <summary>
        /// Gets a TemplateFieldDefaults by a given IDs
        /// </summary>
        /// <param name="fieldID">field ID to retrieve the field</param>        
        public TemplateFieldDefaults TemplateFieldDefaultsByTemplateIDFieldID(long templateID, long fieldID)
        {
            // Both IDs must match; templateID is compared as passed, not taken from this template.
            foreach (TemplateFieldDefaults tf in FieldsDefaults)
            {
                if (tf.TemplateID == templateID && tf.FieldID == fieldID)
                    return tf;
            }

            return null;
        }

    

        /// <summary>
        /// Gets a field by a given field ID
        /// </summary>
        /// <param name="fieldID">field ID to retrieve the field</param>
        public TemplateField FieldByID(long fieldID) {
            // Same lookup as TemplateFieldByID: first match, or null.
            foreach (TemplateField field in this.Fields) {
                if (field.FieldID == fieldID)
                    return field;
            }
            return null;
        }


        /// <summary>
        /// Returns whether a given principal has the specified right in this template
        /// </summary>
        /// <param name="principal">principal to check right</param>
        /// <param name="right">right to check</param>
        public bool HasRight(Principal principal, SelraNia.Common.Types.TemplateAccessRightsEnum right, bool forceRequery) {
            // impersonation is a full right
            if (principal.CanImpersonate)
                return true;

            // A right granted directly to the principal or to the all-users group is enough;
            // groups are checked only if this finds nothing.
            foreach (TemplateRight tr in AccessRights) {
                if (tr.AccessRight == right && (tr.PrincipalID == principal.EntityID || tr.PrincipalID == Group.AllGroupID))
                    return true;
            }

            // Containing groups are fetched with the first argument true and with forceRequery
            // passed through, so a caller can bypass cached membership.
            foreach (long groupID in principal.GetContainingGroups(true, forceRequery)) {
                foreach (TemplateRight tr in AccessRights) {
                    if (tr.AccessRight == right && tr.PrincipalID == groupID)
                        return true;
                }
            }

            // False when neither the principal, the all-users group nor any containing group holds
            // exactly this right; rights are compared for equality, so holding a different right
            // does not count.
            return false;
        }

        /// <summary>
        /// Gets the access right of the given principal off this template
        /// </summary>
        /// <param name="principal">principal to check</param>
        public SelraNia.Common.Types.TemplateAccessRightsEnum GetAccessRight(Principal principal) {
            return GetAccessRight(principal, false);
        }
        
        /// <summary>
        /// Gets the access right of the given principal off this template
        /// </summary>
        /// <param name="principal">principal to check</param>
        /// <param name="forceRead">when true requery for containing groups - needed when the
        /// user is listening to a live cache invaliadtion event pushed from another entity
        /// </param>
        public SelraNia.Common.Types.TemplateAccessRightsEnum GetAccessRight(Principal principal, bool forceRead)
        {
            // impersonation is a full right
            if (principal.CanImpersonate)
                return SelraNia.Common.Types.TemplateAccessRightsEnum.ADMINISTRATOR;

            // Starts at NONE and is merged with every matching grant, so the result is the
            // strongest right found, or NONE when there is none.
            SelraNia.Common.Types.TemplateAccessRightsEnum right = SelraNia.Common.Types.TemplateAccessRightsEnum.NONE;
            foreach (TemplateRight tr in AccessRights) {
                if (tr.PrincipalID == principal.EntityID || tr.PrincipalID == Group.AllGroupID) {
                    // Direct grants and all-users grants are merged first; group grants below are
                    // merged into the same result, so the order of rows does not change the
                    // answer.
                    right = MaxAccessRight(right, tr.AccessRight);
                }
            }
             
            foreach (long groupID in principal.GetContainingGroups(true, forceRead)) {
                foreach (TemplateRight tr in AccessRights) {
                    if (tr.PrincipalID == groupID) {
                        right = MaxAccessRight(right, tr.AccessRight);
                    }
                }
            }

            return right;
        }



        /// <summary>
        /// Get the complete collection of template practices
        /// </summary>
        /// <returns></returns>
        public List<TemplatePractice> GetBestPractice()
        {
            List<TemplatePractice> result = new List<TemplatePractice>();
            // The row's DataSet must be a TemplateDataSet, or this cast throws.
            SelraNia.Common.DataSets.TemplateDataSet ds = (SelraNia.Common.DataSets.TemplateDataSet)row.Table.DataSet;
            //templates practices
            foreach(SelraNia.Common.DataSets.TemplateDataSet.ABTemplatePracticeRow practiceRow in ds.ABTemplatePractice)
            {
                TemplatePractice practice = new TemplatePractice(this.EntityID, practiceRow.PracticeID, practiceRow.PracticeName, (SelraNia.Common.BestPractice.BestPracticeType)practiceRow.PracticeType, practiceRow.HTML);
                // Actions are matched to the practice through a DataTable.Select filter on
                // PracticeID.
                System.Data.DataRow[] actionsRows = ds.ABTemplatePracticeActions.Select(string.Format("PracticeID={0}", practice.PracticeID));
                foreach(SelraNia.Common.DataSets.TemplateDataSet.ABTemplatePracticeActionsRow actionRow in actionsRows)
                {
                    TemplatePracticeAction action = new TemplatePracticeAction(actionRow.PracticeID, new Guid(actionRow.ActionGUID), (SelraNia.Common.BestPractice.BestPracticeActionType)actionRow.ActionType);
                    // The GUID is put inside quotes because ActionGUID is compared as a string in
                    // the filter expression.
                    System.Data.DataRow[] actionParamRows = ds.ABTemplatePracticeActionParams.Select(string.Format("ActionGUID='{0}'", actionRow.ActionGUID));
                    foreach(SelraNia.Common.DataSets.TemplateDataSet.ABTemplatePracticeActionParamsRow actionParamRow in actionParamRows)
                    {
                        // Each stored GUID string is parsed with the Guid constructor, which
                        // throws on a malformed value.
                        TemplatePracticeActionParameter actionParam = new TemplatePracticeActionParameter(new Guid(actionParamRow.ActionGUID), (SelraNia.Common.BestPractice.BestPracticeActionParamType)actionParamRow.ParamType, actionParamRow.ParamValue);
                        action.Parameters.Add(actionParam);
                    }
                    practice.Actions.Add(action);
                }
                result.Add(practice);
            }
            return result;
        }
        /// <summary>
        /// Get all key fields
        /// </summary>
        /// <returns></returns>
        public List<TemplateField> GetKeyFields()
        {
            List<TemplateField> result = new List<TemplateField>();
            foreach (TemplateField templateField in this.Fields)
            {
                // Disabled fields are skipped even when marked as key; IsKey must equal exactly 1.
                if(templateField.Enabled)
                    if (templateField.IsKey == 1)
                        result.Add(templateField);
            }
            return result;
        }

        /// <summary>
        /// Get all fields that influencing on request access right
        /// </summary>
        /// <returns></returns>
        public List<TemplateField> GetInfluencingFields()
        {
            List<TemplateField> result = new List<TemplateField>();
            foreach (TemplateField templateField in this.Fields)
            {
                // Only enabled fields that are marked as influencing are returned; an empty list,
                // never null, when none match.
                if (templateField.Enabled)
                    if (templateField.IsInfluencing)
                        result.Add(templateField);
            }
            return result;
        }
        #endregion
        #region private methods
        /// <summary>
        /// Gets the max right
        /// </summary>		
        private Types.TemplateAccessRightsEnum MaxAccessRight(Types.TemplateAccessRightsEnum right1, Types.TemplateAccessRightsEnum right2) {
            // NONE never wins: if either side is NONE the other is returned, so NONE only comes
            // back when both are NONE.
            if (right2 == Types.TemplateAccessRightsEnum.NONE)
                return right1;
            if (right1 == Types.TemplateAccessRightsEnum.NONE)
                return right2;
            
            // Among real rights the lower enum value is the stronger, e.g. values 2 and 5 give 2.
            return (right2 < right1) ? right2 : right1;
        }
        #endregion
    }
}
