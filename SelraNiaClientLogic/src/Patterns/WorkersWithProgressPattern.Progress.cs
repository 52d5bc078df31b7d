using System.Windows.Forms;
using SelraNia.Client.UI.Progress;
using SelraNia.Common.Utilities;

namespace SelraNia.Client.Logic.Patterns
{
    public partial class WorkersWithProgressPattern
    {
        /// <summary>
        /// Creates the progress dialog on the main thread (through MainThreadInvoker, which
        /// Validate requires when the dialog is shown), with the caption and text set, and shows
        /// it. Its Ready signals the ready handle; its Stop and Cancel stop and cancel the pattern.
        /// </summary>
        private void CreateProgressHandler()
        {
            _mainThreadInvoker.Invoke(new MethodInvoker(() =>
            {
                IProgressHandler handler = new ProgressHandler(ProgressDialogCaption, ProgressDialogText);
                handler.Ready += ProgressHandler_Ready;
                handler.Stop += ProgressHandler_Stop;
                handler.Cancel += ProgressHandler_Cancel;
                _progressHandler = handler;
                handler.Show();
            }), null);
        }
    }
}
