using System.Data;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.Validation
{
    /// <summary>
    /// Performs validation when an error should not prevent document from being updated.
    /// </summary>
    internal class ActionMailUpdateValidator : ActionMailValidator
    {
        protected override void Validate(System.Collections.Generic.List<ValidationError> validationErrors, System.Collections.Generic.List<ValidationWarning> validationWarnings, System.Collections.Generic.Dictionary<long, string> invalidCustomFields)
        {
            // Check Rights
            if (!ValidatedData.PrimaryDoc.CanEdit && !ValidatedData.PrimaryDoc.CanAddSub && !ValidatedData.PrimaryDoc.CanAddViewers && !ValidatedData.PrimaryDoc.CanAddActivity && !ValidatedData.PrimaryDoc.CanAddAttachment)
            {
                validationErrors.Add(ValidationError.NoPublishPrivileges);
                return;
            }
            // If the current user removed himself from the doc (not logically deleted) (probably from section CC:)
            // we can't remove him from the grid, he must delete himself so the phone book will know
            if (!ValidatedData.HasAnyRights(UserID))
            {
                bool flag = false;

                // Delete my rights
                for (int i = 0; i < ValidatedData.Rights.Count; i++)
                {
                    // Each deleted right is restored for a moment so its values can be read, then
                    // deleted again, so the row stays deleted either way.
                    if (ValidatedData.Rights[i].RowState == DataRowState.Deleted)
                    {
                        ValidatedData.Rights[i].RejectChanges();
                        if (ValidatedData.Rights[i].PrincipalID == UserID && ValidatedData.Rights[i].Right == (int)CDocDataSet.CCRight) { flag = true; }
                        ValidatedData.Rights[i].Delete();
                    }
                }

                // A user who removed his own CC right gets an error and the base checks are
                // skipped.
                if (flag)
                {
                    validationErrors.Add(ValidationError.CCCannotRemoveHimself);
                    return;
                }
            }
            base.Validate(validationErrors, validationWarnings, invalidCustomFields);
        }
    }
}
