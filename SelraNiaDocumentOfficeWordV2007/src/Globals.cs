/*
 * Holds process-wide state for the Word integration. It keeps the single HostExtender that
 * registers itself from its constructor, and callers reach the Word Application and ribbon tab
 * through it. It also keeps a thread-safe id counter. Each getter validates before it reads and
 * throws if the extender or its parts are not set yet, so callers must run after a HostExtender
 * has been constructed.
 */
using System.Threading;

using Microsoft.Office.Interop.Word;
using SelraNia.Client.Process.Proxy;


namespace SelraNia.Document.Office.Word.V2007
{
	public static class Globals
	{
        public const string SafetyString = "_";
        #region Fields

        private static HostExtender _hostExtender = null;

		/// <summary>
		/// Counter behind GetUniqueId; it starts at 0, so the first id handed out is 1.
		/// </summary>
		private static int _globalId = 0;

		#endregion

		#region Properties

		public static HostExtender WordExtender
		{
			get
			{
				ValidateWordExtender();
				return _hostExtender;
			}
            set
            {
#pragma warning disable 0618
                _hostExtender = value;
#pragma warning restore 0618
            }
		}

        public static Application WordApplication
		{
			get
			{
                ValidateApplication();
				return _hostExtender.WordApplication;
			}
		}

		public static SelraNia.Office.Common.Ribbon.RibbonTab RibbonTab
		{
			get
			{
				ValidateRibbonTab();
				return _hostExtender.RibbonTab;
			}
		}

		public static bool IsMainThread
		{
			get
			{
				// True only when the current thread's name equals the configured main thread name;
				// a thread with no name (null) gives false.
				return Thread.CurrentThread.Name == SelraNia.Document.Common.Consts.ApplicationMainThreadName;
			}
		}

		#endregion


		/// <summary>
		/// Passed by ref to COM methods for arguments left at their default; it has to be a field
		/// because ref needs a variable.
		/// </summary>
		public static object Missing = System.Type.Missing;

		/// <summary>
		/// Read once from the client settings when the class is first used; later changes to the
		/// setting are not seen here.
		/// </summary>
		public static bool Version6_1Compatibility = ClientProxy.Instance.ABSettings.Document.Version6_1Compatibility;

		#region Public Methods

		public static int GetUniqueId()
		{
			// Interlocked gives concurrent callers distinct values in sequence, e.g. 1, 2, 3.
			return Interlocked.Increment(ref _globalId);
		}

		#endregion

		#region Private Methods

		private static void ValidateWordExtender()
		{
			if (_hostExtender == null)
			{
                throw new System.NullReferenceException("WordExtended hasn't been initialized yet.");
			}
		}

		private static void ValidateApplication()
		{
            ValidateWordExtender();

			if (_hostExtender.WordApplication == null)
			{
                throw new System.Exception("WordApplication hasn't been initialized yet.");
			}
		}

		private static void ValidateRibbonTab()
		{
			if (_hostExtender.RibbonTab == null)
			{
                throw new System.NullReferenceException("Ribbon hasn't been initialized yet.");
			}
		}

		#endregion
	}
}
