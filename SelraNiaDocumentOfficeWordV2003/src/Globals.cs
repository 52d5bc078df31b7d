/*
 * Holds process-wide static state for the Word 2003 host integration: the HostExtender that its
 * constructor registers, the COM Missing placeholder used for optional interop arguments, a
 * compatibility flag read from client settings, and an increasing id counter. The WordExtender and
 * WordApplication getters validate before returning and throw if nothing is registered. A
 * HostExtender must therefore be constructed before other code reads them. Missing is a public
 * field rather than a property because interop calls pass it as "ref Globals.Missing", and a
 * property cannot be passed by ref.
 */
using System;
using System.Threading;
using SelraNia.Office.Common.CommandBar;
using SelraNia.Document.Common;
using WordInterop = Microsoft.Office.Interop.Word;
using SelraNia.Client.Process.Proxy;

namespace SelraNia.Document.Office.Word.V2003
{
    public static class Globals
    {
        public const string SafetyString = "_";

        #region ---------------------------------------------- Data Members ----------------------------------------------

        private static HostExtender _hostExtender = null;

        /// <summary>
        /// Seeded with the current tick count, so ids from GetUniqueId start just above it. For
        /// example, a seed of 1000 makes the first call return 1001 and the next 1002.
        /// </summary>
        private static long _globalId = DateTime.Now.Ticks;

        /// <summary>
        /// Missing value.
        /// </summary>
        public static object Missing = System.Type.Missing;

        /// <summary>
        /// Read once, when the class is first initialized. Later changes to the client settings are
        /// not seen through this field.
        /// </summary>
        public static bool Version6_1Compatibility = ClientProxy.Instance.ABSettings.Document.Version6_1Compatibility;
        #endregion


        #region ---------------------------------------------- Properties ----------------------------------------------

        /// <summary>
        /// Gets/sets object that is responsible for control and management one host application instance.
        /// </summary>
        public static HostExtender WordExtender
        {
            get
            {
                // Throws NullReferenceException instead of returning null when no extender has
                // been set.
                ValidateWordExtender();
                return _hostExtender;
            }
            set
            {
                _hostExtender = value;
            }
        }

        /// <summary>
        /// Gets host application object.
        /// </summary>
        public static WordInterop.Application WordApplication
        {
            get
            {
                // Checks both the extender and its application before dereferencing.
                ValidateApplication();
                return _hostExtender.WordApplication;
            }
        }

        /// <summary>
        /// Provides access for provided UI extension functionality (if any), associated with host application.
        /// </summary>
        public static IUIExtension UIExtension
        {
            get { return _hostExtender.UIExtension; }
        }

        /// <summary>
        /// Gets information - whether current thread is main thread of this plugin.
        /// </summary>
        public static bool IsMainThread
        {
            get
            {
                // Only the thread named with the main-thread constant counts; an unnamed thread
                // has a null Name and yields false.
                if (Thread.CurrentThread.Name == SelraNia.Document.Common.Consts.ApplicationMainThreadName)
                {
                    return true;
                }
                return false;
            }

        }

        #endregion

        public static long GetUniqueId()
        {
            // The increment is atomic, so concurrent callers each get a distinct value.
            return Interlocked.Increment(ref _globalId);
        }

        #region ---------------------------------------------- Private methods ----------------------------------------------

        private static void ValidateWordExtender()
        {
            if (_hostExtender == null)
            {
                throw new NullReferenceException("WordExtended hasn't been initialized yet.");
            }
        }

        private static void ValidateApplication()
        {
            ValidateWordExtender();

            if (_hostExtender.WordApplication == null)
            {
                throw new Exception("WordApplication hasn't been initialized yet.");
            }
        }

        #endregion
    }
}
