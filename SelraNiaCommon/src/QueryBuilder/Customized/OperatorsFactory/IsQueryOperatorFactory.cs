/*
 * Registers under the key "Is". Each CreateOperator call returns a new QueryOperatorIs.
 */
namespace SelraNia.Common.QueryBuilder.Customized.OperatorsFactory
{
	public class IsQueryOperatorFactory : AbstractQueryOperatorFactory
	{
		public IsQueryOperatorFactory() : base("Is")
		{
		}

		/// <summary>
		/// Creates the query operator
		/// </summary>
		public override QueryOperator CreateOperator()
		{
			return new QueryOperatorIs();
		}
	}
}
