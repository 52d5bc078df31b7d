using System;
using Word = Microsoft.Office.Interop.Word;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;
using System.IO;
using SelraNia.Shared.Resources.Messages;
using SelraNia.Client.Common.Spelling;
using SelraNia.Common.Logging;


namespace SelraNia.Client.UI.Spelling
{
	/// <summary>
	/// Provides access to simple Spell checking for Word and Text, using Word Automation
	/// </summary>
	public class SpellingChecker : ISpellingChecker, IDisposable
	{
		// localized Word Dialog ClassName
		private const string dialogClassNameFormat = "bosa_sdm_Microsoft Office Word {0}";

		/// <summary>
		/// When true, the Word application is kept open between checks and reused; when false, Word
		/// is quit at the end of every check.
		/// </summary>
		private bool oneWordInstance;		//optional value, need to track to call, not just use for the open
		/// <summary>
		/// Passed by ref for every optional COM parameter, so Word applies its own default for it.
		/// </summary>
		object optional = Missing.Value;

		/// <summary>
		/// Constructor
		/// </summary>
		public SpellingChecker()
			: this(true)
		{
		}

		public SpellingChecker(bool oneWordInstance)
		{
			this.oneWordInstance = oneWordInstance;
		}

		#region Methods

		/// <summary>
		/// Performs a spelling check on the text using the Word spelling check
		/// </summary>
		public SpellingResult CheckSpelling(IWin32Window owner, ref string text, TextFormat format)
		{
			// A null owner throws before anything else. Every call from here goes through the
			// single-retry path.
			if (owner == null)
                throw new ArgumentException(SpellingErrors.ErrorArgumentNullOrEmpty, ExceptionHelper.GetArgumentName(1));
			return CheckSpellingWithRetry(owner.Handle, ref text, format);
		}



