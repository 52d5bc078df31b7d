/*
 * Adds no checks of its own, so a validator derived from it runs exactly the subject and
 * creator-field checks of BaseValidator.
 */
using System.Collections.Generic;

namespace SelraNia.Common.Validation
{
	internal abstract class PublishValidator : BaseValidator
	{
		#region Methods (1)
		// Protected Methods (1) 

		protected override void Validate(List<ValidationError> validationErrors, List<ValidationWarning> validationWarnings, Dictionary<long, string> invalidCustomFields)
		{
			base.Validate(validationErrors, validationWarnings, invalidCustomFields);
		}

		#endregion Methods

	}
}
