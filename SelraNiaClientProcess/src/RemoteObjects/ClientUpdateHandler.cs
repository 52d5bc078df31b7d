/*
 * Serves the client side of the self-update flow over IPC. GetClientUpdateInfo finds a downloaded
 * update and reads its setup details from the info file kept beside it. PromtForPendingUpdate asks
 * the user whether to run the update. ReportClientUpdateResult records the outcome on the server,
 * tells the user, and restarts the process after a success. The prompt and the report take a
 * ClientUpdateInfo like the one the first call returns, and the report reads its SetupDetails.
 * Every dialog is shown on the calling thread, owned by a hidden window, after the thread culture
 * is set so the resource strings come out localized.
 */
using System;
using System.IO;
using SelraNia.Client.Common.Interfaces.IpcProcess.ClientUpdate;
using SelraNia.Client.Process.Helpers;
using SelraNia.Client.Process.ClientUpdate;
using SelraNia.Client.Process.Properties;
using SelraNia.Client.Web;
using SelraNia.Common.AutoUpdate;
using SelraNia.Common.Logging;
using SelraNia.Common.Utilities;

namespace SelraNia.Client.Process.RemoteObjects
{
    /// <summary>
    /// Controls interactions between client process service, and user interface.
    /// </summary>
    public class ClientUpdateHandler : BaseHandler, IClientUpdateHandler
    {
        #region IClientUpdateHandler implementation

        /// <summary>
        /// Returns the update info of closest available update.
        /// </summary>
        /// <returns>
        /// An instance representing the closest available update, or null if there is no pending update.
        /// </returns>
        public ClientUpdateInfo GetClientUpdateInfo()
        {
            //fetch available updates...
            string folder = UpdateDownloader.Instance.ReadUpdatePath();
            // A null path means nothing has been downloaded, so there is no pending update and
            // null is returned without touching the disk.
            if (folder == null)
            {
                return null;
            }

            //fetch update info: UpdateScheduler.Enable writes it beside the downloaded update.
            string infoFile = UpdateScheduler.GetInfoFilePath(new ClientUpdateInfo(null, folder));
            // The ClientUpdateInfo built just above carries only the folder and null setup
            // details; it exists only to let GetInfoFilePath derive the path. A missing info file
            // means the update cannot be described, so it is logged and treated as no update.
            if (!File.Exists(infoFile))
            {
                Log.ClientLog.WarnFormat("'{0}' not found.", infoFile);
                return null;
            }
            // Only SetupDetails is taken from the deserialized object; the folder in the result
            // comes from the downloader, not from the XML. Read or parse failures are not caught
            // here and reach the caller.
            var setupInfo = InfoBase<ClientUpdateInfo>.FromXml(File.ReadAllText(infoFile)).SetupDetails;

            return new ClientUpdateInfo(setupInfo, folder);
        }

        /// <summary>
        /// Asks the user whether to do anything about the pending update.
        /// </summary>
        /// <returns>
        /// true if the pending update should be executed.
        /// false if the pending update should be ignored.
        /// </returns>
        /// <remarks>
        /// Booth the update and the notification will be executed on the server thread
        /// for the following reasons:
        /// 1- The UI thread might be it the process of terminating, yet it did not and cannot announce it.
        /// 2- The execution time might take shorter than expected, and the notification must be executed before it is over.
        /// </remarks>
        public bool PromtForPendingUpdate(ClientUpdateInfo info)
        {
            // The culture is set first so the prompt text taken from the resources is in the
            // user's language; if that fails it is only logged and the prompt still shows.
            SetThreadCulture();
            var result = ShowMessageBox(
                Shared.Resources.Messages.ClientUpdate.UpgradePrompt,
                AssemblyData.Instance.Product,
                System.Windows.Forms.MessageBoxButtons.YesNo,
                System.Windows.Forms.MessageBoxIcon.Question);
            // A No answer also disables the scheduled update through UpdateScheduler before false
            // is returned; a Yes leaves the schedule as it is.
            if (result == System.Windows.Forms.DialogResult.No)
                UpdateScheduler.Disable(info);

            return result == System.Windows.Forms.DialogResult.Yes;
        }

