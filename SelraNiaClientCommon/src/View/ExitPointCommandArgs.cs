/*
 * Event data for running a toolbar exit-point command: the window handle and module are fixed at
 * construction, while the DataSet result can be set afterwards through Result.
 */
using System;
using System.Data;
using System.Diagnostics;

using SelraNia.Common.ExitPoints;

namespace SelraNia.Client.Common.View
{
    public class ExitPointCommandArgs : EventArgs
    {
        private readonly IntPtr _handle;
        private readonly IExitPointModule<IToolbarCommand> _module;
        private IExitPointResult<DataSet> _result;

        /// <summary>
        /// Result is not a parameter, so it stays null until assigned.
        /// </summary>
        public ExitPointCommandArgs(IntPtr handle, IExitPointModule<IToolbarCommand> module)
        {
            _handle = handle;
            _module = module;
        }

        public IntPtr Handle
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _handle; }
        }

        public IExitPointModule<IToolbarCommand> Module
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _module; }
        }

        public IExitPointResult<DataSet> Result
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _result; }
            [System.Diagnostics.DebuggerNonUserCode()]
            set { _result = value; }
        }
    }
}
