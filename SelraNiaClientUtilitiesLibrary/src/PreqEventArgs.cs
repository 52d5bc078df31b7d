/*
 * Carries one tester and, optionally, the PreqException it raised, as event data. ToString shows
 * the tester's own text, which for BaseTester is its Name. Both properties can be read by anyone
 * but set only from inside this assembly.
 */
using System;
using System.Diagnostics;
using SelraNia.Client.Utilities.Library.Testers;

namespace SelraNia.Client.Utilities.Library
{
    public class PreqEventArgs : EventArgs
    {
        #region Members

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BaseTester _tester;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PreqException _exception;

        #endregion Members

        #region Properties

        public BaseTester Tester
        {
            [DebuggerNonUserCode]
            get { return _tester; }
            [DebuggerNonUserCode]
            internal set { _tester = value; }
        }

        public PreqException PreqException
        {
            [DebuggerNonUserCode]
            get { return _exception; }
            [DebuggerNonUserCode]
            internal set { _exception = value; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Chains to the two-argument constructor with a null exception, so PreqException stays
        /// null until something inside the assembly sets it.
        /// </summary>
        public PreqEventArgs(BaseTester tester) : this(tester, null) { }

        public PreqEventArgs(BaseTester tester, PreqException ex)
        {
            Tester = tester;
            PreqException = ex;
        }

        #endregion Constructors

        #region System.Object overrides

        public override string ToString()
        {
            // Throws NullReferenceException when the event was built with a null tester.
            return _tester.ToString();
        }

        #endregion System.Object overrides
    }
}
