namespace SelraNia.Common.ABQL
{
    /// <summary>
    /// Options passed to the ABQL parser.
    /// </summary>
    public class QueryParserOptions
    {
        /// <summary>
        /// Is the query being parsed for a delegate service?
        /// </summary>
        public bool IsDelegate { get; set; }
        /// <summary>
        /// The ID of the delegate service.
        /// </summary>
        public long DelegateId { get; set; } 
    }
}
