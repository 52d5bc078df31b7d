/*
 * Maps operator type names to factories and creates a new operator for each request.
 */
using System;
using System.Collections.Generic;

namespace SelraNia.Common.QueryBuilder.Customized.OperatorsFactory
{
	/// <summary>
	/// Creates customized query operators by their type.
	/// </summary>
	public class QueryOperatorFactory
	{
		#region Fields
		/// <summary>
		/// The shared instance is built once, when the type is first used, and registers all four
		/// factories. The static method always goes through this instance.
		/// </summary>
		private static QueryOperatorFactory _instance = new QueryOperatorFactory();
		private Dictionary<string, IQueryOperatorFactory> _repository;
		#endregion

		/// <summary>
		/// Creates the query operator of the specified type
		/// </summary>
		/// <param name="operatorType">Type</param>
		/// <returns>query operator</returns>
		public static QueryOperator CreateQueryOperator(string operatorType)
		{
			return _instance.InnerCreateQueryOperator(operatorType);
		}

		/// <summary>
		/// Create factory
		/// </summary>
		public QueryOperatorFactory()
		{
			_repository = new Dictionary<string, IQueryOperatorFactory>();
			AddAllFactories();
		}

		private QueryOperator InnerCreateQueryOperator(string operatorType)
		{
			// Keys match exactly and are case-sensitive: only "In", "Is", "Contains" and "CSV" are
			// known. Anything else throws.
			if (!_repository.ContainsKey(operatorType))
			{
				throw new Exception("Unsupported customized operator type");
			}
			return _repository[operatorType].CreateOperator();
		}

		private void AddAllFactories()
		{
			AddFactory(new InQueryOperatorFactory());
			AddFactory(new IsQueryOperatorFactory());
			AddFactory(new ContainsQueryOperatorFactory());
			AddFactory(new CSVQueryOperatorFactory());
		}

		private void AddFactory(IQueryOperatorFactory queryOperatorFactory)
		{
			// Dictionary.Add throws if two factories report the same OperatorType.
			_repository.Add(queryOperatorFactory.OperatorType, queryOperatorFactory);
		}
	}
}
