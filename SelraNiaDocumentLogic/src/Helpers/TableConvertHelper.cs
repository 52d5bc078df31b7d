/*
 * Runs table conversion on a worker thread, and shows and closes a modal progress dialog shared
 * through Globals.HostApplication.ProgressDialog.
 */
using System.Threading;
using System.Windows.Forms;
using SelraNia.Client.View.Document;
using SelraNia.Document.Logic.Properties;

namespace SelraNia.Document.Logic.Helpers
{
    internal class TableConvertHelper
    {
        public static Thread StartConvertThread(ThreadStart start)
        {
            // The new thread takes the caller's culture and UI culture, so resource text and
            // formatting on it match the starting thread.
            var converterThread = new Thread(start)
            {
                Name = @"TABLE_CONVERT",
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                CurrentCulture = Thread.CurrentThread.CurrentCulture
            };

            converterThread.Start();

            return converterThread;
        }

        public static void ShowProgressDialog()
        {
            var progressDialog = new ProgressDialog();
            // The dialog is stored before ShowDialog, which blocks until the dialog closes, so
            // another thread can reach it through HideProgressDialog.
            Globals.HostApplication.ProgressDialog = progressDialog;
            progressDialog.SetText(Resources.Converting);
            progressDialog.ShowDialog();
        }

        public static void HideProgressDialog()
        {
            if (!(Globals.HostApplication.ProgressDialog is ProgressDialog progressDialog))
                return;

            try
            {
                // Close is marshalled onto the dialog's own thread when called from elsewhere,
                // because WinForms controls must be used on the thread that created them.
                if (progressDialog.InvokeRequired)
                {
                    progressDialog.Invoke(new MethodInvoker(progressDialog.Close));
                }
                else
                {
                    progressDialog.Close();
                }

                progressDialog.Dispose();
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
            }

            // The shared reference is cleared even when closing or disposing throws.
            Globals.HostApplication.ProgressDialog = null;
        }
    }
}
