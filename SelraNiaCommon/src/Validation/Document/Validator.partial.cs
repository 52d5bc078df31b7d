using System;
using System.Collections.Generic;
using System.Data;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

using Types = SelraNia.Common.Types;

using SelraNia.Common.Config;
using SelraNia.Shared.Resources.Messages;

namespace SelraNia.Common.Validation.Document
{
    public partial class Validator
    {
        protected static bool IsExceedMaxLength(string value, int maxLength)
        {
            // A null value never exceeds the limit; emptiness is checked separately by
            // CheckSubject.
            return ((value != null) && (value.Length > maxLength));
        }
    	
    	
        /// <summary>
        /// Unwrap the CDocDataSet wrapper
        /// </summary>
        /// <param name="doc">CDocDataSet being wrapped</param>
        /// <returns>DocsRow</returns>
        protected static CDocDataSet.DocsRow GetCDocDataSetRow(CDocDataSet doc)
        {
            // Assumes the dataset holds at least one Docs row and only reads the first.
            return (CDocDataSet.DocsRow)doc.Docs.Rows[0];
        }

        /// <summary>
        /// Unwrap the CDocDataSet wrapper
        /// </summary>
        /// <param name="doc">CDocDataSet being wrapped</param>
        /// <returns>Doc type</returns>
        protected static int GetCDocDataSetType(CDocDataSet doc)
        {
            return GetCDocDataSetRow(doc).DocType;
        }
    	
        /// <summary>
        /// Checks whether number of users correct
        /// </summary>
        /// <param name="number">Number of users.</param>
        /// <param name="docType">Doc Type</param>
        /// <returns>Returns true if the number of users is beneath the max</returns>
        protected static bool CheckValidUserNumber(int number, Types.DocTypeEnum docType)
        {
            int docMaxUsers = GetMaxUsersFromServer(docType);
            // A configured limit of -1 means no limit.
            return (number <= docMaxUsers || docMaxUsers == -1);
        }
        
        /// <summary>
        /// Extracts users with specified right from passed dataset and sorts by sort index.
        /// </summary>
        /// <param name="doc">Dataset.</param>
        /// <param name="right">Doc right.</param>
        /// <returns>Array of users with specified right.</returns>
        protected static long[] getPrivilegedUsers(CDocDataSet doc, Types.DocRightsEnum right)
        {
            DataView dataView = new DataView(doc.Rights);
            dataView.Sort = "SortIndex";
            // Quotes the numeric code, so the filter compares Right against the string form of the
            // enum value.
            dataView.RowFilter = string.Concat("Right = '", (int)right, "'");
            dataView.RowStateFilter = DataViewRowState.CurrentRows;

            long[] receivers = new long[dataView.Count];
            for (int i = 0; i < receivers.Length; i++)
            {
                // Reads column 0 of Rights as the user ID; column order must keep the ID first, or
                // this cast fails.
                receivers[i] = (long)dataView[i][0];
            }

            return receivers;
        }

        /// <summary>
        /// Extracts parent ID from document. If document doesn't have parent, then 0 will return.
        /// </summary>
        /// <param name="doc">Document.</param>
        /// <returns>Parent ID.</returns>
        protected static long getSingleDocParentID(CDocDataSet doc)
        {
            if (doc.DocParents == null || doc.DocParents.Rows.Count == 0)
                return 0;

            // A new document may have at most one parent row; none at all returns 0.
            if (doc.DocParents.Rows.Count > 1)
                throw new ArgumentException("Only a single parent can be set on a new Doc");

            return ((CDocDataSet.DocParentsRow)doc.DocParents.Rows[0]).ParentID;
        }

