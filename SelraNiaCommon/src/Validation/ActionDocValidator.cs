/*
 * Adds action-document checks on top of the base subject and creator-field checks. The reference
 * must be present and short enough, at least one holder of the TO right must exist, and a set end
 * date must come after the start date.
 */
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Helpers;

namespace SelraNia.Common.Validation
{
    internal class ActionDocValidator : BaseValidator
    {
        protected override void Validate(System.Collections.Generic.List<ValidationError> validationErrors, System.Collections.Generic.List<ValidationWarning> validationWarnings, System.Collections.Generic.Dictionary<long, string> invalidCustomFields)
        {
            base.Validate(validationErrors, validationWarnings, invalidCustomFields);

            ValidateReference(validationErrors);

            // Check if there is at least one reciept in the recipients group
            if (!ValidationHelper.ValidateUsersWithRightExist(ValidatedData.Rights, CDocDataSet.TORight))
            {
                validationErrors.Add(ValidationError.NoParticipants);
            }

            // Check End Date only if its not NULL
            if (ValidationHelper.ValidateDateExists(ValidatedData.PrimaryDoc.EndDate) && !ValidationHelper.ValidateDate1BeforeDate2(ValidatedData.PrimaryDoc.StartDate, ValidatedData.PrimaryDoc.EndDate))
            {
                // Skipped when no end date exists, so an open-ended item passes; the helper
                // decides the ordering itself.
                validationErrors.Add(ValidationError.EndDateAfterStartDate);
            }
        }
    }
}
