/*
 * Immutable result of a fields exit point: the constructor fixes a status, a reason and a list of
 * IDValue lists, which the properties only read back.
 */
using System.Collections.Generic;
using SelraNia.Common.Entities;

namespace SelraNia.Common.ExitPoints.Fields
{
    public class FieldsEventstResult : IExitPointResult<List<List<IDValue>>>
    {

        #region Properties

        private readonly ExitPointStatus _status;
        public ExitPointStatus Status { get { return _status; } }

        private readonly string _reason;
        public string Reason { get { return _reason; } }

        private readonly List<List<IDValue>> _value;
        public List<List<IDValue>> Value { get { return _value; } }

        #endregion

        #region Constructor

        public FieldsEventstResult(ExitPointStatus status, string reason, List<List<IDValue>> value)
        {
            _status = status;
            _reason = reason;
            // The list is stored by reference, so its contents can still change after
            // construction.
            _value = value;
        }
        #endregion
    }
}
