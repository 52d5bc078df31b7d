/*
 * Query field for free text, with the data type fixed to Text and four operators registered when
 * it is built.
 */
using System;
using SelraNia.Shared.Resources;

namespace SelraNia.Common.QueryBuilder.Customized
{
    /// <summary>
    /// Represents a Text field
    /// </summary>
    [Serializable]
    public class QueryTextField : QueryField
    {
        /// <summary>
        /// Creates an instance of the QueryTextField class.
        /// </summary>
        public QueryTextField(string id, string label)
            : base(new QueryFieldOptions
            {
                ID = id,
                Label = label,
                DataType = FieldDataType.Text
            })
        {
            AddAllOperators();
        }

        private void AddAllOperators()
        {
            // "Is" takes one input value, and "Contains" matches part of the text. The last two
            // operators test only whether a value is present and take no input.
            AddOperator(new QueryOperatorIs());
            AddOperator(new QueryOperatorContains());
            AddOperator(new QueryOperator("HasNoValues", QueryBuilderStrings.OperatorHasNoValue, OperatorType.RelativeTo));
            AddOperator(new QueryOperator("HasAnyValue", QueryBuilderStrings.OperatorHasAnyValue, OperatorType.RelativeTo));
        }
    }
}
