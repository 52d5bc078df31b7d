/*
 * Fills a DocumentLogic from a compressed data file on a worker thread while the calling thread
 * shows a modal progress dialog. CreateFromDataFile starts the worker and then blocks in
 * ShowDialog. The worker decompresses the data, renders the header, inserts the description HTML,
 * renders each further item, and always closes the dialog in its finally block.
 * _dialogLoadWaitHandle stops the worker from closing the dialog before it has loaded. _error
 * carries any worker exception back to the caller, which throws it wrapped.
 */
namespace SelraNia.Document.Logic.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using SelraNia.Client.View.Document;
    using SelraNia.Common.Logging;
    using SelraNia.Common.Meeting;
    using SelraNia.Document.Logic.Properties;

    using MeetingHelper = SelraNia.Common.Meeting.MeetingHelper;
    using System.Threading;

    public class DocumentCreationHelper
    {
        /// <summary>
        /// Created on first use and reused by later calls, so the Load handler is attached only
        /// once.
        /// </summary>
        private RefreshProgressDialog _progreeDialog;
        /// <summary>
        /// Written by the worker and read after ShowDialog returns.
        /// </summary>
        private Exception _error;
        /// <summary>
        /// A new unsignalled handle for each call; it is set by the dialog's Load event.
        /// </summary>
        private ManualResetEvent _dialogLoadWaitHandle;

        public void CreateFromDataFile(DocumentLogic docLogic, string dataFilePath)
        {
            if (docLogic == null)
            {
                throw new ArgumentNullException("docLogic");
            }

            if (string.IsNullOrEmpty(dataFilePath))
            {
                throw new ArgumentNullException("dataFilePath");
            }

            try
            {
                Thread readDataFileThread = new Thread(this.CreateFromDataFile_WorkerThread);
                readDataFileThread.Name = "CreateFromDataFile";
                var docFromFileInfo = new DocFromFileInfo();
                docFromFileInfo.DocLogic = docLogic;
                docFromFileInfo.FilePath = dataFilePath;
                // It must exist before Start, because the worker's finally calls
                // HideProgressDialog, which throws if the handle is null.
                _dialogLoadWaitHandle = new ManualResetEvent(false);
                this._error = null;
                // Create and wait for the worker thread to finish.
                readDataFileThread.Start(docFromFileInfo);
                // ShowDialog returns only after the worker closes the dialog, so _error is checked
                // after the worker has finished.
                this.ShowProgressDialog(Resources.WaitWhileDocumentCreated);
                
                // re-throw any exception the worker thread experienced.
                if (this._error != null)
                {
                    throw this._error;
                }
            }
            catch (Exception exception)
            {
                // Covers both start-up failures and the rethrown worker error; the wrapped
                // exception is logged and then thrown.
                Exception e = new Exception("Failed to create a document from a data file.", exception);

                Log.ClientLog.Error(e.Message, e);
                throw e;
            }
        }

        private void CreateFromDataFile_WorkerThread(object state)
        {
            try
            {
                DocFromFileInfo docFromFileInfo = (DocFromFileInfo)state;
                DocumentData docData = SetDocumentData(docFromFileInfo);
                // Assigned before rendering so the edit areas see the new data.
                docFromFileInfo.DocLogic.DocData = docData;
                List<EditAreaResult> resultList = new List<EditAreaResult>(docData.DocumentItems.Count);

                string recentHeaderFormat = docFromFileInfo.DocLogic.RecentHeaderFormat;

                // An empty header format falls back to RecentHeaderFormat; item formats below fall
                // back only when null.
                if (string.IsNullOrEmpty(docData.GetMainItem().FormatPath))
                {
                    docData.GetMainItem().FormatPath = recentHeaderFormat;
                }

                var headerArea = docFromFileInfo.DocLogic.HeaderEditArea;
                headerArea.DocItem = docData.GetMainItem();
                // Content is added in this order: header, description HTML, then the items.
                EditAreaResult headerResult = headerArea.Render(true, false, false, -1, false);
                resultList.Add(headerResult);

                string description = docData.GetMainItem().Datasource.PrimaryDoc.DescriptionHTML;

                if (description != null)
                {
                    // Ensure correct body start tag
                    description = EditAreaBuildingHelper.EnsureBodyTags(description);
                    
                    docFromFileInfo.DocLogic.DocExtender.InsertHtmlToSelection(description);
                }

                string recentItemFormat = docFromFileInfo.DocLogic.RecentNewItemFormat;

                // Index 0 is skipped; with three items, indexes 1 and 2 each get a new
                // EditAreaLogic.
                for (int i = 1; i <= docData.DocumentItems.Count - 1; i++)
                {
                    if (docData.DocumentItems[i].FormatPath == null)
                    {
                        docData.DocumentItems[i].FormatPath = recentItemFormat;
                    }

                    EditAreaLogic editArea = new EditAreaLogic(docFromFileInfo.DocLogic);
                    editArea.DocItem = docData.DocumentItems[i];
                    EditAreaResult result = editArea.Render(true, false, false, -1, false);
                    resultList.Add(result);
                }

                // The invalid-format message is shown at most once.
                foreach (EditAreaResult result in resultList)
                {
                    if (!result.FormatValid)
                    {
                        EditAreaTemplateHelper.ShowInvalidFormatMessage();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Stored instead of thrown, so the finally block still closes the dialog and the
                // caller is released.
                this._error = ex;
            }
            finally
            {
                // A failure while closing is only logged, so it does not hide the stored error.
                try
                {
                    this.HideProgressDialog();
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error(ex.Message, ex);
                }
            }
        }

        public static DocumentData SetDocumentData(DocFromFileInfo info)
        {
            return MeetingHelper.DecompressDocumentDataFromFile(info.FilePath);
        }

        private void ShowProgressDialog(string text)
        {
            if (_progreeDialog == null)
            {
                _progreeDialog = new RefreshProgressDialog();
                _progreeDialog.Load += this.ProgreeDialog_Load;
            }

            _progreeDialog.SetText(text);
            _progreeDialog.ShowDialog();
        }

        private void ProgreeDialog_Load(object sender, EventArgs e)
        {
            this._dialogLoadWaitHandle.Set();
        }

        /// <summary>
        /// WaitOne has no timeout, so it waits until the dialog's Load has run. Close is then
        /// marshalled to the dialog's thread.
        /// </summary>
        private void HideProgressDialog()
        {
            if (_dialogLoadWaitHandle == null)
            {
                throw new Exception("The _dialogLoadWaitHandle variable must be instantiated before calling this method.");
            }

            // Because the ProgressDialog may not load synchronously we need to wait before attempting to close it
            this._dialogLoadWaitHandle.WaitOne();

            if (_progreeDialog.InvokeRequired)
            {
                _progreeDialog.Invoke(new MethodInvoker(_progreeDialog.Close));
            }
            else
            {
                _progreeDialog.Close();
            }
        }

        /// <summary>
        /// State object that passes the target document and file path to the worker thread.
        /// </summary>
        public class DocFromFileInfo
        {
            public DocumentLogic DocLogic;
            public string FilePath;
        }
    }
}
