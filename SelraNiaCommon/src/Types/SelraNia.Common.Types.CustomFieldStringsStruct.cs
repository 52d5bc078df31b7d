/*
 * Same field ID, doc ID and value slots, but every value, including integer, float and date, is
 * kept as a string.
 */
namespace SelraNia.Common.Types
{
	/// <summary>
	/// Summary description for CustomFieldStringsStruct.
	/// </summary>
	public class CustomFieldStringsStruct
	{
		public CustomFieldStringsStruct()
		{
		}

		public long FieldID;

		public long DocID;

		public string StringValue;

		public string IntValue;

		public string FloatValue;

		public string DateValue;

		public string ExtraValue;

	}
}
