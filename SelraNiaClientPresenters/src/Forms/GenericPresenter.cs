/*
 * Base for presenters that run exit-point modules against a document data set, which the subclass
 * supplies through GetExitPointData. OnEmailEvents calls BeforeSend on every loaded IEmailEvents
 * module in turn. OnExitPointCommand runs the one toolbar module carried in the event args. Both
 * build a context from the user ID, trace each result and the elapsed time, and fall back to an
 * Unhandled result when none was produced.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using SelraNia.Client.Common.ExitPoints;
using SelraNia.Client.Common.View;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.ExitPoints;

namespace SelraNia.Client.Presenters.Forms
{
    public abstract class GenericPresenter
    {
        #region Delegates

        protected delegate IExitPointResult<DataSet> CallExitPointDelegate(IntPtr handle);

        #endregion

        protected readonly long _userID;

        public long UserID
        {
            get { return _userID; }
        }

        public GenericPresenter(long userID)
        {
            _userID = userID;
        }

        #region Beginning Of Send Email / Save Docs Event

        /// <summary>
        /// A module that throws is logged and skipped, and the result from the module before it is
        /// kept. The value returned is from the last module that returned without throwing.
        /// </summary>
        protected IExitPointResult<DataSet> OnEmailEvents(IntPtr handle)
        {
            var timer = new Stopwatch();

            var modules = ExitPointsManager.Instance.LoadModules<IEmailEvents>();

            var context = ExitPointsAssistant.CreateContext(this.UserID, this.UserID);

            timer.Start();

            IExitPointResult<DataSet> result = null;

            foreach (IExitPointModule<IEmailEvents> module in modules)
            {
                try
                {
                    // Fetched again for each module, so a ref replacement by one module changes
                    // only this local copy and does not reach the next module or the presenter.
                    var data = this.GetExitPointData();
                    result = module.Instance.BeforeSend(handle, context, ref data);
                }
                catch (Exception ex)
                {
                    ExitPointsAssistant.HadleExitPointError(module, ex);
                    continue;
                }

                ExitPointsAssistant.TraceExitPointResult(module, result);

                // If the second of three modules returns Canceled, the third is never called and
                // the Canceled result is returned.
                if (result != null && result.Status == ExitPointStatus.Canceled)
                    break;
            }

            timer.Stop();

            ExitPointsAssistant.TraceExitPointTiming(modules, timer.ElapsedMilliseconds);

            return result ?? new EmailEventResult(ExitPointStatus.Unhandled, string.Empty, null);
        }

        protected abstract CDocDataSet GetExitPointData();

        #endregion Beginning Of Send Email Event

        protected void OnExitPointCommand(object sender, ExitPointCommandArgs e)
        {
            var data = GetExitPointData();

            var timer = new Stopwatch();
            timer.Start();

            try
            {
                // The ref data is a local copy, so any replacement made by the command is not
                // stored back into the presenter.
                e.Result = e.Module.Instance.ExecuteCommand(e.Handle, ExitPointsAssistant.CreateContext(this.UserID, this.UserID), ref data);
                ExitPointsAssistant.TraceExitPointResult(e.Module, e.Result);
            }
            catch (Exception ex)
            {
                ExitPointsAssistant.HadleExitPointError(e.Module, ex);
            }

            timer.Stop();

            // The timing helper takes a list, so the single module is wrapped in a one-element
            // list.
            ExitPointsAssistant.TraceExitPointTiming(new List<IExitPointModule<IToolbarCommand>>(new[] { e.Module }), timer.ElapsedMilliseconds);

            // When e.Result is still null, because the command returned null or threw before any
            // result was set, the caller gets Unhandled.
            e.Result = e.Result ?? new ToolbarCommandResult(ExitPointStatus.Unhandled, string.Empty, null);
        }
    }
}