        /// <summary>
        /// Extracts docs options flags from doc row.
        /// </summary>
        /// <param name="row">Doc row.</param>
        /// <returns>Doc flags.</returns>
        public static OptionsFlags GetDocFlags(CDocDataSet.DocsRow row)
        {
            OptionsFlags optionsFlags = OptionsFlags.NONE;

            if (!row.IsOwnerCanCloseNull() && row.OwnerCanClose)
                optionsFlags |= OptionsFlags.TASK_OWNER_CAN_CLOSE;

            if (!row.IsOwnerCanForwardNull() && row.OwnerCanForward)
                optionsFlags |= OptionsFlags.TASK_OWNER_CAN_FORWARD;

            if (!row.IsOwnerCanModifyCCNull() && row.OwnerCanModifyCC)
                optionsFlags |= OptionsFlags.TASK_OWNER_CAN_MODIFY_CC;

            if (!row.IsOwnerCanRejectNull() && row.OwnerCanReject)
                optionsFlags |= OptionsFlags.TASK_OWNER_CAN_REJECT;

            if (!row.IsCcCanModifyCcNull() && row.CcCanModifyCc)
                optionsFlags |= OptionsFlags.MEETING_CC_CAN_MODIFY_CC;

            if (!row.IsHideFromAncestorsNull() && row.HideFromAncestors)
                optionsFlags |= OptionsFlags.TASK_ANCESTOR_PRIVATE;

            // Exactly one of the two parent-recipient flags is always set; a null value counts as
            // public.
            optionsFlags |= row.IsHideFromParentRecipientsNull() || !row.HideFromParentRecipients ? OptionsFlags.TASK_PARENT_MEMBER_ALL : OptionsFlags.TASK_PARENT_MEMBER_NONE;

            // Older dataset schemas may lack this column, and reading it there would throw.
            if (row.Table.Columns.Contains("RequireResponseOnComplete"))
            {
                if (!row.IsRequireResponseOnCompleteNull() && row.RequireResponseOnComplete)
                    optionsFlags |= OptionsFlags.REQUIRE_RESPONSE_ON_COMPLETE;
            }

            return optionsFlags;
        }

        /// <summary>
        /// Get user max from server configuration
        /// </summary>
        /// <param name="docType">Doc Type</param>
        /// <returns>user max</returns>
        protected static int GetMaxUsersFromServer(Types.DocTypeEnum docType)
        {
            string maxUsersString = "50";

            switch (docType)
            {
                case Types.DocTypeEnum.Task:
                    maxUsersString = GlobalSettings.ServerSettings["SelraNia.Logic.Task"]["MaxUsers"];
                    break;

                case Types.DocTypeEnum.Decision:
                    maxUsersString = GlobalSettings.ServerSettings["SelraNia.Logic.Decision"]["MaxUsers"];
                    break;

                case Types.DocTypeEnum.Meeting:
                    maxUsersString = GlobalSettings.ServerSettings["SelraNia.Logic.Meeting"]["MaxUsers"];
                    break;
            }

            // Empty or missing settings fall back to 50; a non-numeric value makes int.Parse throw
            // FormatException.
            return (maxUsersString != null && !maxUsersString.Equals("")) ? int.Parse(maxUsersString.Trim()) : int.Parse("50");
        }

