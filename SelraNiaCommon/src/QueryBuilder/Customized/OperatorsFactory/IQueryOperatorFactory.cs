/*
 * Factory that creates a QueryOperator and names its operator type.
 */
namespace SelraNia.Common.QueryBuilder.Customized.OperatorsFactory
{
    public interface IQueryOperatorFactory
    {
        string OperatorType { get; }
        QueryOperator CreateOperator();
    }
}
