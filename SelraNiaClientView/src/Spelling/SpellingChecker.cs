/*
 * Spell-checks text in a hidden Microsoft Word instance driven through COM interop. The instance
 * is reused or recreated, and each check adds a blank document to it. The text is imported as
 * plain text, as HTML through a temporary file, or as RTF through the clipboard. If Word counts
 * spelling errors, its spelling dialog is shown while a DialogHelper thread finds the dialog
 * window by class name. Comparing the content before and after gives Ignored or Corrected, and
 * corrected text is exported in the same format through the ref parameter. Each failing step
 * throws a SpellingException tagged with that step, and HandleSpellCheckError maps the tag to a
 * message or a log entry. The static Control overload shares one lazily created instance across
 * calls.
 */
using System;
using Word = Microsoft.Office.Interop.Word;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using SelraNia.Client.Common.Utils;
using SelraNia.Common.Logging;
using Messages = SelraNia.Shared.Resources.Messages;
using System.Windows.Forms;
using System.Text;
using SelraNia.Client.Common.Spelling;
using SelraNia.Client.View.CustomFieldsControls;
using SelraNia.Client.UI.MessageBoxExLib;
using Captions = SelraNia.Shared.Resources.Captions;
using SelraNia.Client.UI.Utils;
using System.Runtime.InteropServices;
using SpellingError = SelraNia.Client.UI.Spelling.SpellingError;


namespace SelraNia.Client.View.Spelling
{
    public class SpellingChecker : ISpellingChecker, IDisposable
    {
        /// <summary>
        /// Passed by reference for every omitted optional parameter of the Word COM methods.
        /// </summary>
        private object optional = Type.Missing;
        /// <summary>
        /// The placeholder is filled with the Word version when the application is created. The
        /// resulting class name is what DialogHelper polls for to find the spelling dialog.
        /// </summary>
        private const string dialogClassNameFormat = "bosa_sdm_Microsoft Office Word {0}";

        /// <summary>
        /// When true, the Word application stays open between checks. When false, it is quit at the
        /// end of every check.
        /// </summary>
        private readonly bool oneWordInstance;
        /// <summary>
        /// Every temporary path handed out by GetTempFilePath. The files are removed only in
        /// DeleteFiles, so the list keeps growing for the object's lifetime.
        /// </summary>
        private List<string> files = new List<string>();

        protected Word._Application application;
        protected string dialogClassName;

        /// <summary>
        /// Default: one Word instance shared across all checks.
        /// </summary>
        public SpellingChecker() 
            : this(true) { }

        public SpellingChecker(bool oneWordInstance)
        {
            this.oneWordInstance = oneWordInstance;
        }

        /// <summary>
        /// Same cleanup as Dispose: quits Word while ignoring quit errors and deletes the recorded
        /// temporary files.
        /// </summary>
        ~SpellingChecker()
        {
            // ensure that the object is closed and disposed
            Dispose();
        }

        #region ISpellingChecker Members

        /// <summary>
        /// Rejects a null owner, then goes through the retry path with the window's handle.
        /// </summary>
        public SpellingResult CheckSpelling(IWin32Window owner, ref string text, TextFormat format)
        {
            if (owner == null)
                throw new ArgumentException(Messages.SpellingErrors.ErrorArgumentNullOrEmpty, ExceptionHelper.GetArgumentName(1));

            return this.CheckSpellingWithRetry(owner.Handle, ref text, format);
        }

