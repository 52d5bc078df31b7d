using System;
using System.Threading;
using System.Diagnostics;
using mshtml;

namespace SelraNia.Common.Utilities.HtmlTools
{
    /// <summary>
    /// Converts HTML to plain text.
    /// 
    /// HTML needs to be converted or specifically SafeHtmlText processed as plain text due to security 
    /// issues (see: http://www.fortify.net/reports/library/rep/howtopatchcrosssite.pdf) and incompatibility 
    /// with the "1048576" max string length limitation in the XmlEngine for SELECT sql command when returning 
    /// xml data as ntext.
    /// 
    /// This class uses Microsoft.MsHtml COM-Interop to convert HTML to plain text.
    /// </summary>
    public partial class HtmlConverter : IDisposable
    {
        #region Member variables

        /// <summary>
        /// Signalled by the STA worker thread when a conversion finishes, whether it succeeded or
        /// failed.
        /// </summary>
        EventWaitHandle waitHandle;

        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// Initializes an instance of the HtmlConverter class.
        /// </summary>
        public HtmlConverter()
        {
            this.waitHandle = new AutoResetEvent(false);
        }

        /// <summary>
        /// Destructor of HtmlConverter object.
        /// </summary>
        ~HtmlConverter()
        {
            try
            {
                Dispose();
            }
            catch (Exception)
            {
                // ignore errors
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Converts html to plain text.
        /// </summary>
        /// <param name="html">HTML text.</param>
        /// <returns>Plain text.</returns>
        public string ConvertToText(string html)
        {
            string result;

            // The MSHTML conversion must run on an STA thread; an STA caller converts in place,
            // any other caller hands the work to a new STA thread.
            if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
            {
                result = this.HtmlToTextSta(html);
            }
            else
            {
                result = this.HtmlToTextMta(html);
            }

            return result;
        }

        /// <summary>
        /// Converts HTML to plain text using an MTA thread.
        /// </summary>
        /// <remarks>
        /// Since COM-Interop requires STA apartment, we need to create a new thread with STA state 
        /// for calling the COM.
        /// </remarks>
        /// <param name="html">HTML text.</param>
        /// <returns>Converted plain text.</returns>
        protected string HtmlToTextMta(string html)
        {
            // The worker thread is not joined; the caller blocks on the wait handle instead, so
            // one instance should run only one MTA conversion at a time.
            ParameterizedThreadStart threadStart = new ParameterizedThreadStart(this.HtmlToText);
            Thread staThread = new Thread(threadStart);
            staThread.SetApartmentState(ApartmentState.STA);

            ConverterState state = new ConverterState(html);
            staThread.Start(state);
            // Blocks with no timeout, so a hung COM call hangs the caller as well.
            waitHandle.WaitOne();

            if (state.Error != null)
            {
                // The worker's exception is rethrown on the calling thread, which resets its stack
                // trace to this point.
                throw state.Error;
            }
            
            return state.Text;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Thread entry point. Every exception is stored in the state and the handle is always set
        /// in finally, so the waiting caller is never left blocked.
        /// </summary>
        private void HtmlToText(object target)
        {
            if( !(target is ConverterState) )
            {
                throw new ArgumentException("Wrong argument type.", "state");
            }

            ConverterState state = (ConverterState)target;

            try
            {
                state.Text = this.HtmlToTextSta(state.Html);
            }
            catch (Exception ex)
            {
                state.Error = ex;
            }
            finally
            {
                this.waitHandle.Set();
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases resources used by this object.
        /// </summary>
        public void Dispose()
        {
            if (this.waitHandle != null)
            {
                this.waitHandle.Close();
                // Finalization is suppressed only when a handle exists; calling Dispose twice
                // closes the handle twice.
                GC.SuppressFinalize(this);
            }
        }

        #endregion

        /// <summary>
        /// Helper class for easy passing data to conversion thread and back.
        /// </summary>
        class ConverterState
        {
            #region Member variables

            private string html;
            private string text;
            private Exception error;

            #endregion

            #region Constructors

            public ConverterState(string html)
            {
                this.html = html;
            }

            #endregion

            #region Public properties

            public string Html
            {
                [DebuggerNonUserCode]
                get { return html; }
                [DebuggerNonUserCode]
                set { html = value; }
            }

            public string Text
            {
                [DebuggerNonUserCode]
                get { return text; }
                [DebuggerNonUserCode]
                set { text = value; }
            }

            public Exception Error
            {
                [DebuggerNonUserCode]
                get { return error; }
                [DebuggerNonUserCode]
                set { error = value; }
            }

            #endregion
        }
    }
}
