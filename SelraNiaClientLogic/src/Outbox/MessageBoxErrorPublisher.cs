/*
 * Shows a message box explaining why publishing a meeting failed, switching to the UI thread when
 * needed. The error data decides the detail text: optimistic-locking failures, UnupdatedDocs
 * errors and server logic errors each get their own wording. In the offline case that detail is
 * replaced with an offline notice.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Web.Services.Protocols;

using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Outbox;
using SelraNia.Client.UI.CommonControls;

using SelraNia.Common.Meeting;
using SelraNia.Shared.Resources;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Logic.Outbox
{
  class MessageBoxErrorPublisher : IErrorPublisher
  {
    public void PublishError(PublishErrorData errorData)
    {
      // Invoke blocks until ShowMessageBox has run on the invoker's thread. With no invoker, the
      // box is shown on the calling thread.
      if (ABClient.Invoker != null && ABClient.Invoker.InvokeRequired)
      {
        Action<PublishErrorData> d = ShowMessageBox;

        ABClient.Invoker.Invoke(d, errorData);
      }
      else
      {
        ShowMessageBox(errorData);
      }
    }

    public void ShowMessageBox(PublishErrorData errorData)
    {
      string innerMessage = string.Empty;

      // Detection works by matching text in the message, so the order of the checks matters: a
      // locking failure wins over both the UnupdatedDocs source and the LogicException test.
      if (errorData.ExceptionData.Message.Contains("SelraNia.Common.Logging.OptimisiticLockingException"))
      {
        innerMessage = string.Format(Captions.MoreDetails, Captions.MeetingOptimisticLockingError);
      }
      else if (errorData.ExceptionData.Source == "UnupdatedDocs")
      {
        innerMessage = string.Format(Captions.MoreDetails, errorData.ExceptionData.Message);
      }
      else
      {
        // Soap exception
        try
        {
          if (errorData.ExceptionData.Message.Contains("LogicException"))
          {
            // The cast yields null when the exception is not a SoapException. Any failure while
            // rebuilding the server error leaves innerMessage empty, because the empty catch below
            // swallows it.
            var logicEx = LogicException.BuildFromSoapException(errorData.ExceptionData as SoapException);

            // Prevent showing ban error message here - it would be annoying. 
            // Banned error message will be shown next time when user tries to make some action.
            if (logicEx.ErrorCode != ServerErrorCodes.USERS_ARE_DISABLED)
            {
              innerMessage = string.Format(Captions.MoreDetails, logicEx.Message);
            }
          }
        }
        catch { }
      }

      // Client was not able to send the meeting 
      if (errorData.ShowOfflineMessage)
      {
         // Both branches fill the same four placeholders and differ only in the last one, so
         // innerMessage is shown only in the non-offline case. The raw exception message is passed
         // as the second argument either way.
         ExceptionMessageBox.Show(string.Format(Captions.MeetingPublishAnErrorOccured,
                                   errorData.Subject, 
                                   errorData.SubDocsUpdateFailed ? Captions.MeetingSentWithErrors : Captions.MeetingPublishCouldNotBeSent,
                                   errorData.ShowPendingMessage ? Captions.MeetingFoundInPending : string.Empty,
                                   Captions.MeetingPublishWhileOffline), errorData.ExceptionData.Message);
      }
      else // Client was not able to send the meeting because of another error - e.g. internal error
      {
          ExceptionMessageBox.Show(string.Format(Captions.MeetingPublishAnErrorOccured,
                                   errorData.Subject, 
                                   errorData.SubDocsUpdateFailed ? Captions.MeetingSentWithErrors : Captions.MeetingPublishCouldNotBeSent,
                                   errorData.ShowPendingMessage ? Captions.MeetingFoundInPending : string.Empty,
                                   innerMessage), errorData.ExceptionData.Message);
      }
    }
  }
}
