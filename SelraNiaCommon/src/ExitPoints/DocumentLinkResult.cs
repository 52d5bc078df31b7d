/*
 * Carries the outcome of a document-link exit point: a status, a reason text and a string value.
 * They can be passed together to the constructor or set one by one afterwards.
 */
namespace SelraNia.Common.ExitPoints
{
    /// <summary>
    /// Represents the result of DocumentLink exit point.
    /// </summary>
    public class DocumentLinkResult : IExitPointResult<string>
    {
        #region Properties

        private ExitPointStatus _status;
        /// <summary>
        /// status 0 - show caption 
        ///        1 - do nothing
        ///        2 - hide caption
        /// </summary>
        public ExitPointStatus Status
        {
            set { _status = value; }
            get { return _status; }
        }

        private string _reason;
        public string Reason
        {
            set { _reason = value; }
            get { return _reason; }
        }

        private string _value;
        public string Value
        {
            set { _value = value; }
            get { return _value; }
        }


        
        #endregion

        #region Constructor

        public DocumentLinkResult(ExitPointStatus status, string reason, string value)
        {
            _status = status;
            _reason = reason;
            _value = value;

        }
        /// <summary>
        /// Leaves status at the enum default and reason and value null until the properties are
        /// set.
        /// </summary>
        public DocumentLinkResult() { }

        #endregion

    }
}
