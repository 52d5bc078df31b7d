/*
 * Wraps one Word interop document for the host through IDocumentExtender: document state, edit
 * areas stored as SelraNia bookmarks found by guid, tables, comments, saving, closing and PDF
 * export. Most work goes to helpers such as DocumentOperationsHelper, BookmarkHelper and the
 * DocVariableFacade that the constructor builds over the same document. The Word application event
 * handlers act only when the event concerns this document, matched by full name, and its COM
 * object still answers; they turn save, close, double-click and selection events into this class's
 * events. Code that moves the selection itself sets the shared
 * ApplicationControlFlags.IgnoreSelectionChange flag, so the selection handler skips those moves,
 * and clears it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Wd = Microsoft.Office.Interop.Word;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Document.Common.Interfaces;
using System.Windows.Forms;
using System.Diagnostics;
using SelraNia.Client.Common;
using SelraNia.Common.Logging;
using SelraNia.Document.Common;
using SelraNia.Document.Common.EventArgs;
using SelraNia.Document.Office.Word.V2007.Helpers;
using SelraNia.Document.Common.Enums;
using SelraNia.Common.Helpers;
using SelraNia.Client.UI.Utils;
using SelraNia.Client.Common.ExitPoints;
using SelraNia.Common.ExitPoints;
using SelraNia.Document.Office.Word.V2007.Variables;
using SelraNia.Common;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.Utilities;

namespace SelraNia.Document.Office.Word.V2007
{
    public partial class DocumentExtender : IDocumentExtender, IDisposable
    {

        #region Constants and Fields

        /// <summary>
        /// Name of the document variable that GetSelraNiaTemplateString reads and
        /// SetSelraNiaTemplateString writes; the value is kept and returned as plain text, never
        /// parsed.
        /// </summary>
        private const string SelraNiaTemplateVariableName = "IsSelraNiaTemplate";
        /// <summary>
        /// Name of the document variable holding the LastSavedUser number as text; see that
        /// property for how a missing or non-numeric value reads.
        /// </summary>
        private const string LastSavedUserVariableName = "LastSavedUser";
        /// <summary>
        /// FileDialog.Show result that ExecuteSaveAsDialog and SaveAs treat as a closed dialog:
        /// Execute is then skipped and SaveAs returns at once without raising any event.
        /// </summary>
        private const int CloseButtonClickResult = -2;
        /// <summary>
        /// FileDialog.Show result treated as Cancel, with the same effect as the close result: no
        /// Execute, and SaveAs returns Word's Saved flag at once.
        /// </summary>
        private const int CancelButtonClickResult = 0;
        /// <summary>
        /// Save compares a thrown COMException's ErrorCode with this value. A match reports the
        /// save as cancelled; any other COM error reports it as not cancelled.
        /// </summary>
        private readonly int ComExceptionCommandFailedErrorCode = unchecked((int)-2146824090);

        /// <summary>
        /// The wrapped document. The constructor sets it once and Dispose sets it to null; from
        /// then on every member that reads it sees null.
        /// </summary>
        private Wd.Document _document;
        /// <summary>
        /// Variable facade over the same document, built in the constructor. The public setter
        /// casts its value to this concrete type, so an IDocVariableFacade of any other class
        /// throws InvalidCastException there.
        /// </summary>
        private DocVariableFacade _docVarFacade;
        /// <summary>
        /// Start of the last selection that the selection-change handler accepted for this
        /// document; stays -1 until one is recorded.
        /// </summary>
        private int _lastSelectedPosition = -1;
        /// <summary>
        /// True while SaveAs runs. The compatibility path of the BeforeSave handler then returns
        /// early, so a save made by the dialog does not start a second SaveAs.
        /// </summary>
        private bool _inSaveAs = false;
        /// <summary>
        /// True only for the length of a SaveSilently call. The compatibility path of the
        /// BeforeSave handler returns before raising BeforeSave for that save.
        /// </summary>
        private bool _inSilentSave = false;

        #endregion

        #region Properties

        /// <summary>
        /// Doc Variable Facade needed for all variables read and write operations.
        /// </summary>
        /// <see cref="IDocVariableFacade"/>
        public IDocVariableFacade DocVariableFacade
        {
            get
            {
                return _docVarFacade;
            }
            set
            {
                // A null value throws before the cast below, so this setter can never clear the
                // facade.
                ExceptionHelper.ThrowIfArgumentNull(value, "DocVariableFacade");
                _docVarFacade = (DocVariableFacade)value;
            }
        }

        /// <summary>
        /// Returns the same interop document every other member works on; getDocumentCOMObject
        /// hands out this same reference typed as object.
        /// </summary>
        public Wd.Document WordDocument
        {
            get { return _document; }
        }

        /// <summary>
        /// A document counts as SelraNia when the variable facade finds its variables.
        /// IsPublishedDocument and the BeforeSave handler both test this before doing anything
        /// else.
        /// </summary>
        public bool IsSelraNiaDocument
        {
            get
            {
                return DocVariableFacade.VariablesExist();
            }
        }

        public bool IsReadOnly
        {
            get { return _document.ReadOnly; }
        }

        /// <summary>
        /// Reads and writes Word's own Saved flag. Setting it to true makes Word treat the document
        /// as unchanged, so Word does not ask to save on close.
        /// </summary>
        public bool IsSaved
        {
            get { return _document.Saved; }
            set { _document.Saved = value; }
        }

        public long LastSavedUser
        {
            get
            {
                // Each read builds a new reader-writer. A missing, empty or non-numeric value
                // reads as 0, and so does any exception while parsing. Example: stored text "42"
                // gives 42, while "abc" gives 0.
                string sMyValue = (new VariableReaderWriter(WordDocument)).ReadVariable(LastSavedUserVariableName);
                long ret;
                try
                {
                    if (!long.TryParse(sMyValue, out ret))
                        ret = 0;
                }
                catch { ret = 0; }

                return ret;
            }
            // Stores the number as its decimal text, which the getter parses back with
            // long.TryParse.
            set
            {
                (new VariableReaderWriter(WordDocument)).AddVariable(LastSavedUserVariableName, value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [text direction RTL].
        /// </summary>
        /// <value><c>true</c> if [text direction RTL]; otherwise, <c>false</c>.</value>
        public bool IsTextDirectionRTL
        {
            // Reads the reading order of the first paragraph of the application's current
            // selection, not of the document as a whole. Any failure is logged and read as false,
            // meaning left to right.
            get
            {
                bool isRtl = false;

                try
                {
                    // Set before the selection is touched; the finally block below clears it again
                    // even when reading the paragraph throws.
                    ApplicationControlFlags.IgnoreSelectionChange = true;
                    isRtl = Globals.WordApplication.Selection.Paragraphs[1].ReadingOrder == Wd.WdReadingOrder.wdReadingOrderRtl;
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Failed to get ReadingOrder from Selection", ex);
                }
                finally
                {
                    ApplicationControlFlags.IgnoreSelectionChange = false;
                }

                return isRtl;
            }
            // Writes right to left or left to right into the first paragraph of the selection.
            // Unlike the getter, it does not set IgnoreSelectionChange, and a failure is logged
            // and swallowed.
            set
            {
                try
                {
                    if (value)
                        Globals.WordApplication.Selection.Paragraphs[1].ReadingOrder = Wd.WdReadingOrder.wdReadingOrderRtl;
                    else Globals.WordApplication.Selection.Paragraphs[1].ReadingOrder = Wd.WdReadingOrder.wdReadingOrderLtr;
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Failed to get ReadingOrder from Selection", ex);
                }
            }
        }

        public bool ShouldMigrate
        {
            // Decided by MigrationHelper for the wrapped document; Migrate performs the conversion
            // that this answer points to.
            get { return MigrationHelper.ShouldMigrate(WordDocument); }
        }

        public bool SelectionContainsEditAreas
        {
            // True when BookmarkHelper finds a SelraNia bookmark in the application's current
            // selection, and false when it returns null.
            get { return BookmarkHelper.GetSelraNiaBookmarkFromSelection(Globals.WordApplication.Selection) != null; }
        }

        public bool WritingMode
        {
            get
            {
                // Writing is allowed only when the document is not read-only and is not an email.
                // Letters and documents of unspecified kind both pass.
                return ((!this.WordDocument.ReadOnly) &&
                    (this.WordDocument.Kind != Wd.WdDocumentKind.wdDocumentEmail));
            }
        }


        public bool CurrentPositionWritable
        {
            get
            {
                // The position is not writable when the selection lies in an existing header or
                // footer, or when the window is in reading layout without editing allowed. Every
                // other case returns true.
                if (Globals.WordApplication.Selection.HeaderFooter != null &&
                    Globals.WordApplication.Selection.HeaderFooter.Exists)
                    return false;

                if (this.WordDocument.ActiveWindow.View.ReadingLayout &&
                    !this.WordDocument.ActiveWindow.View.ReadingLayoutAllowEditing)
                    return false;
                return true;
            }
        }

        public int LastSelectedPosition
        {
            get
            {
                // Recorded only by the selection-change handler and never reset afterwards, so it
                // keeps the last accepted start even after later ignored selections.
                return _lastSelectedPosition;
            }
        }

        public string DocumentHTML
        {
            get
            {
                // The whole content range is converted to HTML by DocumentOperationsHelper on
                // every read; nothing is cached.
                return DocumentOperationsHelper.GetRangeContentAsHtml(
                    WordDocument.Content);
            }
        }

        public string DocumentText
        {
            get
            {
                // Plain text of the whole content range, rebuilt on every read just like
                // DocumentHTML.
                return DocumentOperationsHelper.GetRangeContentAsPlainText(
                    WordDocument.Content);
            }
        }

        /// <summary>
        /// Public so that other code can also mark a save-as sequence as running, which changes how
        /// the BeforeSave handler behaves.
        /// </summary>
        public bool InSaveAs
        {
            get
            {
                return _inSaveAs;
            }
            set
            {
                _inSaveAs = value;
            }
        }

        public Common.Enums.DocumentKind DocumentKind
        {
            get
            {
                // Maps Word's document kind onto the common enum. Any kind other than not
                // specified, email or letter throws NotSupportedException, so a reader of this
                // property must expect that exception.
                switch (WordDocument.Kind)
                {
                    case Wd.WdDocumentKind.wdDocumentNotSpecified:
                        return Common.Enums.DocumentKind.NotSpecified;
                    case Wd.WdDocumentKind.wdDocumentEmail:
                        return Common.Enums.DocumentKind.Email;
                    case Wd.WdDocumentKind.wdDocumentLetter:
                        return Common.Enums.DocumentKind.Letter;
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        public bool IsPublishedDocument
        {
            get
            {
                bool ret = false;
                // A published document is a SelraNia document whose primary doc has an ID greater
                // than 0. Non-SelraNia documents short-circuit before DocData is read.
                if (IsSelraNiaDocument &&
                    DocVariableFacade.DocData.GetMainItem(true).Datasource.PrimaryDoc.DocID > 0)
                    ret = true;

                return ret;
            }
        }


        /// <summary>
        /// When the TrackRevisions property is set to True,
        /// changes are tracked and marked in the document with markup.
        /// When the TrackRevisions property is set to False,
        /// no changes are tracked.
        /// </summary>
        public bool TrackRevisions
        {
            get
            {
                return _document.TrackRevisions;
            }
            set
            {
                _document.TrackRevisions = value;
            }
        }

        /// <summary>
        /// When true the document view is setted to show hiddem text.
        /// </summary>
        public bool ShowHiddenText
        {
            get
            {
                return _document.ActiveWindow.View.ShowHiddenText;
            }
            set
            {
                _document.ActiveWindow.View.ShowHiddenText = value;
            }
        }


        #endregion

        #region Events

        /// <summary>
        /// Occurs when [before close].
        /// </summary>
        public event EventHandler<DocumentCancelEventArgs> BeforeClose;
        /// <summary>
        /// Occurs when [before save].
        /// </summary>
        public event EventHandler<DocumentCancelEventArgs> BeforeSave;

        public event EventHandler<DocumentCancelEventArgs> BeforeSave1;
        public event EventHandler<DocumentEventArgs> AfterSaveAsTemplate;
        public event EventHandler<DocumentEventArgs> AfterSaveAsDoc;

        public event EventHandler<DocumentSelectionChangedEventArgs> SelectionChange;
        public event EventHandler<EventArgs<Exception>> COMInvalidated;
        public event EventHandler<EditAreaEventArgs> EditAreaDoubleClick;

        #endregion


        public DocumentExtender(Wd.Document document)
        {
            ExceptionHelper.ThrowIfArgumentNull(document, "Document");
            _document = document;
            // The facade is built over the same document before anything else uses it. The
            // constructor registers no events; Init does that as a separate step.
            _docVarFacade = new DocVariableFacade(_document);

            // Turn of reading layout if it is on (cause problems in Word 2010)
            if (_document.ActiveWindow.View.ReadingLayout)
                _document.ActiveWindow.View.ReadingLayout = false;
        }


        #region Public Methods

        public void Init()
        {
            // Delegates to RegisterApplicationEvents. Reset and Dispose call
            // UnregisterApplicationEvents, so each Init should be matched by one of them.
            RegisterApplicationEvents();
        }

        public void ActivateDocumentWindow()
        {
            // Selection-change handling is suppressed for the whole method and restored in the
            // outer finally; any error is logged rather than thrown to the caller.
            ApplicationControlFlags.IgnoreSelectionChange = true;

            try
            {
                // The window is activated, then the document, then focus is set, so the later
                // range query runs against this document's window.
                _document.ActiveWindow.Activate();
                _document.Activate();
                _document.ActiveWindow.SetFocus();

                // Before being able to access the document properties 
                // and info the document must be inactive
                // Due to that we fire the document's first cell end row mark.
                Wd.Range range = null;
                object value = null;
                try
                {
                    // Position 1 to 1 is queried for wdWithInTable, and the answer is thrown away.
                    // The range and the returned value are each released in the finally block,
                    // each in its own try, so a failed release does not skip the other one.
                    range = DocumentOperationsHelper.GetRangeByPosition(this, 1, 1);
                    value = range.get_Information(Wd.WdInformation.wdWithInTable);
                }
                finally
                {
                    try
                    {
                        if (range != null)
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(range);
                    }
                    catch { }

                    try
                    {
                        if (value != null)
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(value);
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Coudn't activate window", ex);
            }
            finally
            {
                ApplicationControlFlags.IgnoreSelectionChange = false;
            }
        }

        /// <summary>
        /// Move the cursor to the start of the document.
        /// </summary>
        public void GoToDocumentStart()
        {

            // Position 0 is before the first character, so the cursor ends at the very start of
            // the main text.
            DocumentOperationsHelper.PositionOperations.SetCursorPosition(0);
        }

        // Adds an EditArea from an *.htm or Html format file
        public void AddEditArea(IEditAreaBuilder areaToAdd, bool replaceSelection)
        {
            // The object returned by SuspendedLayout is disposed when this block ends, even after
            // an exception from the insertion below.
            using (Globals.WordExtender.SuspendedLayout())
            {
                try
                {
                    // Set inside the try so that the matching finally always clears it; every
                    // selection move in this method is thereby hidden from the selection-change
                    // handler.
                    ApplicationControlFlags.IgnoreSelectionChange = true;

                    // Back up font
                    string fontName;
                    float fontSize;
                    try
                    {
                        // The selection's font is saved so it can be restored after a formatted
                        // insertion. If reading fails, an empty name marks it as unknown and the
                        // restore step is skipped, which leaves the 11-point size unused.
                        fontName = Globals.WordApplication.Selection.Range.Font.Name;
                        fontSize = Globals.WordApplication.Selection.Range.Font.Size;
                    }
                    catch (Exception)
                    {
                        fontName = string.Empty;
                        fontSize = 11f;
                    }

                    // The cast accepts only EditAreaBuilder instances, as returned by
                    // CreateEditAreaBuilder; any other IEditAreaBuilder throws
                    // InvalidCastException here, and a null builder throws before any insertion.
                    string htmlPath = ((EditAreaBuilder)areaToAdd).AreaFile;

                    if (!replaceSelection)
                    {
                        // A header area always goes to the start of the content; any other area
                        // goes to the position the helper picks for a new item, before that
                        // position is adjusted below.
                        int positionToInsertTo = areaToAdd.IsHeaderEditArea ? this.WordDocument.Content.Start :
                            DocumentOperationsHelper.PositionOperations.GetNewItemPosition(this);

                        // in case of annotation inside an editarea we will move the location to outside
                        positionToInsertTo = DocumentOperationsHelper.PreparePositionForEditArea(
                            this,
                            positionToInsertTo,
                            areaToAdd.IsHeaderEditArea,
                            areaToAdd.IsNoneFormat);

                        string guid = ((EditAreaBuilder)areaToAdd).AreaGuid;
                        // A non-formatted area is inserted as an empty special area carrying the
                        // guid. A formatted one inserts the builder's HTML file at the position.
                        // Both are tagged with the guid that is looked up again below.
                        if (areaToAdd.IsNoneFormat)
                        {
                            DocumentOperationsHelper.InsertArea(this, positionToInsertTo, null, AreaType.NoneFormatItem, guid);
                        }
                        else
                        {
                            DocumentOperationsHelper.InsertFile(this, positionToInsertTo, null, htmlPath, guid);
                        }
                    }
                    else
                    {
                        // With replaceSelection the current selection receives the area instead of
                        // a computed position, and the same guid tagging applies.
                        string guid = ((EditAreaBuilder)areaToAdd).AreaGuid;
                        if (areaToAdd.IsNoneFormat)
                        {
                            DocumentOperationsHelper.InsertSpecialAreaToSelection(this, guid, AreaType.NoneFormatItem);
                        }
                        else
                        {
                            DocumentOperationsHelper.InsertFileToSelection(this, htmlPath, guid);
                        }

                    }

                    //Delete the created html file after insertion
                    System.IO.File.Delete(htmlPath);

                    //Handle the description
                    ReplaceBookmarkWithHtml("descriptionBookmark", ((EditAreaBuilder)areaToAdd).DescriptionHtml);
                    // Each named bookmark that exists anywhere in the document is replaced with
                    // the builder's HTML; a missing bookmark is skipped without error.
                    ReplaceBookmarkWithHtml("updatesBookmark", ((EditAreaBuilder)areaToAdd).UpdatesHtml);


                    // The new area is found again by its guid, and every later step works on this
                    // bookmark.
                    Wd.Bookmark newBookmark = BookmarkHelper.FindBookmarkByGuid(WordDocument, ((EditAreaBuilder)areaToAdd).AreaGuid);
                    DocumentOperationsHelper.AdjustInsertedRange(
                        newBookmark,
                        ((EditAreaBuilder)areaToAdd).ContentRightToLeft,
                        ((EditAreaBuilder)areaToAdd).AreaGuid,
                        areaToAdd.IsNoneFormat);

                    // To avoid error in inserting info field inside bookmark
                    try
                    {
                        newBookmark.Range.NoProofing = 1;
                    }
                    catch { }

                    // An area that begins at position 0 has no character before it, so it is
                    // pushed down before the check below reads the character at Start - 1.
                    if (newBookmark.Start == 0)
                        DocumentOperationsHelper.PushBookmarkDown(this, newBookmark);

                    // Line all text from new lines
                    if (areaToAdd.IsNoneFormat)
                    {
                        // A non-formatted area only moves the cursor two characters past the
                        // bookmark end; the font is not restored. Example: a bookmark ending at
                        // 120 leaves the cursor at 122.
                        DocumentOperationsHelper.PositionOperations.SetCursorPosition(newBookmark.End + 2);
                    }
                    else
                    {
                        // Validate if the edit area is in the start of the document.
                        Globals.WordApplication.Selection.SetRange(newBookmark.Start - 1, newBookmark.Start);
                        // When the character just before the area is not a paragraph mark, the
                        // area is pushed down so that it starts on a line of its own. Example: an
                        // area starting at 50 whose character 49 is a letter gets pushed.
                        if (Globals.WordApplication.Selection.Characters.First.Text != "\r")
                            DocumentOperationsHelper.PushBookmarkDown(this, newBookmark);

                        Globals.WordApplication.Selection.SetRange(newBookmark.Start, newBookmark.Start + 1);
                        // When the area's first character is a paragraph mark, that paragraph gets
                        // the minimum line spacing.
                        if (Globals.WordApplication.Selection.Characters.First.Text == "\r")
                            DocumentOperationsHelper.SetMinLineSpacing(Globals.WordApplication.Selection.ParagraphFormat);

                        // Exit is called on a new EditArea wrapper of the bookmark. The saved font
                        // is then applied to whatever the selection is after Exit.
                        EditArea area = new EditArea(this, newBookmark);
                        area.Exit();

                        // Restore font
                        if (!(fontName == string.Empty))
                        {
                            Globals.WordApplication.Selection.Font.Name = fontName;
                            Globals.WordApplication.Selection.Font.Size = fontSize;
                        }
                    }

                    // One stopwatch times all modules of an exit point together, so the traced
                    // milliseconds are per exit point and not per module.
                    Stopwatch sw = new Stopwatch();

                    #region WordEditAreaChange exit point

                    IList<IExitPointModule<IWordEditAreaChangeCommand>> tmpWordEditAreaChangeModulesList =
                        ExitPointsManager.Instance.LoadModules<IWordEditAreaChangeCommand>();
                    sw.Start();
                    foreach (IExitPointModule<IWordEditAreaChangeCommand> edit_module in tmpWordEditAreaChangeModulesList)
                    {
                        try
                        {
                            // Each loaded module receives the document object, the new area's
                            // range and the underlying data sets. The result is traced. A module
                            // that throws goes to the error handler, and the loop continues with
                            // the next module.
                            IExitPointResult<bool> currResult =
                                edit_module.Instance.onEditAreaChange(
                                this.getDocumentCOMObject(),
                                newBookmark.Range,
                                DocVariableFacade.DocData.getUnderlyingDataSets());

                            ExitPointsAssistant.TraceExitPointResult<IWordEditAreaChangeCommand, bool>(edit_module, currResult);

                            if (currResult != null)
                            {
                                bool result = currResult.Value;
                            }
                        }
                        catch (Exception ex)
                        {
                            ExitPointsAssistant.HadleExitPointError<IWordEditAreaChangeCommand>(edit_module, ex);
                        }

                    }
                    sw.Stop();
                    ExitPointsAssistant.TraceExitPointTiming<IWordEditAreaChangeCommand>(tmpWordEditAreaChangeModulesList, sw.ElapsedMilliseconds);

                    #endregion

                    #region WordEditAreaChange1 exit point

                    // The second exit point runs only after every module of the first has
                    // finished. It repeats the same steps and adds the area guid as a fourth
                    // argument.
                    sw = new Stopwatch();
                    IList<IExitPointModule<IWordEditAreaChange1Command>> tmpWordEditAreaChangeModules1List =
                        ExitPointsManager.Instance.LoadModules<IWordEditAreaChange1Command>();
                    sw.Start(); foreach (IExitPointModule<IWordEditAreaChange1Command> edit_module in tmpWordEditAreaChangeModules1List)
                    {
                        try
                        {
                            IExitPointResult<bool> currResult =
                                edit_module.Instance.onEditAreaChange(
                                this.getDocumentCOMObject(),
                                newBookmark.Range,
                                DocVariableFacade.DocData.getUnderlyingDataSets(),
                                (areaToAdd as EditAreaBuilder).AreaGuid);

                            ExitPointsAssistant.TraceExitPointResult<IWordEditAreaChange1Command, bool>(edit_module, currResult);

                            if (currResult != null)
                            {
                                bool result = currResult.Value;
                            }
                        }
                        catch (Exception ex)
                        {
                            ExitPointsAssistant.HadleExitPointError<IWordEditAreaChange1Command>(edit_module, ex);
                        }
                    }
                    sw.Stop();
                    ExitPointsAssistant.TraceExitPointTiming<IWordEditAreaChange1Command>(tmpWordEditAreaChangeModules1List, sw.ElapsedMilliseconds);

                    #endregion


                    // We don't need undo history when inserting an edit area.
                    DocumentOperationsHelper.UndoRedoOperations.ClearUndoRedoQues(this.WordDocument);
                }
                finally
                {
                    // Runs even when the insertion throws, so that later user selection changes
                    // are handled again.
                    ApplicationControlFlags.IgnoreSelectionChange = false;
                }
            }
        }

        private void ReplaceBookmarkWithHtml(string bookmarkName, string html)
        {
            // Selecting the bookmark and inserting HTML into the selection replaces the bookmark's
            // content. This moves the Word selection, which AddEditArea hides from the selection
            // handler through its flag.
            Wd.Bookmark bookmark = BookmarkHelper.FindBookmarkByName(WordDocument, bookmarkName);
            if (bookmark != null)
            {
                bookmark.Select();
                DocumentOperationsHelper.InsertHtmlToSelection(html);
            }
        }
        /// <summary>
        /// Deletes the EditArea.
        /// </summary>
        /// <param name="editAreaDocGuid">The EditArea's guid .</param>
        public void DeleteEditArea(string editAreaDocGuid)
        {
            // An unknown guid is ignored. A found bookmark is wrapped and removed through
            // EditArea.Delete.
            Wd.Bookmark bookmark =
                BookmarkHelper.FindBookmarkByGuid(WordDocument, editAreaDocGuid);

            if (bookmark == null)
                return;

            EditArea area = new EditArea(this, bookmark);
            area.Delete();
        }

        /// <summary>
        /// Returns a list of all the documents EditArea.
        /// </summary>
        /// <returns>List of EditAreas.</returns>
        public List<IEditArea> GetAllEditAreas()
        {
            // Both item and new-item placeholder bookmarks are returned, because the two flags are
            // combined with a bitwise or.
            return GetAllEditAreas(BookmarkType.Item | BookmarkType.NewItemPlaceholder);
        }

        /// <summary>
        /// Adds EditAreas of a specific BookmarkType to a list.
        /// </summary>
        /// <param name="bmType">The BookmarkType to look for.</param>
        /// <returns>List of EditAreas.</returns>
        public List<IEditArea> GetAllEditAreas(BookmarkType bmType)
        {
            // The bookmarks are walked in the order BookmarkHelper returns them, and that order is
            // kept in the result.
            List<Wd.Bookmark> bookMarkList = BookmarkHelper.GetAllSelraNiaBookmarks(WordDocument);

            List<IEditArea> result = new List<IEditArea>();
            foreach (Wd.Bookmark bm in bookMarkList)
            {
                // A bookmark matches when its type shares any bit with bmType. Example: a
                // placeholder bookmark tested against Item | NewItemPlaceholder gives a nonzero
                // and is kept; tested against Item alone, it gives zero and is skipped.
                if ((BookmarkHelper.GetBookmarkType(bm) & bmType) > 0)
                {
                    // Every call builds new EditArea wrappers, so two calls return different
                    // objects over the same bookmarks.
                    result.Add(new EditArea(this, bm));
                }
            }
            return result;
        }


        /// <summary>
        /// Returns an EditArea according to a Guid.
        /// </summary>
        /// <param name="guid">The GUID to look for.</param>
        /// <returns>IEditArea or null.</returns>
        public IEditArea GetEditAreaByGuid(string guid)
        {
            // An unknown guid returns null instead of throwing; a known guid returns a new wrapper
            // every call.
            Wd.Bookmark bookmark = BookmarkHelper.FindBookmarkByGuid(WordDocument, guid);

            if (bookmark == null)
                return null;
            else
                return new EditArea(this, bookmark);
        }


        /// <summary>
        /// Returns a list of all the editareas guid (internal use).
        /// </summary>
        /// <returns></returns>
        public List<string> GetEditAreaGuids()
        {
            return BookmarkHelper.GetAllSelraNiaBookmarkGuids(WordDocument);
        }

        // A new builder is provided each time, because adding an edit area
        // inserts its content and then deletes the builder's temp file.
        public IEditAreaBuilder CreateEditAreaBuilder()
        {
            return new EditAreaBuilder();
        }

        public string GetName()
        {
            try
            {
                // Any exception while reading the name is swallowed and returns null. SaveAs
                // passes this value straight into Path.Combine.
                return this._document.Name;
            }
            catch
            {
                return null;
            }
        }

        public bool IsFromWeb()
        {
            // Try to access the internet property,
            // if it is possible then return true else false
            try
            {
                // The full name is lowercased and must begin with http. Any exception while
                // reading it returns false.
                return this._document.FullName.ToLower().StartsWith("http") || this._document.FullName.ToLower().StartsWith("https");
            }
            catch
            {
                return false;
            }
        }

        public string GetSaveAsName()
        {
            // A document whose full name is a rooted path keeps that name. Otherwise the primary
            // doc's subject is trimmed, cut to 100 characters and escaped for use as a file name.
            // An empty subject falls back to the full name. Example: a new document with subject "
            // Budget " proposes "Budget".
            string originalSaveAsName = _document.FullName;
            if (System.IO.Path.IsPathRooted(originalSaveAsName))
                return originalSaveAsName;

            string titleFromSettings = DocVariableFacade.DocData.GetMainItem().Datasource.PrimaryDoc.Subject;

            if (string.IsNullOrEmpty(titleFromSettings))
                return originalSaveAsName;

            string fileName = titleFromSettings.Trim();

            // Example: a 130-character subject keeps its first 100 characters. Escaping runs after
            // the cut, so the final length can still change.
            if (fileName.Length > 100)
                fileName = fileName.Substring(0, 100);

            fileName = PathEx.EscapeFileName(fileName);

            return fileName;
        }

        public string GetPath()
        {
            try
            {
                return this._document.Path;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetDocumentFile()
        {
            // Reads the bytes of the file found at the document's full name.
            return BytesHelper.GetFileAsBytes(_document.FullName);
        }

        public void CloneContent(IDocumentExtender destDocument, Dictionary<string, string> guidMapping)
        {
            // The destination is cast with as, so a destination that is not a DocumentExtender
            // reaches the helper as null.
            DocumentOperationsHelper.CloneDocumentContent(this, destDocument as DocumentExtender, guidMapping);
        }

        public void DeleteVSTOCustomProperties()
        {
            MigrationHelper.DeleteVSTOCustomProperties(this._document);
        }

        public bool Save(out bool cancelled)
        {
            try
            {
                // VSTO custom properties are removed before every save. If Save throws a
                // COMException, the return value becomes Word's Saved flag instead of true. Any
                // other exception type propagates.
                MigrationHelper.DeleteVSTOCustomProperties(this.WordDocument);
                this._document.Save();
                cancelled = false;
                return true;
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // Only the command-failed code counts as a cancelled save; every other COM error
                // leaves cancelled false.
                if (ex.ErrorCode == this.ComExceptionCommandFailedErrorCode)
                    cancelled = true;
                else
                    cancelled = false;

                return WordDocument.Saved;
            }
        }
        public bool SaveAs()
        { //Saves a new document with the old document name

            try
            {
                // Set for the whole method and cleared in finally, so the BeforeSave handler sees
                // a SaveAs in progress while the dialog saves.
                this.InSaveAs = true;

                // get the old file name and if it is in the temp folder
                string docTitle = GetName();
                string fileFullPath = System.IO.Path.Combine(GetPath(), docTitle);
                // The document counts as saved before when its name contains a dot, meaning it has
                // an extension. Example: "Report.docx" gives true, while a name with no dot gives
                // false.
                bool wasDocumentSavedAlready = (!string.IsNullOrEmpty(docTitle) && docTitle.Contains("."));

                // in autocompletion, a recommendation for offering the
                // active documents file name is set
                int rc = this.ExecuteSaveAsDialog();
                // A closed or cancelled dialog returns Word's Saved flag and raises no event.
                if ((rc == CloseButtonClickResult) || (rc == CancelButtonClickResult))
                    return this._document.Saved;

                string newTitle = this.GetName();
                // The name and path are read again after the dialog. An unchanged full path means
                // nothing new was saved, so no event is raised.
                string newFileFullPath = System.IO.Path.Combine(GetPath(), newTitle);

                // If user use the dialog without doing anything regard to
                // host system
                if (newFileFullPath == fileFullPath)
                    return this._document.Saved;

                // Raise an event for saving as template
                string newDoctitleExt = System.IO.Path.GetExtension(newTitle);
                // An extension beginning with .dot, such as .dotx, raises AfterSaveAsTemplate
                // whether or not the document had been saved before.
                if (newDoctitleExt.StartsWith(".dot"))
                    RaiseAfterSaveAsTemplate();

                // Raise an event for saving as document
                // only when the document was already saved before
                if (!wasDocumentSavedAlready)
                    return WordDocument.Saved;

                // With the dot removed, an extension beginning with doc, such as docx or docm,
                // raises AfterSaveAsDoc. Example: "A.docx" saved as "B.docx" raises it, but a
                // never-saved document reaching here has already returned above.
                if (newDoctitleExt.Replace(".", "").StartsWith("doc"))
                    RaiseAfterSaveAsDoc();

                return this._document.Saved;
            }
            finally
            {
                this.InSaveAs = false;
            }
        }

        public void SaveSilently(string filename)
        {
            // A null or empty name throws. Every other SaveAs argument is Missing, so Word's
            // defaults apply. The flag is true only during the call and is cleared in finally.
            if (string.IsNullOrEmpty(filename))
                throw new ArgumentNullException("filename");

            _inSilentSave = true;

            try
            {
                object saveFormat = System.Type.Missing;
                object name = filename;
                this._document.SaveAs(ref name, ref saveFormat, ref saveFormat,
                    ref saveFormat, ref saveFormat, ref saveFormat, ref saveFormat,
                    ref saveFormat, ref saveFormat, ref saveFormat, ref saveFormat,
                    ref saveFormat, ref saveFormat, ref saveFormat, ref saveFormat,
                    ref saveFormat);
            }
            finally
            {
                _inSilentSave = false;
            }

        }

        public int ExecuteSaveAsDialog()
        {
            // Word's own Save As dialog, prefilled with the name from GetSaveAsName.
            Microsoft.Office.Core.FileDialog DocFileDlg =
                Globals.WordApplication.get_FileDialog(
                Microsoft.Office.Core.MsoFileDialogType.msoFileDialogSaveAs);

            // in autocompletion, a recommendation for offering the
            // active documents file name is set
            DocFileDlg.InitialFileName = this.GetSaveAsName();

            // before the execution loop, show  the save as diaog - as vsto
            // release 4.0 did
            int result;

            // The dialog is shown again after every exception from Show or Execute. The loop ends
            // when the save succeeds or the user closes or cancels the dialog.
            while (true)
            {
                try
                {
                    // Show returns the button result and Execute performs the save, unless the
                    // dialog was closed or cancelled. The value of Show is what SaveAs compares
                    // with the close and cancel results.
                    result = DocFileDlg.Show();
                    if ((result != CloseButtonClickResult) && (result != CancelButtonClickResult))
                        DocFileDlg.Execute();
                    break;
                }
                catch (Exception ex)
                {
                    // Method DocFileDlg.Execute() can throw this general error
                    // during Saving as process.
                    // Lets keep going forward.
                    UIExceptionHandlerOptions options = new UIExceptionHandlerOptions();
                    options.SupressCOMExceptions = false;
                    UIExceptionHandler.HandleException(ex, options);
                    continue;
                }
            }
            // The only way out of the loop is break, so the value returned is always the last Show
            // result.
            return result;
        }

        public void MarkNormalTemplateRead()
        {
            // Marking the Normal template as saved makes Word treat it as unchanged, so no prompt
            // about it appears.
            Globals.WordApplication.NormalTemplate.Saved = true;
        }


        public void Close()
        {
            //Need to make sure that there is no pop up form the normal.dot
            Globals.WordApplication.NormalTemplate.Saved = true;


            // wdDoNotSaveChanges discards unsaved changes without a prompt, both when quitting
            // Word and when closing only this document.
            object cancel = Wd.WdSaveOptions.wdDoNotSaveChanges;
            // If this is the only open document, quit Word;
            // otherwise close only this document.

            if (Globals.WordApplication.Documents.Count == 1)
            {
                // With one document open, Word itself quits, which also ends this document.
                Globals.WordApplication.Quit(ref cancel, ref Globals.Missing, ref Globals.Missing);
            }
            else
            {
                this._document.Close(ref cancel,
                    ref Globals.Missing, ref Globals.Missing);
            }
        }

        public void ReplaceGuid(string currentGuid, string newGuid)
        {
            // Delegated to BookmarkHelper for every bookmark tied to currentGuid in this document.
            BookmarkHelper.ReplaceGuid(this.WordDocument, currentGuid, newGuid);
        }

        public List<IAnalyzeRepairCommand> GetAnalyzeRepairCommands()
        {
            // Returns a new empty list on every call; this document type supplies no
            // analyze-repair commands.
            return new List<IAnalyzeRepairCommand>();
        }

        /// <summary>
        /// Gets the selected text as HTML.
        /// </summary>
        public string GetSelectedHTML()
        {
            return SelectionHelper.GetSelectedTextAsHTML(Globals.WordApplication.Selection);
        }

        /// <summary>
        /// Inserts html to the current selection.
        /// </summary>
        /// <param name="html">The html to insert.</param>
        public void InsertHtmlToSelection(string html)
        {
            DocumentOperationsHelper.InsertHtmlToSelection(html);
        }

        /// <summary>
        /// Deletes the text of the current selection.
        /// </summary>
        public void DeleteSelection()
        {
            SelectionHelper.DeleteSelection(
                Globals.WordApplication.Selection);
        }


        /// <summary>
        /// Shifts the cursor to the start of the selection.
        /// </summary>
        public void SetCursorBeforeSelection()
        {
            DocumentOperationsHelper.PositionOperations.SetCursorPosition(
                Globals.WordApplication.Selection.Start);
        }

        public void SetCursorPosition(int position)
        {
            DocumentOperationsHelper.PositionOperations.SetCursorPosition(position);
        }


        public void RemoveSelraNia()
        {
            //Delete all the SelraNia bookmarks
            List<Wd.Bookmark> bookmarkList = BookmarkHelper.GetAllSelraNiaBookmarks(_document);

            // With no SelraNia bookmarks there is nothing to convert. Otherwise each area is
            // turned into plain text, which removes its bookmark.
            if (bookmarkList == null ||
                bookmarkList.Count == 0)
                return;
            // The bookmark list is captured before the loop, so converting one area does not
            // change the list being walked.
            foreach (Wd.Bookmark bookmark in bookmarkList)
            {
                EditArea area = new EditArea(this, bookmark);
                area.ConvertToText();
            }
        }

        private bool ValidateCOM()
        {
            try
            {
                // Reading FullName acts as a probe. A COMException means the document object no
                // longer answers; it is logged and raised as COMInvalidated, and false is
                // returned. Other exception types propagate to the caller.
                string fullName = _document.FullName;
                return true;
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                Log.ClientLog.Debug("Document COM object invalidated");
                this.RaiseCOMInvalidated(ex);
                return false;
            }
        }

        [Obsolete]
        public object getDocumentCOMObject()
        {
            // Returns the raw document typed as object; AddEditArea still passes this value to
            // exit point modules.
            return _document;
        }

        [Obsolete]
        public object makeSelraNiaRange(string guid, int rangeStart, int rangeEnd)
        {
            object rStart = rangeStart;
            object rEnd = rangeEnd;

            // The two character positions are boxed for the interop Range call. An item bookmark
            // carrying the guid is created over that range, and whatever CreateBookmark returns is
            // handed back as object.
            Wd.Range range = _document.Range(ref rStart, ref rEnd);

            return BookmarkHelper.CreateBookmark(_document, guid, range, BookmarkType.Item);
        }

        /// <summary>
        /// Inserts special area to current selection
        /// </summary>
        public void InsertSpecialAreaToSelection(string areaGuid, AreaType type)
        {
            DocumentOperationsHelper.InsertSpecialAreaToSelection(this, areaGuid, type);
        }



        public void InsertSpecialArea(string guid, int index, int? endIndex, AreaType type)
        {
            // Inserts a special area from index to the optional end, then clears the undo and redo
            // history so the insertion cannot be undone.
            DocumentOperationsHelper.InsertArea(this, index, endIndex, type, guid);
            // We don't need undo history when inserting an special area.
            DocumentOperationsHelper.UndoRedoOperations.ClearUndoRedoQues(this._document);
        }

        public int GetSelectionStartPosition()
        {
            // Read from the application's current selection, not from a range kept by this class.
            return Globals.WordApplication.Selection.Range.Start;
        }

        public int GetSelectionEndPosition()
        {
            return Globals.WordApplication.Selection.Range.End;
        }

        public bool DeleteArea(string guid, AreaType type)
        {
            // A null or empty guid throws. An unknown guid returns false, and a found bookmark is
            // removed together with its content before true is returned.
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(guid, "guid");
            Wd.Bookmark bookmark = BookmarkHelper.FindBookmarkByGuid(WordDocument, guid);

            if (bookmark != null)
            {
                BookmarkHelper.DeleteBookmarkWithContent(WordDocument, bookmark);
                return true;
            }
            return false;
        }

        public void TurnOffAutoSave()
        {
            if (_document != null)
            {
                // A save interval of 0 turns off Word's automatic recovery saves. Options belong
                // to the application, so this affects every open document, not only this one.
                _document.Application.Options.SaveInterval = 0;
            }
        }
        public void Migrate()
        {
            // Joined tables are split first. Then each CDoc node becomes an item bookmark with the
            // node's guid, and finally every CDoc node is deleted. The node list is fetched again
            // after splitting, because the split changes the document.
            Migrate_SeparateJoinedTables();

            foreach (Wd.XMLNode node in MigrationHelper.GetAllCDocNodes(WordDocument))
            {
                string guid = MigrationHelper.GetGuidFromNode(node);
                Wd.Range range = node.Range;

                // A node containing tables gets a bookmark over its first table only. Example: a
                // node holding two tables is bookmarked over the first table's range.
                if (node.Range.Tables.Count > 0)
                    range = node.Range.Tables[1].Range;

                BookmarkHelper.CreateBookmark(WordDocument, guid, range, BookmarkType.Item);
            }

            MigrationHelper.DeleteAllCDocNodes(WordDocument);
        }

        private void Migrate_SeparateJoinedTables()
        {
            foreach (Wd.XMLNode node in MigrationHelper.GetAllCDocNodes(WordDocument))
            {
                if (node.Range.Tables.Count > 0)
                {
                    // For each node that contains a table, its first table is selected and
                    // SplitTable is called on the selection. A failure is logged as a warning and
                    // the next node is tried.
                    Wd.Range range = node.Range.Tables[1].Range;
                    try
                    {
                        range.Select();

                        Globals.WordApplication.Selection.SplitTable();
                    }
                    catch (Exception ex)
                    {
                        Log.ClientLog.Warn(ex.Message, ex);
                        continue;
                    }

                }
            }
        }

        public List<string> GetGuidsForMigration()
        {
            List<string> ret = new List<string>();
            // Collects the guid of each CDoc node in the order MigrationHelper returns the nodes;
            // duplicate guids are kept.
            foreach (Wd.XMLNode node in MigrationHelper.GetAllCDocNodes(WordDocument))
            {
                string guid = MigrationHelper.GetGuidFromNode(node);
                ret.Add(guid);
            }
            return ret;
        }

        /// <summary>
        /// Prepare debug information to be displayed 
        /// </summary>
        /// <returns></returns>
        public string GetDebugInformation()
        {
            Wd.XMLNodes nodes = XmlHelper.FindCDocDataSetNodes(WordDocument);
            // RTF text is built line by line: a bold label, a colon, the value and an RTF line
            // break. Example: a document with 3 fields adds a bold "Fields #" followed by ": 3"
            // and a line break.
            string format = @"\b {0} \b0: {1}\line";
            return @"\ul\b 2007 Document Extender Debug Information\b0\ul0\line" +
                String.Format(format, "Is AB Template", this.GetSelraNiaTemplateString()) +
                String.Format(format, "Variables #:", VariableReaderWriter.GetVariablesWithRetry(WordDocument).Count) +
                String.Format(format, "XMLNodes #:", WordDocument.XMLNodes.Count) +
                String.Format(format, "CDoc XMLNodes #:", nodes == null ? 0 : nodes.Count) +
                String.Format(format, "Bookmarks #", BookmarkHelper.GetBookmarksSafe(WordDocument).Count) +
                String.Format(format, "Fields #", WordDocument.Fields.Count) +
                String.Format(format, "Is Saved", WordDocument.Saved) +
                String.Format(format, "Protection type", WordDocument.ProtectionType.ToString());
        }

        /// <summary>
        /// Gets the names of all variables placed on document
        /// </summary>
        /// <returns>List of names</returns>
        public List<string> GetVariableNames()
        {
            List<string> ret = new List<string>();
            // Variables are read through the retrying helper, and names are added in the
            // collection's order.
            foreach (Wd.Variable variable in VariableReaderWriter.GetVariablesWithRetry(WordDocument))
            {
                ret.Add(variable.Name);
            }
            return ret;
        }


        /// <summary>
        /// Prepares debug information to display on text box
        /// </summary>
        public string GetSelectionDebugInformation()
        {
            StringBuilder sb = new StringBuilder();
            // Every public property of the Selection interface is read from the application's
            // selection by reflection. Variables is replaced by a pointer to another tab. Any
            // property that throws, including one whose value is null, is reported as not fetched.
            foreach (System.Reflection.PropertyInfo info in typeof(Wd.Selection).GetProperties())
            {
                if (info.Name == "Variables")
                {
                    sb.Append("Variables = see on Variables tab");
                    sb.AppendLine();
                    continue;
                }
                try
                {
                    object value = info.GetValue(Globals.WordApplication.Selection, null);
                    string strValue = value.ToString();
                    // Each value is shown as at most 100 characters of its text, with line breaks
                    // turned into spaces. Example: a 250-character value shows only its first 100
                    // characters.
                    sb.AppendFormat("{0} = {1}", info.Name, strValue.Substring(0, Math.Min(100, strValue.Length)).Replace(Environment.NewLine, " "));
                    //trying to read item count of collection
                    try
                    {
                        int count = -1;
                        // Only the listed collection types get a count; for any other value count
                        // stays -1.
                        if (value is Wd.Tables)
                            count = (value as Wd.Tables).Count;
                        else if (value is Wd.Cells)
                            count = (value as Wd.Cells).Count;
                        else if (value is Wd.Bookmarks)
                            count = (value as Wd.Bookmarks).Count;
                        else if (value is Wd.Characters)
                            count = (value as Wd.Characters).Count;
                        else if (value is Wd.Columns)
                            count = (value as Wd.Columns).Count;
                        else if (value is Wd.Comments)
                            count = (value as Wd.Comments).Count;
                        else if (value is Wd.Fields)
                            count = (value as Wd.Fields).Count;
                        else if (value is Wd.Paragraphs)
                            count = (value as Wd.Paragraphs).Count;
                        else if (value is Wd.XMLNodes)
                            count = (value as Wd.XMLNodes).Count;

                        // A count line is added only when one of the known collections matched; a
                        // failure while counting is ignored.
                        if (count > -1)
                        {
                            sb.AppendLine();
                            sb.AppendFormat("{0}.Count = {1}", info.Name, count);
                        }
                    }
                    catch (Exception)
                    {
                    } /*not important*/
                }
                catch (Exception)
                {
                    sb.AppendFormat("{0} = {1}", info.Name, "Could not fetch property");
                }
                sb.AppendLine();
            }

            return sb.ToString();
        }


        /// <summary>
        /// Extends the debug wizard for migraiton purposes
        /// </summary>
        /// <returns></returns>
        public string GetMoreDebugInfo()
        {
            // The selection's Word Open XML is returned only when the selection has text; empty or
            // null text returns a fixed message instead.
            if (!string.IsNullOrEmpty(Globals.WordApplication.Selection.Text))
                return Globals.WordApplication.Selection.WordOpenXML;
            return "No text in selection";
        }

        /// <summary>
        /// Protects document(current document)
        /// </summary>
        public void Protect()
        {
            DocumentProtectionHelper.ProtectDocument(this);
        }

        public void RemoveSmartTags()
        {
            // Setting EmbedSmartTags to false stops Word from saving smart tags with the document.
            _document.EmbedSmartTags = false;
        }

        /// <summary>
        /// Unprotects docuemnt
        /// </summary>
        public void Unprotect()
        {
            DocumentProtectionHelper.UnprotectDocument(this);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Raises the event BeforeClose.
        /// </summary>
        private bool RaiseBeforeClose()
        {
            // Handlers set Cancel on a new args object, and that flag is returned. With no
            // handlers the close goes on, and false is returned.
            if (BeforeClose != null)
            {
                DocumentCancelEventArgs args = new DocumentCancelEventArgs(this);
                this.BeforeClose(this, args);
                return args.Cancel;
            }

            return false;
        }
        /// <summary>
        /// The compatibility path of the BeforeSave handler raises this; the newer path uses
        /// RaiseBeforeSave1.
        /// </summary>
        [Obsolete("Exists only for backward compatibility, use RaiseBeforeSave1 instead")]
        /// <summary>
        /// Raises the event BeforeSave.
        /// </summary>
        private bool RaiseBeforeSave()
        {
            if (BeforeSave != null)
            {
                DocumentCancelEventArgs args = new DocumentCancelEventArgs(this);
                this.BeforeSave(this, args);
                return args.Cancel;
            }

            return false;
        }

        private bool RaiseBeforeSave1(bool isSaveAs)
        {
            if (BeforeSave1 != null)
            {
                DocumentCancelEventArgs args = new DocumentCancelEventArgs(this);
                // Cancel starts equal to isSaveAs. A save through the Save As dialog is cancelled
                // unless a handler sets Cancel back to false, while a regular save goes on unless
                // a handler cancels it. With no handlers, false is returned in both cases.
                args.Cancel = isSaveAs;
                this.BeforeSave1(this, args);
                return args.Cancel;
            }

            return false;
        }

        private void RaiseAfterSaveAsTemplate()
        {
            // Raised by SaveAs once the dialog has saved under a new name with a template
            // extension.
            if (AfterSaveAsTemplate != null)
                this.AfterSaveAsTemplate(this, new DocumentEventArgs(this));
        }

        private void RaiseAfterSaveAsDoc()
        {
            // Raised by SaveAs once a document that was saved before has been saved under a new
            // name with a doc extension.
            if (AfterSaveAsDoc != null)
                this.AfterSaveAsDoc(this, new DocumentEventArgs(this));
        }

        /// <summary>
        /// Raises the SelectionChange event.
        /// </summary>
        private void RaiseSelectionChange(IEditArea selection)
        {
            if (SelectionChange != null)
            {
                // raise the event if there are any registered event handlers
                EventHandler<DocumentSelectionChangedEventArgs> selectionChange =
                    SelectionChange;
                // The local copy is checked, so the call cannot hit a handler list that was
                // emptied after the field check.
                if (selectionChange != null)
                {
                    DocumentSelectionChangedEventArgs args =
                        new DocumentSelectionChangedEventArgs(this,
                        selection);
                    selectionChange(this, args);
                }
            }
        }

        /// <summary>
        /// Raises the COMInvalidated event.
        /// </summary>
        private void RaiseCOMInvalidated(Exception ex)
        {
            if (COMInvalidated != null)
            {
                // raise the event if there are any registered event handlers
                EventHandler<EventArgs<Exception>> comInvalidated =
                                    COMInvalidated;
                // Same copy-then-check pattern as RaiseSelectionChange; ValidateCOM raises this
                // when the document stops answering.
                if (comInvalidated != null)
                {
                    comInvalidated(this, new EventArgs<Exception>(ex));
                }
            }
        }

        /// <summary>
        /// Raises the EditAreaDoubleClick event.
        /// </summary>
        private void RaiseEditAreaDoubleClick(IEditArea editArea)
        {
            if (EditAreaDoubleClick != null)
            {
                // raise the event if there are any registered event handlers
                EventHandler<EditAreaEventArgs> editAreaDoubleClick =
                    EditAreaDoubleClick;
                // Same copy-then-check pattern; the double-click handler sets Word's Cancel after
                // this returns.
                if (editAreaDoubleClick != null)
                {
                    EditAreaEventArgs args = new EditAreaEventArgs(this,
                    editArea);

                    editAreaDoubleClick(this, args);
                }
            }
        }

        private void WordApplication_DocumentBeforeSave(Wd.Document doc, ref bool SaveAsUI, ref bool Cancel)
        {
            try
            {
                // The guards run cheapest-to-most-relevant. Non-SelraNia documents, other
                // documents and dead COM objects are all left to Word's default save.
                if (!IsSelraNiaDocument) return;
                if (!IsActiveDocument(doc)) return;
                if (!ValidateCOM()) return;

                // When the 6.1 compatibility flag is off, changed items are first serialized into
                // document variables. Then the save may be handed to the host's BeforeSave1
                // handlers.
                if (!Globals.Version6_1Compatibility)
                {
                    int nowSerializedItems = DocVariableFacade.SerializeChangedItems();

                    // Now theoreticaly -- if there is any changes in any of our docvariables they should
                    // already been serialized (in itemchanged events).
                    // so this piece of code is useful for:
                    // 1. When the callbacks are missing
                    // 2. When user do some thing custom code...
                    if (nowSerializedItems > 0)
                    {
                        Log.GetLog().Warn(string.Format(
                            "No items should have changes at the BeforeSave event! {0} item(s) had to be saved.",
                            nowSerializedItems));
                    }

                    // Handlers are asked only when the host setting dismisses regular saves and
                    // either the Save As dialog is showing or the document is published. Example:
                    // a published document saved with a plain save raises BeforeSave1 with Cancel
                    // starting false. A cancel also turns off autosave for the whole application.
                    if ((SaveAsUI || this.IsPublishedDocument) && ClientProxy.Instance.ABSettings.Document.DocsDismissRegularSave)
                    {
                        Cancel = RaiseBeforeSave1(SaveAsUI);
                        if (Cancel)
                            doc.Application.Options.SaveInterval = 0;
                    }
                }
                else
                {
                    // Compatibility path: a silent save passes through with no event. Otherwise
                    // BeforeSave handlers may cancel Word's save.
                    if (_inSilentSave) return;
                    Cancel = RaiseBeforeSave();

                    // if this is a Save As event, leave the
                    // IDocumentServices.SaveAs method to handle
                    // the rest of this sequence
                    if (InSaveAs) return;

                    // Example: a user picks Save As on a SelraNia document while no SaveAs call is
                    // running. Word's save and its own dialog are cancelled, and SaveAs shows the
                    // file dialog and raises the after-save events instead.
                    if (!Cancel && SaveAsUI)
                    {
                        Cancel = true;
                        SaveAsUI = false;
                        SaveAs();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions never reach Word; they are logged, and Word goes on with whatever
                // Cancel holds at that point.
                Log.ClientLog.Error("Error in WordApplication_DocumentBeforeSave event", ex);
            }
        }

        private void WordApplication_DocumentBeforeClose(Wd.Document doc, ref bool Cancel)
        {
            try
            {
                // ValidateCOM runs first, so a dead document is reported before IsActiveDocument
                // reads the full names. Close handlers can cancel Word's close.
                if (ValidateCOM() && IsActiveDocument(doc))
                {
                    Cancel = RaiseBeforeClose();
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error in WordApplication_DocumentBeforeClose event", ex);
            }
        }

        private void WordApplication_WindowSelectionChange(Wd.Selection Sel)
        {
            try
            {
                // Selection moves made by this class's own code are ignored while the shared flag
                // is set.
                if (ApplicationControlFlags.IgnoreSelectionChange) return;
                if (ValidateCOM() && IsActiveDocument(Sel.Document))
                {
                    // In reading layout without editing, selection changes are neither recorded
                    // nor reported.
                    if (this.WordDocument.ActiveWindow.View.ReadingLayout &&
                        !this.WordDocument.ActiveWindow.View.ReadingLayoutAllowEditing)
                        return;

                    // The start is recorded before any expansion, so LastSelectedPosition holds
                    // the position the user chose, not the expanded one.
                    _lastSelectedPosition = Sel.Start;
                    // A selection with any bookmark in it is expanded by SelectionHelper first.
                    // SelectionChange is raised only when an edit area is found.
                    if (Sel.Bookmarks.Count > 0)
                    {
                        SelectionHelper.ExpandSelection(Sel);
                    }

                    EditArea area = SelectionHelper.GetSelectedEditArea(this, Sel);
                    if (area != null)
                    {
                        this.RaiseSelectionChange(area);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error in WordApplication_WindowSelectionChange event", ex);
            }
        }

        private void WordApplication_WindowBeforeDoubleClick(Wd.Selection Sel, ref bool Cancel)
        {
            try
            {
                // raise the event if there are any registered event handlers
                if (ValidateCOM() && IsActiveDocument(Sel.Document))
                {
                    // Double-clicks in reading layout are left to Word whether or not editing is
                    // allowed there.
                    if (this.WordDocument.ActiveWindow.View.ReadingLayout)
                        return;

                    // only raise the event if it is an edit area.
                    EditArea editArea = SelectionHelper.GetSelectedEditArea(this, Sel);
                    // On an edit area the host's event is raised and Cancel is set, so Word's own
                    // double-click action does not run. Elsewhere Word handles the double-click as
                    // usual.
                    if (editArea != null)
                    {
                        RaiseEditAreaDoubleClick(editArea);
                        Cancel = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error in WordApplication_WindowBeforeDoubleClick event", ex);
            }
        }

        public static bool IsSelraNiaReady(Wd.Document document)
        {
            // Only the email kind is refused; every other kind, including unspecified, counts as
            // ready.
            if (document.Kind == Wd.WdDocumentKind.wdDocumentEmail)
                return false;

            return true;
        }

        private bool IsActiveDocument(Wd.Document doc)
        {
            // Off Globals there is a static property which will let us know weather the doc exists or not
            if (!Globals.WordExtender.ActiveDocumentExist)
                return false;

            // compare full name of document to avoid QCD60823 - event fired up twice on saveas
            return (doc.FullName == _document.FullName);
        }


        #endregion


        #region IDispose Members

        void IDisposable.Dispose()
        {
            // Marks the Normal template saved, unregisters the application events through Reset,
            // then drops the document and facade references.
            Globals.WordApplication.NormalTemplate.Saved = true;
            Reset();
            _document = null;
            _docVarFacade = null;
        }

        /// <summary>
        /// Resets members this instance.
        /// </summary>
        public void Reset()
        {
            // Unregisters the application events only; unlike Dispose, it keeps the document and
            // facade references.
            UnregisterApplicationEvents();
        }

        #endregion


        public string GetSelraNiaTemplateString()
        {
            // Returns the stored text without parsing; GetDebugInformation shows this same value
            // as the template flag.
            return (new VariableReaderWriter(WordDocument)).ReadVariable(SelraNiaTemplateVariableName);
        }

        public void SetSelraNiaTemplateString(string value)
        {
            (new VariableReaderWriter(WordDocument)).AddVariable(SelraNiaTemplateVariableName, value);
        }

        public void ClearUndoRedoQueues()
        {
            try
            {
                // Unlike AddEditArea and InsertSpecialArea, a failure here is logged and swallowed
                // instead of thrown.
                DocumentOperationsHelper.UndoRedoOperations.ClearUndoRedoQues(this._document);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed clearing undo redo queue! ", ex);
            }
        }

        public void InsertFileToSelection(string filename)
        {
            int start, end;
            // Discards the start and end positions reported by the overload below.
            this.InsertFileToSelection(filename, out start, out end);
        }
        public void InsertFileToSelection(string filename, out int startPosition,
            out int endPosition)
        {
            if (string.IsNullOrEmpty(filename))
                throw new ArgumentNullException("filename");

            // Both positions are read from the selection start, one before InsertFile and one
            // after; a null or empty filename throws before anything is inserted.
            startPosition = Globals.WordApplication.Selection.Start;

            Globals.WordApplication.Selection.InsertFile(filename, ref Globals.Missing,
                ref Globals.Missing, ref Globals.Missing, ref Globals.Missing);

            endPosition = Globals.WordApplication.Selection.Start;
        }

        public int GetTableCount()
        {
            return WordDocument.Tables.Count;
        }

        public ITableWrapper GetTable(int index)
        {
            // The index is zero-based while Word's Tables collection is one-based, hence the + 1.
            // Example: GetTable(0) wraps Tables[1].
            return new TableWrapper(WordDocument.Tables[index + 1]);
        }

        public List<ITableWrapper> GetTablesInSelection()
        {
            // The application's selection is reached through this document's Application object,
            // and every table in it is wrapped.
            var selection = WordDocument.Application.Selection;
            return WrapTables(selection.Tables);
        }

        public List<IRowWrapper> GetRowsInSelection()
        {
            var ret = new List<IRowWrapper>();
            Microsoft.Office.Interop.Word.Selection selection = WordDocument.Application.Selection;
            Microsoft.Office.Interop.Word.Rows selRows = null;
            try
            {
                // Any failure reading Rows is swallowed and returns an empty list; otherwise each
                // row is wrapped in order.
                selRows = selection.Rows;
            }
            catch (Exception)
            { }
            if (selRows != null)
            {
                // Word collections are one-based, so the loop runs from 1 to Count inclusive.
                for (int i = 1; i <= selRows.Count; i++)
                {
                    ret.Add(new RowWrapper(selRows[i]));
                }
            }
            return ret;
        }

        public List<ITableWrapper> GetTablesInRange(int startPosition, int endPosition)
        {
            var range = DocumentOperationsHelper.GetRangeByPosition(this, startPosition, endPosition);
            // Returns null when the range has no Tables collection; otherwise one wrapper per
            // table, which may be an empty list.
            if (range.Tables == null)
                return null;
            return WrapTables(range.Tables);
        }

        public List<ICellWrapper> GetCellsInRange(int startPosition, int endPosition)
        {
            var range = DocumentOperationsHelper.GetRangeByPosition(this, startPosition, endPosition);
            var rnW = new RangeWrapper(range);
            // Returns null, not an empty list, when the range holds no table or no cell.
            if (rnW.TableCount == 0 || rnW.CellCount == 0)
                return null;

            return WrapCells(range.Cells);
        }

        public bool IsSelraNiaBookmark(string bookmarkName)
        {
            return BookmarkHelper.IsSelraNiaBookmark(bookmarkName);
        }

        public IRangeWrapper GetRange(int startPosition, int endPosition)
        {
            // The positions are boxed because the interop Range method takes them by ref as
            // objects.
            object start = startPosition;
            object end = endPosition;

            return new RangeWrapper(WordDocument.Range(ref start, ref end));
        }

        private List<ITableWrapper> WrapTables(Wd.Tables tables)
        {
            // A null collection throws ArgumentNullException; otherwise items 1 to Count are
            // wrapped in collection order.
            if (tables == null)
                throw new ArgumentNullException("tables");

            var ret = new List<ITableWrapper>();
            for (int i = 1; i <= tables.Count; i++)
            {
                var tableWrapper = new TableWrapper(tables[i]);
                ret.Add(tableWrapper);
            }
            return ret;
        }

        private List<ICellWrapper> WrapCells(Wd.Cells cells)
        {
            // Same one-based loop as WrapTables, and a null collection throws the same way.
            if (cells == null)
                throw new ArgumentNullException("cells");

            var ret = new List<ICellWrapper>();
            for (int i = 1; i <= cells.Count; i++)
            {
                var cell = new CellWrapper(cells[i]);
                ret.Add(cell);
            }
            return ret;
        }

        /// <summary>
        /// Inside annotation move that is not rigth to left inside an rigth to left
        /// editarea to outside of the edit area.
        /// </summary>
        public int PreparePositionForEditArea(int position, bool forcePosition, bool isNoneFormat)
        {
            // Uses the same helper AddEditArea calls before inserting at a computed position.
            return DocumentOperationsHelper.PreparePositionForEditArea(this, position, forcePosition, isNoneFormat);
        }

        public void FixRangeAlignment(IRangeWrapper range, TableDirection dir)
        {
            // The wrapper is cast to RangeWrapper. Only LTR passes true, so every other direction
            // value is handled as right to left.
            DocumentOperationsHelper.FixRangeAlignment(((RangeWrapper)range).Range, dir == TableDirection.LTR);
        }

        public ISelectionWrapper GetSelection()
        {
            return new SelectionWrapper(Globals.WordApplication.Selection);

        }

        public int GetCommentCount()
        {
            return WordDocument.Comments.Count;
        }

        public ICommentWrapper GetComment(int index)
        {
            // Zero-based index mapped onto Word's one-based Comments collection. Example:
            // GetComment(0) wraps Comments[1].
            return new CommentWrapper(WordDocument.Comments[index + 1]);
        }

        public int DeleteUnknownBookmarks(string prefix)
        {
            int ret = 0;
            // A copy of the document's Bookmarks collection is enumerated, so deleting from it
            // skips none. Each failure is logged and skipped, so one bad bookmark never stops the
            // rest.
            foreach (Microsoft.Office.Interop.Word.Bookmark bookmark in _document.Bookmarks.Cast<Wd.Bookmark>().ToList())
            {
                // Used in the warning when reading the name itself fails.
                string name = "Unknown";
                try
                {
                    name = bookmark.Name;
                    if (!IsSelraNiaBookmark(name))
                    {
                        // A null prefix deletes every bookmark that is not a SelraNia bookmark.
                        // Otherwise only names starting with the prefix are deleted. SelraNia
                        // bookmarks are never deleted here.
                        if (prefix == null || name.StartsWith(prefix))
                        {
                            bookmark.Delete();
                            // Counts only bookmarks that were actually deleted. Example: with
                            // prefix "tmp" and non-SelraNia bookmarks "tmp1" and "Other", only
                            // "tmp1" is deleted and 1 is returned.
                            ret++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Warn(string.Format("Failed to '{0}' bookmark.", name), ex);
                }
            }

            return ret;
        }

        public byte[] GetDocPDFBinaryData()
        {
            // Saves the current document in PDF format
            // 1.- Convert the document in PDF
            // 2.- Read the file and save the bytes in a variable
            // 3.- Delete the file from temp folder
            string tmpAuxFileName = _document.Name;
            // Builds the temporary PDF path from the document name in the temp folder. The name
            // always gets the ".pdf" extension: Word adds it to a name without one (a new document
            // such as "Document1"), so the file read back below is the one Word wrote.
            string tmpPdfFullPath = System.IO.Path.GetTempPath() + System.IO.Path.ChangeExtension(tmpAuxFileName, ".pdf");

            // wdFormatPDF = 17
            Wd.WdSaveFormat saveFormat = Wd.WdSaveFormat.wdFormatPDF;
            // Missing marks each optional SaveAs2 argument as not given, so Word's defaults apply.
            object obvNull = System.Type.Missing;

            // An older file at the same path is deleted first, so the bytes read back come only
            // from this save.
            if (new System.IO.FileInfo(tmpPdfFullPath).Exists)
            {
                System.IO.File.Delete(tmpPdfFullPath);
            }
            _document.SaveAs2(tmpPdfFullPath, saveFormat, obvNull, obvNull, obvNull, obvNull, obvNull, obvNull, obvNull, obvNull, obvNull, obvNull, obvNull, obvNull, obvNull, obvNull, obvNull);

            // The temporary file is deleted only after it has been read; if reading throws, the
            // file is left in the temp folder.
            byte[] tmpReadBytes = System.IO.File.ReadAllBytes(tmpPdfFullPath);
            System.IO.File.Delete(tmpPdfFullPath);

            return tmpReadBytes;
        }
    }
}
