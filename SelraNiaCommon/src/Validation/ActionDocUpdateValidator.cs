/*
 * Rejects an update when the current user holds none of the edit, add-sub, add-viewers,
 * add-activity or add-attachment rights. Otherwise it runs the shared action-document checks.
 */
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.Validation
{
    /// <summary>
    /// Performs validation when an error should not prevent document from being updated.
    /// </summary>
    internal class ActionDocUpdateValidator : ActionDocValidator
    {
        protected override void Validate(System.Collections.Generic.List<ValidationError> validationErrors, System.Collections.Generic.List<ValidationWarning> validationWarnings, System.Collections.Generic.Dictionary<long, string> invalidCustomFields)
        {
            // Check Rights
            if (!ValidatedData.PrimaryDoc.CanEdit && !ValidatedData.PrimaryDoc.CanAddSub && !ValidatedData.PrimaryDoc.CanAddViewers && !ValidatedData.PrimaryDoc.CanAddActivity && !ValidatedData.PrimaryDoc.CanAddAttachment)
            {
                // The rights failure is reported with the publish-privileges code. Returning here
                // skips every later check, so the caller sees only this one error.
                validationErrors.Add(ValidationError.NoPublishPrivileges);
                return;
            }

            base.Validate(validationErrors, validationWarnings, invalidCustomFields);
        }
    }
}
