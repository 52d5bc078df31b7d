/*
 * Plain data holder pairing a field ID and doc ID with a subject and typed value slots: string,
 * long, double, DateTime and extra text.
 */
using System;

namespace SelraNia.Common.Types
{
	/// <summary>
	/// Summary description for CustomFieldExStruct.
	/// </summary>
	public class CustomFieldExStruct
	{
		public CustomFieldExStruct()
		{
		}

		public long FieldID;

		public long DocID;

		public string Subject;

		public string StringValue;

		public long IntValue;

		public double FloatValue;

		public DateTime DateValue;

		public string ExtraValue;

	}
}
