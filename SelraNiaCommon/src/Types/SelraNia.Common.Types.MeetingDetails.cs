/*
 * Carries the editable properties of a meeting, plus a DetailMask recording which of them were
 * assigned through Set. SetIfDirty skips unchanged values, Set casts and stores one field, and
 * Validate length-checks the subject and reference when they are flagged. Because this is a
 * struct, it must be changed through a variable; edits made to a copy lose both the value and its
 * mask bit.
 */
using SelraNia.Common.Utilities;

namespace SelraNia.Common.Types
{
	public struct MeetingDetails
	{
		public string Subject;
		public System.DateTime DateStart;
		public System.DateTime DateEnd;
		public long FromUser;
		public long[] ParticipentRecipients;
		public long[] AbsentRecipients;
		public long[] CcRecipients;
		public string Reference;
		public long FolderID;
		public long TemplateID;
		public long MinutedBy;
		public string Agenda;
		public string Scratchpad;
		public DelegatePrivacyFlags DelegatePrivacy;
		public OptionsFlags Flags;
		public SendMailEnum MailOptionsKeys;
		public long[] DocParentIDs;

		public string DescriptionText;
        public string DescriptionHtml;
		public bool SaveAsDraft;
		public System.DateTime ReminderForMe;

		public string CalendarReference;

		/// <summary>
		/// Flags of the fields assigned through Set; direct field writes, and SetIfDirty calls with
		/// equal values, leave it unchanged.
		/// </summary>
		public MeetingDetailsValidFields DetailMask;
		
		/// <summary>
		/// Equality is decided by Validation.IsEqual, e.g. passing the same DateStart as old and
		/// new sets nothing.
		/// </summary>
		public void SetIfDirty(MeetingDetailsValidFields field, object oldVal,object newVal)
		{
			if (!SelraNia.Common.Utilities.Validation.IsEqual(oldVal,newVal) )
				this.Set(field,newVal);
		}
		/// <summary>
		/// Each case unboxes to the field's exact type, so a boxed int for FOLDER_ID, or a List for
		/// a recipient array, throws InvalidCastException. SaveAsDraft, ReminderForMe and
		/// CalendarReference have no case here.
		/// </summary>
		public void Set(MeetingDetailsValidFields field, object value)
		{
			switch (field)
			{
				case MeetingDetailsValidFields.ABSENT_RECIPIENT:
					this.AbsentRecipients = (long[])value;
					break;
				case MeetingDetailsValidFields.AGENDA:
					this.Agenda = (string)value;
					break;
				case MeetingDetailsValidFields.CC_RECIPIENT:
					this.CcRecipients = (long[])value;
					break;
				case MeetingDetailsValidFields.DATE_END:
					this.DateEnd = (System.DateTime)value;
					break;
				case MeetingDetailsValidFields.DATE_START:
					this.DateStart  = (System.DateTime)value;
					break;
				case MeetingDetailsValidFields.DELEGATE_PRIVACY:
					this.DelegatePrivacy  = (DelegatePrivacyFlags)value;
					break;
				case MeetingDetailsValidFields.DOC_PARENT_ID:
					this.DocParentIDs  = (long[])value;
					break;
				case MeetingDetailsValidFields.FLAGS:
					this.Flags = (OptionsFlags)value;
					break;
				case MeetingDetailsValidFields.MAIL_OPTIONS_KEYS:
					this.MailOptionsKeys = (SendMailEnum)value;
					break;
				case MeetingDetailsValidFields.FOLDER_ID:
					this.FolderID = (long)value;
					break;
				case MeetingDetailsValidFields.MINUTED_BY:
					MinutedBy = (long)value;
					break;
				case MeetingDetailsValidFields.PARTICIPIENT_RECIPIENT:
					this.ParticipentRecipients = (long[])value;
					break;
				case MeetingDetailsValidFields.REFERENCE:
					Reference = (string)value;
					break;
				case MeetingDetailsValidFields.SCRATCHPAD:
					this.Scratchpad = (string)value;
					break;
				case MeetingDetailsValidFields.SUBJECT:
					this.Subject = (string)value;
					break;
				case MeetingDetailsValidFields.DOC_DESCRIPTION_HTML:
					this.DescriptionHtml = (string)value;
					break;
				case MeetingDetailsValidFields.DOC_DESCRIPTION_TEXT:
					this.DescriptionText = (string)value;
					break;
				case MeetingDetailsValidFields.TEMPLATE_ID:
					this.TemplateID = (long)value;
					break;
				case MeetingDetailsValidFields.FROM:
					this.FromUser = (long)value;
					break;
				// Unknown fields throw before the mask line, so DetailMask never gains a flag
				// whose value was not stored.
				default:
					throw new System.ArgumentException("Unexpected field: " + field);
			}
			this.DetailMask |= field;
		}
		/// <summary>
		/// Subject is limited to DOC_SUBJECT (255) and Reference to DOC_REFERENCE (100); fields
		/// that were not set through Set are skipped even if they hold text.
		/// </summary>
		public void Validate()
		{    
			if ((this.DetailMask & MeetingDetailsValidFields.SUBJECT)!=0)
			{
				SelraNia.Common.Utilities.Validation.CheckExceedMaxLength(this.Subject,MaxLengthOfFieldsConstants.DOC_SUBJECT,"Subject");
			}
			if ((this.DetailMask & MeetingDetailsValidFields.REFERENCE)!=0)
			{
				SelraNia.Common.Utilities.Validation.CheckExceedMaxLength(this.Reference,MaxLengthOfFieldsConstants.DOC_REFERENCE,"Reference");
			}
		}
	}
}