		/// <summary>
		/// Performs a spelling check on the text using the Word spelling check
		/// </summary>
		public SpellingResult CheckSpelling(IntPtr owner, ref string text, TextFormat format)
		{
			if (owner == IntPtr.Zero)
                throw new ArgumentException(SpellingErrors.ErrorArgumentZero, ExceptionHelper.GetArgumentName(1));

			// Empty or null text returns without starting Word, and the ref text is left
			// untouched.
			if (string.IsNullOrEmpty(text))
				return SpellingResult.CheckPerformed_NoErrors;

			// The check is refused while DialogHelper.FindModalWindow reports a modal window.
			if (DialogHelper.FindModalWindow() != IntPtr.Zero)
				throw new SpellingException(SpellingErrors.ErrorModalWindows, SpellingError.ModalWindows);

			SpellingResult result = SpellingResult.CheckPerformed_NoErrors;
			// Stays set while the document is open, so the finally block below can close it
			// when a later step fails.
			Word._Document document = null;

			//Do spelling check
			try
			{
				#region "Open the application"
				try
				{
					OpenApplication();
				}
				catch (Exception ex)
				{
					throw new SpellingException(SpellingErrors.ErrorOpenWordApplication, ex, SpellingError.OpenApplication);
				}
				#endregion

				#region "Open an new empty document"
				try
				{
					document = OpenDocument();
				}
				catch (Exception ex)
				{
					throw new SpellingException(SpellingErrors.ErrorOpenWordDocument, ex, SpellingError.OpenDocument);
				}
				#endregion

				#region "Paste text into the document"
				try
				{
					ImportText(document, text, format);
				}
				catch (Exception ex)
				{
					throw new SpellingException(SpellingErrors.ErrorImportText, ex, SpellingError.ImportText);
				}
				#endregion

				// With no spelling errors the dialog is never shown, but the document is still
				// closed below.
				if (GetErrorsCount(document) == 0)
				{
					result = SpellingResult.CheckPerformed_NoErrors;
				}
				else
				{
					Thread thread = null;

					// Start the dialog helper thread
					if (owner != IntPtr.Zero)
					{
						// The helper thread is started before DoSpellingCheck, because that call
						// blocks until the Word dialog is dismissed. The thread gets the owner
						// handle and the localized dialog class name, and is aborted in the
						// finally block if it is still running.
						thread = DialogHelper.CreateThread();
						thread.Start(DialogHelper.CreateThreadArgs(owner, dialogClassName));
					}

					// This snapshot is compared after the dialog. If the content is identical, for
					// example because every suggestion was ignored, the result is
					// CheckNotPerformed rather than NoErrors.
					string contentText = GetContentText(document);

					try
					{
						#region "Check the spelling of the document"
						try
						{
							DoSpellingCheck(document);
						}
						catch (Exception ex)
						{
							throw new SpellingException(SpellingErrors.ErrorCheckSpelling, ex, SpellingError.CheckSpelling);
						}
						#endregion
					}
					finally
					{
						// Check the thread status and terminate it
						if (thread != null && thread.IsAlive)
						{
							// Stop the thread
							thread.Abort();
						}
					}

					if (GetContentText(document).Equals(contentText))
						result = SpellingResult.CheckNotPerformed;
					else
						result = SpellingResult.CheckPerformed_Changed;

					// The ref text is only overwritten when the content changed, so the caller's
					// original text survives every other outcome.
					if (result == SpellingResult.CheckPerformed_Changed)
					{
						#region "Export the document text"
						try
						{
							text = ExportText(document, format);
						}
						catch (Exception ex)
						{
							throw new SpellingException(SpellingErrors.ErrorExportText, ex, SpellingError.ExportText);
						}
						#endregion
					}
				}

				#region "Close the document"
				try
				{
					CloseDocument(document);
					document = null;
				}
				catch (Exception ex)
				{
					throw new SpellingException(SpellingErrors.ErrorCloseWordDocument, ex, SpellingError.CloseDocument);
				}
				#endregion
				
				// With a shared instance, Word stays open for the next call and is only quit by
				// Dispose.
				if (!this.oneWordInstance) //need to only close the app if we opened it
				{	
					#region "Shut down the application"
					try
					{
						CloseApplication(true);
					}
					catch (Exception ex)
					{
						throw new SpellingException(SpellingErrors.ErrorCloseWordApplication, ex, SpellingError.CloseApplication);
					}
					#endregion
				}
			}
			catch (SpellingException)
			{
                throw;
			}
			catch (Exception ex)
			{
				throw new SpellingException(SpellingErrors.ErrorUnexpected, ex, SpellingError.Unexpected);
			}
			finally
			{
				// A failed step leaves the document open: it is closed here without throwing, and
				// Word is quit unless the instance is shared, so a retry does not leave another
				// document or Word behind.
				if (document != null)
				{
					try
					{
						CloseDocument(document);
					}
					catch (Exception)
					{
					}
				}
				if (!this.oneWordInstance)
					CloseApplication(false);
			}

			return result;
		}

		/// <summary>
		/// Perform a spelling check using the CheckSpelling method. Retries one time if fails.
		/// </summary>
		public SpellingResult CheckSpellingWithRetry(IntPtr owner, ref string text, TextFormat format)
		{
			// Each step wraps the original exception as InnerException, so a COM failure in any
			// step earns exactly one more attempt. OpenApplication then recreates Word if the old
			// instance is gone. A second failure propagates.
			try
			{
				return CheckSpelling(owner, ref text, format);
			}
			catch (Exception ex)
			{
				//if a COM exception occurs, try again (the Word Instance is recreated if it was closed)
				if (ex.InnerException is System.Runtime.InteropServices.COMException)
					return CheckSpelling(owner, ref text, format);
				else
					throw ex;
			}
		}

