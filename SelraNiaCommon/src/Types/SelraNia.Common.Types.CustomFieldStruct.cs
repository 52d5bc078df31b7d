/*
 * Typed value slots plus a display string, the previous value as text, an Unchanged flag, a JSON
 * properties string and IsManualCalc, which starts false.
 */
using System;

namespace SelraNia.Common.Types
{
	/// <summary>
	/// Summary description for CustomFieldStruct.
	/// </summary>
	public class CustomFieldStruct
	{
		public CustomFieldStruct()
		{
		}

		public long FieldID;

		public long DocID;

		public string StringValue;

		public long IntValue;

		public double FloatValue;

		public DateTime DateValue;

		public string DisplayStringValue;

		public string OldValueAsString;

		public bool Unchanged;

		public string ExtraValue;

		public bool IsManualCalc = false;

		public string PropertiesJSON;

	}
}
