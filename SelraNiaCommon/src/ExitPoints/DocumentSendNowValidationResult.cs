using System.Data;

using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.ExitPoints
{
    /// <summary>
    /// Represents the result of DocumentValidation exit point module.
    /// </summary>
    public class DocumentSendNowValidationResult : IExitPointResult<DataSet>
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

        private DataSet _value;
        /// <summary>
        /// Class that contain all value that the exit point return
        /// </summary>
        public DataSet Value
        {
            set { _value = value; }
            get { return _value; }
        }



        #endregion

        #region Constructor

        /// <summary>
        /// The constructor accepts only a CDocDataSet, while the Value setter accepts any DataSet.
        /// </summary>
        public DocumentSendNowValidationResult(ExitPointStatus status, string reason, CDocDataSet value)
        {
            _status = status;
            _reason = reason;
            _value = value;
            
        }
        /// <summary>
        /// The parameterless constructor leaves Value null and Status at its default until the
        /// setters are used.
        /// </summary>
        public DocumentSendNowValidationResult() { }


        #endregion
    }
}
