/*
 * Static helpers that ExitPointCaller uses for one exit-point run: building the context from user
 * and delegate ids, and logging results, errors and timings. Errors and missing results go to
 * ExitPointsLog at error level with the module's name and location. Normal results and timings go
 * to the client debug log, labelled with the interface type's name.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.ExitPoints;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Common.ExitPoints
{
    public sealed class ExitPointsAssistant
    {
        #region Public methods

        public static ExitPointContext CreateContext(long userId, long delegateId)
        {
            // The context holds only an account built from the two ids passed in.
            return new ExitPointContext(new ExitPointAccount {UserId = userId, DelegateId = delegateId});
        }

        public static void HadleExitPointError<T>(IExitPointModule<T> module, Exception error)
        {
            ExitPointsLog.WriteEntry("Implementer '{0}' defined in '{1}' has thrown exception.", error, ExitPointsLog.Level.Error,
                                     module.Name, module.Location);
        }

        /// <summary>
        /// Traces exit point result
        /// </summary>
        public static void TraceExitPointResult<T, V>(IExitPointModule<T> module, IExitPointResult<V> result)
        {
            // A null result is logged as an error and returns before the debug trace, which reads
            // Status and Reason.
            if (result == null)
            {
                ExitPointsLog.WriteEntry("Implementer '{0}' defined in '{1}' returned no result.",
                                         ExitPointsLog.Level.Error, module.Name, module.Location);
                return;
            }

            Log.ClientLog.DebugFormat("Module '{0}' of exit point '{1}' returned '{2}' status with '{3}' reason.",
                module.Name, typeof (T).Name, result.Status, result.Reason);
        }

        /// <summary>
        /// Traces grouped timing 
        /// </summary>
        public static void TraceExitPointTiming<T>(IList<IExitPointModule<T>> modules, long milliseconds)
        {
            // The count covers all loaded modules, while milliseconds is whatever cumulative time
            // the caller supplies.
            Log.ClientLog.DebugFormat("{0} module(s) of exit point '{1}' took together {2} milliseconds.",
                             modules.Count, typeof (T).Name, milliseconds);
        }

        #endregion Public methods
    }
}
