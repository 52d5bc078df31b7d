/*
 * Adds warning-only checks to the document-action-mail checks for items still in progress: a past
 * due date and past reminders. Items that are Approved, Forwarded, Completed or Canceled return
 * right after the base checks, so they get no date warnings.
 */
using System;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Helpers;

namespace SelraNia.Common.Validation
{
    internal class DocumentActionMailExtendedValidator : DocumentActionMailValidator
    {
        protected override void Validate(System.Collections.Generic.List<ValidationError> validationErrors, System.Collections.Generic.List<ValidationWarning> validationWarnings, System.Collections.Generic.Dictionary<long, string> invalidCustomFields)
        {
            bool reminderBeforeNow = false;
            base.Validate(validationErrors, validationWarnings, invalidCustomFields);

            // Base errors are already in the list by this point, so the early return only skips
            // the warnings below.
            if (ValidatedData.PrimaryDoc.Status == (int)Types.StatusEnum.Approved
                || ValidatedData.PrimaryDoc.Status == (int)Types.StatusEnum.Forwarded
                || ValidatedData.PrimaryDoc.Status == (int)Types.StatusEnum.Completed
                || ValidatedData.PrimaryDoc.Status == (int)Types.StatusEnum.Canceled)
            { return; }

            // Check Due Date - make sure its After Today's date - show warning and continue ingore validation
            if (!ValidatedData.PrimaryDoc.IsDueDateNull() && !Entity.IsNullDate(ValidatedData.PrimaryDoc.DueDate)
                && ValidatedData.PrimaryDoc.DueDate < DateTime.Today && ValidatedData.PrimaryDoc.Status != (int)Types.StatusEnum.ReturnedForEdit)
            {
                // Unlike ActionMailValidator, the due date is checked even when unchanged, but a
                // ReturnedForEdit item is exempt. A date of today passes because the comparison is
                // with Today.
                validationWarnings.Add(ValidationWarning.DueDateBeforeToday);
            }

            // Check initiator Reminders - make sure it is after today's date - show warning and continue ingore validation

            if (DataSetHelper.RowChanged(ValidatedData.Docs, ValidatedData.Docs.InitiatorReminderColumn.ColumnName))
            {
                // A reminder warns only when its column changed, so an unchanged past reminder on
                // a stored item stays silent. The comparison is with Now, so a time earlier today
                // counts as past.
                if (!ValidatedData.PrimaryDoc.IsInitiatorReminderNull() && !Entity.IsNullDate(ValidatedData.PrimaryDoc.InitiatorReminder) && ValidatedData.PrimaryDoc.InitiatorReminder < DateTime.Now)
                {
                    reminderBeforeNow = true;
                }
            }

            // Check Reminders - make sure it is after today's date - show warning and continue ingore validation
            if (DataSetHelper.RowChanged(ValidatedData.Docs, ValidatedData.Docs.UserReminderColumn.ColumnName))
            {
                if (!ValidatedData.PrimaryDoc.IsUserReminderNull() && !Entity.IsNullDate(ValidatedData.PrimaryDoc.UserReminder) && ValidatedData.PrimaryDoc.UserReminder < DateTime.Now)
                {
                    reminderBeforeNow = true;
                }
            }

            // Both reminders feed one flag, so at most one reminder warning is added.
            if (reminderBeforeNow)
            {
                validationWarnings.Add(ValidationWarning.ReminderDateBeforeToday);
            }
        }
    }
}
