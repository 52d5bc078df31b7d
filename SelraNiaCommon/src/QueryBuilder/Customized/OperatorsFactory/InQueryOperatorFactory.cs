/*
 * Registers under the key "In". Each CreateOperator call returns a new QueryOperatorIn.
 */
namespace SelraNia.Common.QueryBuilder.Customized.OperatorsFactory
{
	public class InQueryOperatorFactory : AbstractQueryOperatorFactory
	{
		public InQueryOperatorFactory() : base("In")
		{
		}

		/// <summary>
		/// Creates the query operator
		/// </summary>
		public override QueryOperator CreateOperator()
		{
			return new QueryOperatorIn();
		}
	}
}
