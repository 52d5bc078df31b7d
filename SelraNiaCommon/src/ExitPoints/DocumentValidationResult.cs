using System.Data;

using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.ExitPoints
{
    /// <summary>
    /// Represents the result of DocumentValidation exit point module.
    /// </summary>
    public class DocumentValidationResult : IExitPointResult<DataSet[]>
    {
        #region Properties

        private ExitPointStatus _status;
        /// <summary>
        /// status 0 - allowed perform operation 
        ///        1 - operation not allowed
        ///        
        /// </summary>
        public ExitPointStatus Status
        {
            set { _status = value; }
            get { return _status; }
        }

        private string _reason;
        /// <summary>
        /// Description of reason that exit point return
        /// </summary>
        public string Reason
        {
            set { _reason = value; }
            get { return _reason; }
        }

        private DataSet[] _value;
        /// <summary>
        /// Class that contain all value that the exit point return
        /// </summary>
        public DataSet[] Value
        {
            set { _value = value; }
            get { return _value; }
        }



        #endregion

        #region Constructor

        /// <summary>
        /// A CDocDataSet array is stored as a DataSet array through array covariance. Later storing
        /// a DataSet that is not a CDocDataSet into that array throws ArrayTypeMismatchException.
        /// </summary>
        public DocumentValidationResult(ExitPointStatus status, string reason, CDocDataSet[] value)
        {
            _status = status;
            _reason = reason;
            DataSet[] valueArray = value;
            _value = valueArray;
            
        }
        /// <summary>
        /// The parameterless constructor and the setters let the result be filled after it is
        /// created, with every value at its default.
        /// </summary>
        public DocumentValidationResult() { }

        #endregion
    }
}
