/*
 * Turns an exception and an optional message into a short headline and a detailed text, shows both
 * in a dialog through MessagesHandler and writes them to the client log. Every Publish overload
 * funnels into the three-argument one, which calls CreateErrorMessage. CreateErrorMessage asks
 * ExtractLogicException for a server-side LogicException and, when one is found, uses Translate to
 * turn its error code into readable text. The only state is the eagerly created singleton
 * instance.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.IPC.Exceptions;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Logic.ExceptionManagement
{		
	public class ExceptionHandler : IExceptionHandler
	{
		#region Singleton pattern implementation
		// Private constructor
		private ExceptionHandler(){}

		/// <summary>
		/// Hidden from debugger variable windows; callers reach it through Instance, and the static
		/// initializer creates it once before first use.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly ExceptionHandler s_Instance = new ExceptionHandler();
				
        /// <summary>
        /// Singleton instance of ExceptionHandler.
        /// </summary>
		public static ExceptionHandler Instance
		{
			// Marks the getter as non-user code, so the debugger steps over it.
			[DebuggerNonUserCode]
			get { return s_Instance; }
		}
		#endregion

        /// <summary>
        /// Publishes exception data.
        /// </summary>
		public void Publish(Exception ex)
        {
            Publish(ex, string.Empty);
        }
        
        public void Publish(string message)
        {
            // A fresh, unthrown Exception carries only the runtime's default message and no stack
            // trace, so the caller's message becomes the headline.
            Publish(new Exception(), message);
        }

        public void Publish(Exception ex, string message)
        {
            Publish(null, ex, message);
        }

        public void Publish(IWin32Window owner, Exception ex)
        {
            Publish(owner, ex, string.Empty);
        }

        public void Publish(IWin32Window owner, string message)
        {
            Publish(owner, new Exception(), message);
        }

        /// <summary>
        /// publishes exception data.
        /// </summary>
        public void Publish(IWin32Window owner, Exception ex, string message)
		{
            try
            {
                string primaryMsg = string.Empty;

                // primaryMsg is filled through the ref parameter; the returned builder holds the
                // detailed text.
                var errorMessage = CreateErrorMessage(ex, message, ref primaryMsg);

                MessagesHandler.Instance.ShowException(owner, primaryMsg, errorMessage.ToString());
                // Logging runs after the dialog call, so it is reached only if the dialog call
                // returns normally.
                Log.ClientLog.Error(primaryMsg + Environment.NewLine + errorMessage);
            }
            catch (Exception exp)
            {
                // Any failure while building or showing the message ends here, and the dialog
                // shows both the failure and the exception being published.
                MessagesHandler.Instance.ShowException(owner, "Unexpected error!", string.Format("Parsing error: {0}\n\nOriginal error: {1}", exp, ex));
            }
		}

        /// <summary>
        /// The headline goes into primaryMsg: a non-empty message wins, then ex.Message, and
        /// otherwise the caller's value is kept. The details start with the inner exception's
        /// message and stack trace when there is one. A recognised LogicException adds its
        /// translation, code name and number; otherwise the outer message and stack trace are
        /// added.
        /// </summary>
        public StringBuilder CreateErrorMessage(Exception ex, string message, ref string primaryMsg)
        {
            if (!string.IsNullOrEmpty(message))
                primaryMsg = message;
            else if (!string.IsNullOrEmpty(ex.Message))
                primaryMsg = ex.Message;

            StringBuilder exDetails = new StringBuilder();

            if (ex.InnerException != null)
            {
                exDetails = new StringBuilder(ex.InnerException.Message);
                exDetails.AppendLine(ex.InnerException.StackTrace);
            }

            LogicException logicEx = ExtractLogicException(ex);
            if (logicEx != null)
            {
                // The translated text is the headline only when neither the message nor ex.Message
                // gave one.
                primaryMsg = string.IsNullOrEmpty(primaryMsg) ? Translate(logicEx) : primaryMsg;
                exDetails.Append("\n\nMore information:\nSoap Exception Occured. Description:\n");
                exDetails.AppendLine(Translate(logicEx));
                // Writes the code as its enum name followed by its numeric value in brackets.
                exDetails.Append(logicEx.ErrorCode.ToString());
                exDetails.Append(" (");
                exDetails.Append(((int)logicEx.ErrorCode).ToString());
                exDetails.AppendLine(")");

                if (logicEx is InternalException)
                {
                    exDetails.AppendLine(((InternalException)logicEx).ExceptionType.ToString());
                }

                exDetails.AppendLine(logicEx.StackTrace);
            }
            else
            {
                exDetails.AppendLine(ex.Message);
                exDetails.AppendLine("----------------------");
                exDetails.AppendLine(ex.StackTrace);
            }

            return exDetails;
        }

        /// <summary>
        /// Checks in order: an IpcException built from its detail XML, a SoapException, a
        /// SoapException held as the inner exception, and finally the exception itself when it is a
        /// LogicException. The first match wins, and null means none applied.
        /// </summary>
        public static LogicException ExtractLogicException(Exception ex)
        {
            LogicException logicEx = null;

            // direct logic
            IpcException ipcEx = ex as IpcException;
            if (ipcEx != null)
            {
                logicEx = LogicException.BuildFromXmlNode(ipcEx.DetailXml);
            }
            else if (ex is SoapException)
            {
                logicEx = LogicException.BuildFromSoapException((SoapException)ex);
            }

            // inner logic
            if (logicEx == null && ex.InnerException != null && ex.InnerException is SoapException)
            {
                logicEx = LogicException.BuildFromSoapException((SoapException)ex.InnerException);
            }
            else if (logicEx == null && ex is LogicException)
            {
                logicEx = ex as LogicException;
            }

            return logicEx;
        }

        /// <summary>
        /// Looks up the error code's enum name in the server error resource table. Any lookup
        /// failure is swallowed, and an empty or missing entry falls back to the exception's own
        /// message.
        /// </summary>
        public static string Translate(LogicException exp)
        {
            string errMsg = string.Empty;
            try
            {
                errMsg = Shared.Resources.Enums.ServerErrorCodes.ResourceManager.GetString(exp.ErrorCode.ToString());
            }
            catch { }

            if (string.IsNullOrEmpty(errMsg))
                errMsg = exp.Message;

            // translate new lines
            errMsg = errMsg.Replace(@"\n", "\n");

            return errMsg;
        }
	}
}
