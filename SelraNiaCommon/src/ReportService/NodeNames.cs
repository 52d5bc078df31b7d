/*
 * Holds the node names used by the quick report. Each value matches its field name except
 * OrigDueDate, which maps to "OriginalDueDate". Because these are const strings, the compiler
 * copies their values into every call site. Changing a value therefore needs a rebuild of the code
 * that uses it.
 */
using Types = SelraNia.Common.Types;


namespace SelraNia.Common.ReportService
{
    /// <summary>
    /// Constants for quick report functionality.
    /// </summary>
    internal sealed class NodeNames
    {
        public const string DueDate			= "DueDate";
        public const string Subject			= "Subject";
        public const string PrincipalID		= "PrincipalID";
        public const string Description		= "Description";
        public const string ModifiedOn      = "ModifiedOn";
        public const string PublishedDate	= "PublishedDate";
        public const string StatusDate		= "StatusDate";
        public const string DeletedOn		= "DeletedOn";
        public const string StartDate       = "StartDate";
        /// <summary>
        /// The field name is shorter than the value, so searching the code by the value will not
        /// find this field.
        /// </summary>
        public const string OrigDueDate     = "OriginalDueDate";
		public const string ActualWorkDuration = "ActualWorkDuration";
        public const string UserActualWorkDuration = "UserActualWorkDuration";
	}
}
