/*
 * Contract for a runner that loads tester objects for one ApplicationEnum value, runs them with
 * optional fixes, can be stopped midway and reports each stage through events.
 */
using System;
using SelraNia.Client.Utilities.Library;
using SelraNia.Client.Utilities.Library.Testers;

namespace SelraNia.Client.Utilities.Diagnostics
{
    public interface IPreqTester
    {
        #region Methods
        
        void LoadTests(ApplicationEnum appEnum);
        
        void RunTests();

		void Abort();
        #endregion
		#region Properties

		/// <summary>
		/// When true, the runner keeps only testers that can be fixed.
		/// </summary>
		bool OnlyCanBeFixed
		{
			get;
			set;
		}

		#endregion
		#region Events

		/// <summary>
		/// Batch events carry plain EventArgs; the per-tester events carry PreqEventArgs.
		/// </summary>
		event EventHandler TestsStart;
        event EventHandler TestsFinish;
        event EventHandler<PreqEventArgs> TestStart;
        event EventHandler<PreqEventArgs> TestPass;
        event EventHandler<PreqEventArgs> TestFail;
        event EventHandler<PreqEventArgs> TestFinish;
        event EventHandler<PreqEventArgs> FixStart;
        event EventHandler<PreqEventArgs> FixPass;
        event EventHandler<PreqEventArgs> FixFail;
		event EventHandler<PreqEventArgs> TestLoaded;

        #endregion
    }
}
