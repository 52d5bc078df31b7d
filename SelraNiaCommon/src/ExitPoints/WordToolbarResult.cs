using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.ExitPoints
{
    /// <summary>
    /// Represents the result of WordEditArea exit point module.
    /// </summary>
    public class WordToolbarResult : IExitPointResult<bool>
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

        private bool _value;
        /// <summary>
        /// Class that contain all value that the exit point return
        /// </summary>
        public bool Value
        {
            set { _value = value; }
            get { return _value; }
        }



        #endregion

        #region Constructor

        /// <summary>
        /// All values are set here but stay changeable through the property setters. The
        /// parameterless constructor leaves Value false.
        /// </summary>
        public WordToolbarResult(ExitPointStatus status, string reason, bool value)
        {
            _status = status;
            _reason = reason;
            _value = value;
            
        }
        public WordToolbarResult() { }

        #endregion
    }
}
