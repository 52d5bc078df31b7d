/*
 * View hooks called around an exit point, plus an exit-point command event.
 */
using System;

namespace SelraNia.Client.Common.View
{
    public interface IExitPointView
    {
        void OnBeforeExitPoint();
        void OnAfterExitPoint();

        event EventHandler<ExitPointCommandArgs> OnExitPointCommand;
    }
}
