/*
 * Validates completing an action mail. Without the complete right it stops with a single error.
 * Otherwise it runs the action-mail chain, checks the response custom fields and, when the
 * document demands it, requires a written response.
 */
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.Validation
{
    internal class ActionMailCompleteValidator : ActionMailValidator
    {
        #region Methods

        protected override void Validate(System.Collections.Generic.List<ValidationError> validationErrors, System.Collections.Generic.List<ValidationWarning> validationWarnings, System.Collections.Generic.Dictionary<long, string> invalidCustomFields)
        {
            #region Rights Validation

            // Check Rights - if no right - no need to continue validating
            if (!ValidatedData.PrimaryDoc.CanComplete)
            {
                validationErrors.Add(ValidationError.NoPublishPrivileges);
                return;
            }

            #endregion Rights Validation

            base.Validate(validationErrors, validationWarnings, invalidCustomFields);

            // The dictionary is passed so the helper can record failing fields, which
            // BaseValidator later turns into the ID and name lists.
            if (!Helpers.ValidationHelper.ValidateResponseFields(UserID, ValidatedData, DataTemplate, invalidCustomFields))
            {
                validationErrors.Add(ValidationError.RequiredCustomFieldsMissing);
            }

            // A null RequireResponseOnComplete counts as not required.
            if (!ValidatedData.PrimaryDoc.IsRequireResponseOnCompleteNull() && ValidatedData.PrimaryDoc.RequireResponseOnComplete)
            {
                CDocDataSet.ActivitiesRow lastActivity = ValidatedData.FindAddedUserResponse();

                // The response fails if no added response is found, if either description column
                // is null, or if the Description text is empty, whether read as is or after
                // HTML-to-text conversion.
                if ((lastActivity == null || lastActivity.IsDescriptionNull() || lastActivity.IsRichDescriptionNull() ||
                    (!lastActivity.IsDescriptionNull() && Utilities.StringHelper.IsNullOrEmpty(lastActivity.Description)) ||
                    (!lastActivity.IsRichDescriptionNull() && Utilities.StringHelper.IsNullOrEmpty(Utilities.HtmlTool.ConvertToText(lastActivity.Description, Utilities.HtmlTool.Method.Regex)))))
                {
                    validationErrors.Add(ValidationError.ResponseRequired);
                }
            }
        }

        #endregion Methods
    }
}
