/*
 * Carries edits to a field's definition and tracks in DetailsMask which of them were assigned, so
 * Validate can tell set fields from defaults. SetIfDirty assigns only when the value changed, and
 * Set does the typed assignment.
 */
using System;
using SelraNia.Common.Logging;
using SelraNia.Common.Utilities;
using SelraNia.Shared.Resources.Messages;

namespace SelraNia.Common.Types
{
	public struct FieldDetails
	{
		public string Name;
		public string Description;
		public long OwnerID;
		public long InheritsFrom;
		public bool IsPrivate;
		public string Properties;

		public FieldDetailsValidFields DetailsMask;
		public void SetIfDirty(FieldDetailsValidFields field, object oldVal,object newVal)
		{
			if (!SelraNia.Common.Utilities.Validation.IsEqual(oldVal,newVal) )
				this.Set(field,newVal);
		}
		/// <summary>
		/// There is no default case, so a flag without a case, or a combined flag value, assigns
		/// nothing but is still ORed into DetailsMask.
		/// </summary>
		public void Set(FieldDetailsValidFields field, object value)
		{
			switch (field)
			{
				case FieldDetailsValidFields.INHERITS_FROM:
					InheritsFrom = (long)value;
					break;
				case FieldDetailsValidFields.IS_PRIVATE:
					IsPrivate = (bool)value;
					break;
				case FieldDetailsValidFields.NAME:
					Name = (string)value;
					break;
				case FieldDetailsValidFields.DESCRIPTION:
					Description = value == null ? null : (string)value;
					break;
				case FieldDetailsValidFields.OWNER_ID:
					OwnerID = (long)value;
					break;
				case FieldDetailsValidFields.PROPERTIES:
					Properties = (string)value;
					break;
			}
			DetailsMask |= field;
		}
		/// <summary>
		/// The name rules apply only when NAME was set: the name must not be blank, and it is
		/// length-checked against FIELD_NAME (50).
		/// </summary>
		public void Validate()
		{    
			if ((this.DetailsMask & FieldDetailsValidFields.NAME)!=0)
			{
				if (Name == null || Name.Trim().Equals(string.Empty))
					throw new LogicException(Validations.ErrorFieldMustHaveName, ServerErrorCodes.MISSING_REQUIRED_FIELDS);
				SelraNia.Common.Utilities.Validation.CheckExceedMaxLength(this.Name,MaxLengthOfFieldsConstants.FIELD_NAME,"FieldName");
			}
		}
	}
}
