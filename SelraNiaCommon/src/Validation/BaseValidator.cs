/*
 * Root of the validator chain. Subclasses override the protected Validate and call down to this
 * one, and each level appends codes to shared error and warning lists and to a dictionary of
 * invalid custom fields. The public Validate builds those collections, runs the chain and throws
 * ValidationException if anything was collected. TryValidate turns that exception into a boolean
 * and out lists. ValidatedData, DataTemplate and UserID must be set before either is called.
 */
using System.Collections.Generic;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Helpers;
using SelraNia.Shared.Resources;

namespace SelraNia.Common.Validation
{
    internal abstract class BaseValidator : IValidator
    {
        #region Fields (3)

        /// <summary>
        /// m_user_id hold the current user id.
        /// </summary>
        private long m_userID;
        private CTemplateDataset m_dataTemplate;
        private CDocDataSet m_validatedData;

        #endregion Fields

        #region Properties (3)

        public CDocDataSet ValidatedData
        {
            get { return m_validatedData; }
            set { m_validatedData = value; }
        }

        public CTemplateDataset DataTemplate
        {
            get { return m_dataTemplate; }
            set { m_dataTemplate = value; }
        }

        public long UserID
        {
            get { return m_userID; }
            set { m_userID = value; }
        }

        #endregion Properties

        #region Methods (9)

        // Public Methods (3) 

        /// <summary>
        /// The method will run all the validations and throw exception upon invalid detection.
        /// </summary>
        public virtual void Validate()
        {
            List<ValidationError> validationErrors = new List<ValidationError>();
            List<ValidationWarning> validationWarnings = new List<ValidationWarning>();
            Dictionary<long, string> invalidCustomFields = new Dictionary<long, string>();

            Validate(validationErrors, validationWarnings, invalidCustomFields);

            // Warnings alone also cause the throw, so a caller must catch the exception even when
            // no error blocks the action.
            if (validationErrors.Count > 0 || validationWarnings.Count > 0)
            {
                // The dictionary's keys and values become parallel ID and name lists in matching
                // order.
                throw new ValidationException(validationErrors, validationWarnings, new List<long>(invalidCustomFields.Keys), new List<string>(invalidCustomFields.Values));
            }
        }

        /// <summary>
        /// The method will run all the validations and collect the detected errors.
        /// </summary>
        protected virtual void Validate(List<ValidationError> validationErrors, List<ValidationWarning> validationWarnings, Dictionary<long, string> invalidCustomFields)
        {
            ValidateSubject(validationErrors);
            ValidateCreatorFields(validationErrors, invalidCustomFields);
        }

        /// <summary>
        /// The method will validate the data and return true if validation pass. Otherwise it will return false
        /// and return the list of errors.
        /// </summary>
        /// <param name="validationErrors">This output parameter will return null or a list of the erros</param>
        public virtual bool TryValidate(out List<ValidationError> validationErrors, out List<long> invalidCustomFieldIDs, out List<string> invalidCustomFieldNames)
        {
            try
            {
                Validate();
                validationErrors = null;
                invalidCustomFieldIDs = null;
                invalidCustomFieldNames = null;
                return true;
            }
            catch (ValidationException ve)
            {
                // Warnings are not passed out here. When only warnings were collected, this
                // returns false with an empty error list.
                validationErrors = ve.ValidationErrors;
                invalidCustomFieldIDs = ve.InvalidCustomFieldIDs;
                invalidCustomFieldNames = ve.InvalidCustomFieldNames;
                return false;
            }
        }

        // Private Methods (5) 

        private void ValidateSubject(List<ValidationError> validationErrors)
        {
            // A null or blank subject gives SubjectEmpty. Emptiness is judged on the trimmed text,
            // but the 255 limit applies to the untrimmed text, so surrounding spaces count toward
            // it. Example: a subject of three spaces gives SubjectEmpty.
            if (!(ValidatedData.PrimaryDoc.IsSubjectNull()))
            {
                if (ValidationHelper.ValidateStringNotEmpty(ValidatedData.PrimaryDoc.Subject.Trim()))
                {
                    if (!ValidationHelper.ValidateStringNotTooLong(ValidatedData.PrimaryDoc.Subject, 255))
                        validationErrors.Add(ValidationError.SubjectLengthTooLong);
                }
                else
                    validationErrors.Add(ValidationError.SubjectEmpty);
            }
            else
                validationErrors.Add(ValidationError.SubjectEmpty);
        }

        protected void ValidateReference(List<ValidationError> validationErrors)
        {
            // Unlike the subject, the reference is not trimmed before the emptiness check, and its
            // limit is 100. It is protected and runs only in subclasses that call it.
            if (!(ValidatedData.PrimaryDoc.IsReferenceNull()))
            {
                if (ValidationHelper.ValidateStringNotEmpty(ValidatedData.PrimaryDoc.Reference))
                {
                    if (!ValidationHelper.ValidateStringNotTooLong(ValidatedData.PrimaryDoc.Reference, 100))
                        validationErrors.Add(ValidationError.ReferenceLengthTooLong);
                }
                else
                    validationErrors.Add(ValidationError.ReferenceEmpty);
            }
            else
                validationErrors.Add(ValidationError.ReferenceEmpty);
        }

        private void ValidateCreatorFields(List<ValidationError> validationErrors, Dictionary<long, string> invalidCustomFields)
        {
            // validateAll becomes true when the user owns the items, when DocID is negative, or
            // when the status is WaitingToPublish; otherwise the helper is called with false.
            bool validateAll = false;

            if (ValidatedData.IsItemsOwner(UserID))
            {
                validateAll = true;
            }

            //jump to  first tab if exists page level error in new empty doc
            if (ValidatedData.PrimaryDoc.DocID < 0 
                || ValidatedData.PrimaryDoc.Status == (int) Types.StatusEnum.WaitingToPublish)
            {
                validateAll = true;
            }

            // Details of the failing fields go into invalidCustomFields through the helper; this
            // level adds only the one RequiredCustomFieldsMissing code.
            if (!ValidationHelper.ValidateCreatorFields(ValidatedData, DataTemplate, invalidCustomFields, validateAll))
            {
                validationErrors.Add(ValidationError.RequiredCustomFieldsMissing);
            }
        }

        protected bool IsDocPartOfDocument(CDocDataSet doc)
        {
            // Returns true as soon as any parent row has the Meeting document type. An empty
            // parent table gives false.
            foreach (CDocDataSet.DocParentsRow docParentRow in doc.DocParents)
            {
                if (docParentRow.DocType == (int)Types.DocTypeEnum.Meeting)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion Methods
    }
}
