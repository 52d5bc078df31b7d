/*
 * Drives an email dialog that sends an existing item. DataBind keeps the caller's data set as the
 * source for the preview, works on a copy of it, and creates the presenter. The Load handler then
 * fills the controls and builds the HTML preview. Send commits the edits and starts an
 * asynchronous send through the presenter, tagging it with a new request guid. Progress callbacks
 * update the title only while their guid matches. The completion callback moves to the UI thread,
 * where it closes the form on success or re-enables it on failure. DataBind, and AllowEditPreview
 * before it, must run before the form loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.Presenters;
using SelraNia.Client.Presenters.Forms;
using SelraNia.Client.UI;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.View.Controls;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DocPreview;
using SelraNia.Common.Logging;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.Validation;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using Aspose.Words;
using SelraNia.Client.Common.View;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.Process.Proxy;
using Janus.Windows.UI.Dock;


namespace SelraNia.Client.View.Forms
{
    /// <summary>
    /// The view half of EmailFormPresenter. The presenter reads Comment, RichComment and IsDirty
    /// from it, and the form forwards user actions to the presenter.
    /// </summary>
    public class EmailForm : BaseForm, IEmailView
    {
        #region variables

        /// <summary>
        /// Local storage key under which the state of the save-activity checkbox is written by Send
        /// and read back in EmailForm_Load.
        /// </summary>
        private const string EMAIL_ACTIVITY = "EmailActivity";
        /// <summary>
        /// Created in DataBind, so FillForm and Send need DataBind to have run first.
        /// </summary>
        private EmailFormPresenter _presenter;
        /// <summary>
        /// Static, so the value is shared by all EmailForm instances.
        /// </summary>
        private static bool _isDirty = false;
        /// <summary>
        /// The form that was active when ShowModal was called. It provides the icon, is refreshed
        /// after a successful send, and marshals the completion callback. It stays null when the
        /// form is shown through IEmailView.Show.
        /// </summary>
        private Form _parent = null;
        /// <summary>
        /// Attachments panel caption without the count. It is set by the first
        /// SetAttachmentsCountText or by Layout_SaveBoundData.
        /// </summary>
        private string baseAttachmentsTitle = null;
        private bool saveActivity;
        /// <summary>
        /// Handed to SetCurrentRights at the start of FillForm.
        /// </summary>
        private MailDistribution _distribution;
        /// <summary>
        /// Set to true only in OnProcessRequestCompletedGuiThread on success. HandleFormClosing
        /// reads it and clears it.
        /// </summary>
        private bool _ignoreChanges = false;
        /// <summary>
        /// Read by DataBind and FillForm, so it must be set through AllowEditPreview before
        /// DataBind.
        /// </summary>
        private bool _allowEditPreview = false;
        private bool _showItemLink = false;
        private UIPanelInnerContainer uiPreviewPanelContainer = null;
        /// <summary>
        /// The caller's data set before copying. The preview HTML is always generated from this
        /// set, not from the edited copy.
        /// </summary>
        private CDocDataSet initialData = null;
        /// <summary>
        /// Guid of the latest send request. UpdateEmailProgress compares incoming notifications
        /// against it.
        /// </summary>
        private string m_requestGuid = null;
        /// <summary>
        /// Display text for each ProgressStatus value. A status missing from this map throws in
        /// UpdateEmailProgress, where the exception is only logged.
        /// </summary>
        private Dictionary<ProgressStatus, string> m_progressStatusValues;
        private static ProgressStatus s_waitingStatus = ProgressStatus.Waiting;
        /// <summary>
        /// Chooses between "percent + status" and "status only" in the title. Send sets it, and
        /// UpdateEmailProgress may switch it to true partway through a send.
        /// </summary>
        private bool _showOnlyStatus = false;

        #endregion

        # region init

        public EmailForm()
        {
            InitializeComponent();

            // The first ribbon tab and the options and priority buttons are hidden, and the
            // properties group is forced visible.
            this.ribbon1.Tabs[0].Visible = false;
            this.grpProperties.Visible = true;
            this.btnOptions.Visible = false;
            this.btnHighPriority.Visible = false;
            this.btnLowPriority.Visible = false;

            // Built once per form from the enum resource manager. Every progress title looks up
            // its text here.
            m_progressStatusValues = Shared.Resources.ResourceHelper.GetEnumTranslations<ProgressStatus>(Shared.Resources.Enums.ProgressStatus.ResourceManager);
            // The editors forward their shortcut keys, so Ctrl+Enter, F7 and Esc also work while
            // typing in them.
            ctlResponseCommentView.EditorExternalShortcut += new KeyEventHandler(EmailForm_KeyDown);
            ctlDescription.EditorExternalShortcut += new KeyEventHandler(EmailForm_KeyDown);
            
        }

        /// <summary>
        /// Binds the item before the form is shown. The order matters: the panel swap reads
        /// _allowEditPreview, and the presenter is created only after base.DataBind, so it receives
        /// this.data as bound there. OnAfterExitPoint calls this again with the working copy.
        /// </summary>
        public void DataBind(long userID, CDocDataSet originalData, CTemplateDataset template, MailDistribution distribution)
        {
            // With an editable preview, the comment editor takes the preview panel's place and the
            // separate response panel is removed.
            if (_allowEditPreview)
            {
                // Clearing the container takes ctlDescription out of the layout. In this mode
                // FillForm never binds ctlDescription.
                this.uiPreviewPanelContainer.Controls.Clear();
                this.uiPreviewPanelContainer.Controls.Add(ctlResponseCommentView);
                ctlResponseCommentView.LabelVisibility = false;
                this.uiPanelManager1.Panels.Remove(uiResponsePanel);
            }
            // Kept unmodified for FillForm, which builds the preview from it.
            this.initialData = originalData;

            // The form edits a copy. The presenter receives both the original and the working data
            // set, and the preview is built from the original.
            CDocDataSet actionItem = (CDocDataSet)originalData.Copy();


            // The copy is bound here. From this point this.data is the set the controls edit and
            // Send submits.
            base.DataBind(userID, actionItem, template);

            _presenter = new EmailFormPresenter(userID, (IEmailView)this, originalData, this.data);
            _distribution = distribution;
            // Reset so that a rebind never inherits a pending skip of the closing check.
            _ignoreChanges = false;
        }

        /// <summary>
        /// Runs once from EmailForm_Load. It binds every child control and fills
        /// PrimaryDoc.DescriptionHTML with the preview, either editable or read-only.
        /// </summary>
        private void FillForm()
        {
            // Rights are set before the layout is loaded and before the child controls are bound.
            _presenter.SetCurrentRights(_distribution);
            Loadlayout();
            _presenter.setCurrentAdmin();
            
            // The details control gets the working copy and the template given to DataBind.
            ctlBasicDetailsEmail.DataBind(userID, data, m_template);

            // The preview is configured for the Outlook host, without the "more" link or the
            // attachment link.
            CDocPreview previewOfAction = new CDocPreview();
            previewOfAction.Host = PreviewHost.Outlook;
            previewOfAction.ShowMoreLink = false;
            previewOfAction.ShowAttachmentLink = false;

            // Only the HTML generator differs between the modes. Both read initialData, so edits
            // made in this form never appear in the preview source.
            this.data.PrimaryDoc.DescriptionHTML = _allowEditPreview ? previewOfAction.GetEditbleHtml(this.initialData, false) : previewOfAction.GetHtml(this.initialData);

            this.data.SetPreview(this.data.PrimaryDoc.DescriptionHTML);

            if (_allowEditPreview)
            {
                // adjustPreview rewrites DescriptionHTML into a div fragment before it is loaded
                // into the comment editor.
                adjustPreview();
                ctlResponseCommentView.RichText = this.data.PrimaryDoc.DescriptionHTML;
                // Marks the loaded preview as starting content, so it does not count as a user
                // edit.
                ctlResponseCommentView.SetContentAsInitial();
            }
            else
            {
                // The read-only preview control is bound with an empty template instead of
                // m_template.
                ctlDescription.DataBind(userID, data, new CTemplateDataset());
                ctlDescription.SetView(EntityLogicalMode.None);
            }

            
            // The attachment list is bound to the working copy and reduced in its menu, buttons
            // and list. Deleting action documents stays allowed.
            ctlAttachmentsView.DataBind(userID, data, m_template);
            ctlAttachmentsView.SetReducedContextMenu();
            ctlAttachmentsView.SetReducedButton();
            ctlAttachmentsView.AllowDelActionDoc = true;
            ctlAttachmentsView.SetReducedAttachmentList();
            // Adds a copy-users context menu across the form's controls, passing the form's
            // RightToLeft setting.
            Logic.Utils.UsersCopyHelper.AddCopyUsersContextMenu(this.Controls, this.RightToLeft);

            // The comment editor gets the focus, so typing starts there.
            ctlResponseCommentView.Focus();
        }

        /// <summary>
        /// Used only in editable-preview mode. It turns a full HTML document into a div that holds
        /// the style block followed by the body content.
        /// </summary>
        private void adjustPreview()
        {
            // Both lookups find the first occurrence only, so a second style block is left inside
            // the body part.
            int startStyleIndex = this.data.PrimaryDoc.DescriptionHTML.IndexOf("<style>");
            int endStyleIndex = this.data.PrimaryDoc.DescriptionHTML.IndexOf("</style>");
            // Expects the preview HTML to contain "<style>", "</style>" and "<body>". The length
            // adds "<style>".Length + 1, which is the 8 characters of "</style>", so the cut ends
            // on its closing '>'. Example: start 10 and end 40 give length 30 + 7 + 1 = 38, which
            // covers indexes 10..47.
            string styleStr = this.data.PrimaryDoc.DescriptionHTML.Substring(startStyleIndex, endStyleIndex - startStyleIndex + "<style>".Length + 1);

            // Keeps only what follows "<body>" so the editable preview can be embedded as a
            // fragment. The style block saved above is put back in front of it below.
            this.data.PrimaryDoc.DescriptionHTML = this.data.PrimaryDoc.DescriptionHTML.Substring(this.data.PrimaryDoc.DescriptionHTML.IndexOf("<body>") + "<body>".Length);
            // Replace is case-sensitive. Only the lower-case "</html>" and "</body>" tags are
            // removed.
            this.data.PrimaryDoc.DescriptionHTML = this.data.PrimaryDoc.DescriptionHTML.Replace("</html>", "");
            this.data.PrimaryDoc.DescriptionHTML = this.data.PrimaryDoc.DescriptionHTML.Replace("</body>", "");
            // Wraps the saved style and the body in one div so the comment editor receives a
            // single self-contained fragment.
            this.data.PrimaryDoc.DescriptionHTML = "<div>" + styleStr +
                                                   this.data.PrimaryDoc.DescriptionHTML + "</div>";
        }

        #endregion

        #region Send

        /// <summary>
        /// Failure path of a send. It re-enables the form and restores the ribbon caption saved in
        /// m_title, undoing the progress text.
        /// </summary>
        private void UndoSendEmail()
        {
            this.Enabled = true;
            ribbon1.DocumentName = m_title;
        }

        /// <summary>
        /// Reached from the Send button and from Ctrl+Enter. Failures that occur before the request
        /// starts are caught here and re-enable the form. Failures of the request itself come back
        /// through ProcessRequestCompletedCallback.
        /// </summary>
        private void Send()
        {
            try
            {
                if (_allowEditPreview)
                {
                    string html = ctlResponseCommentView.RichText;
                    // The header and footer markers are added only when missing, so each appears
                    // at most once however often the user edits. The text is then wrapped in
                    // <HTML> for sending.
                    if (!html.Contains("<!--HEADER-->")) html = "<!--HEADER-->" + html;
                    if (!html.Contains("<!--FOOTER-->")) html = html + "<!--FOOTER-->";
                    // In editable mode the edited preview text replaces DescriptionHTML, so the
                    // user's edits are what gets sent.
                    this.data.PrimaryDoc.DescriptionHTML = "<HTML>" +html + "</HTML>";
                }

                // The form stays disabled while the request runs, which blocks a second send. It
                // is enabled again by UndoSendEmail on failure, or by the catch blocks below.
                this.Enabled = false;

                // Resolves the controls, then commits pending edits in every IEndEditable control,
                // so the data set holds what is on screen.
                Resolve(this.Controls);
                EndEdit(EndEditMode.SaveChanges, false);
                // Removes the shadow rows before the data is handed to the presenter.
                data.DelChildDocRows(); // remove shadow rows

                // The activity rows are emptied here. Whether an activity is saved goes to the
                // presenter separately, as the saveActivity argument.
                this.data.Activities.Clear();

                // The checkbox value is taken from the details control at send time.
                saveActivity = ctlBasicDetailsEmail.saveActivity;
                // The checkbox state is stored so the next EmailForm starts with it.
                // EmailForm_Load reads it back with a default of true.
                ClientProxy.Instance.LocalStorageAPI.Write(EMAIL_ACTIVITY, saveActivity);

                // Percentages are shown only when streaming is enabled and there are embedded
                // attachments. Otherwise the title carries just the status text.
                _showOnlyStatus = !ClientProxy.Instance.ABSettings.Network.EnableStreaming ||
                    !data.HasEmbeddedAttachments(false);

                // The window text is saved as the title that UndoSendEmail puts back into the
                // ribbon after a failed send.
                m_title = this.Text;
                // A new guid per send. UpdateEmailProgress ignores notifications whose guid
                // differs, so progress from an earlier request cannot change the title.
                m_requestGuid = System.Guid.NewGuid().ToString();
                // Bundles the request guid with the progress callback and the completion callback.
                // The notifier calls both back, possibly off the UI thread.
                ProgressNotifierDetails progressNotifierDetails = new ProgressNotifierDetails(
                        m_requestGuid,
                       new ProgressNotifierDelegate(UpdateEmailProgress),
                        new ProcessRequestCompleted(ProcessRequestCompletedCallback));

                _presenter.SendEmail(saveActivity, progressNotifierDetails);
                // Runs after SendEmail returns, so the closing check does not treat the sent state
                // as unsaved changes.
                data.AcceptChanges();
            }
            catch (ValidationException e)
            {
                // The exception supplies a format string, which is filled with the item subject to
                // produce the message shown.
                string messageFormat = e.GetErrorsStringWithItemSubject();
                string message = string.Format(messageFormat, data.PrimaryDoc.Subject);
                this.Enabled = true;
                LocalizedMessageBox.Show(message, Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Hand);

            }
            catch (Exception e)
            {
                this.Enabled = true;
                HandleException(e);
            }

        }

        #endregion       

        #region Exit

        /// <summary>
        /// Reports the outcome through two flags. A cancel sets both flags, a detected change sets
        /// only hasChanges, and a clean pass leaves both false. Any other exception reaches the
        /// caller, where EmailForm_FormClosing handles it.
        /// </summary>
        private void ResolveAndCheckChanges(out bool userCancelled, out bool hasChanges)
        {
            userCancelled = false;
            hasChanges = false;

            try
            {
                Resolve(this.Controls);
                CheckChanges();
            }
            catch (UserCanceledException)
            {
                userCancelled = true;
                hasChanges = true;
            }
            catch (UserChangedException)
            {
                // Cancel only if user want to change, continue for all problems.
                hasChanges = true; 
                Log.ClientLog.Debug(" *** There are unsaved shanges");
            }
        }

        /// <summary>
        /// Asks whether to close and lose data. Any answer other than Yes maps to No, which keeps
        /// the form open.
        /// </summary>
        private DialogResult PromptExitMsg()
        {

            if (MessagesHandler.Instance.PromptClosing(Messages.Information.ContinueDataLoss) == DialogResultEx.Yes)
                return DialogResult.Yes;
            else
                return DialogResult.No;
        }


        /// <summary>
        /// Decides whether a close may proceed. The three outcomes are a skip after a successful
        /// send (refresh the parent), a user cancel (stay open), or changes that go to the prompt.
        /// With no changes, the form closes and the parent is not refreshed.
        /// </summary>
        private void HandleFormClosing(out bool cancelCloseEvent, out bool needParentRefresh)
        {
            cancelCloseEvent = false;
            needParentRefresh = false;

            bool userCancelled = false;
            bool hasChanges = false;
            cancelCloseEvent = false;

            // After a successful send, closing skips the check. The flag is cleared so it applies
            // to this close only.
            if (_ignoreChanges)
            {
                needParentRefresh = true;                
                _ignoreChanges = false;
                return;
            }

            this.ResolveAndCheckChanges(out userCancelled, out hasChanges);

            // A cancel raised while resolving keeps the form open and suppresses the data-loss
            // prompt.
            if (userCancelled)
            {
                cancelCloseEvent = true;
            }

            if ((hasChanges) && (!cancelCloseEvent))
            {
                DialogResult result = this.PromptExitMsg();
                // Answering No keeps the dialog open. The form is enabled again in case a send had
                // disabled it.
                if (result == DialogResult.No)
                {
                    cancelCloseEvent = true;
                    this.Enabled = true;
                }
                else if (result == DialogResult.Yes)
                {
                    // Yes accepts the data loss and lets the close continue.
                    cancelCloseEvent = false;
                }
            }
        }

        /// <summary>
        /// Adapter that copies the decision into the closing event's Cancel flag.
        /// </summary>
        private void HandleFormClosing(CancelEventArgs e, out bool needParentRefresh)
        {
            bool cancelCloseEvent;
            HandleFormClosing(out cancelCloseEvent, out needParentRefresh);
            e.Cancel = cancelCloseEvent;
        }

        /// <summary>
        /// Receives keys from the form, which previews them because KeyPreview is set, and from
        /// both editors through EditorExternalShortcut.
        /// </summary>
        private void HandleKeyDown(KeyEventArgs e)
        {
            bool handled = true;

            // Ctrl+Enter sends, F7 runs the spell check and Esc closes. Only these keys are marked
            // handled, so other keys still reach the focused editor.
            if (e.KeyCode == Keys.Return && e.Control)
            {
                // Send catches its own exceptions and re-enables the form on failure.
                Send();
            }
            else if (e.KeyCode == Keys.F7)
            {
                try
                {
                    // The flag is reset in finally so a failing spell check cannot leave it set.
                    spellCheckRunning = true;
                    OnCheckSpelling();
                }
                finally
                {
                    spellCheckRunning = false;
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                // Goes through Close, so the same unsaved-changes check as the window close button
                // applies.
                Dismiss();
            }
            else
            {
                handled = false;
            }

            if (handled)
            {
                e.SuppressKeyPress = true;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Closing runs EmailForm_FormClosing. Any exception raised during the close is shown
        /// through HandleException.
        /// </summary>
        private void Dismiss()
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }

        }

        #endregion

        #region UI Updates
        /// <summary>
        /// Called by the progress notifier, possibly on a worker thread. It works out the
        /// percentage and status text here and then marshals only the title update to the UI
        /// thread.
        /// </summary>
        private void UpdateEmailProgress(object sender, ProgressNotifierEventArgs progressArgs)
        {
            try
            {
                if (progressArgs.Guid == m_requestGuid)
                {
                    string status = m_progressStatusValues[progressArgs.Status];
                    // Example: ProcessedSize 512 of TotalSize 1024 gives (512 / 1024) * 100 = 50.
                    // The cast truncates, so 1023 of 1024 gives 99.
                    int percentage = (int)(((double)progressArgs.ProcessedSize / (double)progressArgs.TotalSize) * 100);
                    // Only the Sending status gets the percentage check and the name formatting.
                    // Other statuses show their translated text unchanged.
                    if (progressArgs.Status == ProgressStatus.Sending)
                    {
                        // At 99% or more the title switches to the waiting status. _showOnlyStatus
                        // then stays true, so later updates for this send show no percentage.
                        if (percentage >= 99)
                        {
                            status = m_progressStatusValues[s_waitingStatus];
                            _showOnlyStatus = true;
                        }
                        else
                        {
                            // Example: a name report.pdf gives " 'report.pdf'", with a leading
                            // space, which is inserted into the status format.
                            string itemName = string.IsNullOrEmpty(progressArgs.Name) ? string.Empty : (" '" + progressArgs.Name + "'");
                            // The streaming status text is a format string. It receives the item
                            // name in quotes, or an empty string when there is no name.
                            status = string.Format(status, itemName);
                        }
                    }

                    // This callback can arrive after the form has closed. Invoke is skipped once
                    // the form is disposing or disposed, and any other error is only logged.
                    if (!this.Disposing && !this.IsDisposed)
                    {
                        this.Invoke(new UpdateTitleDelegate(UpdateTitle), new object[] { percentage.ToString(), status, _showOnlyStatus });
                    }
                }
            }
            catch (Exception exc)
            {
                Log.ClientLog.Debug("Error occured on 'UpdateEmailProgress'.", exc);
            }
        }

        /// <summary>
        /// Signature that Invoke uses to run UpdateTitle on the UI thread.
        /// </summary>
        private delegate void UpdateTitleDelegate(string value, string status, bool showOnlyStatus);

        /// <summary>
        /// Runs on the UI thread. Example: value "50" and status "Sending" give "50% Sending", or
        /// only "Sending" in status-only mode.
        /// </summary>
        private void UpdateTitle(string value, string status, bool showOnlyStatus)
        {
            string format = "{0}% {1}";
            // In "{1}" mode the percentage argument is still passed but ignored by the format.
            if (showOnlyStatus)
            {
                format = "{1}";
            }

            // The ribbon caption is not visible while minimized, so the progress goes to the
            // window text instead.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.Text = string.Format(format, value, status);
            }
            else
            {
                this.ribbon1.DocumentName = string.Format(format, value, status);
                this.ribbon1.Refresh();
            }
        }

        /// <summary>
        /// Builds the same progress details as Send, wrapped in event args. It also replaces
        /// m_requestGuid, so notifications for any earlier guid are ignored from then on.
        /// </summary>
        private EventArgs<ProgressNotifierDetails> GenerateProgressNotifierEventArgs()
        {
            m_requestGuid = System.Guid.NewGuid().ToString();
            return new EventArgs<ProgressNotifierDetails>(
            new ProgressNotifierDetails(m_requestGuid,
               new ProgressNotifierDelegate(UpdateEmailProgress),
                new ProcessRequestCompleted(ProcessRequestCompletedCallback)));
        }


        /// <summary>
        /// Signature used to marshal a completion status onto a UI thread.
        /// </summary>
        delegate void OnProcessRequestCompletedGuiThreadDelegate(AsyncRequestCompletionStatus status);
        /// <summary>
        /// Runs on a UI thread once the request has finished.
        /// </summary>
        private void OnProcessRequestCompletedGuiThread(AsyncRequestCompletionStatus status)
        {
           
            if (status == AsyncRequestCompletionStatus.Success)
            {
                // Set before Dismiss so HandleFormClosing skips the unsaved-changes prompt and
                // asks the parent to refresh.
                _ignoreChanges = true;
                this.Dismiss();
            }
            else
            {
                // On failure the form stays open, enabled and with its original title, so the user
                // can retry.
                UndoSendEmail();
            }
        }

        /// <summary>
        /// Completion callback from the notifier. A null exception counts as success, and anything
        /// else is a failure that is reported through HandleException.
        /// </summary>
        private void ProcessRequestCompletedCallback(AsyncResult asyncRes)
        {
            Log.ClientLog.Debug("--> ProcessRequestCompleted");

            AsyncRequestCompletionStatus status = AsyncRequestCompletionStatus.Success;

            if (asyncRes.Exception != null)
            {
                status = AsyncRequestCompletionStatus.Failure;
                // The failure is reported here, before marshalling. The GUI callback only
                // re-enables the form.
                HandleException(asyncRes.Exception);
            }

            // Completion may arrive on a worker thread. The GUI part runs through the parent's
            // handle while the parent is alive, and through this form otherwise.
            if (this.InvokeRequired)
            {
                if (_parent != null && !_parent.IsDisposed)
                {
                    _parent.Invoke(new OnProcessRequestCompletedGuiThreadDelegate(this.OnProcessRequestCompletedGuiThread), new object[] { status });
                }
                else
                {
                    this.Invoke(new OnProcessRequestCompletedGuiThreadDelegate(this.OnProcessRequestCompletedGuiThread), new object[] { status });
                }
            }
            else
            {
                this.OnProcessRequestCompletedGuiThread(status);
            }
        }

        #endregion

        #region BaseObject

        /// <summary>
        /// Stored bound data is loaded before size and location, both from the working copy.
        /// </summary>
        private void Loadlayout()
        {
            LoadLayoutAndBoundData(data);
            LoadLayoutSizeAndLocation(data);
        }

        /// <summary>
        /// The key is the same for every data set. cdoc is not consulted.
        /// </summary>
        protected override string GetFormSizeConst(CDocDataSet cdoc)
        {
            return "EmailFormSize";
        }

        protected override string GetFormLocationConst(CDocDataSet cdoc)
        {
            return "EmailFormLocation";
        }

        /// <summary>
        /// Keeps the attachments caption aside. Layout_RestoreBoundData writes it back, and the
        /// base class decides when the pair runs.
        /// </summary>
        protected override void Layout_SaveBoundData()
        {
            baseAttachmentsTitle = uiAttachmentsPanel.Text;
        }

        protected override void Layout_RestoreBoundData()
        {
            uiAttachmentsPanel.Text = baseAttachmentsTitle;
        }

        protected override void Layout_ApplyInitialRTLSettings()
        {
            // In the initial RTL setup the attachments panel is undocked.
            uiAttachmentsPanel.DockStyle = PanelDockStyle.None;
        }

        /// <summary>
        /// Example: "he-IL" returns "EmailFormLayoutRTL" with rtl set to true, while "fr-FR" falls
        /// to the default and returns "EmailFormLayout" with rtl false.
        /// </summary>
        protected override string Layout_GetStorageKey(string culture, out bool rtl, CDocDataSet cdoc)
        {
            rtl = false;
            string result = string.Empty;

            // Hebrew cultures use a separate stored layout and report RTL. Every other culture,
            // listed or not, uses the left-to-right key.
            switch (culture)
            {
                case "en-US":
                case "de-DE":
                    result = "EmailFormLayout";
                    break;

                case "he-HE":
                case "he-IL":
                    result = "EmailFormLayoutRTL";
                    rtl = true;
                    break;

                default:
                    result = "EmailFormLayout";
                    break;
            }

            return result;
        }

        #endregion

        #region End edit

        /// <summary>
        /// Starts the recursive end-edit from the form's top-level controls.
        /// </summary>
        protected void EndEdit(EndEditMode endEditMode, bool cancelable)
        {
            EndEdit(this.Controls, endEditMode, cancelable);
        }

        protected void EndEdit(ICollection controls, EndEditMode endEditMode, bool cancelable)
        {
            // The controls are copied into an array first, so the collection can change during
            // EndEdit without breaking the enumeration. Each control is visited recursively.
            Control[] controlArray = new Control[controls.Count];
            controls.CopyTo(controlArray, 0);

            foreach (Control c in controlArray)
            {
                if (c is IEndEditable)
                    ((IEndEditable)c).EndEdit(endEditMode, cancelable);

                // Depth-first: a control ends its own edit before any of its children do.
                EndEdit(c.Controls, endEditMode, cancelable);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// The first point where everything is bound. It needs DataBind to have run, because
        /// FillForm uses the presenter and the data.
        /// </summary>
        private void EmailForm_Load(object sender, EventArgs e)
        {
            if (_parent != null)
                this.Icon = _parent.Icon;
            
            // Links the child controls' ribbons and spell checking to this form before FillForm
            // binds them.
            HandleChildControlsRibbons(this.Controls);
            HandleChildControlsSpellCheck(this.Controls);
            FillForm();

            // The stored checkbox state, true when nothing was stored yet, is applied after
            // FillForm so that binding cannot overwrite it.
            saveActivity = ClientProxy.Instance.LocalStorageAPI.Read(EMAIL_ACTIVITY, true);
            ctlBasicDetailsEmail.saveActivity = saveActivity;
            // Drafts cannot save an activity, whatever value was stored.
            if (data.IsDraft)
            {
                ctlBasicDetailsEmail.EnableActivity = false;
                ctlBasicDetailsEmail.saveActivity = false;
            }
            // Accepts what loading changed so the closing check sees only user edits.
            data.AcceptChanges();
        }

        /// <summary>
        /// Closing sequence: decide whether to cancel, then save the layout, refresh the parent and
        /// raise ViewClosed. Exceptions from any step go to HandleException.
        /// </summary>
        private void EmailForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                bool needParentRefresh;
                
                HandleFormClosing(e, out needParentRefresh);

                if (e.Cancel)
                    return;

                Log.ClientLog.Debug("===== EmailFormClosing - Saving Layout");           
                // Size and location are saved only when the close is actually going ahead.
                SaveLayoutSizeAndLocation();

                // Refreshes the parent only when the close followed a successful send.
                if (_parent != null && needParentRefresh)
                    (_parent as BaseForm).RefreshForm();

                // Subscribers learn the user, the primary document ID and the Outlook view type of
                // the closed view.
                if (ViewClosed != null)
                    ViewClosed(this, new EventArgs<EntityViewDetails>(
                        new EntityViewDetails(userID, data.PrimaryDoc.DocID, ViewType.Outlook)));

            }
            catch (Exception ex)
            {
                HandleException(ex);
            }

        }

        #endregion

        /// <summary>
        /// Raised once the form has decided to close, just before it disappears.
        /// </summary>
        public event EventHandler<EventArgs<EntityViewDetails>> ViewClosed;

        #region IEmailView Members

        public bool IsDirty
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get { return _isDirty; }
            [System.Diagnostics.DebuggerNonUserCode]
            set { _isDirty = value; }
        }

        /// <summary>
        /// Plain-text comment for the presenter.
        /// </summary>
        public string Comment
        {
            // Empty unless the user edited the comment, so an untouched editor sends no comment
            // text.
            get { return (ctlResponseCommentView.IsDirty ? ctlResponseCommentView.Text : string.Empty); }
        }

        /// <summary>
        /// HTML form of the comment, normalised by CDocPreview.FixRichHTML. Like Comment, it is
        /// empty when the editor is unchanged.
        /// </summary>
        public string RichComment
        {
            get { return (ctlResponseCommentView.IsDirty ? CDocPreview.FixRichHTML(ctlResponseCommentView.RichText) : string.Empty); }
        }

        /// <summary>
        /// Modeless display. _parent stays null here, so no icon is copied and no parent refresh or
        /// parent marshalling happens.
        /// </summary>
        void IEmailView.Show()
        {
            base.Show();
        }

        /// <summary>
        /// Modal display, centred on the owner.
        /// </summary>
        public void ShowModal(IWin32Window owner)
        {
            this.StartPosition = FormStartPosition.CenterParent;
            // Captured before ShowDialog. Once this dialog is shown, the active form would be the
            // dialog itself.
            this._parent = Form.ActiveForm;
            this.ShowDialog(owner);
        }

        /// <summary>
        /// Each handler is wrapped in a new FormClosedEventHandler. Removing wraps the same handler
        /// again, and the two wrappers share target and method, so they compare equal and the
        /// subscription is removed.
        /// </summary>
        event System.Windows.Forms.FormClosedEventHandler IView.FormClosed
        {
            add { FormClosed += new System.Windows.Forms.FormClosedEventHandler(value); }
            remove { FormClosed -= new System.Windows.Forms.FormClosedEventHandler(value); }
        }
        #endregion
        /// <summary>
        /// Handles AttachmentsCountChanged and adds the count to the attachments panel caption.
        /// </summary>
        private void SetAttachmentsCountText(object sender, EventArgs e)
        {
            // The first title seen is kept as the base, so repeated count changes do not append
            // the count more than once.
            if (baseAttachmentsTitle == null)
            {
                baseAttachmentsTitle = uiAttachmentsPanel.Text;
            }

            if (ctlAttachmentsView.AttachmentsCount > 0)
            {
                // For Hebrew the count is placed first. Example with 3 attachments: "(3) title"
                // instead of "title (3)". A count of zero shows the bare title.
                if ((System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag == "he-HE") ||
                    (System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag == "he-IL"))
                    uiAttachmentsPanel.Text = string.Format("({1}) {0}", baseAttachmentsTitle, ctlAttachmentsView.AttachmentsCount);
                else
                    uiAttachmentsPanel.Text = string.Format("{0} ({1})", baseAttachmentsTitle, ctlAttachmentsView.AttachmentsCount);
            }
            else
            {
                uiAttachmentsPanel.Text = baseAttachmentsTitle;
            }
        }

        /// <summary>
        /// Must be set before DataBind. Both the panel swap and the preview mode depend on it.
        /// </summary>
        public bool AllowEditPreview
        {
            get { return _allowEditPreview; }
            set { this._allowEditPreview = value; }
        }

        /// <summary>
        /// Stored and returned by this property.
        /// </summary>
        public bool ShowItemLink
        {
            get { return this._showItemLink; }
            set { this._showItemLink = value; }
        }

        #region Event Handlers

        /// <summary>
        /// The Send ribbon button. Exceptions thrown by Send are passed to HandleException.
        /// </summary>
        private void btnSend_Click(object sender, Janus.Windows.Ribbon.CommandEventArgs e)
        {
            try
            {
                Send();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// spellCheckRunning is true only while OnCheckSpelling runs, and finally clears it even
        /// when the check throws.
        /// </summary>
        private void btnCheckSpelling_Click(object sender, Janus.Windows.Ribbon.CommandEventArgs e)
        {
            try
            {
                spellCheckRunning = true;
                OnCheckSpelling();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            finally
            {
                spellCheckRunning = false;
            }

        }
        #endregion

        #region Exit point
        /// <summary>
        /// The base class calls this before its exit point. It commits the pending edits.
        /// </summary>
        protected override void CallBeforeExitPoint()
        {
            OnBeforeExitPoint();
        }

        /// <summary>
        /// The base class calls this after its exit point. It rebinds the form.
        /// </summary>
        protected override void CallAfterExitPoint()
        {
            OnAfterExitPoint();
        }

        public void OnBeforeExitPoint()
        {
            EndEdit(EndEditMode.SaveChanges, false);
        }

        /// <summary>
        /// DataBind here makes the current working set the new initialData, binds a fresh copy of
        /// it and creates a new presenter.
        /// </summary>
        public void OnAfterExitPoint()
        {
            // The form and attachments are rebound to the same data and template after the exit
            // point.
            UndoDataBind();            
            DataBind(userID, data, m_template);

            // The attachments view is unbound first, then bound again to the new working copy.
            ctlAttachmentsView.UndoDataBind();
            ctlAttachmentsView.DataBind(userID, data, m_template);
        }
        #endregion

        /// <summary>
        /// Window text captured by Send and restored into the ribbon by UndoSendEmail.
        /// </summary>
        protected string m_title = string.Empty;

        /// <summary>
        /// Shared entry point for the form's KeyDown and the editors' forwarded shortcuts.
        /// Exceptions go to HandleException, so a failing shortcut never escapes the event.
        /// </summary>
        private void EmailForm_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                HandleKeyDown(e);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Owns components such as the panel manager and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Janus.Windows.UI.Dock.UIPanelManager uiPanelManager1;
        private Janus.Windows.UI.Dock.UIPanel uiAttachmentsPanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer uiAttachmentsPanelContainer;
        private Janus.Windows.UI.Dock.UIPanel uiDescriptionPanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer uiDescriptionPanelContainer;
        private Janus.Windows.UI.Dock.UIPanel uiResponsePanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer uiResponsePanelContainer;
        private Janus.Windows.UI.Dock.UIPanel uiPreviewPanel;
        private SelraNia.Client.View.Controls.DescriptionViewPanel ctlDescription;
        private SelraNia.Client.View.Controls.ResponseCommentView ctlResponseCommentView;
        private SelraNia.Client.View.Controls.CDocBasicDetailsEmail ctlBasicDetailsEmail;
        private SelraNia.Client.View.Controls.RibbonAttachmentsView ctlAttachmentsView;
        private Janus.Windows.Ribbon.RibbonGroup grpReview;
        private Janus.Windows.Ribbon.ButtonCommand btnSpelling;
        private Janus.Windows.Ribbon.RibbonGroup grpSend;
        private Janus.Windows.Ribbon.ButtonCommand btnSend;

        /// <summary>
        /// Disposes the designer components when disposing is true, then defers to the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds four docked panels: attachments on the left, details at the top, the comment
        /// editor at the bottom and the preview on the right. It also adds the spelling and send
        /// ribbon commands and wires the Load, FormClosing, KeyDown and attachment-count handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailForm));
            this.uiPanelManager1 = new Janus.Windows.UI.Dock.UIPanelManager(this.components);
            this.uiAttachmentsPanel = new Janus.Windows.UI.Dock.UIPanel();
            this.uiAttachmentsPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.ctlAttachmentsView = new SelraNia.Client.View.Controls.RibbonAttachmentsView();
            this.uiDescriptionPanel = new Janus.Windows.UI.Dock.UIPanel();
            this.uiDescriptionPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.ctlBasicDetailsEmail = new SelraNia.Client.View.Controls.CDocBasicDetailsEmail();
            this.uiResponsePanel = new Janus.Windows.UI.Dock.UIPanel();
            this.uiResponsePanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.ctlResponseCommentView = new SelraNia.Client.View.Controls.ResponseCommentView();
            this.uiPreviewPanel = new Janus.Windows.UI.Dock.UIPanel();
            this.uiPreviewPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.ctlDescription = new SelraNia.Client.View.Controls.DescriptionViewPanel();
            this.grpReview = new Janus.Windows.Ribbon.RibbonGroup();
            this.btnSpelling = new Janus.Windows.Ribbon.ButtonCommand();
            this.grpSend = new Janus.Windows.Ribbon.RibbonGroup();
            this.btnSend = new Janus.Windows.Ribbon.ButtonCommand();
            ((System.ComponentModel.ISupportInitialize)(this.officeFormAdorner1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiAttachmentsPanel)).BeginInit();
            this.uiAttachmentsPanel.SuspendLayout();
            this.uiAttachmentsPanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiDescriptionPanel)).BeginInit();
            this.uiDescriptionPanel.SuspendLayout();
            this.uiDescriptionPanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiResponsePanel)).BeginInit();
            this.uiResponsePanel.SuspendLayout();
            this.uiResponsePanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiPreviewPanel)).BeginInit();
            this.uiPreviewPanel.SuspendLayout();
            this.uiPreviewPanelContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbon1
            // 
            this.ribbon1.ControlBoxMenu.SuperTipSettings.ImageListProvider = this.ribbon1.ControlBoxMenu;
            this.ribbon1.ShowCustomizeButton = false;
            this.ribbon1.ShowQuickCustomizeMenu = false;
            resources.ApplyResources(this.ribbon1, "ribbon1");
            this.ribbon1.SuperTipComponent.AutoPopDelay = 2000;
            this.ribbon1.SuperTipComponent.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.ribbon1.SuperTipComponent.ImageList = null;
            // 
            // ribbonTab1
            // 
            this.ribbonTab1.Groups.AddRange(new Janus.Windows.Ribbon.RibbonGroup[] {
            this.grpReview,
            this.grpSend});
            resources.ApplyResources(this.ribbonTab1, "ribbonTab1");
            // 
            // grpProperties
            // 
            this.grpProperties.DialogButtonSuperTipSettings.ImageListProvider = this.grpProperties;
            this.grpProperties.SuperTipSettings.ImageListProvider = this.grpProperties;
            // 
            // btnOptions
            // 
            this.btnOptions.Image = null;
            this.btnOptions.SuperTipSettings.ImageListProvider = this.btnOptions;
            // 
            // btnHighPriority
            // 
            this.btnHighPriority.Image = null;
            this.btnHighPriority.SuperTipSettings.ImageListProvider = this.btnHighPriority;
            // 
            // btnLowPriority
            // 
            this.btnLowPriority.Image = null;
            this.btnLowPriority.SuperTipSettings.ImageListProvider = this.btnLowPriority;
            // 
            // uiPanelManager1
            // 
            this.uiPanelManager1.ContainerControl = this;
            this.uiPanelManager1.DefaultPanelSettings.BorderPanel = false;
            this.uiPanelManager1.DefaultPanelSettings.CaptionFormatStyle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiPanelManager1.DefaultPanelSettings.MinimumSize = ((System.Drawing.Size)(resources.GetObject("uiPanelManager1.DefaultPanelSettings.MinimumSize")));
            this.uiPanelManager1.PanelPadding.Bottom = ((int)(resources.GetObject("uiPanelManager1.PanelPadding.Bottom")));
            this.uiPanelManager1.PanelPadding.Left = ((int)(resources.GetObject("uiPanelManager1.PanelPadding.Left")));
            this.uiPanelManager1.PanelPadding.Right = ((int)(resources.GetObject("uiPanelManager1.PanelPadding.Right")));
            this.uiPanelManager1.PanelPadding.Top = ((int)(resources.GetObject("uiPanelManager1.PanelPadding.Top")));
            this.uiPanelManager1.SplitterSize = 1;
            this.uiPanelManager1.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2010;
            this.uiAttachmentsPanel.Id = new System.Guid("4221c19e-79a4-471d-81c5-c1e2040cfc8c");
            this.uiPanelManager1.Panels.Add(this.uiAttachmentsPanel);
            this.uiDescriptionPanel.Id = new System.Guid("59c87948-01ae-497e-9e43-8e2feb68555f");
            this.uiPanelManager1.Panels.Add(this.uiDescriptionPanel);
            this.uiResponsePanel.Id = new System.Guid("c7e86257-895a-4c59-a786-3ad8b631d41a");
            this.uiPanelManager1.Panels.Add(this.uiResponsePanel);
            this.uiPreviewPanel.Id = new System.Guid("e94f11ee-4396-4fb3-bdce-6eae4c64dd67");
            this.uiPanelManager1.Panels.Add(this.uiPreviewPanel);
            // 
            // Design Time Panel Info:
            // 
            this.uiPanelManager1.BeginPanelInfo();
            this.uiPanelManager1.AddDockPanelInfo(new System.Guid("4221c19e-79a4-471d-81c5-c1e2040cfc8c"), Janus.Windows.UI.Dock.PanelDockStyle.Left, new System.Drawing.Size(200, 234), true);
            this.uiPanelManager1.AddDockPanelInfo(new System.Guid("59c87948-01ae-497e-9e43-8e2feb68555f"), Janus.Windows.UI.Dock.PanelDockStyle.Top, new System.Drawing.Size(392, 94), true);
            this.uiPanelManager1.AddDockPanelInfo(new System.Guid("c7e86257-895a-4c59-a786-3ad8b631d41a"), Janus.Windows.UI.Dock.PanelDockStyle.Bottom, new System.Drawing.Size(392, 102), true);
            this.uiPanelManager1.AddDockPanelInfo(new System.Guid("e94f11ee-4396-4fb3-bdce-6eae4c64dd67"), Janus.Windows.UI.Dock.PanelDockStyle.Right, new System.Drawing.Size(392, 38), true);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("4221c19e-79a4-471d-81c5-c1e2040cfc8c"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("59c87948-01ae-497e-9e43-8e2feb68555f"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("c7e86257-895a-4c59-a786-3ad8b631d41a"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("e94f11ee-4396-4fb3-bdce-6eae4c64dd67"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager1.EndPanelInfo();
            // 
            // uiAttachmentsPanel
            // 
            this.uiAttachmentsPanel.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
            this.uiAttachmentsPanel.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
            this.uiAttachmentsPanel.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uiAttachmentsPanel.CaptionDoubleClickAction = Janus.Windows.UI.Dock.CaptionDoubleClickAction.None;
            this.uiAttachmentsPanel.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            resources.ApplyResources(this.uiAttachmentsPanel, "uiAttachmentsPanel");
            this.uiAttachmentsPanel.InnerContainer = this.uiAttachmentsPanelContainer;
            this.uiAttachmentsPanel.Name = "uiAttachmentsPanel";
            // 
            // uiAttachmentsPanelContainer
            // 
            this.uiAttachmentsPanelContainer.Controls.Add(this.ctlAttachmentsView);
            resources.ApplyResources(this.uiAttachmentsPanelContainer, "uiAttachmentsPanelContainer");
            this.uiAttachmentsPanelContainer.Name = "uiAttachmentsPanelContainer";
            // 
            // ctlAttachmentsView
            // 
            this.ctlAttachmentsView.AlwaysUseModifiedAttachments = true;
            this.ctlAttachmentsView.BackColor = System.Drawing.Color.Transparent;
            this.ctlAttachmentsView.CanAddDescription = false;
            this.ctlAttachmentsView.CanAddDisplayText = false;
            this.ctlAttachmentsView.CanAttach = false;
            this.ctlAttachmentsView.CanEdit = false;
            this.ctlAttachmentsView.CanOpen = false;
            this.ctlAttachmentsView.CanRemove = false;
            this.ctlAttachmentsView.CanSave = false;
            this.ctlAttachmentsView.Data = null;
            resources.ApplyResources(this.ctlAttachmentsView, "ctlAttachmentsView");
            this.ctlAttachmentsView.ListImageSize = new System.Drawing.Size(16, 16);
            this.ctlAttachmentsView.Name = "ctlAttachmentsView";
            this.ctlAttachmentsView.AttachmentsCountChanged += new System.EventHandler(this.SetAttachmentsCountText);
            // 
            // uiDescriptionPanel
            // 
            this.uiDescriptionPanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uiDescriptionPanel.InnerContainer = this.uiDescriptionPanelContainer;
            resources.ApplyResources(this.uiDescriptionPanel, "uiDescriptionPanel");
            this.uiDescriptionPanel.Name = "uiDescriptionPanel";
            // 
            // uiDescriptionPanelContainer
            // 
            this.uiDescriptionPanelContainer.Controls.Add(this.ctlBasicDetailsEmail);
            resources.ApplyResources(this.uiDescriptionPanelContainer, "uiDescriptionPanelContainer");
            this.uiDescriptionPanelContainer.Name = "uiDescriptionPanelContainer";
            // 
            // ctlBasicDetailsEmail
            // 
            resources.ApplyResources(this.ctlBasicDetailsEmail, "ctlBasicDetailsEmail");
            this.ctlBasicDetailsEmail.Name = "ctlBasicDetailsEmail";
            this.ctlBasicDetailsEmail.saveActivity = false;
            // 
            // uiResponsePanel
            // 
            this.uiResponsePanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uiResponsePanel.InnerContainer = this.uiResponsePanelContainer;
            resources.ApplyResources(this.uiResponsePanel, "uiResponsePanel");
            this.uiResponsePanel.Name = "uiResponsePanel";
            // 
            // uiResponsePanelContainer
            // 
            this.uiResponsePanelContainer.Controls.Add(this.ctlResponseCommentView);
            resources.ApplyResources(this.uiResponsePanelContainer, "uiResponsePanelContainer");
            this.uiResponsePanelContainer.Name = "uiResponsePanelContainer";
            // 
            // ctlResponseCommentView
            // 
            this.ctlResponseCommentView.BackColor = System.Drawing.Color.FromArgb(222, 237, 253);
            resources.ApplyResources(this.ctlResponseCommentView, "ctlResponseCommentView");
            this.ctlResponseCommentView.Name = "ctlResponseCommentView";
            this.ctlResponseCommentView.RichText = "";
            // 
            // uiPreviewPanel
            // 
            this.uiPreviewPanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPreviewPanel.InnerContainer = this.uiPreviewPanelContainer;
            resources.ApplyResources(this.uiPreviewPanel, "uiPreviewPanel");
            this.uiPreviewPanel.Name = "uiPreviewPanel";
            // 
            // uiPreviewPanelContainer
            // 
            this.uiPreviewPanelContainer.Controls.Add(this.ctlDescription);
            resources.ApplyResources(this.uiPreviewPanelContainer, "uiPreviewPanelContainer");
            this.uiPreviewPanelContainer.Name = "uiPreviewPanelContainer";
            // 
            // ctlDescription
            // 
            this.ctlDescription.BackToNormalView = false;
            resources.ApplyResources(this.ctlDescription, "ctlDescription");
            this.ctlDescription.Name = "ctlDescription";
            // 
            // grpReview
            // 
            this.grpReview.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.btnSpelling});
            this.grpReview.DialogButtonSuperTipSettings.ImageListProvider = this.grpReview;
            this.grpReview.Key = "ribbonGroup1";
            resources.ApplyResources(this.grpReview, "grpReview");
            this.grpReview.Name = "grpReview";
            this.grpReview.SuperTipSettings.ImageListProvider = this.grpReview;
            // 
            // btnSpelling
            // 
            resources.ApplyResources(this.btnSpelling, "btnSpelling");
            this.btnSpelling.Key = "buttonCommand1";
            this.btnSpelling.MergeType = Janus.Windows.Ribbon.CommandMergeType.MergeItems;
            this.btnSpelling.Name = "btnSpelling";
            this.btnSpelling.SuperTipSettings.ImageListProvider = this.btnSpelling;
            this.btnSpelling.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnCheckSpelling_Click);
            // 
            // grpSend
            // 
            this.grpSend.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.btnSend});
            this.grpSend.DialogButtonSuperTipSettings.ImageListProvider = this.grpSend;
            this.grpSend.Key = "ribbonGroup1";
            resources.ApplyResources(this.grpSend, "grpSend");
            this.grpSend.Name = "grpSend";
            this.grpSend.SuperTipSettings.ImageListProvider = this.grpSend;
            // 
            // btnSend
            // 
            resources.ApplyResources(this.btnSend, "btnSend");
            this.btnSend.Key = "buttonCommand1";
            this.btnSend.MergeType = Janus.Windows.Ribbon.CommandMergeType.MergeItems;
            this.btnSend.Name = "btnSend";
            this.btnSend.SuperTipSettings.ImageListProvider = this.btnSend;
            this.btnSend.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnSend_Click);
            // 
            // EmailForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.uiPreviewPanel);
            this.Controls.Add(this.uiResponsePanel);
            this.Controls.Add(this.uiDescriptionPanel);
            this.Controls.Add(this.uiAttachmentsPanel);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "EmailForm";
            this.Load += new System.EventHandler(this.EmailForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EmailForm_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EmailForm_KeyDown);
            this.Controls.SetChildIndex(this.ribbon1, 0);
            this.Controls.SetChildIndex(this.uiAttachmentsPanel, 0);
            this.Controls.SetChildIndex(this.uiDescriptionPanel, 0);
            this.Controls.SetChildIndex(this.uiResponsePanel, 0);
            this.Controls.SetChildIndex(this.uiPreviewPanel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.officeFormAdorner1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiAttachmentsPanel)).EndInit();
            this.uiAttachmentsPanel.ResumeLayout(false);
            this.uiAttachmentsPanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiDescriptionPanel)).EndInit();
            this.uiDescriptionPanel.ResumeLayout(false);
            this.uiDescriptionPanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiResponsePanel)).EndInit();
            this.uiResponsePanel.ResumeLayout(false);
            this.uiResponsePanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiPreviewPanel)).EndInit();
            this.uiPreviewPanel.ResumeLayout(false);
            this.uiPreviewPanelContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }



}
