/*
 * Input for creating a field, with a Validate that checks only the name.
 */
using System;

using SelraNia.Common.Logging;
using SelraNia.Shared.Resources.Messages;

namespace SelraNia.Common.Types
{
	public struct CreateFieldStruct
	{
		public string Name;
		public string Description;
		public long OwnerID;
		public FieldDataTypeEnum DataType;
		public long InheritsFrom;
		public bool IsPrivate;
		public string Properties;
		public long LookupParentID;
		public bool IsRequired;
		public FieldUsageEnum Usage;
		public long IsKey;
		public bool IsInfluencing;

		/// <summary>
		/// A null or whitespace-only Name throws LogicException with MISSING_REQUIRED_FIELDS;
		/// otherwise the untrimmed Name is length-checked against FIELD_NAME (50).
		/// </summary>
		public void Validate()
		{
			if (Name == null || Name.Trim().Equals(string.Empty))
				throw new LogicException(Validations.ErrorFieldMustHaveName, ServerErrorCodes.MISSING_REQUIRED_FIELDS);
			SelraNia.Common.Utilities.Validation.CheckExceedMaxLength(Name,MaxLengthOfFieldsConstants.FIELD_NAME,"FieldName");
		}
	}
}
