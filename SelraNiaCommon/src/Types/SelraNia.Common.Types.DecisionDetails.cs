/*
 * Carries the editable properties of a decision and records which ones were assigned. Callers go
 * through Set or SetIfDirty, which assign one field and OR its flag into DetailMask. Validate then
 * length-checks only the flagged text fields. Because this is a struct, changes made on a copy,
 * such as one returned by a property, are lost along with their mask bits.
 */
using SelraNia.Common.Utilities;

namespace SelraNia.Common.Types
{
	public struct DecisionDetails
	{
		public string Subject;
		public string DescriptionText;
		public string DescriptionHtml;
		public long[] ToRecipients;
		public long[] CcRecipients;
		public System.DateTime DateStart;
		public System.DateTime DateDecision;
		public PriorityEnum Priority;
		public string Reference;
		public long TemplateID;
		public long FolderID;
		public string Properties;
		public OptionsFlags Flags;
		public DelegatePrivacyFlags DelegatePrivacy;
		public string UserProperties;
		public long[] DocParentIDs;
		public string Decided_By;
		public bool SaveAsDraft;
		public System.DateTime ReminderForMe;

		
		/// <summary>
		/// Bit set of the fields assigned through Set; fields written directly are not recorded
		/// here.
		/// </summary>
		public DecisionDetailsValidFields	DetailMask;
		
		/// <summary>
		/// Skips the assignment when Validation.IsEqual finds old and new equal, e.g.
		/// SetIfDirty(SUBJECT, "A", "A") leaves both Subject and DetailMask as they were.
		/// </summary>
		public void SetIfDirty(DecisionDetailsValidFields field, object oldVal,object newVal)
		{
			if (!SelraNia.Common.Utilities.Validation.IsEqual(oldVal,newVal) )
				this.Set(field,newVal);
		}
		/// <summary>
		/// The value must box the exact field type: a boxed int for FOLDER_ID fails to unbox to
		/// long and throws InvalidCastException. Properties, UserProperties, SaveAsDraft and
		/// ReminderForMe have no case here.
		/// </summary>
		public void Set(DecisionDetailsValidFields field, object value)
		{
			switch (field)
			{
				case DecisionDetailsValidFields.CC_RECIPIENTS:
					this.CcRecipients = (long[])value;
					break;
				case DecisionDetailsValidFields.DATE_DECISION:
					this.DateDecision  = (System.DateTime)value;
					break;
				case DecisionDetailsValidFields.DATE_START:
					this.DateStart = (System.DateTime)value;
					break;
				case DecisionDetailsValidFields.DECIDED_BY:
					this.Decided_By = (string)value;
					break;
				case DecisionDetailsValidFields.DELEGATE_PRIVACY:
					this.DelegatePrivacy = (DelegatePrivacyFlags)value;
					break;
				case DecisionDetailsValidFields.DESCRIPTION_HTML:
					this.DescriptionHtml = (string)value;
					break;
				case DecisionDetailsValidFields.DESCRIPTION_TEXT:
					this.DescriptionText = (string)value;
					break;
				case DecisionDetailsValidFields.DOC_PARENT_IDS:
					this.DocParentIDs  = (long[])value;
					break;
				case DecisionDetailsValidFields.FLAGS:
					this.Flags = (OptionsFlags)value;
					break;
				case DecisionDetailsValidFields.FOLDER_ID:
					this.FolderID = (long)value;
					break;
				case DecisionDetailsValidFields.PRIORITY:
					this.Priority = (PriorityEnum)value;
					break;
				case DecisionDetailsValidFields.REFERENCE:
					this.Reference = (string)value;
					break;
				case DecisionDetailsValidFields.SUBJECT:
					this.Subject = (string)value;
					break;
				case DecisionDetailsValidFields.TEMPLATE_ID:
					this.TemplateID = (long)value;
					break;
				case DecisionDetailsValidFields.TO_RECIPIENTS:
					this.ToRecipients = (long[])value;
					break;
				default:
					throw new System.ArgumentException("Unexpected field: " + field);
			}
			// Reached only after a successful assignment, so a failed cast or an unexpected field
			// leaves the mask unchanged.
			this.DetailMask |= field;
		}
		/// <summary>
		/// Limits are Subject 255 and Reference 100 characters, each checked only when its flag is
		/// set.
		/// </summary>
		public void Validate()
		{    
			if ((this.DetailMask & DecisionDetailsValidFields.SUBJECT)!=0)
			{
				SelraNia.Common.Utilities.Validation.CheckExceedMaxLength(this.Subject,MaxLengthOfFieldsConstants.DOC_SUBJECT,"Subject");
			}
			if ((this.DetailMask & DecisionDetailsValidFields.REFERENCE)!=0)
			{
				SelraNia.Common.Utilities.Validation.CheckExceedMaxLength(this.Reference,MaxLengthOfFieldsConstants.DOC_REFERENCE,"Reference");
			}
		}
	}
}
