/*
 * Holds one document template's settings as a mutable struct. Callers fill it field by field
 * through Set, which picks the field with a switch, unboxes the value into it and then ORs the
 * field's flag into DetailsMask. Validate later reads that mask and checks the name only if it was
 * marked. Because this is a value type, Set and SetIfDirty change only the instance they are
 * called on, so calling them on a copy leaves the original's fields and mask untouched.
 */
using System;
using System.Xml.Serialization;
using SelraNia.Common.Utilities;
using SelraNia.Common.Logging;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Common.Types
{
    using Validation = SelraNia.Common.Utilities.Validation;

    /// <summary>
    /// Holds the fields of a document template; DetailsMask records which fields were assigned
    /// through Set, so Validate checks only those.
    /// </summary>
    public struct TemplateDetails
    {
        #region Members
        /// <summary>
        /// Set has no case for TemplateID or OwnerID, so these two are only ever assigned directly
        /// and never add anything to DetailsMask.
        /// </summary>
        public System.Int64 TemplateID;
        public System.Int64 OwnerID;
        public System.String Name;
        public System.String Description;
        public DocTypeEnum DocType;
        public System.Boolean Disabled;

        /// <summary>
        /// The array fields take the reference passed to Set as is; a null value casts to a null
        /// array without error and is stored, still marking the field.
        /// </summary>
        public System.Int64[] TaskTo;
        public System.Int64[] TaskCC;
        public System.Int64[] DecisionTo;
        public System.Int64[] DecisionCC;
        public System.Int64[] MeetingParticipants;
        public System.Int64[] MeetingAbsents;
        public System.Int64[] MeetingDistribution;

        public System.String CreatorForm;
        public System.String RecipientForm;

        public System.String DefaultSubject;
        public System.String DefaultDescription;

        public System.Boolean IsRightToLeft;

        public System.Boolean HasDueDate;
        public System.Int32 DefaultDuration;
        public System.Boolean AllowReject;
        public bool AllowSkipPendingApproval;
        public System.Boolean AllowForward;
        public System.Boolean AllowModifyCCList;

        public System.String MeetingTemplate;
        public System.Int64[] AttachmentIDs;

        public System.Int64 StateMachineID;

        public System.Boolean RequireResponseOnComplete;

        public System.Boolean IsParentItem;

        public System.Boolean IsCorrespondence;

        public bool IsRecurrent;

        public bool SelfTask;

        public System.String RecurrenceRunTime;

        public System.Int64 RecurrenceDuration;
        public System.Int64 RecurrenceSubTypeID;
        public System.Boolean HasDescription;

        /// <summary>
        /// A newly created struct has no bits set here, so Validate checks nothing until a Set call
        /// marks NAME.
        /// </summary>
        public TemplateDetailsValidFields DetailsMask;

        #endregion

        #region Public Functions

        /// <summary>
        /// Unlike UserDetails.SetIfDirty, this always assigns and marks the field even when oldVal
        /// equals newVal; the old value is ignored.
        /// </summary>
        public void SetIfDirty(TemplateDetailsValidFields field, object oldVal, object newVal)
        {
            // Because the field is always marked, passing an unchanged null name still sets the
            // NAME bit and makes a later Validate throw.
            Set(field, newVal);
        }

        /// <summary>
        /// The value must be boxed as the exact field type, e.g. a long for STATE_MACHINE_ID and an
        /// int for DEFAULT_DURATION, or the unboxing cast throws InvalidCastException.
        /// </summary>
        public void Set(TemplateDetailsValidFields field, object value)
        {
            // Each case assigns exactly one field, and the mask update after the switch runs only
            // if the case finished without throwing.
            switch (field)
            {
                case TemplateDetailsValidFields.NAME:
                    // Null is stored without complaint; a missing or blank name is only caught
                    // later by Validate.
                    this.Name = (String)value;
                    break;
                case TemplateDetailsValidFields.DESCRIPTION:
                    this.Description = (String)value;
                    break;
                case TemplateDetailsValidFields.DOC_TYPE:
                    this.DocType = (DocTypeEnum)value;
                    break;
                case TemplateDetailsValidFields.CREATOR_FORM:
                    this.CreatorForm = (String)value;
                    break;
                // The RECIPIENT_HTML flag is the one that fills RecipientForm.
                case TemplateDetailsValidFields.RECIPIENT_HTML:
                    this.RecipientForm = (String)value;
                    break;
                case TemplateDetailsValidFields.RIGHT_TO_LEFT:
                    // Unboxing a null into a bool throws NullReferenceException, so a null value
                    // for any Boolean field fails here and leaves the mask unchanged.
                    this.IsRightToLeft = (bool)value;
                    break;
                case TemplateDetailsValidFields.DISABLED:
                    this.Disabled = (System.Boolean)value;
                    break;
                case TemplateDetailsValidFields.TASK_TO:
                    this.TaskTo = (System.Int64[])value;
                    break;
                case TemplateDetailsValidFields.TASK_CC:
                    this.TaskCC = (System.Int64[])value;
                    break;
                case TemplateDetailsValidFields.DECISION_TO:
                    this.DecisionTo = (System.Int64[])value;
                    break;
                case TemplateDetailsValidFields.DECISION_CC:
                    this.DecisionCC = (System.Int64[])value;
                    break;
                case TemplateDetailsValidFields.MEETING_PARTICIPANTS:
                    this.MeetingParticipants = (System.Int64[])value;
                    break;
                case TemplateDetailsValidFields.MEETING_ABSENTS:
                    this.MeetingAbsents = (System.Int64[])value;
                    break;
                case TemplateDetailsValidFields.MEETING_DISTRIBUTION:
                    this.MeetingDistribution = (System.Int64[])value;
                    break;
                case TemplateDetailsValidFields.DEFAULT_SUBJECT:
                    this.DefaultSubject = (System.String)value;
                    break;
                case TemplateDetailsValidFields.DEFAULT_DESCRIPTION:
                    this.DefaultDescription = (System.String)value;
                    break;
                case TemplateDetailsValidFields.HAS_DUE_DATE:
                    this.HasDueDate = (bool)value;
                    break;
                case TemplateDetailsValidFields.DEFAULT_DURATION:
                    this.DefaultDuration = (int)value;
                    break;
                case TemplateDetailsValidFields.ALLOW_REJECT:
                    this.AllowReject = (System.Boolean)value;
                    break;
                case TemplateDetailsValidFields.ALLOW_SKIP_PENDING_APPROVAL:
                    // Assigns the same field as this.AllowSkipPendingApproval would; the missing
                    // this has no effect inside the struct.
                    AllowSkipPendingApproval = (System.Boolean)value;
                    break;
                case TemplateDetailsValidFields.ALLOW_FORWARD:
                    this.AllowForward = (System.Boolean)value;
                    break;
                case TemplateDetailsValidFields.ALLOW_MODIFY_CC_LIST:
                    this.AllowModifyCCList = (System.Boolean)value;
                    break;
                case TemplateDetailsValidFields.MEETING_TEMPLATE:
                    this.MeetingTemplate = (System.String)value;
                    break;
                case TemplateDetailsValidFields.TEMPLATE_ATTACHMENTS:
                    this.AttachmentIDs = (System.Int64[])value;
                    break;
                case TemplateDetailsValidFields.STATE_MACHINE_ID:
                    this.StateMachineID = (System.Int64)value;
                    break;
                case TemplateDetailsValidFields.REQUIRE_RESPONSE_ON_COMPLETE:
                    this.RequireResponseOnComplete = (bool)value;
                    break;
                case TemplateDetailsValidFields.IS_PARENT_ITEM:
                    this.IsParentItem = (bool)value;
                    break;
                case TemplateDetailsValidFields.IS_CORRESPONDENCE:
                    this.IsCorrespondence = (bool)value;
                    break;
                case TemplateDetailsValidFields.IS_RECURRENT:
                    IsRecurrent = (bool)value;
                    break;
                case TemplateDetailsValidFields.SELF_TASK:
                    SelfTask = (bool)value;
                    break;
                case TemplateDetailsValidFields.RECURRENCE_RUN_TIME:
                    RecurrenceRunTime = (string)value;
                    break;
                case TemplateDetailsValidFields.RECURRENCE_DURATION:
                    // A boxed int here throws InvalidCastException even though it would fit in a
                    // long; callers must pass a long.
                    RecurrenceDuration = (long)value;
                    break;
                case TemplateDetailsValidFields.RECURRENCE_SUB_TYPE_ID:
                    RecurrenceSubTypeID = (long)value;
                    break;
                case TemplateDetailsValidFields.HAS_DESCRIPTION:
                    HasDescription = (bool)value;
                    break;

                // Any flag with no case here, including a combination of several flags, throws
                // before the mask is changed.
                default:
                    // The thrown message embeds the flag value's text, so an unsupported or
                    // combined flag can be told apart in logs.
                    throw new NotImplementedException(string.Format("'{0}' isn't implemented.", field));
            }
            // The flag is added only after the assignment succeeds, so a failed cast leaves the
            // mask as it was.
            DetailsMask |= field;
        }

        /// <summary>
        /// A name is checked only when NAME is in the mask, so a struct whose name was never set
        /// passes.
        /// </summary>
        public void Validate()
        {
            // The bitwise test is nonzero whenever the NAME bit is set, however many other bits
            // are also set in the mask.
            if ((DetailsMask & TemplateDetailsValidFields.NAME) != 0)
            {
                // A name of only whitespace counts as missing.
                if (Name == null || Name.Trim().Equals(string.Empty))
                {
                    // For example, a Name of three spaces trims to empty and throws here with
                    // MISSING_REQUIRED_FIELDS, before the length check is reached.
                    throw new LogicException(Messages.Validations.ErrorTemplateMustHaveName, ServerErrorCodes.MISSING_REQUIRED_FIELDS);
                }
                // The length limit is applied to the untrimmed name.
                Validation.CheckExceedMaxLength(Name, 255, "TemplateName");
            }
        }

        #endregion
    }
}
