using System;
using System.Net;
using SelraNia.Common.SoapExtension;

namespace SelraNia.Client.Web
{
    /// <summary>
    /// Base of the proxies whose calls carry documents and attachments (DocAPI, TaskAPI). It
    /// tells the progress handler of the current caller when the answer starts to arrive.
    /// </summary>
    public class ABSoapHttpClientProtocolProgressNotifier : ABSoapHttpClientProtocol, IProgressNotifier
    {
        /// <summary>
        /// Handlers of the callers waiting for progress of the next calls.
        /// </summary>
        public ProgressNotifierDelegate m_progressDelegate;

        private string m_callerGuid;

        private long m_contentLength;

        #region IProgressNotifier Members

        /// <summary>
        /// Identifies the caller whose progress is reported.
        /// </summary>
        public string CallerGuid
        {
            get { return m_callerGuid; }
            set { m_callerGuid = value; }
        }

        /// <summary>
        /// Length of the last answer, -1 when the server did not send it.
        /// </summary>
        public long ContentLength
        {
            get { return m_contentLength; }
        }

        /// <summary>
        /// Handler called as progress changes.
        /// </summary>
        public ProgressNotifierDelegate ProgressHandler
        {
            get { return m_progressDelegate; }
            set { m_progressDelegate = value; }
        }

        #endregion

        /// <summary>
        /// Reads the answer's length and reports that receiving has started.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        protected override WebResponse GetWebResponse(WebRequest request)
        {
            WebResponse response = base.GetWebResponse(request);
            m_contentLength = response.ContentLength;

            ProgressNotifierDelegate handler = m_progressDelegate;
            if (handler != null)
            {
                handler(this, new ProgressNotifierEventArgs(m_callerGuid, 0, m_contentLength, ProgressStatus.Recieving));
            }

            return response;
        }
    }
}