		/// <summary>
		/// This is shared by every control, so all controls use one lazily created Word instance,
		/// which is kept open between checks.
		/// </summary>
		static SpellingChecker speller = null;
		/// <summary>
		/// Performs a spelling check on the given control. The method will notify the user if an error occurs. If no errors occurs no messages are displayed to the user. 
		/// If the missspelling results in a text change, the control will auto update it's text property with the new text.
		/// </summary>
		/// <param name="control">The control to be spell checked.</param>
		/// <param name="silent">Set to true if the method should be silent and not cause any user interaction</param>
		/// <returns>A SpellingResult indicating whether the check succeeded and whether the text changed.</returns>
		public static SpellingResult CheckSpelling(Control control, TextFormat format, bool silent)
		{
			// Disabled controls and read-only TextBoxes return CheckNotPerformed without touching
			// Word.
			if (!control.Enabled)
				return SpellingResult.CheckNotPerformed;

			//Only check enabled and non-readonly textboxes
			if (control is TextBox && ((TextBox)control).ReadOnly)
				return SpellingResult.CheckNotPerformed;

			if (speller == null)
				speller = new SpellingChecker();

			string text = control.Text;
			SpellingResult result = SpellingResult.CheckPerformed_NoErrors;

			try
			{
				result = speller.CheckSpellingWithRetry(control.FindForm().Handle, ref text, format);
			}
			catch (SpellingException ex)
			{
				// Whether it is logged or shown, a SpellingException always ends as
				// CheckNotPerformed. Other exceptions are only logged and never shown.
				if (silent)
					Log.ClientLog.Error("CheckSpelling failed.", ex);
				else
					MessageBox.Show(
						control, 
						ex.Message, 
						string.Empty, 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Asterisk);
				return SpellingResult.CheckNotPerformed;
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error("CheckSpelling failed.", ex);
				return SpellingResult.CheckNotPerformed;
			}

			switch (result)
			{
				case SpellingResult.CheckPerformed_NoErrors:
					if (!silent)
						DisplaySpellCheckComplete(); //no errors found, notify the user
					break;
				case SpellingResult.CheckPerformed_Changed:
					// This is the only case in which the control's text is written back.
					control.Text = text; // apply modified text
					break;
				case SpellingResult.CheckNotPerformed:
					break;
				default:
					//nothing here in case we add a new SpellinkResult enum value
					break;

			}
			return result;
		}

		/// <summary>
		/// Displays a message when the spell check is complete.
		/// </summary>
		public static void DisplaySpellCheckComplete()
		{
		}

		/// <summary>
		/// Open the Word application
		/// </summary>
		protected virtual void OpenApplication()
		{
			// Reading Version probes whether the cached COM object still refers to a running Word.
			// If the read fails, the instance is discarded and a new one is created.
			if (application == null)
				CreateNewWordApplication();

			try
			{
				if (application != null)
				{
					var version = application.Version; //this will throw if the Word Application has been closed already
				}
			}
			catch (Exception)
			{
				application = null; //the Word Application closed already, null out this, then recreate the app
				CreateNewWordApplication();
			}
		}

		/// <summary>
		/// Creates a new Word Application instance.
		/// </summary>
		private void CreateNewWordApplication()
		{
			if (application == null)
			{
				application = new Word.Application();
				application.Visible = false;
				application.DisplayAlerts = Word.WdAlertLevel.wdAlertsNone;
				application.Options.SuggestSpellingCorrections = true;

				// Alert Dialog Class Name forms and Dialog titles are localized
				// For reference see KB 322627
				dialogClassName = string.Format(CultureInfo.InvariantCulture, dialogClassNameFormat, application.Version);
			}
		}

