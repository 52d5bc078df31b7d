/*
 * Reports UI errors. The shorter overloads default the message to the exception's own text and the
 * options to a new instance with COM suppression on. The full overload then logs the error and,
 * unless the exception is one of the suppressed kinds, shows a localized error box.
 */
using System;
using System.Windows.Forms;
using SelraNia.Client.UI.MessageBoxExLib;
using Shared = SelraNia.Shared.Resources;
using SelraNia.Common.Logging;
using System.Runtime.InteropServices;
using SelraNia.Client.Common.Commands;

namespace SelraNia.Client.UI.Utils
{
	public static class UIExceptionHandler
	{
		public static void HandleException(Exception ex)
		{
			HandleException(ex, ex.Message);
		}

		public static void HandleException(Exception ex, UIExceptionHandlerOptions options)
		{
			HandleException(ex, ex.Message, options);
		}

		public static void HandleException(Exception ex, string message)
		{
			HandleException(ex, message, new UIExceptionHandlerOptions());
		}       

        public static void HandleException(Exception ex, string message, UIExceptionHandlerOptions options)
        {
            ExceptionHelper.ThrowIfArgumentNull(ex, "ex");

            // A null or empty message falls back to the generic localized error text. This
            // includes an exception whose Message is empty.
            if (string.IsNullOrEmpty(message))
            {
                message = Shared.Resources.Messages.Errors.ErrorOccured;
            }

            // A CommandUnavailableException skips logging but still reaches the message box below.
            if (!(ex is CommandUnavailableException))
            {
                Log.ClientLog.Error("An exception was caught in the user interface.", ex);    
            }

            // Supress COM exceptions raised inside the Outlook processes, since they result in a modal message box
            // that lets the user continue processing. But we don't want to show this since there's no actual problem.
            if (ex is InvalidComObjectException
                || (options.SupressCOMExceptions && ex is COMException)
                || ex is AccessViolationException)
            {
                return;
            }

            LocalizedMessageBox.Show(
                message,
                Shared.Resources.Captions.Error,
                MessageBoxExButtons.OK,
                MessageBoxIcon.Error);
        }
	}

	public class UIExceptionHandlerOptions
	{
		/// <summary>
		/// This is true by default, so a plain COMException is silent unless a caller turns it off.
		/// InvalidComObjectException and AccessViolationException are silent either way.
		/// </summary>
		public bool SupressCOMExceptions = true;
	}
}