        /// <summary>
        /// Checks doc for regular operations such as save or send. 
        /// Performs checking of subject and total users for each doc.
        /// Also performs validation for start and end dates consistency for tasks 
        /// and meetings and decision and start date for decisions and 
        /// checks meeting participants for duplications.
        /// </summary>
        /// <param name="doc">Document for checking.</param>
        /// <returns>List of validation errors.</returns>
        protected static List<string> IsValidForRegularOperations(CDocDataSet doc)
        {
            List<string> validationErrors = new List<string>();

            if (IsExceedMaxLength(doc.Docs[0].Subject, 255))
            {
                validationErrors.Add(Validations.ErrorValidationFieldSubjectExceedsMaxLength);
            }

            if (IsExceedMaxLength(doc.Docs[0].Reference, 100))
            {
                validationErrors.Add(Validations.ErrorValidationFieldReferenceExceedsMaxLength);
            }

            if (!CheckSubject(doc.Docs[0].Subject))
            {
                validationErrors.Add(Validations.ErrorValidationFieldSubjectIsEmpty);
            }

            // Validate due/event dates
            if (doc.Docs[0].DocType == (int)Types.DocTypeEnum.Decision)
            {
                // For decisions the decision date must not be later than the start date, and times
                // of day are ignored.
                DateTime start = doc.Docs[0].DecidedOn.Date;
                DateTime end = doc.Docs[0].StartDate.Date;

                if (!IsStartDateBeforeEndDate(start, end))
                {
                    validationErrors.Add(Validations.ErrorValidationFieldStartDateEarlierThanDecisionDate);
                }
            }
            else if (doc.Docs[0].DocType == (int)Types.DocTypeEnum.Task)
            {
                DateTime start = doc.Docs[0].StartDate.Date;
                DateTime end = doc.Docs[0].DueDate.Date;

                if (!IsStartDateBeforeEndDate(start, end))
                {
                    validationErrors.Add(Validations.ErrorValidationFieldCopletionDateEarlierThanStartDate);
                }
            }
            else if (doc.Docs[0].DocType == (int)Types.DocTypeEnum.Meeting)
            {
                // Sorted by PrincipalID, so any duplicate among optional and required participants
                // sits next to its twin and one pass finds it. For example, IDs 3, 7, 7 are
                // flagged at the second 7.
                DataView dataView = new DataView(doc.Rights, string.Format("{0} in ({1}, {2})",
                    doc.Rights.RightColumn.ColumnName, (int)Types.DocRightsEnum.MEETING_ABSENT, (int)Types.DocRightsEnum.MEETING_PARTICIPANT), doc.Rights.PrincipalIDColumn.ColumnName, DataViewRowState.CurrentRows);

                bool multiplePrincipalsDuplication = false;
                // -1 is assumed never to be a real principal ID, so the first row cannot match it.
                long currentPrincipalID = -1;

                for (int i = 0; i < dataView.Count; i++)
                {
                    long principalID = (long)dataView[i][doc.Rights.PrincipalIDColumn.ColumnName];
                    if (principalID == currentPrincipalID)
                    {
                        multiplePrincipalsDuplication = true;
                        break;
                    }
                    currentPrincipalID = principalID;
                }

                if (multiplePrincipalsDuplication)
                {
                    validationErrors.Add(Validations.ErrorMeetingUserInParticipantAbsent);
                }
            }

            if (doc.Docs[0].DocType != (int)Types.DocTypeEnum.Meeting)
            {
                // Meetings use participant rights instead of recipients, so only other document
                // types need at least one recipient.
                DataView dv = new DataView(doc.Rights, "Right = " + (int)Types.DocRightsEnum.RECIPIENT, "", DataViewRowState.CurrentRows);

                if (dv.Count == 0)
                {
                    validationErrors.Add(Validations.ErrorValidationFieldRecipientsIsNull);
                }
            }

            return validationErrors;
        }

        /// <summary>
        /// Checks whether subject is not empty string.
        /// </summary>
        /// <param name="subject">Subject.</param>
        /// <returns>True if subject is not empty string.</returns>
        protected static bool CheckSubject(string subject)
        {
            return (subject != null && !subject.Trim().Equals(string.Empty));
        }

        /// <summary>
        /// Checks to see if the dataset being worked on is a new doc.
        /// </summary>
        /// <param name="docDataSet">Document dataset.</param>
        /// <returns>true if a new draft of a document can be saved.</returns>
        protected static bool IsDocDraft(CDocDataSet docDataSet)
        {
            bool draftIndicator = false;
            CDocDataSet.DocsRow docRow = (CDocDataSet.DocsRow)docDataSet.Docs.Rows[0];
            // Updated counts as a draft state here alongside New and NewDraft.
            if (docRow.Status == (int)Types.StatusEnum.New
                || docRow.Status == (int)Types.StatusEnum.Modified
                || docRow.Status == (int)Types.StatusEnum.Draft)
            {
                draftIndicator = true;
            }

            return draftIndicator;
        }
    }
}
