/*
 * Immutable result of a folder exit point that holds a status, a reason and a DataSet, all fixed
 * by the constructor and exposed only through getters.
 */
using System.Data;

namespace SelraNia.Common.ExitPoints
{
    public class FolderEventResult : IExitPointResult<DataSet>
    {

        #region Properties

        private readonly ExitPointStatus _status;
        public ExitPointStatus Status { get { return _status; } }

        private readonly string _reason;
        public string Reason { get { return _reason; } }

        private readonly DataSet _value;
        public DataSet Value { get { return _value; } }

        #endregion

        #region Constructor

        public FolderEventResult(ExitPointStatus status, string reason, DataSet value)
        {
            _status = status;
            _reason = reason;
            _value = value;
        }
        #endregion

    }
}