        /// <summary>
        /// The order matters: validate, open Word, add a document, import, count errors, optionally
        /// show the dialog and export, close the document, then quit Word when not shared.
        /// </summary>
        public SpellingResult CheckSpelling(IntPtr owner, ref string text, TextFormat format)
        {
            if (owner == IntPtr.Zero)
                throw new ArgumentException(Messages.SpellingErrors.ErrorArgumentZero, ExceptionHelper.GetArgumentName(1));

            // Null or empty text returns NoErrors without starting Word. Otherwise, an already
            // open modal dialog in any WINWORD process aborts with ModalWindows before Word is
            // touched.
            if (String.IsNullOrEmpty(text))
                return SpellingResult.NoErrors;

            // check for modal windows
            if (DialogHelper.FindModalWindow() != IntPtr.Zero)
                throw new SpellingException(Messages.SpellingErrors.ErrorModalWindows, SpellingError.ModalWindows);

            SpellingResult result = SpellingResult.NoErrors;
            // Stays set while the document is open, so the finally block below can close it when a
            // later step fails.
            Word._Document document = null;
            try
            {
                // Each step is wrapped on its own so the SpellingError names the step that failed.
                // The outer handler rethrows these unchanged and turns anything else into
                // Unexpected.
                try { this.OpenApplication(); }
                catch (Exception ex) { throw new SpellingException(ex.Message, ex, SpellingError.OpenApplication); }

                try { document = this.OpenDocument(); }
                catch (Exception ex) { throw new SpellingException(ex.Message, ex, SpellingError.OpenDocument); }

                try { this.ImportText(document, text, format); }
                catch (Exception ex) { throw new SpellingException(ex.Message, ex, SpellingError.ImportText); }

                // no errors
                if (this.GetErrorsCount(document) == 0) { result = SpellingResult.NoErrors; }
                else
                {
                    Thread watcher = null;

                    if (owner != IntPtr.Zero)
                    {
                        // show the dialog in a separate thread
                        watcher = DialogHelper.CreateThread();
                        // Started before DoSpellingCheck because Word's CheckSpelling blocks while
                        // its dialog is open. The thread has to find and front the dialog in the
                        // meantime.
                        watcher.Start(DialogHelper.CreateThreadArgs(owner, this.dialogClassName));
                    }

                    // Snapshot taken before the dialog runs. If the text afterwards is identical,
                    // the result is Ignored, even when the user edited and then restored it.
                    string oldText = this.GetContentText(document);

                    try
                    {
                        try { this.DoSpellingCheck(document); }
                        catch (Exception ex) { throw new SpellingException(ex.Message, ex, SpellingError.CheckSpelling); }
                    }
                    finally
                    {
                        // The watcher may still be polling if the dialog was never found within
                        // its retry budget or the check ended first. It is aborted so it cannot
                        // store stale handles.
                        if (watcher != null && watcher.IsAlive)
                        {
                            // close the thread if it is still running
                            watcher.Abort();
                        }
                    }

                    if (this.GetContentText(document).Equals(oldText))
                    {
                        // cancelled
                        result = SpellingResult.Ignored;
                    }
                    else
                    {
                        // has been changed
                        result = SpellingResult.Corrected;

                        // get back the text
                        try { text = this.ExportText(document, format); }
                        catch (Exception ex) { throw new SpellingException(ex.Message, ex, SpellingError.ExportText); }
                    }
                }

                // document is cleared only after a successful close, so the finally block never
                // closes it a second time.
                try { this.CloseDocument(document); document = null; }
                catch (Exception ex) { throw new SpellingException(ex.Message, ex, SpellingError.CloseDocument); }

                // Quit with throwIfFailed set, so a failure surfaces as CloseApplication. The
                // later call in the finally block then finds application null and does nothing.
                if (!this.oneWordInstance)
                {
                    Log.ClientLog.Debug("There is more then one Word instance, closing application (Check spelling)");
                    try { this.CloseApplication(true); }
                    catch (Exception ex) { throw new SpellingException(ex.Message, ex, SpellingError.CloseApplication); }
                }
            }
            catch (SpellingException) { throw; }
            catch (Exception ex) { throw new SpellingException(ex.Message, ex, SpellingError.Unexpected); }
            finally
            {
                // A failed step leaves the document open: it is closed here without throwing, and
                // the application is quit unless the instance is shared, so a retry leaves no
                // document or application behind.
                if (document != null)
                {
                    try { this.CloseDocument(document); }
                    catch (Exception) { }
                }
                if (!this.oneWordInstance)
                    this.CloseApplication(false);
            }
            return result;
        }

