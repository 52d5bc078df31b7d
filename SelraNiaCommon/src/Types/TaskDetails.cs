/*
 * Holds a task's details as public fields, plus a DetailMask bitmask that records which fields
 * were assigned through Set. Set casts an object to the matching field's type, stores it and ORs
 * that field's flag into DetailMask. SetIfDirty calls Set only when Validation.IsEqual reports the
 * old and new values as different, so unchanged values leave their flag clear. Validate then
 * applies length limits only to flagged fields, so the mask decides which values are checked.
 */
using System;

using SelraNia.Common.Utilities;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;

namespace SelraNia.Common.Types {
    using Validation = SelraNia.Common.Utilities.Validation;

    /// <summary>
    /// This struct represents all the details on a certain task.
    /// </summary>
    public struct TaskDetails {

        #region Members

        public string Subject;
        public string DescriptionText;
        public string DescriptionHtml;
        public long[] ToRecipients;
        public long[] CcRecipients;
        public DateTime DateStart;
        public DateTime DatePlannedComplete;
        public PriorityEnum Priority;
        public string Reference;
        public long FolderID;
        public long TemplateID;
        public SendMailEnum MailOptionsKeys;
        public bool SaveAsDraft;
        public string Properties;
        public OptionsFlags Flags;
        public DelegatePrivacyFlags DelegatePrivacy;
        public long From;
        public bool Routed;
        public string UserProperties;
        public long[] DocParentIDs;
        public bool NotifyModified;
        public bool NotifyClosed;
        public bool NotifyClosedByOtherRecipient;
        public string NotifyTypes;
        public bool HideFromAncestors;
        public bool HideFromParentRecipient;
        public DateTime ReminderForMe;
        public DateTime ReminderForRecipients;
        public DateTime ScheduledTo;
        public string CalendarReference;
        /// <summary>
        /// Flags from TaskDetailsValidFields, added by Set and not cleared anywhere in this struct,
        /// so the mask covers every field assigned through Set since the struct was created.
        /// </summary>
        public TaskDetailsValidFields DetailMask;
        public bool PerformDuplicationCheck;
        public long DuplicatesSearchXDaysBefore;
        public bool DuplicatesIncludeSubject;
        public string[] ParentReferences;

        #endregion Members

        #region Methods

        /// <summary>
        /// Sets the value of a field only if it differs from the current value.
        /// </summary>
        /// <param name="field">The field to set.</param>
        /// <param name="oldVal">The old value to validate against.</param>
        /// <param name="newVal">The new value to set for the field.</param>
        public void SetIfDirty(TaskDetailsValidFields field, object oldVal, object newVal) {
            // When IsEqual reports the values as equal, nothing is assigned and DetailMask is left
            // unchanged. For example, passing the same subject as old and new leaves SUBJECT
            // unflagged, so Validate skips it.
            if (!(Validation.IsEqual(oldVal, newVal)))
                Set(field, newVal);
        }

        /// <summary>
        /// Sets the value of a field.
        /// </summary>
        /// <param name="field">The field to set.</param>
        /// <param name="value">The value to set for the field.</param>
        public void Set(TaskDetailsValidFields field, object value) {
            // Each case unboxes value with a direct cast, so value must be boxed as the field's
            // exact type. A boxed int for FOLDER_ID (a long) throws InvalidCastException. A null
            // for a value-type field throws NullReferenceException, except in the two reminder
            // cases.
            switch (field) {
                case TaskDetailsValidFields.CC_RECIPIENTS: CcRecipients = (long[])value; break;
                case TaskDetailsValidFields.DATE_PLANNED_COMPLETE: DatePlannedComplete = (DateTime)value; break;
                case TaskDetailsValidFields.DATE_START: DateStart = (DateTime)value; break;
                case TaskDetailsValidFields.DELEGATE_PRIVACY: DelegatePrivacy = (DelegatePrivacyFlags)value; break;
                case TaskDetailsValidFields.DESCRIPTION_HTML: DescriptionHtml = (string)value; break;
                case TaskDetailsValidFields.DESCRIPTION_TEXT: DescriptionText = (string)value; break;
                case TaskDetailsValidFields.DOC_PARENT_IDS: DocParentIDs = (long[])value; break;
                case TaskDetailsValidFields.FLAGS: Flags = (OptionsFlags)value; break;
                case TaskDetailsValidFields.FOLDER_ID: FolderID = (long)value; break;
                case TaskDetailsValidFields.FROM: From = (long)value; break;
                case TaskDetailsValidFields.HIDE_FROM_ANCESTORS: HideFromAncestors = (bool)value; break;
                case TaskDetailsValidFields.HIDE_FROM_PARENT_RECIPIENT: HideFromParentRecipient = (bool)value; break;
                case TaskDetailsValidFields.MAIL_OPTIONS_KEYS: MailOptionsKeys = (SendMailEnum)value; break;
                case TaskDetailsValidFields.NOTIFY_CLOSED: NotifyClosed = (bool)value; break;
                case TaskDetailsValidFields.NOTIFY_CLOSED_BY_OTHER_RECIPIENT: NotifyClosedByOtherRecipient = (bool)value; break;
                case TaskDetailsValidFields.NOTIFY_MODIFIED: NotifyModified = (bool)value; break;
                case TaskDetailsValidFields.NOTIFY_TYPES: NotifyTypes = (string)value; break;
                case TaskDetailsValidFields.PRIORITY: Priority = (PriorityEnum)value; break;
                case TaskDetailsValidFields.REFERENCE: Reference = (string)value; break;
                // The STATUS flag is stored in SaveAsDraft, because this struct has no separate
                // status member.
                case TaskDetailsValidFields.STATUS: SaveAsDraft = (bool)value; break;
                case TaskDetailsValidFields.SUBJECT: Subject = (string)value; break;
                case TaskDetailsValidFields.TEMPLATE_ID: TemplateID = (long)value; break;
                case TaskDetailsValidFields.TO_RECIPIENTS: ToRecipients = (long[])value; break;
                // A null reminder is stored as Entity.NULL_DATE instead of failing the unbox, so
                // passing null resets the reminder to that value.
                case TaskDetailsValidFields.REMINDER_ME: ReminderForMe = (value == null) ? Entity.NULL_DATE : (DateTime)value; break;
                case TaskDetailsValidFields.REMINDER_RECIPIENTS: ReminderForRecipients = (value == null) ? Entity.NULL_DATE : (DateTime)value; break;
                // Any flag without a case throws ArgumentException, including a value that
                // combines several flags. DetailMask is then left unchanged.
                default: throw new ArgumentException("Unexpected field: " + field);
            }
            // Reached only after a successful assignment. ORing keeps flags from earlier calls:
            // setting SUBJECT and then REFERENCE leaves both bits set.
            DetailMask |= field;
        }

        /// <summary>
        /// Checks the Task details if valid.
        /// </summary>
        public void Validate() {
            // Checks run only for flagged fields, so a Subject assigned directly rather than
            // through Set is not length-checked. The limits are 255 characters for Subject and 100
            // for Reference.
            if ((this.DetailMask & TaskDetailsValidFields.SUBJECT) != 0)
                Validation.CheckExceedMaxLength(this.Subject, 255, "Subject");
            if ((this.DetailMask & TaskDetailsValidFields.REFERENCE) != 0)
                Validation.CheckExceedMaxLength(this.Reference, 100, "Reference");
        }

        #endregion Methods
    }
}
