/*
 * Declares the shell's IPC calls: opening or editing a document, fetching template or document
 * datasets, starting a task from attachment files, showing a message, hiding the progress dialog
 * and passing on a raw query string.
 */
using SelraNia.Client.Common.IPC.Attributes;

using SelraNia.Common.ClientDataSets;


namespace SelraNia.Client.Common.Interfaces.IpcProcess.Shell
{
    [WellKnownClientType("SelraNiaIpcShellClientChannel.rem")]
    public interface IABShell
    {
        void OpenDocument(long userID, long docID);
        void EditDocument(long userID, long docID);
        CTemplateDataset GetTemplate(long userID, long templateID);
        CDocDataSet GetDocument(long userID, long docID);
        void NewTaskWithAttachments(string[] attachmentFiles);
        void DisplayProcessMessage(string msg);
        void HideProgressDialog();
        void ProcessShellRequest(string queryString);
    }
}