        /// <summary>
        /// Reports the updatee that the updating operation has been completed, and informs it whether it's successful or not.
        /// </summary>
        /// <param name="info">Information about completed update.</param>
        /// <param name="error">
        /// The error that occurred while executing the update,
        /// or null if the update was successfully executed.
        /// </param>
        /// <remarks>
        /// Booth the update and the notification will be executed on the server thread
        /// for the following reasons:
        /// 1- The UI thread might be it the process of terminating, yet it did not and cannot announce it.
        /// 2- The execution time might take shorter than expected, and the notification must be executed before it is over.
        /// </remarks>
        public void ReportClientUpdateResult(ClientUpdateInfo info, Exception error)
        {
            // A null error means success; the message stays null on success and is shown only on
            // failure.
            var success = error == null;
            var message = error == null ? null : error.Message;

            //Log the result...
            LogUpdate(info.SetupDetails.CodeName, DateTime.Now, success, message);

            //Notify the user... and re-open the application
            SetThreadCulture();
            // The result is sent to the server before any dialog appears, so it is recorded even
            // if the box is never dismissed; info.SetupDetails must be non-null or that logging
            // call throws.
            if (success)
                ShowMessageBox(
                    Shared.Resources.Messages.ClientUpdate.UpgradeSuccess,
                    AssemblyData.Instance.Product,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Asterisk);
            else
            {
                // The failure text is the resource message, an empty line, then the exception
                // message; an error whose message is "Access denied" shows the failure text, a
                // blank line, then "Access denied".
                string txt = Shared.Resources.Messages.ClientUpdate.UpgradeFailure + Environment.NewLine + 
                    Environment.NewLine + message;
                ShowMessageBox(
                    txt,
                    AssemblyData.Instance.Product,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Exclamation);
            }

            //restart application
            if (success)
            {
                // The restart runs only after success, and only once the user has closed the
                // success box, because ShowMessageBox blocks. A restart failure is logged, not
                // thrown back to the caller.
                try
                {
                    ProcessHelper.RestartProcess();
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Failed to restart process.", ex);
                }
            }
        }

        #endregion

        #region logging

        /// <summary>
        /// logs the given update information.
        /// </summary>
        /// <param name="codeName">CodeName of the product that was updated.</param>
        /// <param name="date">Update date and time</param>
        /// <param name="success">true if the update operation was successful; otherwise, false.</param>
        /// <param name="message">Message describing the result of the update operation.</param>
        public static void LogUpdate(string codeName, DateTime date, bool success, string message)
        {
            // Any failure in reaching UpdateAPI is logged and swallowed, so a logging error never
            // stops the dialog or the restart that follow in ReportClientUpdateResult.
            try
            {
                UpdateAPI.Instance.LogUpdate(codeName, Environment.MachineName , date, success, message);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to log update result.", ex);
            }
        }
        #endregion

        #region helpers
        
        /// <summary>
        /// Shows a modal box owned by a new HiddenWindow and returns the button pressed. The call
        /// blocks the calling thread until the box closes, and the window is disposed afterwards.
        /// </summary>
        System.Windows.Forms.DialogResult ShowMessageBox(
            string text,
            string caption,
            System.Windows.Forms.MessageBoxButtons buttons,
            System.Windows.Forms.MessageBoxIcon icon)
        {
            using (var wnd = new HiddenWindow())
            {
                return System.Windows.Forms.MessageBox.Show(
                    wnd,
                    text,
                    caption,
                    buttons,
                    icon);
            }
        }

        /// <summary>
        /// Applies the process culture to the current thread through
        /// SelraNiaIpcProcess.SetCultureInfo. Errors are logged and swallowed so a dialog can still
        /// appear in the thread's existing culture.
        /// </summary>
        void SetThreadCulture()
        {
            try
            {
                SelraNiaIpcProcess.SetCultureInfo();
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to set thread culture.", ex);
            }
        }
        #endregion
    }
}
