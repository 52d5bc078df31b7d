/*
 * Runs the document-action-mail checks, then adds action-mail rules that mostly raise warnings. A
 * split to recipients needs more than one recipient, and parents must be published. Past due dates
 * and past reminders warn, and so does an added child whose due date passes the primary
 * document's. The date checks run only for a negative DocID or a changed column, so untouched
 * stored dates are not flagged again.
 */
using System;
using System.Data;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Helpers;

namespace SelraNia.Common.Validation
{
    internal class ActionMailValidator : DocumentActionMailValidator
    {
        protected override void Validate(System.Collections.Generic.List<ValidationError> validationErrors, System.Collections.Generic.List<ValidationWarning> validationWarnings, System.Collections.Generic.Dictionary<long, string> invalidCustomFields)
        {
            bool reminderBeforeNow = false;

            base.Validate(validationErrors, validationWarnings, invalidCustomFields);

            // validate "Split To" != 'recepients' when there is only 1 recepient.
            if ((ValidatedData.PrimaryDoc.DocID < 0 || ValidatedData.PrimaryDoc.Status < (int)Types.StatusEnum.InProgress)
                && ValidatedData.SplitToRecipients == Types.SplitItem.Recipients && CountRecipients() == 1)
            {
                // Only checked while DocID is negative or the status is below InProgress. With one
                // TO user, CountRecipients gives 1, so the split is refused and the method returns
                // at once, skipping the warnings below.
                validationErrors.Add(ValidationError.NoSplitOneRecipient);
                return;
            }

            // Check Parents
            if (!ValidationHelper.ValidateParentsArePublished(ValidatedData.DocParents))
            {
                validationErrors.Add(ValidationError.ParentsArentPublished);
            }

            // Check Due Date - make sure its After Today's date
            if ((ValidatedData.PrimaryDoc.DocID < 0) || (DataSetHelper.RowChanged(ValidatedData.Docs, ValidatedData.Docs.DueDateColumn.ColumnName)))
            {
                // Compared with DateTime.Today, so a due date of today passes and only earlier
                // days warn.
                if (!ValidatedData.PrimaryDoc.IsDueDateNull() && !Entity.IsNullDate(ValidatedData.PrimaryDoc.DueDate) && ValidatedData.PrimaryDoc.DueDate < DateTime.Today)
                {
                    validationWarnings.Add(ValidationWarning.DueDateBeforeToday);
                }
            }

            // Check Reminders - make sure it is after today's date
            if ((ValidatedData.PrimaryDoc.DocID < 0) || (DataSetHelper.RowChanged(ValidatedData.Docs, ValidatedData.Docs.InitiatorReminderColumn.ColumnName)))
            {
                // Reminders are compared with DateTime.Now, so a reminder set for earlier today
                // already counts as past.
                if (!ValidatedData.PrimaryDoc.IsInitiatorReminderNull() && !Entity.IsNullDate(ValidatedData.PrimaryDoc.InitiatorReminder) && ValidatedData.PrimaryDoc.InitiatorReminder < DateTime.Now)
                {
                    reminderBeforeNow = true;
                }
            }

            if ((ValidatedData.PrimaryDoc.DocID < 0) || (DataSetHelper.RowChanged(ValidatedData.Docs, ValidatedData.Docs.UserReminderColumn.ColumnName)))
            {
                if (!ValidatedData.PrimaryDoc.IsUserReminderNull() && !Entity.IsNullDate(ValidatedData.PrimaryDoc.UserReminder) && ValidatedData.PrimaryDoc.UserReminder < DateTime.Now)
                {
                    reminderBeforeNow = true;
                }
            }

            // Both reminder checks share one flag, so past initiator and user reminders together
            // yield a single warning.
            if (reminderBeforeNow)
            {
                validationWarnings.Add(ValidationWarning.ReminderDateBeforeToday);
            }

            // Check Child's Due Date - make sure its not after Parent Due Date
            DateTime parentDueDate = ValidatedData.PrimaryDoc.IsDueDateNull() ? DateTime.MaxValue : ValidatedData.PrimaryDoc.DueDate;
            // With a null primary due date, parentDueDate is DateTime.MaxValue and no child can
            // exceed it. Only rows in the Added state are compared.
            if (ValidatedData.Docs.Count > 1)
            {
                foreach (CDocDataSet.DocsRow doc in ValidatedData.Docs.Rows)
                {
                    if (doc.RowState == DataRowState.Added && !(doc.IsDueDateNull())
                        && parentDueDate < doc.DueDate)
                    {
                        validationWarnings.Add(ValidationWarning.ChildDueDateAfterParent);
                        // The first offending child ends the method, so the warning is added once
                        // however many children exceed the date.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Counts TO-right rows not marked deleted, with a group counting as 2. Example: one user
        /// gives 1, one group gives 2, and a user plus a group gives 3, so a lone group never
        /// triggers the one-recipient rule.
        /// </summary>
        public int CountRecipients()
        {
            int counter = 0;

            foreach (CDocDataSet.RightsRow rightsRow in ValidatedData.Rights)
            {
                if (rightsRow.RowState != DataRowState.Deleted && rightsRow.Right == (int)CDocDataSet.TORight)
                {
                    if (rightsRow.UsersRow != null && !(rightsRow.UsersRow.IsPrincipalTypeNull())
                        && rightsRow.UsersRow.PrincipalType == (int)Types.PrincipalTypeEnum.GROUP)
                    {
                        counter += 2;
                    }
                    else
                    {
                        counter++;
                    }
                }
            }
            return counter;
        }
    }
}
