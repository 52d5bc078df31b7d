/*
 * Registers under the key "CSV". Each CreateOperator call returns a new QueryOperatorCSV.
 */
namespace SelraNia.Common.QueryBuilder.Customized.OperatorsFactory
{
	public class CSVQueryOperatorFactory : AbstractQueryOperatorFactory
	{
		public CSVQueryOperatorFactory() : base("CSV")
		{
		}

		/// <summary>
		/// Creates the query operator
		/// </summary>
		public override QueryOperator CreateOperator()
		{
			return new QueryOperatorCSV();
		}
	}
}
