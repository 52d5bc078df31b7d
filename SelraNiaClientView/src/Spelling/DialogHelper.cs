/*
 * Finds Word windows for the spell checker. A background thread from CreateThread is started with
 * arguments from CreateThreadArgs. It polls for a top-level window with the given class name. Once
 * found, the owner and dialog handles are stored in the shared SpellCheckDialogReference singleton
 * and the dialog is brought to the foreground. FindModalWindow walks all top-level windows through
 * an EnumWindows callback. It returns the first window with a modal-frame extended style that
 * belongs to a process named WINWORD. The result list reaches the callback through a GCHandle
 * passed as lParam.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using System.Runtime.InteropServices;
using SelraNia.Client.Common.Utils;
using SelraNia.Common.Logging;
using Messages = SelraNia.Shared.Resources.Messages;
using System.Diagnostics;
using SelraNia.Client.Common.Spelling;

namespace SelraNia.Client.View.Spelling
{
    public class DialogHelper
    {
        /// <summary>
        /// Pause after each FindWindow attempt, including the one that finds the dialog.
        /// </summary>
        private const int sleepInterval = 10;
        /// <summary>
        /// Caps the polling at 100 lookups, so the search gives up after roughly one second of
        /// sleeping.
        /// </summary>
        private const int maxRetries = 100;

        public const int DialogWidth = 456;
        public const int DialogHeight = 312;

        /// <summary>
        /// The thread runs the object overload of SetPosition, so Start must be given the boxed
        /// ThreadArgs from CreateThreadArgs.
        /// </summary>
        public static Thread CreateThread()
        {
            // Background thread, so that it is terminated when
            // the application is closed unexpectedly
            return new Thread(SetPosition) { IsBackground = true };
        }

        /// <summary>
        /// Checks the same arguments SetPosition checks, so bad input throws on the caller's thread
        /// rather than being swallowed silently on the worker.
        /// </summary>
        public static object CreateThreadArgs(IntPtr owner, string className)
        {
            if (owner == IntPtr.Zero)
            {
                throw new ArgumentException(Messages.SpellingErrors.ErrorArgumentZero, ExceptionHelper.GetArgumentName(1));
            }
            if (String.IsNullOrEmpty(className))
            {
                throw new ArgumentException(Messages.SpellingErrors.ErrorArgumentNullOrEmpty, ExceptionHelper.GetArgumentName(2));
            }
            return new ThreadArgs(owner, className);
        }

        /// <summary>
        /// Thread entry point. Every exception is caught, including a failed unboxing of data, so
        /// the worker ends quietly instead of taking down the process. SpellingChecker aborts this
        /// thread once the spelling check ends.
        /// </summary>
        public static void SetPosition(object data)
        {
            try
            {
                SetPosition(((ThreadArgs)data).Owner, ((ThreadArgs)data).ClassName);
            }
            catch (ThreadAbortException)
            {
                // It is not error. Ignore.
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Looks the window up by class name only, with a null title. The loop stops at the first
        /// non-zero handle or when the retry budget runs out.
        /// </summary>
        public static void SetPosition(IntPtr owner, string className)
        {
            if (owner == IntPtr.Zero)
            {
                throw new ArgumentException(Messages.SpellingErrors.ErrorArgumentZero, ExceptionHelper.GetArgumentName(1));
            }
            if (String.IsNullOrEmpty(className))
            {
                throw new ArgumentException(Messages.SpellingErrors.ErrorArgumentNullOrEmpty, ExceptionHelper.GetArgumentName(2));
            }

            IntPtr dialog = IntPtr.Zero;
            int count = 0;
            // The post-increment compares count values 0 to 99 as true and 100 as false, so
            // FindWindow runs at most maxRetries times.
            while (dialog == IntPtr.Zero && count++ < maxRetries)
            {
                // load the dialog
                dialog = Win32ApiHelper.FindWindow(className, null);
                Thread.Sleep(sleepInterval);
            }

            // If the dialog never appeared, nothing is stored and the method returns without
            // error.
            if (dialog != IntPtr.Zero)
            {
                // store the owner and dialog references
                SpellCheckDialogReference.Instance.Owner = owner;
                SpellCheckDialogReference.Instance.Handle = dialog;

                // set the dialog position
                SetPosition(owner, dialog);

                Win32ApiHelper.SetForegroundWindow(dialog);
            }
        }

        public static bool SetPosition(IntPtr owner, IntPtr dialog)
        {
            return true;
        }

        /// <summary>
        /// The GCHandle lets the managed callback get the list back from a plain IntPtr. It is
        /// freed in the finally block even when EnumWindows throws. An EnumWindows failure is
        /// logged and yields IntPtr.Zero unless a handle was already added.
        /// </summary>
        public static IntPtr FindModalWindow()
        {
            // callback
            Win32ApiHelper.CallBackPtr callbackPtr = new Win32ApiHelper.CallBackPtr(EnumerateDialogs);

            // Capacity of one, since the callback stops the enumeration after its first match.
            List<IntPtr> results = new List<IntPtr>(1);

            // parameter
            GCHandle lParam = GCHandle.Alloc(results);
            try
            {
                Win32ApiHelper.EnumWindows(callbackPtr, (IntPtr)lParam);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Win32ApiHelper.EnumWindows failed.", ex);
            }
            finally
            {
                lParam.Free();
            }

            // The first matching window wins; with no match the caller gets IntPtr.Zero.
            if (results.Count > 0)
            {
                return results[0];
            }

            return IntPtr.Zero;
        }

        private static Rectangle GetRectangle(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
            {
                throw new ArgumentException(Messages.SpellingErrors.ErrorArgumentZero, ExceptionHelper.GetArgumentName(1));
            }

            Win32ApiHelper.RECT rect = new Win32ApiHelper.RECT();
            Win32ApiHelper.GetWindowRect(handle, out rect);
            return new Rectangle(rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top);
        }

        /// <summary>
        /// EnumWindows callback: returning false stops the enumeration, true moves on to the next
        /// window. All bits of EX_DLGMODALFRAME must be set in the extended style. The process name
        /// is compared with WINWORD ignoring case.
        /// </summary>
        private static bool EnumerateDialogs(IntPtr hWnd, IntPtr lParam)
        {
            // check window style
            UInt32 style = Win32ApiHelper.GetWindowLong(hWnd, Win32ApiHelper.GWL.EXSTYLE);
            if ((style & Win32ApiHelper.EX_DLGMODALFRAME) == Win32ApiHelper.EX_DLGMODALFRAME)
            {
                // check application name
                int pid;
                Win32ApiHelper.GetWindowThreadProcessId(hWnd, out pid);
                if (String.Compare(System.Diagnostics.Process.GetProcessById(pid).ProcessName, "WINWORD", true) == 0)
                {
                    // Recovers the list that FindModalWindow wrapped in the GCHandle.
                    List<IntPtr> list = ((List<IntPtr>)(((GCHandle)lParam).Target));
                    list.Add(hWnd);
                    return false;
                }
            }
            return true;
        }

        #region ThreadArgs

        /// <summary>
        /// Read-only pair that carries the owner handle and class name through Thread.Start's
        /// single object parameter.
        /// </summary>
        public struct ThreadArgs
        {
            public ThreadArgs(IntPtr owner, string className)
            {
                this.owner = owner;
                this.className = className;
            }

            private readonly IntPtr owner;
            public IntPtr Owner
            {
                get { return owner; }
            }

            private readonly string className;
            public string ClassName
            {
                get { return className; }
            }
        }

        #endregion ThreadArgs
    }
}
