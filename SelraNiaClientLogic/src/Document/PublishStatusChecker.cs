using System;
using System.Windows.Forms;
using System.Threading;
using SelraNia.Common.Logging;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Common.View;

namespace SelraNia.Client.Logic.Document
{
    /// <summary>
    /// Handles checking publish status of an operation
    /// </summary>
    public class PublishStatusChecker
    {
        /// <summary>
        /// Delay in milliseconds before each status request, so the first request is made 500 ms
        /// after the thread starts.
        /// </summary>
        private const int SAMPLE_RATE = 500;

        /// <summary>
        /// Occurs when an item in the operation is complete.
        /// </summary>
        public event EventHandler ItemComplete;

        /// <summary>
        /// Occurs when an operation is complete.
        /// </summary>
        public event DocumentPublishEventHandler PublishComplete;

        /// <summary>
        /// Guid of the operation
        /// </summary>
        private string m_operationGuid;

        /// <summary>
        /// Gets guid of the operation.
        /// </summary>
        public string OperationGuid
        {
            get { return m_operationGuid; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PublishStatusChecker"/> class.
        /// </summary>
        /// <param name="operationGuid">Guid of the operation.</param>
        /// <exception cref="ArgumentNullException">Throws if operationGuid is null.</exception>
        public PublishStatusChecker(string operationGuid)
        {
            if (string.IsNullOrEmpty(operationGuid))
            {
                throw new ArgumentNullException("operationGuid");
            }

            m_operationGuid = operationGuid;
        }

        /// <summary>
        /// Starts checking for publish status.
        /// </summary>
        public void StartCheckingStatus()
        {
            // Polling runs on a background thread so the caller is not blocked, and the thread
            // will not keep the process alive on exit.
            Thread checkerThread = new Thread(StartCheckingInThread);
            checkerThread.Name = "PUBLISH_STATUS_CHECK";
            checkerThread.IsBackground = true;
            // Copying the UI culture lets any localized text produced on this thread match the
            // calling thread.
            checkerThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            checkerThread.Start();
        }

        /// <summary>
        /// Starts checking for publish status in a thread.
        /// </summary>
        private void StartCheckingInThread()
        {
            try
            {
                DocumentPublishOperationInfo info;
                // The sleep comes before each request, so even an operation that has already
                // finished is reported no sooner than one interval later.
                do
                {
                    Thread.Sleep(SAMPLE_RATE);
                    try
                    {
                        info = ClientProxy.Instance.EntityAPI.Document.GetDocumentPublishOperationInfo(m_operationGuid);
                        if (info == null)
                        {
                            throw new Exception("Cannot get publish operation info from IPC [Guid: " + m_operationGuid + "]");
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed or null reply ends polling; the operation is reported as aborted, so
                        // PublishComplete is still raised and the callers waiting for it are notified.
                        Log.ClientLog.Error("Error in PublishStatusChecker.", ex);
                        info = new DocumentPublishOperationInfo(m_operationGuid, null);
                        info.IsRunning = false;
                        info.IsAborted = true;
                    }
                }
                while (info.IsRunning);

                // The first open form is used as the UI thread marshaller so handlers can touch
                // controls; Invoke blocks this thread until the handlers return.
                if (Application.OpenForms != null && Application.OpenForms.Count > 0)
                {
                    Form form = Application.OpenForms[0];
                    if (form.InvokeRequired)
                    {
                        form.Invoke(new Action<DocumentPublishOperationInfo>(OnPublishComplete), info);
                    }
                    else
                    {
                        OnPublishComplete(info);
                    }
                }
                else
                {
                    // calling from non UI thread
                    OnPublishComplete(info);
                }
            }
            catch (Exception ex)
            {
                // Any later failure, including exceptions thrown by PublishComplete handlers, is only
                // logged here and is never passed back to the caller.
                Log.ClientLog.Error("Error in PublishStatusChecker.", ex);
            }
        }

        /// <summary>
        /// Raises <see cref="PublishComplete"/> event.
        /// </summary>
        /// <param name="info">Info paramater for event.</param>
        private void OnPublishComplete(DocumentPublishOperationInfo info)
        {
            if (PublishComplete != null)
            {
                PublishComplete(this, new DocumentPublishEventArgs(info));
            }
        }
    }
}
