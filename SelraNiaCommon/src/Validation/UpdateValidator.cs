/*
 * Refuses validation when the user lacks all five edit-type rights. Otherwise it falls through to
 * the base subject and creator-field checks.
 */
using System.Collections.Generic;

namespace SelraNia.Common.Validation
{
	internal abstract class UpdateValidator : BaseValidator
	{
		#region Methods (1)
		// Protected Methods (1) 

		protected override void Validate(List<ValidationError> validationErrors, List<ValidationWarning> validationWarnings, Dictionary<long, string> invalidCustomFields)
		{
			// Check Rights
			if (!ValidatedData.PrimaryDoc.CanEdit && !ValidatedData.PrimaryDoc.CanAddSub && !ValidatedData.PrimaryDoc.CanAddViewers && !ValidatedData.PrimaryDoc.CanAddActivity && !ValidatedData.PrimaryDoc.CanAddAttachment)
			{
				validationErrors.Add(ValidationError.NoPublishPrivileges);
				// The refusal uses NoPublishPrivileges and returns, so no content errors are
				// reported for a user who cannot change the item.
				return;
			}

			base.Validate(validationErrors, validationWarnings, invalidCustomFields);
		}

		#endregion Methods

	}
}
