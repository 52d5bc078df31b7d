/*
 * Builds a list of tester instances by reflection over every concrete BaseTester subclass in that
 * class's assembly. It then runs each tester's Test and calls Fix when a test throws PreqException
 * and the tester can be fixed. Each stage raises an event. Instances come only from CreateTester.
 * Set OnlyCanBeFixed, then call LoadTests, then RunTests. Abort sets a flag that RunTests checks
 * between steps.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using SelraNia.Client.Utilities.Library;
using SelraNia.Client.Utilities.Library.Testers;
using System.Reflection;

namespace SelraNia.Client.Utilities.Diagnostics
{
    public class PreqTester : IPreqTester
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<BaseTester> testersList = new List<BaseTester>();

	    private bool aborted;

        /// <summary>
        /// Keys 0 and 1 in load order; the two AddinSoftDisableTester copies take their target
        /// application and name suffix from here.
        /// </summary>
        private static Dictionary<int, KeyValuePair<string, ApplicationEnum>> enumList;
        #endregion

        #region Properties

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool onlyCanBeFixed;

        [DebuggerNonUserCode]
        public bool OnlyCanBeFixed
        {
            get { return onlyCanBeFixed; }
            set { onlyCanBeFixed = value; }
        }

        #endregion
	    #region Events

		public event EventHandler TestsStart;
		public event EventHandler TestsFinish;
		public event EventHandler<PreqEventArgs> TestStart;
		public event EventHandler<PreqEventArgs> TestPass;
		public event EventHandler<PreqEventArgs> TestFail;
		public event EventHandler<PreqEventArgs> TestFinish;
		public event EventHandler<PreqEventArgs> FixStart;
		public event EventHandler<PreqEventArgs> FixPass;
		public event EventHandler<PreqEventArgs> FixFail;
		public event EventHandler<PreqEventArgs> TestLoaded;
		#endregion
	    #region Methods

        private PreqTester()
        {
        }
	    
        public void LoadTests(ApplicationEnum appEnum)
        {
            // Replaces any earlier list; the OnlyCanBeFixed value at this moment decides which
            // testers are kept.
            testersList = LoadTypesTesters(appEnum);
        }

	    public void Abort()
	    {
	        // No code resets this flag, so after Abort every later RunTests call on this instance
	        // returns at once.
	        aborted = true;
	    }
		#region Loading Stuff

        private List<BaseTester> LoadTypesTesters(ApplicationEnum appEnum)
        {
            bool load = true;
            List<BaseTester> testers = new List<BaseTester>();
            Type[] types = typeof(BaseTester).Assembly.GetTypes();
            SortTypeArray(ref types);
			int softDisableIndex=0;
            foreach (Type type in types)
            {
                // Each type needs a public parameterless constructor, or CreateInstance throws.
                BaseTester tmp = (BaseTester)Activator.CreateInstance(type);
                tmp.AppEnum = appEnum;

                if (!onlyCanBeFixed || tmp.CanBeFixed)
                {
					//DO NOT ALLOW ADDIN SOFT DISABLING BEYOND 2 ENABLE TSSK TEST - FATAL ERROR
					if(tmp is AddinSoftDisableTester)
					{
						// SortTypeArray lists this type twice, so the first kept copy takes index
						// 0 (Excel, name suffix " - excel") and the second takes index 1
						// (Outlook). enumList holds only those two keys, so a third copy would
						// throw KeyNotFoundException.
						tmp.AppEnum = enumList[softDisableIndex].Value;
						tmp.Name = tmp.Name + " - "+ enumList[softDisableIndex++].Key;
					}

                    testers.Add(tmp);
                    
                    // Fires once per kept tester, in list order.
                    if (TestLoaded != null && load)
                    {
						TestLoaded(this, new PreqEventArgs(tmp));
                    }

                    load = true;
                }
            }
            return testers;
        }
		#endregion

        public void RunTests()
        {
			// An aborted runner raises neither TestsStart nor TestsFinish.
			if (aborted) return;

            if(TestsStart != null)
                TestsStart(this, new EventArgs());

            foreach (BaseTester tester in testersList)
            {
				// Returning here skips TestFinish and TestsFinish, so listeners get no closing
				// event after an abort.
				if (aborted) return;

                // The filter is applied again with the current flag, so setting OnlyCanBeFixed
                // after loading can still skip testers.
                if (aborted || !onlyCanBeFixed || tester.CanBeFixed)
                {
                    try
                    {
						if(!aborted && TestStart != null)
							TestStart(this, new PreqEventArgs(tester));

                        // Failure is signalled by throwing PreqException; any other exception is
                        // not caught here and leaves RunTests.
                        tester.Test();

						if (aborted) return;

                        if (!aborted && TestPass != null)
							TestPass(this, new PreqEventArgs(tester));
                    }
                    catch (PreqException testException)
                    {
                        if (!aborted && TestFail != null)
							TestFail(this, new PreqEventArgs(tester,testException));

                        // A fix runs only after a failed test, and the test is not run again
                        // afterwards. For a failing fixable tester the order is TestStart,
                        // TestFail, FixStart, then FixPass or FixFail, then TestFinish.
                        if (tester.CanBeFixed)
                        {
                            try
                            {
								if (!aborted && FixStart != null)
									FixStart(this, new PreqEventArgs(tester));

								if (aborted) return;

                                tester.Fix();

								if (aborted) return;

                                if (!aborted && FixPass != null)
									FixPass(this, new PreqEventArgs(tester));
                            }
                            catch (PreqException fixException)
                            {
                                if (!aborted && FixFail != null)
									FixFail(this, new PreqEventArgs(tester,fixException));
                            }
                        }
                    }
                    if (!aborted && TestFinish != null)
						TestFinish(this, new PreqEventArgs(tester));
                }
            }

            if (!aborted && TestsFinish != null)
                TestsFinish(this, new EventArgs());
        }

		#region Loading Util Methods

        public static PreqTester CreateTester()
        {
            return new PreqTester();
        }

        /// <summary>
        /// Keeps only concrete BaseTester subclasses and adds AddinSoftDisableTester twice, once
        /// for each enumList entry.
        /// </summary>
        private static void SortTypeArray(ref Type[] types)
        {
            List<Type> types2 = new List<Type>();
            foreach (Type type in types)
            {
                if (!type.IsAbstract && typeof(BaseTester).IsAssignableFrom(type))
                {
                    types2.Add(type);
                    
					if (type == typeof(AddinSoftDisableTester))
					{
						types2.Add(type);
					}
                }
            }
            types = types2.ToArray();

			GroupAddinTesters(ref types);
        }

		/// <summary>
		/// Stable split: types whose names start with "Addin" move to the end, and both groups keep
		/// their order, e.g. [A, AddinX, B] becomes [A, B, AddinX].
		/// </summary>
		private static void GroupAddinTesters(ref Type[] types)
		{
			List<Type> types2 = new List<Type>();

			foreach (Type type in types)
			{
				if(type.Name.StartsWith("Addin") == false)
				{
					types2.Add(type);
				}
			}
			foreach (Type type in types)
			{
				if (type.Name.StartsWith("Addin"))
				{
					types2.Add(type);
				}
			}
			types = types2.ToArray();
		}
		#endregion

		static PreqTester()
		{
			enumList = new Dictionary<int,KeyValuePair<string,ApplicationEnum>>();
			// Keys are lowercase enum names, appended to tester names.
			enumList.Add(0,new KeyValuePair<string,ApplicationEnum>(ApplicationEnum.Excel.ToString().ToLower(), ApplicationEnum.Excel));
			enumList.Add(1,new KeyValuePair<string,ApplicationEnum>(ApplicationEnum.Outlook.ToString().ToLower(), ApplicationEnum.Outlook));
		}
        #endregion
	}
}
