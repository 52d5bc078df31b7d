/*
 * Query field for picking users, with the data type UserPicker, or MultiUserPicker through the
 * protected constructor. It offers In, IsCurrentUser, HasNoValues and HasAnyValue.
 */
using System;
using SelraNia.Shared.Resources;


namespace SelraNia.Common.QueryBuilder.Customized
{
    /// <summary>
    /// Represents a User field
    /// </summary>
    [Serializable]
    public class QueryUserField : QueryField
    {
        /// <summary>
        /// Gets and sets the current user
        /// </summary>
        public long CurrentUser { get; set; }

        /// <summary>
        /// Creates an instance of the QueryUserField class.
        /// </summary>
        public QueryUserField(string id, string label)
            : this(id, label, false)
        {
        }

        /// <summary>
        /// Creates an instance of the QueryUserField class with the option of
        /// setting it as a multi-value field.
        /// </summary>
        protected QueryUserField(string id, string label, bool isMulti)
            : base(new QueryFieldOptions
            {
                ID = id,
                Label = label,
                DataType = isMulti ? FieldDataType.MultiUserPicker : FieldDataType.UserPicker
            })
        {
            // Both constructors end here, so single and multi user fields get the same operator
            // set.
            AddAllOperators();
        }

        private void AddAllOperators()
        {
            AddOperator(new QueryOperatorIn());
            // IsCurrentUser is a RelativeTo operator without a typed value. CurrentUser is a
            // separate settable property of this field.
            AddOperator(new QueryOperator("IsCurrentUser", QueryBuilderStrings.OperatorIsCurrentUser, OperatorType.RelativeTo));
            AddOperator(new QueryOperator("HasNoValues", QueryBuilderStrings.OperatorHasNoValue, OperatorType.RelativeTo));
            AddOperator(new QueryOperator("HasAnyValue", QueryBuilderStrings.OperatorHasAnyValue, OperatorType.RelativeTo));
        }
    }
}
