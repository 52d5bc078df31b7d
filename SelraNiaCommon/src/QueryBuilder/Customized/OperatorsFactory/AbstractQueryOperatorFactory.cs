/*
 * Base class for operator factories: it stores the type key that a subclass passes to the
 * constructor. QueryOperatorFactory registers each subclass under that key, and each subclass
 * creates its own operator.
 */
namespace SelraNia.Common.QueryBuilder.Customized.OperatorsFactory
{
	/// <summary>
	/// Abstract factory for query operators
	/// </summary>
	    public abstract class AbstractQueryOperatorFactory : IQueryOperatorFactory
	    {
	        private string _operatorType;

	        /// <summary>
	        /// Creates a query operator
	        /// </summary>
	        public abstract QueryOperator CreateOperator();

	        /// <summary>
	        /// Type of operator to be created
	        /// </summary>
	        public string OperatorType
	        {
	            // Read-only after construction, so a registered key cannot change.
	            get { return _operatorType; }
	        }
	        
	        /// <summary>
	        /// Creates a factory for the specified operator type
	        /// </summary>
	        protected AbstractQueryOperatorFactory(string operatorType)
	        {
	            _operatorType = operatorType;
	        }
	    }
}
