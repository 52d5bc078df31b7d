/*
 * Character limits passed to Validation.CheckExceedMaxLength, e.g. DOC_SUBJECT 255 and FIELD_NAME
 * 50. Being const, the values are compiled into callers, which need rebuilding after a change.
 */
namespace SelraNia.Common.Types
{
	public class MaxLengthOfFieldsConstants
	{
		// database is user_name NVARCHAR(255)
		public const int PRINCIPAL_NAME					=255;  
		public const int PRINCIPAL_EMAIL				=128;
		public const int USER_LDAP_ID					=255;
		public const int USER_DEPARTMENT				=255;
		public const int USER_NOTIFY_TYPES				=50;
		public const int DOC_SUBJECT					=255;
		public const int DOC_REFERENCE					=100;
		public const int TEMPLATE_NAME					=255;
		public const int FIELD_NAME						=50;
		public const int CUSTOM_FIELD_TEXT_VALUE		=2048;
		public const int LOOKUP_VALUE					=255;
	}
}
