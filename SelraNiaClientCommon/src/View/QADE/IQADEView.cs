/*
 * Contract for the QADE document view. The view raises publish, save, delete, archive, new action
 * mail, send mail, print and document-flow-changed events. A send is ended through EndSend with
 * the operation info and send action, through EndSendWithError, or through CancelSend. The view
 * also exposes its DocumentData and flow type and takes an action document to edit.
 */
using System;
using SelraNia.Common.ClientDataSets;
using System.Windows.Forms;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;

namespace SelraNia.Client.Common.View.QADE
{
    /// <summary>
    /// PublishCommand and SaveCommand both use this delegate.
    /// </summary>
    public delegate void PublishCommandEventHandler(object sender, PublishCommandEventArgs args);
    public delegate void AddSubItemEventHandler(object sender, AddSubItemEventArgs e);
    public delegate void DocumentFlowChangedEventHandler(object sender, DocumentFlowEventArgs args);

    public interface IQADEView : IDisposable, IView, IExitPointView
    {   
        void EndSend(DocumentPublishOperationInfo info, DocSendActionEnum sendAction);
        void EndSendWithError(Exception ex);
        void CancelSend();

        IntPtr Handle { get; }
        void ShowNormal();

        void LoadWindowSize();
        void EditActionDoc(long userId, CDocDataSet ds, CTemplateDataset template);
        void RefreshSubItems();
        void Dismiss();
        bool CanEmail { get; set; }
        bool CanArchive { get; set; }
        DocumentData DocData { get; }
        FlowType DocFlowType { get; }
        event PublishCommandEventHandler PublishCommand;
        event PublishCommandEventHandler SaveCommand;
        event EventHandler DeleteCommand;
        event EventHandler ArchiveCommand;
        event EventHandler NewActionMailCommand;
        event EventHandler<SendMailEventArgs> SendMailCommand;
        event EventHandler Print;
        event DocumentFlowChangedEventHandler DocumentFlowChanged;
    }
}
