/*
 * Registers under the key "Contains". Each CreateOperator call returns a new QueryOperatorContains
 * instance.
 */
namespace SelraNia.Common.QueryBuilder.Customized.OperatorsFactory
{
	public class ContainsQueryOperatorFactory : AbstractQueryOperatorFactory
	{
		public ContainsQueryOperatorFactory() : base("Contains")
		{
		}

		/// <summary>
		/// Creates the query operator
		/// </summary>
		public override QueryOperator CreateOperator()
		{
			return new QueryOperatorContains();
		}
	}
}