        /// <summary>
        /// One retry is made only when the failure wraps a COMException. Failures without one, such
        /// as ModalWindows, propagate at once. Exceptions from the retry propagate too.
        /// </summary>
        public SpellingResult CheckSpellingWithRetry(IntPtr owner, ref string text, TextFormat format)
        {
            try
            {
                return this.CheckSpelling(owner, ref text, format);
            }
            catch (Exception ex)
            {
                if (ex.InnerException is System.Runtime.InteropServices.COMException)
                {
                    //retry...
                    return this.CheckSpelling(owner, ref text, format);
                }
                throw ex;
            }
            finally
            {
                // Runs after both attempts, so handles from a finished check never outlive it.
                SpellCheckDialogReference.Instance.Owner =
                    SpellCheckDialogReference.Instance.Handle = IntPtr.Zero;
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Created on the first static call and reused afterwards. Since it uses the default
        /// constructor, its Word application stays open between checks.
        /// </summary>
        private static SpellingChecker speller;

        /// <summary>
        /// Disabled controls and read-only TextBoxes return Ignored without starting Word. Field
        /// controls are read and written through EditBoxText, other controls through Text.
        /// </summary>
        public static SpellingResult CheckSpelling(Control control, TextFormat format)
        {
            if (!control.Enabled)
                return SpellingResult.Ignored;

            var textBox = control as TextBox;
            if (textBox != null && textBox.ReadOnly)
                return SpellingResult.Ignored;

            if (speller == null)
                speller = new SpellingChecker();

            string text;
            var fieldControl = control as BaseTypeFieldControl;
            if (fieldControl != null)
            {
                text = fieldControl.EditBoxText;
            }
            else
            {
                text = control.Text;

                if (format == TextFormat.Html)
                {
                    // Only the Text of non-field controls gets the BODY wrapper; EditBoxText is
                    // passed as it is.
                    text = "<BODY>" + text + "</BODY>";
                }
            }

            SpellingResult result = SpellingResult.NoErrors;
            try
            {
                // The owning form's handle is the owner recorded alongside the dialog handle.
                result = speller.CheckSpellingWithRetry(control.FindForm().Handle, ref text, format);
            }
            catch (Exception ex)
            {
                // Logged here and rethrown, so the caller still sees the SpellingException.
                Log.ClientLog.Error("CheckSpelling failed.", ex);
                throw;
            }

            // Only Corrected writes text back; NoErrors and Ignored leave the control untouched.
            if (result == SpellingResult.Corrected)
            {
                if (fieldControl != null)
                {
                    fieldControl.EditBoxText = text;
                }
                else
                {
                    control.Text = text;
                }
            }

            return result;
        }
        
        public static void DisplaySpellCheckComplete()
        {
            LocalizedMessageBox.Show(Captions.SpellCheckComplete, Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Asterisk);
        }

        public static void DisplaySpellCheckError(SpellingException spex)
        {
            LocalizedMessageBox.Show(spex.Message, Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// ModalWindows shows the exception's own message. Open, import, check, export and
        /// unexpected failures show the generic spelling message. Close failures are only logged,
        /// with no UI. Any other value does nothing.
        /// </summary>
        public static void HandleSpellCheckError(SpellingException ex)
        {
            switch (ex.Error)
            {
                case SpellingError.ModalWindows:
                    UIExceptionHandler.HandleException(ex, ex.Message);
                    break;
                case SpellingError.Unexpected:
                case SpellingError.OpenApplication:
                case SpellingError.OpenDocument:
                case SpellingError.ImportText:
                case SpellingError.ExportText:
                case SpellingError.CheckSpelling:
                    UIExceptionHandler.HandleException(ex, Messages.SpellingErrors.ErrorCheckSpelling);
                    break;
                case SpellingError.CloseApplication:
                case SpellingError.CloseDocument:
                    Log.ClientLog.Error("Failed to finish spellcheck correctly", ex);
                    break;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Creates Word on first use. Reading Version probes the cached instance: if the probe
        /// throws, the reference is dropped and a new application is created.
        /// </summary>
        protected virtual void OpenApplication()
        {
            if (application == null)
            {
                CreateNewWordApplication();
            }

            try
            {
                if (application != null)
                {
                    var detect = application.Version;
                }
            }
            catch (Exception)
            {
                application = null;
                CreateNewWordApplication();
            }
        }

        /// <summary>
        /// The application is hidden, alerts are suppressed and suggestions are on. The dialog
        /// class name is derived from the version at creation time, so it follows whichever
        /// instance is current.
        /// </summary>
        private void CreateNewWordApplication()
        {
            application = new Word.Application();
            application.Visible = false;
            application.DisplayAlerts = Word.WdAlertLevel.wdAlertsNone;
            application.Options.SuggestSpellingCorrections = true;
            this.dialogClassName = String.Format(dialogClassNameFormat, application.Version);
        }

        /// <summary>
        /// Quits without saving. With throwIfFailed false, quit errors are swallowed. The reference
        /// is cleared in every case, so the next OpenApplication starts a fresh instance.
        /// </summary>
        protected virtual void CloseApplication(Boolean throwIfFailed)
        {
            if (application != null)
            {
                Object saveChanges = Word.WdSaveOptions.wdDoNotSaveChanges;

                try { application.Quit(ref saveChanges, ref optional, ref optional); }
                catch
                {
                    if (throwIfFailed)
                        throw;
                }
                finally
                {
                    application = null;
                }
            }
        }

        /// <summary>
        /// Adds a new blank document on the default template to the running application.
        /// </summary>
        protected virtual Word._Document OpenDocument()
        {
            Object newTemplate = false;

            // NOTE: Invoking the Documents.Clear() did not close the documents
            //		 that have already been loaded to the Word app. I had to open
            //		 the Document with NewTemplate as false, otherwise it would
            //		 ask me to save the document before closing it.
            return application.Documents.Add(ref optional, ref optional, ref optional, ref newTemplate);
        }

        /// <summary>
        /// Marking the document saved and closing with wdDoNotSaveChanges keeps Word from asking to
        /// save.
        /// </summary>
        protected virtual void CloseDocument(Word._Document document)
        {
            Object saveChanges = Word.WdSaveOptions.wdDoNotSaveChanges;

            // NOTE: Close the Document with saveChanges = No. This way it
            //		 will not ask to save the document.
            document.Saved = true;
            try
            {
                document.Close(ref saveChanges, ref optional, ref optional);
            }
            catch
            {
                throw;
            }
            finally
            {
                document = null;
            }
        }

        protected virtual void ImportText(Word._Document document, string text, TextFormat format)
        {
            //	Insert the text in a specific format
            ImportText(document.Content, text, format);
        }

        /// <summary>
        /// Plain text is appended to the range; a new document's range is empty. HTML is written as
        /// UTF-8 to a temporary file and inserted, not as an attachment. RTF goes through the
        /// clipboard.
        /// </summary>
        protected virtual void ImportText(Word.Range range, string text, TextFormat format)
        {
            switch (format)
            {
                case TextFormat.Plain:
                    range.InsertAfter(text);
                    break;

                case TextFormat.Html:
                    string tempFilePath = GetTempFilePath();
                    File.WriteAllText(tempFilePath, text, Encoding.UTF8);
                    Object insertAsAttachment = false;
                    range.InsertFile(tempFilePath, ref optional, ref insertAsAttachment, ref optional, ref optional);
                    break;

                case TextFormat.Rtf:
                    // The current clipboard content is kept so the finally block can put it back
                    // after the paste.
                    IDataObject dataObject = Clipboard.GetDataObject();
                    try
                    {
                        Clipboard.Clear();
                        Clipboard.SetText(text, TextDataFormat.Rtf);
                        range.Paste();
                    }
                    catch
                    {
                        throw;
                    }
                    finally
                    {
                        try
                        {
                            // copy set to true keeps the restored data on the clipboard after this
                            // application exits. Restore failures, such as a null saved object,
                            // are suppressed.
                            Clipboard.SetDataObject(dataObject, true);
                        }
                        catch (System.Exception)
                        {
                            // Supress
                        }
                    }
                    break;

                default:
                    // Unknown formats throw with the format's name as the message.
                    throw new NotImplementedException(format.ToString());
            }
        }

        /// <summary>
        /// Zero skips the dialog and gives NoErrors.
        /// </summary>
        protected virtual int GetErrorsCount(Word._Document document)
        {
            return document.SpellingErrors.Count;
        }

        protected virtual string GetContentText(Word._Document document)
        {
            return document.Content.Text;
        }

        /// <summary>
        /// Shows Word's spelling dialog with all options omitted and returns when the user closes
        /// it.
        /// </summary>
        protected virtual void DoSpellingCheck(Word._Document document)
        {
            document.CheckSpelling(
                ref optional, ref optional, ref optional, ref optional, ref optional, ref optional,
                ref optional, ref optional, ref optional, ref optional, ref optional, ref optional);
        }

        /// <summary>
        /// Plain text is read straight from the content. HTML is saved as filtered HTML and RTF as
        /// RTF into a temporary file with auto-detected encoding. A copy of that file is then read
        /// with Encoding.Default.
        /// </summary>
        protected virtual string ExportText(Word._Document document, TextFormat format)
        {
            object saveFormat = null;
            switch (format)
            {
                case TextFormat.Plain:
                    // Word ends every paragraph, the last one too, with a bare carriage return: the
                    // last is dropped and the others go back as the control's line breaks.
                    string plainText = document.Content.Text;
                    // Example: "a\rb\r" becomes "a\rb" and then "a\r\nb".
                    return (plainText.EndsWith("\r") ? plainText.Remove(plainText.Length - 1) : plainText).Replace("\r", "\r\n");
                case TextFormat.Html:
                    saveFormat = Word.WdSaveFormat.wdFormatFilteredHTML;
                    break;
                case TextFormat.Rtf:
                    saveFormat = Word.WdSaveFormat.wdFormatRTF;
                    break;
                default:
                    throw new NotImplementedException(format.ToString());
            }

            // Creating a temporary file
            Object filePath = GetTempFilePath();
            Object encoding = Microsoft.Office.Core.MsoEncoding.msoEncodingAutoDetect;

            // Saving the document to the temporary file
            document.SaveAs(ref filePath, ref saveFormat, ref optional, ref optional, ref optional, ref optional,
                            ref optional, ref optional, ref optional, ref optional, ref optional, ref encoding,
                            ref optional, ref optional, ref optional, ref optional);

            // The text is read from this copy, not from the path just passed to SaveAs.
            string defaultEncodingFilePath = GetTempFilePath();

            File.Copy(filePath.ToString(), defaultEncodingFilePath, true);

            // Reading the saved file
            return File.ReadAllText(defaultEncodingFilePath, Encoding.Default);
        }

        /// <summary>
        /// Path.GetTempFileName creates an empty file and returns its path. The path is recorded so
        /// DeleteFiles can remove it.
        /// </summary>
        protected virtual string GetTempFilePath()
        {
            string path = Path.GetTempFileName();
            files.Add(path);
            return path;
        }

        /// <summary>
        /// Each recorded file that still exists is deleted and failures are ignored. The list is
        /// not cleared, so a later call tries the same paths again.
        /// </summary>
        protected virtual void DeleteFiles()
        {
            // delete temporary files
            foreach (string file in files)
            {
                if (File.Exists(file))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch
                    {
                    }
                }
            }
        }

        #endregion

        #region Implementation of IDisposable

        /// <summary>
        /// Safe to call repeatedly: once application is null, CloseApplication does nothing, and
        /// deleted files fail the Exists check. Suppressing finalization stops the finalizer from
        /// repeating this work.
        /// </summary>
        public void Dispose()
        {
            //	Close the application if it is open
            CloseApplication(false);

            //	Delete the temporary files
            DeleteFiles();
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