		/// <summary>
		/// Close the Word application
		/// </summary>
		/// <param name="throwIfFailed">Throws if failed to close the application</param>
		protected virtual void CloseApplication(bool throwIfFailed)
		{
			if (application == null)
				return;

			// Quit discards changes. The finally block nulls the field even when Quit fails, so
			// the next OpenApplication always creates a fresh instance.
			object saveChanges = Word.WdSaveOptions.wdDoNotSaveChanges;
			try
			{
				application.Quit(ref saveChanges, ref optional, ref optional);
			}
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

		/// <summary>
		/// Open a new empty document
		/// </summary>
		/// <returns></returns>
		protected virtual Word._Document OpenDocument()
		{
			object visible = false;
			return application.Documents.Add(ref optional, ref optional, ref optional, ref visible);
		}

		/// <summary>
		/// Close the word document
		/// </summary>
		/// <param name="document">Document to close</param>
		protected virtual void CloseDocument(Word._Document document)
		{
			object saveChanges = Word.WdSaveOptions.wdDoNotSaveChanges;
			// The document is marked as saved and closed with wdDoNotSaveChanges, so closing never
			// prompts.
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

		/// <summary>
		/// Imports text to the specified document
		/// </summary>
		protected virtual void ImportText(Word._Document document, string text, TextFormat format)
		{
			ImportText(document.Content, text, format);
		}

		/// <summary>
		/// Imports text to the specified range
		/// </summary>
		protected virtual void ImportText(Word.Range range, string text, TextFormat format)
		{
			switch (format)
			{
				case TextFormat.Plain:
					range.InsertAfter(text);
					break;
				case TextFormat.Html:
					// HTML is written to a UTF-8 temp file and inserted with InsertFile, so Word
					// parses the markup instead of inserting it as literal text.
					string inputTempPath = GetTempFilePath();
					File.WriteAllText(inputTempPath, text, Encoding.UTF8);                    
					range.InsertFile(inputTempPath, ref optional, ref optional, ref optional, ref optional);
					break;
				case TextFormat.Rtf:
					// RTF is pasted through the clipboard. The previous clipboard contents are
					// captured here and put back in the finally block, and any failure while
					// restoring them is ignored.
					IDataObject oldClipboardData = Clipboard.GetDataObject();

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
					{	//attempt to restore the previously existing clipboard data
						try
						{
							Clipboard.SetDataObject(oldClipboardData, true);
						}
						catch(Exception)
						{
						}
					}
                        break;

				default:
					throw new NotImplementedException(format.ToString());
			}
		}

		/// <summary>
		/// Gets the count of spelling errors for the specified document
		/// </summary>
		protected virtual int GetErrorsCount(Word._Document document)
		{
			return document.SpellingErrors.Count;
		}

		/// <summary>
		/// Gets the document content text
		/// </summary>
		protected virtual string GetContentText(Word._Document document)
		{
			return document.Content.Text;
		}

		/// <summary>
		/// Does the spellchecking
		/// </summary>
		protected virtual void DoSpellingCheck(Word._Document document)
		{
			document.CheckSpelling(ref optional, ref optional, ref optional,
				ref optional, ref optional, ref optional,
				ref optional, ref optional, ref optional,
				ref optional, ref optional, ref optional);
		}

		/// <summary>
		/// Exports text from the specified document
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

			// The document is saved as filtered HTML or RTF into a temp file. Only plain text is
			// returned without a file round trip.
			object inputTempPath = GetTempFilePath();
			object encoding = Microsoft.Office.Core.MsoEncoding.msoEncodingAutoDetect;
			document.SaveAs(ref inputTempPath, ref saveFormat,
				ref optional, ref optional, ref optional,  //LockComments, Password, AddToRecentFiles
				ref optional, ref optional, ref optional,  //WritePassword, ReadOnlyRecommended, EmbedTrueTypeFonts
				ref optional, ref optional, ref optional,  //SaveNativePictureFormat, SaveFormsData, SaveAsAOCELetter
				ref encoding, ref optional, ref optional,  //Encoding, InsertLineBreaks, AllowSubstitutions
				ref optional, ref optional);				//LineEnding, AddBiDiMarks

			// After SaveAs the document refers to the saved file, so a copy is read instead. It is
			// read with Encoding.Default.
			string helperTemporary = GetTempFilePath();
			File.Copy(inputTempPath.ToString(), helperTemporary, true); //Overwrite it
			return File.ReadAllText(helperTemporary, Encoding.Default);
		}

		/// <summary>
		/// Gets a unique temporary filename
		/// </summary>
		/// <returns></returns>
		protected virtual string GetTempFilePath()
		{
			// GetTempFileName creates an empty file. Every path is recorded so that DeleteFiles
			// can remove it.
			string path = Path.GetTempFileName();
			files.Add(path);
			return path;
		}

		/// <summary>
		/// Deletes the temporary files
		/// </summary>
		protected virtual void DeleteFiles()
		{
			// Files that cannot be deleted are skipped silently. The list is never cleared.
			foreach (string path in files)
				if (File.Exists(path))
				{
					try
					{
						File.Delete(path);
					}
					catch
					{
					}
				}
		}

		/// <summary>
		/// Frees up all the resources.
		/// </summary>
		public void Dispose()
		{
			// Word is quit without throwing, then the temp files are removed.
			CloseApplication(false);
			DeleteFiles();

			GC.SuppressFinalize(this);
		}
		#endregion

		#region Fields and Properties

		/// <summary>
		/// Destructor
		/// </summary>
		~SpellingChecker()
		{
			Dispose();
		}

		protected Word._Application application;

		/// <summary>
		/// Temporary file names
		/// </summary>
		private List<string> files = new List<string>();

		/// <summary>
		/// The Dialog classname
		/// </summary>
		protected string dialogClassName;

		#endregion
	}
}
