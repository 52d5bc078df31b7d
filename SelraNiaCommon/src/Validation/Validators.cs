/*
 * Holds the inputs for creating a validator and the exception that carries the results of a
 * validation run. ValidationException keeps errors, warnings and the parallel custom-field ID and
 * name lists, and turns them into display text. Each enum value's name is looked up as a resource
 * key and wrapped in a per-line format. The joined lines then go into an outer error or warning
 * template.
 */
using SelraNia.Common.ClientDataSets;

using SelraNia.Common.Types;
using SelraNia.Shared.Resources;
using Enums = SelraNia.Shared.Resources.Enums;
using SelraNia.Shared.Resources.Messages;
using System;
using System.Collections.Generic;
using SelraNia.Common.Utilities;

namespace SelraNia.Common.Validation
{

	/// <summary>
	/// This class wraps the information that is necessary for the CreateValidator method.
	/// </summary>
	public class ValidationInfo
	{
		#region Fields

		public long UserId;
		public CDocDataSet ValidatedData;
		public CTemplateDataset DataTemplate;
		public Boolean PartOfDocument;
		public ValidatorType ValidatorType;

		#endregion Fields

	}

	/// <summary>
	/// This is a special exception that holds lists of the validation errors and warnings.
	/// </summary>
	[global::System.Serializable]
	public class ValidationException : Exception
	{
        #region Fields (4)
		
	    private List<ValidationError> m_validationErrors;
        private List<ValidationWarning> m_validationWarnings;
        private List<long> m_invalidCustomFieldIDs;
        private List<string> m_invalidCustomFieldNames;

        #endregion Fields

        #region Constructors (2)

		public ValidationException(List<ValidationError> validationErrors, List<ValidationWarning> validationWarnings) : base() 
		{
			// At least one of the two lists must be non-empty. If both are null or empty,
			// ArgumentException is thrown; a single null list is kept as null.
			if (validationErrors == null || validationErrors.Count == 0)
            {
                if (validationWarnings == null || validationWarnings.Count == 0)
                
                    throw new ArgumentException("Argument can't be null or empty.");               
            }

			m_validationErrors = validationErrors;
            m_validationWarnings = validationWarnings;
		}

        /// <summary>
        /// The four-argument form runs the two-list check first, then stores the custom-field
        /// lists. Those lists stay null when only the two-list constructor is used.
        /// </summary>
        public ValidationException(List<ValidationError> validationErrors, List<ValidationWarning> validationWarnings, List<long> invalidCustomFieldIDs, List<string> invalidCustomFieldNames) :
            this(validationErrors, validationWarnings)
        {
            m_invalidCustomFieldIDs = invalidCustomFieldIDs;
            m_invalidCustomFieldNames = invalidCustomFieldNames;
        }

        #endregion Constructors

        #region Properties (2)

        public List<ValidationError> ValidationErrors
        {
            get { return m_validationErrors; }
        }

        public List<ValidationWarning> ValidationWarnings
        {
            get { return m_validationWarnings; }
        }

        public List<Int64> InvalidCustomFieldIDs
        {
            get { return m_invalidCustomFieldIDs; }
        }

        public List<string> InvalidCustomFieldNames
        {
            get { return m_invalidCustomFieldNames; }
        }

        #endregion Properties

        #region Methods (4)

		/// <summary>
		/// Builds the lines for all errors and places them in the ValidationWarning resource
		/// template. GetErrorsStringWithItemSubject differs only in the outer template.
		/// </summary>
		public string GetErrorsString()
		{
			string retVal = string.Empty;
            retVal = ConvertErrorsToStrings(retVal);
            retVal = String.Format(Validations.ValidationWarning, retVal);

            return retVal;
		}

        private string ConvertErrorsToStrings(string errorString)
        {
            foreach (ValidationError error in ValidationErrors)
            {
                // The enum member's name is the resource key, so the key changes whenever a
                // ValidationError member is renamed.
                string error_type = Enums.ValidationError.ResourceManager.GetString(error.ToString());
                if (error == ValidationError.RequiredCustomFieldsMissing)
                {
                    // For missing custom fields, the resource text is filled with the field names
                    // joined by a comma and space. Example: names A and B fill it with "A, B".
                    error_type = string.Format(error_type, string.Join(", ", InvalidCustomFieldNames.ToArray()));
                }

                // Each error text is wrapped in the ValidationLine format and appended in list
                // order.
                errorString += (string.Format(Validations.ValidationLine, error_type));
            }

            return errorString;
        }

        public string GetErrorsStringWithItemSubject()
        {
            string retVal = string.Empty;
            retVal = ConvertErrorsToStrings(retVal);
            retVal = String.Format(Validations.ValidationWarningWithItemsSubject, retVal);

            return retVal;
        }

        public string GetWarningsString()
        {
            string retVal = string.Empty;
            retVal = ConvertWarningsToStrings(retVal);
            retVal = String.Format(Validations.ValidationWarningContinue, retVal);

            return retVal;
        }

        public string GetWarningsStringWithItemSubject()
        {
            string retVal = string.Empty;
            retVal = ConvertWarningsToStrings(retVal);
            retVal = String.Format(Validations.ValidationWarningContinueWithItemsSubject, retVal);

            return retVal;
        }

        private string ConvertWarningsToStrings(string warningString)
        {
            // Warnings are converted the same way, with no special case for any value.
            foreach (ValidationWarning warning in ValidationWarnings)
            {
                string warning_type = Enums.ValidationWarning.ResourceManager.GetString(warning.ToString());
                warningString += (string.Format(Validations.ValidationLine, warning_type));     
            }

            return warningString;
        }
        #endregion Methods
	}
}
