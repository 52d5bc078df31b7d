/*
 * Immutable result of an entity exit-point event: status, reason and DataSet are fixed by the
 * constructor and exposed read-only. Subclasses such as ToolbarCommandResult pass their arguments
 * straight to this constructor.
 */
using System.Data;

namespace SelraNia.Common.ExitPoints
{
    /// <summary>
    /// Represents the result of Entity event.
    /// </summary>
    public class EntityEventResult : IExitPointResult<DataSet>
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

        public EntityEventResult(ExitPointStatus status, string reason, DataSet value)
        {
            _status = status;
            _reason = reason;
            // The DataSet reference is stored as given, so later changes to that DataSet show
            // through Value.
            _value = value;
        }
        #endregion
    }
}
