/*
 * Query field whose value is another query: the nested QueryOptions travel with the field.
 */
using System;
using SelraNia.Shared.Resources;

namespace SelraNia.Common.QueryBuilder.Customized
{
	/// <summary>
	/// Represents a SubQuery field
	/// </summary>
	[Serializable]
	public class QuerySubQueryField : QueryField
	{
		/// <summary>
		/// Sub query options
		/// </summary>
		public QueryOptions SubQueryOptions { get; set; }

		/// <summary>
		/// Represents the QuerySubQueryField options
		/// </summary>
		public class QuerySubQueryFieldOptions : QueryFieldOptions
		{
			/// <summary>
			/// Sub query options
			/// </summary>
			public QueryOptions SubQueryOptions { get; set; }
		}

		/// <summary>
		/// Creates an instance of the QuerySubQueryField class.
		/// </summary>
		public QuerySubQueryField(QuerySubQueryFieldOptions queryFieldOptions)
			: base(new QueryFieldOptions
			{
				DataType = FieldDataType.Query,
				QueryEntryType = queryFieldOptions.QueryEntryType,
				ID = queryFieldOptions.ID,
				IsCustomField = queryFieldOptions.IsCustomField,
				Label = queryFieldOptions.Label
			})
		{
			// Only ID, label, entry type and custom-field flag are passed to the base, with the
			// data type forced to Query. The nested options are kept separately on this object.
			SubQueryOptions = queryFieldOptions.SubQueryOptions;
			// The only operator is a plain QueryOperator keyed "In" with the sub-query label, not
			// a QueryOperatorIn.
			AddOperator(new QueryOperator("In", QueryBuilderStrings.OperatorSubQueryLabel, OperatorType.SingleInput));
		}
	}
}
