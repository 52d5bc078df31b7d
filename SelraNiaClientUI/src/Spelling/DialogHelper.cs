/*
 * Positions a window, found by its class name, relative to an owner window, and finds a modal
 * dialog that belongs to a WINWORD process. A caller builds a thread with CreateThread and starts
 * it with the boxed ThreadArgs from CreateThreadArgs. That thread polls FindWindow, moves the
 * window it finds with SetWindowPos and brings it to the foreground. FindModalWindow walks the
 * top-level windows through EnumWindows and passes its result list to the callback through a
 * GCHandle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;

using SelraNia.Common.Logging;
using SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.UI.Spelling
{
	public class DialogHelper
	{
		/// <summary>
		/// Carries the owner handle and class name into the worker thread. It is boxed as object
		/// because ParameterizedThreadStart takes a single object argument.
		/// </summary>
		public struct ThreadArgs
		{
			private readonly IntPtr owner;
			private readonly String className;

			public ThreadArgs(IntPtr owner, String className)
			{
				this.owner = owner;
				this.className = className;
			}

			public IntPtr Owner
			{
				get { return this.owner; }
			}

			public String ClassName
			{
				get { return this.className; }
			}
		}

		#region Private Fields

		/// <summary>
		/// These bound the polling in SetPosition to 100 FindWindow attempts, 10 ms apart, or about
		/// one second in all.
		/// </summary>
		private const Int32 sleepInterval = 10;
		private const Int32 maxRetries = 100;

		#endregion Private Fields

		#region Public Class Members

		/// <summary>
		/// SetPosition uses half of each size as an offset: 0x1C8 / 2 = 228 and 0x138 / 2 = 156
		/// pixels.
		/// </summary>
		public const Int32 DialogWidth = 0x1C8;
		public const Int32 DialogHeight = 0x138;

		/// <summary>
		/// The thread runs the object overload of SetPosition. Start it with the value from
		/// CreateThreadArgs, because any other argument fails the cast and is silently dropped.
		/// </summary>
		public static Thread CreateThread()
		{
			ParameterizedThreadStart threadStart = new ParameterizedThreadStart(SetPosition);

			return new Thread(threadStart);
		}

		/// <summary>
		/// Checks the arguments on the caller's thread, so bad input throws to the caller instead
		/// of being swallowed inside the worker.
		/// </summary>
		public static object CreateThreadArgs(IntPtr owner, String className)
		{
			if (owner == IntPtr.Zero)
				throw new ArgumentException(SpellingErrors.ErrorArgumentZero, ExceptionHelper.GetArgumentName(1));

			if (String.IsNullOrEmpty(className))
				throw new ArgumentException(SpellingErrors.ErrorArgumentNullOrEmpty, ExceptionHelper.GetArgumentName(2));

			return new ThreadArgs(owner, className);
		}

		public static void SetPosition(Object data)
		{
			// All exceptions stop here, so a failure ends only this thread quietly and never
			// escapes as an unhandled exception.
			try
			{
				ThreadArgs args = (ThreadArgs)data;

				SetPosition(args.Owner, args.ClassName);
			}
			catch (ThreadAbortException)
			{
			}
			catch (Exception)
			{
			}
		}

		public static void SetPosition(IntPtr owner, String className)
		{
			if (owner == IntPtr.Zero)
				throw new ArgumentException(SpellingErrors.ErrorArgumentZero, ExceptionHelper.GetArgumentName(1));

			if (String.IsNullOrEmpty(className))
				throw new ArgumentException(SpellingErrors.ErrorArgumentNullOrEmpty, ExceptionHelper.GetArgumentName(2));

			IntPtr hwnd = IntPtr.Zero;
			int retries = 0;

			// Because retries++ is a post-increment, the body runs at most 100 times. The sleep
			// follows every FindWindow call, including the one that succeeds.
			while (hwnd == IntPtr.Zero && retries++ < maxRetries)
			{
				//Dialog w is not created when spellcheck start. We need to use special function to find a dialog form
				hwnd = Win32Api.FindWindow(className, null);

				Thread.Sleep(sleepInterval);
			}

			// If the window never appears within the retries, the method returns without doing
			// anything.
			if (hwnd != IntPtr.Zero)
			{
				SetPosition(owner, hwnd);
				Win32Api.SetForegroundWindow(hwnd);
			}
		}

		/// <summary>
		/// Moves the dialog's top-left corner relative to the owner's bottom-right corner and keeps
		/// the dialog's size (NOSIZE). Returns whether SetWindowPos reported success.
		/// </summary>
		public static bool SetPosition(IntPtr owner, IntPtr dialog)
		{
			if (owner == IntPtr.Zero)
				throw new ArgumentException(SpellingErrors.ErrorArgumentZero, ExceptionHelper.GetArgumentName(1));

			if (dialog == IntPtr.Zero)
				throw new ArgumentException(SpellingErrors.ErrorArgumentZero, ExceptionHelper.GetArgumentName(2));

			Rectangle rec = GetRectangle(owner);

			int xPos = 0;
			int yPos = 0;

			// When the owner is larger than the dialog in both dimensions, the dialog is pulled
			// back by half its size. For an owner with Right 1000 and Bottom 800 that is 600x400:
			// x = 1000 - 228 = 772 and y = 800 - 156 = 644. Otherwise the dialog sits exactly at
			// the owner's bottom-right corner.
			if(rec.Width > DialogWidth && rec.Height > DialogHeight)
			{
				 xPos = rec.Right - DialogWidth / 2;
				 yPos = rec.Bottom - DialogHeight / 2;
			}
			else
			{
				xPos = rec.Right;
				yPos = rec.Bottom;
			}

			return Win32Api.SetWindowPos(
				dialog, Win32Api.HWND.TOP, xPos, yPos, 0, 0, Win32Api.SWP.NOSIZE) != 0;
		}

		public static IntPtr FindModalWindow()
		{
			Win32Api.CallBackPtr wndHandler = EnumerateDialogs;

			// The GCHandle carries the managed list through EnumWindows' IntPtr parameter. It is
			// freed in finally, once enumeration has returned and the callback can no longer run.
			List<IntPtr> hwndList = new List<IntPtr>(1);
			GCHandle hwndListHandle = GCHandle.Alloc(hwndList);

			try
			{
				Win32Api.EnumWindows(wndHandler, (IntPtr)hwndListHandle);
			}
			catch (System.Exception ex)
			{
				Log.ClientLog.Error("Win32Api.EnumWindows failed.", ex);
			}
			finally
			{
				hwndListHandle.Free();
			}

			// The list holds at most one entry, because the callback stops at the first match.
			// Zero means nothing matched or the enumeration failed.
			if (hwndList.Count > 0)
				return hwndList[0];

			return IntPtr.Zero;
		}

		#endregion Public Class Members

		#region Private Class Members

		/// <summary>
		/// Turns the window's screen edges into a Rectangle. For example, Left 100 and Right 700
		/// give Width 600.
		/// </summary>
		private static Rectangle GetRectangle(IntPtr handle)
		{
			if (handle == IntPtr.Zero)
				throw new ArgumentException(SpellingErrors.ErrorArgumentZero, ExceptionHelper.GetArgumentName(1));

			Win32Api.RECT rect = new Win32Api.RECT();

			Win32Api.GetWindowRect(handle, ref rect);

			Rectangle recOwner = new Rectangle(rect.Left, rect.Top,
				rect.Right - rect.Left, rect.Bottom - rect.Top);

			return recOwner;
		}

		static bool EnumerateDialogs(IntPtr hWnd, IntPtr lParam)
		{
			// Do not call any blocking methods from within the EnumWindows enumeration callback. 
			// The EnumWindows function is not synchronized when run on multithreaded operating 
			// systems such as Windows NT and Windows 2000. 
			// The state of the window may change between the time the parent window passes the 
			// handle to the callback function and the time the function uses the handle to 
			// obtain information about the window.

			// determine whether or not the window is a modal dialog. 
			if ((Win32Api.GetWindowLong(hWnd, Win32Api.GWL.EXSTYLE) & (uint)Win32Api.WS_EX.DLGMODALFRAME) == (uint)Win32Api.WS_EX.DLGMODALFRAME)
			{
				int procId = 0;

				Win32Api.GetWindowThreadProcessId(hWnd, out procId);

				string procName = System.Diagnostics.Process.GetProcessById(procId).ProcessName;

				// Returning false stops EnumWindows, so only the first modal-frame window of a
				// process named WINWORD (compared case-insensitively) is recorded. Returning true
				// moves on to the next window.
				if (String.Compare(procName, "WINWORD", true) == 0)
				{
					List<IntPtr> hwndList = (List<IntPtr>)GCHandle.FromIntPtr(lParam).Target;

					hwndList.Add(hWnd);

					return false;
				}
			}

			return true;
		}

		#endregion Private Class Members
	}
}
