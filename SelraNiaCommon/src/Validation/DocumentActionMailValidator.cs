/*
 * Extends the subject and creator-field checks with three more. The reference must be present and
 * within its limit, a set due date must fall correctly against the start date, and at least one
 * TO-right recipient must exist. Every failure is an error, and all checks run.
 */
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Helpers;

namespace SelraNia.Common.Validation
{
    internal class DocumentActionMailValidator : BaseValidator
    {
        protected override void Validate(System.Collections.Generic.List<ValidationError> validationErrors, System.Collections.Generic.List<ValidationWarning> validationWarnings, System.Collections.Generic.Dictionary<long, string> invalidCustomFields)
        {
            base.Validate(validationErrors, validationWarnings, invalidCustomFields);

            ValidateReference(validationErrors);

            // Due Date isn't mandatory but validate it if exists
            if (!ValidatedData.PrimaryDoc.IsDueDateNull() && ValidationHelper.ValidateDateExists(ValidatedData.PrimaryDoc.DueDate) && !ValidationHelper.ValidateDate1BeforeDate2(ValidatedData.PrimaryDoc.StartDate, ValidatedData.PrimaryDoc.DueDate))
            {
                // A null column or a date the helper reports as absent skips the check, so the due
                // date stays optional.
                validationErrors.Add(ValidationError.DueDateAfterStartDate);
            }

            // Check if there is at least one recipient in the recipients group
            if (!ValidationHelper.ValidateUsersWithRightExist(ValidatedData.Rights, CDocDataSet.TORight))
            {
                validationErrors.Add(ValidationError.NoRecipients);
            }
        }
    }
}
