/*
 * Result of an exit point call: status, a reason string and a typed value.
 */
using System;

namespace SelraNia.Common.ExitPoints
{
    public interface IExitPointResult<T>
    {
        ExitPointStatus Status { get; }
        String Reason { get; }
        T Value { get; }
    }
}
