/*
 * Result of a toolbar command exit point; it adds nothing to EntityEventResult and only passes its
 * constructor arguments on.
 */
using System.Data;

namespace SelraNia.Common.ExitPoints
{
    public class ToolbarCommandResult : EntityEventResult
    {
        #region Constructor
        public ToolbarCommandResult(ExitPointStatus status, string reason, DataSet data)
            : base(status, reason, data)
        {
        }
        #endregion
    }
}
