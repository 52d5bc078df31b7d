/*
 * Defines a Bool search field that registers Is as its operator during construction, so it carries
 * one operator as soon as it exists.
 */
namespace SelraNia.Common.QueryBuilder.Customized
{
    /// <summary>
    /// Boolean field whose only operator is Is.
    /// </summary>
    [System.Serializable]
    public class QueryBooleanField : QueryField
    {
        public QueryBooleanField(string id, string label) : base(new QueryFieldOptions() {ID= id, Label = label, DataType = FieldDataType.Bool})
        {
            AddAllOperators();
        }

        private void AddAllOperators()
        {
            AddOperator(new QueryOperatorIs());
        }
    }
}
