/*
 * Runs one exit point by calling, in order, every module loaded for TInterface through the
 * subclass's CallInterfaceMethod. Each call receives the previous module's result, so results are
 * chained, and Execute returns the last one. A module that throws is logged and passed over, and
 * previousResult keeps the earlier result. _context is built anew on each run for subclasses to
 * read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using SelraNia.Common.ExitPoints;

namespace SelraNia.Client.Common.ExitPoints
{
    public abstract class ExitPointCaller<TInterface, TReturnType>
    {
        #region Protected fields

        protected IList<IExitPointModule<TInterface>> _modules;
        protected ExitPointContext _context;
        protected Stopwatch _stopwatch;

        #endregion Protected fields

        #region Public abstract methods

        public abstract IExitPointResult<TReturnType> CallInterfaceMethod(IExitPointModule<TInterface> module, int moduleIndex, IExitPointResult<TReturnType> previousResult);

        #endregion Public abstract methods

        public IExitPointResult<TReturnType> Execute(long userId, long delegateId)
        {
            // start tracing core
            _stopwatch = new Stopwatch();

            // load all the modules for exit point
            _modules = ExitPointsManager.Instance.LoadModules<TInterface>();
            // create context
            _context = ExitPointsAssistant.CreateContext(userId, delegateId);

            //
            // call modules' methods one-by-one
            //
            int idx = 0;
            // Stays null if no modules load or every module throws, so Execute can return null.
            IExitPointResult<TReturnType> previousResult = null;
            foreach (var module in _modules)
            {
                // start tracing
                _stopwatch.Start();
                try
                {
                    // A null return is allowed and becomes the previous result handed to the next
                    // module.
                    previousResult = CallInterfaceMethod(module, idx, previousResult);

                    // let's trace the result
                    ExitPointsAssistant.TraceExitPointResult(module, previousResult);
                }
                catch (Exception ex)
                {
                    ExitPointsAssistant.HadleExitPointError(module, ex);
                }

                // stop tracing
                _stopwatch.Stop();

                // and let's trace overall timing
                ExitPointsAssistant.TraceExitPointTiming(_modules, _stopwatch.ElapsedMilliseconds);

                idx++;
            }

            // return last known status
            return previousResult;
        }
    }
}
