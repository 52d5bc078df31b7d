/*
 * Lists the numbered error codes for ABQL query problems, grouped by range: 1 to 9 for unclosed or
 * surplus syntax such as brackets, strings, comments and enums, 10 to 99 for semantic, function
 * and directive errors, and 100 for an internal error.
 */
namespace SelraNia.Common.ABQL
{
	/// <summary>
	/// Describes the ABQL errors.
	/// </summary>
	public enum ABQLErrors
	{
		// syntax errors, Error code 1 - 9
		AbqlMissingBracket = 1,		
		AbqlExtraBracket = 2,		
		AbqlUnterminatedString = 3,	
		AbqlUnterminatedComment = 4,
		AbqlUnterminatedEnum = 5,	
		// Error codes 10 - 99
		AbqlSyntaxError = 10,		
		AbqlNotAllowedInThisContext = 11,
		AbqlColumnNotSupported = 12,
		AbqlCustomFieldIdNan = 13,
		AbqlCustomFieldNotFound = 14,
		AbqlColumnNotEnum = 15,
		AbqlEnumValueNotFound = 16,
		AbqlNoColumnInContext = 17,
		AbqlAllRecipsNoBracket = 18,
		AbqlChildExpected = 19,
		AbqlNoBracketAfterFunction = 20,
		AbqlDateFuncValueNan = 21,
		AbqlDateFuncMissingUnit = 22,		
		AbqlDateFuncInvalidUnit = 23,		
		AbqlMissingFuncCloseBracket = 24,
		/// <summary>
		/// Codes 30 to 34 govern the Having clause: where it may appear, how many there are, and
		/// what it may hold.
		/// </summary>
		AbqlHavingNotTopLevel = 30,
		AbqlMoreThanOneHaving = 31,
		AbqlAggregateOutOfHaving = 32,
		AbqlNonAggregateInHaving = 33,
		AbqlNoDataInHavingClause = 34,
		/// <summary>
		/// Codes 50 to 54 concern placeholder arguments and values.
		/// </summary>
		AbqlUnterminatedPlaceholderArgs = 50,
		AbqlMissingPlaceholderParam = 51,
		AbqlBadPlaceholderType = 52,
		AbqlPlaceholderValueNotSupplied = 53,
		AbqlUnrecognizedPlaceholderOption = 54,
		AbqlInvalidDirective = 60,
		AbqlExpectedDirectiveBracket = 61,
		AbqlUserEmailNotFound = 62,
		AbqlMoreThanOneEmailFound = 63,
		AbqlUserIdNan = 64,
		AbqlNoUserForFolderDirective = 65,
		AbqlFolderIdNan = 66,
		AbqlNoValuesForFolders = 67,
		AbqlDeletedStateNan = 68,
		AbqlInternalError = 100,
	}
}
