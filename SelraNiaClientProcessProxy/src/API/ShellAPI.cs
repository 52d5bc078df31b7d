/*
 * Implements IABShell explicitly, so its members are reachable only through an IABShell reference,
 * and each one forwards to another IABShell obtained from GetRemoteObject. Calls such as
 * OpenDocument or DisplayProcessMessage therefore run wherever that remote shell lives, local or
 * in the other process, and this class keeps no state of its own.
 */
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Client.Process.Proxy.API;
using SelraNia.Client.Common.Interfaces.IpcProcess.Shell;
using SelraNia.Client.Common.Interfaces.ClientProxy;
namespace SelraNia.Client.Process.Proxy.API
{
    public class ShellAPI : Base, IABShell
    {

        #region IABShell Members

        /// <summary>
        /// GetRemoteObject is called with no wait flag here, so in local mode nothing waits for the
        /// IPC invoker before the shell call.
        /// </summary>
        void IABShell.OpenDocument(long userID, long docID)
        {
            GetRemoteObject<IABShell>().OpenDocument(userID, docID);
        }

        void IABShell.EditDocument(long userID, long docID)
        {
            GetRemoteObject<IABShell>().EditDocument(userID, docID);
        }

        SelraNia.Common.ClientDataSets.CTemplateDataset IABShell.GetTemplate(long userID, long templateID)
        {
            return GetRemoteObject<IABShell>().GetTemplate(userID, templateID);
        }

        SelraNia.Common.ClientDataSets.CDocDataSet IABShell.GetDocument(long userID, long docID)
        {
            return GetRemoteObject<IABShell>().GetDocument(userID, docID);
        }

        void IABShell.NewTaskWithAttachments(string[] attachmentFiles)
        {
            GetRemoteObject<IABShell>().NewTaskWithAttachments(attachmentFiles);
        }

        void IABShell.DisplayProcessMessage(string msg)
        {
            GetRemoteObject<IABShell>().DisplayProcessMessage(msg);
        }

        void IABShell.HideProgressDialog()
        {
            GetRemoteObject<IABShell>().HideProgressDialog();
        }

        void IABShell.ProcessShellRequest(string queryString)
        {
            GetRemoteObject<IABShell>().ProcessShellRequest(queryString);
        }

        #endregion

    }
}
