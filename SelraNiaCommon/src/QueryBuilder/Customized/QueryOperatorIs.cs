using System;

namespace SelraNia.Common.QueryBuilder.Customized
{
	/// <summary>
	/// Represents the custom IS operator
	/// </summary>
	[Serializable]
	public class QueryOperatorIs : QueryOperator
	{
		/// <summary>
		/// Creates an instance of the QueryOperatorIs class.
		/// </summary>
		public QueryOperatorIs()
			: this(fieldDataType: null)
		{ }

		/// <summary>
		/// Creates an instance of the QueryOperatorIs class.
		/// </summary>
		/// <param name="fieldDataType">The data type of the field.</param>
		public QueryOperatorIs(FieldDataType? fieldDataType)
			: base("Is", SelraNia.Shared.Resources.QueryBuilderStrings.OperatorIsLabel, OperatorType.SingleInput, fieldDataType)
		{ }
	}
}
