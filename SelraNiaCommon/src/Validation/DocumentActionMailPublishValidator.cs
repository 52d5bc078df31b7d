using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.Validation
{
    /// <summary>
    /// Performs a validation when an error should not prevent document from being published.
    /// </summary>
    internal class DocumentActionMailPublishValidator : DocumentActionMailExtendedValidator
    {
        #region Methods

        /// <summary>
        /// Without publish rights only the rights error is reported and the extended checks are
        /// skipped.
        /// </summary>
        protected override void Validate(System.Collections.Generic.List<ValidationError> validationErrors, System.Collections.Generic.List<ValidationWarning> validationWarnings, System.Collections.Generic.Dictionary<long, string> invalidCustomFields)
        {
            // Check Rights
            if (!ValidatedData.PrimaryDoc.CanPublish)
            {
                validationErrors.Add(ValidationError.NoPublishPrivileges);
                return;
            }

            base.Validate(validationErrors, validationWarnings, invalidCustomFields);
        }

        #endregion Methods
    }
}
