/*
 * Property keys for fields, grouped by data type. Each setting key is its section name plus a
 * suffix, e.g. NUMERIC_MIN_VALUE is SECTION_NUMERIC plus "_MinValue". Being const, the values are
 * copied into compiled callers.
 */
namespace SelraNia.Common.Types
{
	public class FieldPropertiesConstants
	{
		#region TEXT
		public const string SECTION_TEXT = "AB_Text";
		public const string TEXT_DEFAULT_VALUE = "AB_Text_DefaultValue";
		public const string TEXT_SINGLE_LINE = "AB_Text_SingleLine";
		public const string TEXT_MAX_LENGTH = "AB_Text_MaxLength";
		#endregion TEXT

		#region NUMERIC
		public const string SECTION_NUMERIC = "AB_Numeric";
		public const string NUMERIC_DEFAULT_VALUE = "AB_Numeric_DefaultValue";
		public const string NUMERIC_MIN_VALUE = "AB_Numeric_MinValue";
		public const string NUMERIC_MAX_VALUE = "AB_Numeric_MaxValue";
		public const string NUMERIC_FORMAT = "AB_Numeric_Format";
		public const string NUMERIC_DECIMAL_DIGITS = "AB_Numeric_DecimalDigits";
		#endregion NUMERIC

		#region BOOL
		public const string SECTION_BOOL = "AB_Bool";
		public const string BOOL_DEFAULT_VALUE = "AB_Bool_DefaultValue";
		#endregion BOOL

		#region DATE
		public const string SECTION_DATE = "AB_Date";
		public const string DATE_DEFAULT_VALUE = "AB_Date_DefaultValue";
		public const string DATE_LOCK_VALUE = "AB_Date_Locked";
		#endregion DATE

		#region LOOKUP
		/// <summary>
		/// The lookup, multi-lookup and user sections define only a section name, with no setting
		/// keys here.
		/// </summary>
		public const string SECTION_LOOKUP = "AB_Lookup";
		#endregion LOOKUP

		#region MULTILOOKUP
		public const string SECTION_MULTILOOKUP = "AB_MultiLookup";
		#endregion MULTILOOKUP

		#region  USER
		public const string SECTION_USER = "AB_User";
		#endregion USER

		#region Constants
		/// <summary>
		/// The lower-case literal "today" is a value constant rather than an AB_ key.
		/// </summary>
		public const string DATE_CONST_TODAY = "today";
		#endregion Constants

		#region User Field Properties
		/// <summary>
		/// This name has no AB_ prefix, so it does not follow the section-plus-suffix pattern
		/// above.
		/// </summary>
		public const string USER_MULTISELECT = "IsMultiSelect";
		#endregion User Field Properties
	}
}
