/*
 * Generic EventArgs subclasses that carry one or two typed values set once in the constructor, so
 * events can pass data without a dedicated args class.
 */
using System;

namespace SelraNia.Client.Common
{
    /// <summary>
    /// Serialization only succeeds at runtime when T itself is serializable; the attribute alone
    /// does not make an arbitrary T serializable.
    /// </summary>
    [Serializable]
    public class EventArgs<T> : EventArgs
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T arg;

        public EventArgs(T arg)
        {
            this.arg = arg;
        }

        public T Argument
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return arg; }
        }
    }

    /// <summary>
    /// Same as the single-value form, with Argument1 and Argument2 in constructor order.
    /// </summary>
    [Serializable]
    public class EventArgs<T1, T2> : EventArgs
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T1 arg1;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T2 arg2;

        public EventArgs(T1 arg1, T2 arg2)
        {
            this.arg1 = arg1;
            this.arg2 = arg2;
        }

        public T1 Argument1
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return arg1; }
        }

        public T2 Argument2
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return arg2; }
        }
    }    
}
