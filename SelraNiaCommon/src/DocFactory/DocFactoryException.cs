using System;
using System.Linq;

namespace SelraNia.Common.DocFactory
{
    /// <summary>
    /// Exception for document factory errors
    /// </summary>
    public class DocFactoryException : Exception
    {
        /// <summary>
        /// The type of exception (thrown from the factory)
        /// </summary>
        public enum DocFactoryExceptionType
        {
            /// <summary>
            /// Given UserID is invalid (i.e. uninitialized userID or user not found)
            /// </summary>
            INVALID_USER,
            /// <summary>
            /// Given UserEmail is invalid
            /// </summary>
            INVALID_USER_EMAIL,
            /// <summary>
            /// Given UserID could not be resolved to a valid username or email to set
            /// </summary>
            INVALID_USER_RESOLVE,
            /// <summary>
            /// Given document is invalid (NULL SelraNia.Common.ClientDataSets.CDocDataSet object)
            /// </summary>
            INVALID_DOCUMENT,
            /// <summary>
            /// Given Duration is invalid (NULL or negative)
            /// </summary>
            INVALID_DURATION,
            /// <summary>
            /// Given Reminder datetime is invalid (i.e. older/same than the due date)
            /// </summary>
            INVALID_REMINDER_DATE,
            /// <summary>
            /// Given CTemplateDataset object is invalid
            /// </summary>
            INVALID_TEMPLATE,
            /// <summary>
            /// Given TemplateID is invalid (i.e. less or equal 0)
            /// </summary>
            INVALID_TEMPLATE_ID,
            /// <summary>
            /// Given TemplateID has no primary doc
            /// </summary>
            INVALID_PRIMARY_TEMPLATE,
            /// <summary>
            /// no due date provided
            /// </summary>
            INVALID_DUE_DATE,
            /// <summary>
            /// there are not rows to delete
            /// </summary>
            INVALID_ROWS_FOR_DELETION,
            /// <summary>
            /// Given document type is not supported by the factory
            /// </summary>
            INVALID_DOC_TYPE,
            /// <summary>
            /// custom field row data is invalid
            /// </summary>
            INVALID_CUSTOM_FIELD_ROW,

            // management errors
            /// <summary>
            /// template disabled
            /// </summary>
            USE_OF_DISABLED_TEMPLATE,
            /// <summary>
            /// template has a different doc type than the one in the doc
            /// </summary>
            TEMPLATE_DOC_TYPE_DIFFERENT_FROM_DOC_TYPE,

            /// <summary>
            /// Template primary document is invalid
            /// </summary>
            INVALID_PRIMARY_DOC,

            /// <summary>
            /// interface for document factory actions was not supplied
            /// </summary>
            INVALID_IDocFactoryActions,

            /// <summary>
            /// type (CTemplate or Current template is not supported yet for a type that has a positive id)
            /// </summary>
            TYPE_CANNOT_CHANGED_WITH_POSITIVE_ID,

            /// <summary>
            /// Custom field data type is not supported
            /// </summary>
            FIELD_DATATYPE_NOT_SUPPORTED,

            /// <summary>
            /// Cases for user fields not supporting default values
            /// </summary>
            USERFIELD_NOT_SUPPORT_DEFAULT,

            /// <summary>
            /// other - within inner exception
            /// </summary>
            GENERAL_EXCEPTION
        }

        /// <summary>
        /// Set by every constructor; the type is the main way callers tell factory failures apart.
        /// </summary>
        private DocFactoryExceptionType m_exceptionType;

        #region Properties

        /// <summary>
        /// Gets/Sets the exception type
        /// </summary>
        public DocFactoryExceptionType ExceptionType
        {
            get
            {
                return m_exceptionType;
            }

            set
            {
                m_exceptionType = value;
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// DocFactoryException constructor
        /// </summary>
        public DocFactoryException(DocFactoryExceptionType type)
        {
            // This constructor leaves Message as the default text from Exception, so ExceptionType
            // carries the meaning.
            m_exceptionType = type;
        }

        /// <summary>
        /// DocFactoryException constructor
        /// </summary>
        public DocFactoryException(DocFactoryExceptionType type, string message)
            : base(message)
        {
            m_exceptionType = type;
        }

        #endregion
    }
}
