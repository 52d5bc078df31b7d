using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using SelraNia.Document.Common.EventArgs;
using SelraNia.Document.Common;
using SelraNia.Document.Common.Enums;

namespace SelraNia.Document.Common.Interfaces.Host
{
  /// <summary>
  /// Add-in view of one open document: edit areas, stored data, saving, selection, tables and
  /// diagnostics; dispose it when done.
  /// </summary>
  public interface IDocumentExtender : IDisposable
  {
    event EventHandler<DocumentCancelEventArgs> BeforeClose;
    event EventHandler<DocumentCancelEventArgs> BeforeSave;
    event EventHandler<DocumentCancelEventArgs> BeforeSave1;
    event EventHandler<DocumentEventArgs> AfterSaveAsTemplate;
    event EventHandler<DocumentEventArgs> AfterSaveAsDoc;
    event EventHandler<DocumentSelectionChangedEventArgs> SelectionChange;
    event EventHandler<SelraNia.Client.Common.EventArgs<System.Exception>> COMInvalidated;
    event EventHandler<EditAreaEventArgs> EditAreaDoubleClick;

    void DeleteVSTOCustomProperties();

    Microsoft.Office.Interop.Word.Document WordDocument { get; }

    /// <summary>
    /// Gets a facade instance for the document's variables or
    /// creates one if it's null.
    /// </summary>
    /// <param name="doc">
    /// The document for which to get the facace. This parameter
    /// is required since the method might create a new
    /// facade instance.
    /// </param>
    /// <returns>The document data</returns>
    IDocVariableFacade DocVariableFacade { get; }

    void Init();
    void GoToDocumentStart();
    /// <summary>
    /// When replaceSelection is true, the area takes the place of the current selection.
    /// </summary>
    void AddEditArea(IEditAreaBuilder areaToAdd, bool replaceSelection);
    void DeleteEditArea(String editAreaDocGuid);
    List<IEditArea> GetAllEditAreas();
    /// <summary>
    /// BookmarkType is a flags enum, so several types can be combined in one request.
    /// </summary>
    List<IEditArea> GetAllEditAreas(BookmarkType mbType);
    IEditArea GetEditAreaByGuid(String guid);
    List<String> GetEditAreaGuids();
    IEditAreaBuilder CreateEditAreaBuilder();
    String GetName();
    Boolean IsFromWeb();
    String GetSaveAsName();
    Boolean IsSelraNiaDocument { get; }
    Boolean IsSaved { get; set; }
    Boolean IsReadOnly { get; }
    bool IsTextDirectionRTL { get; set; }
    Boolean ShouldMigrate { get; }
    Boolean SelectionContainsEditAreas { get; }
    String GetPath();
    Byte[] GetDocumentFile();
    /// <summary>
    /// guidMapping supplies the GUID each source area should take in the destination document.
    /// </summary>
    void CloneContent(IDocumentExtender destDocument, Dictionary<String, String> guidMapping);
    void Protect();
    void RemoveSmartTags();
    void Unprotect();
    void ActivateDocumentWindow();
    /// <summary>
    /// Returns whether the document was saved; cancelled reports whether the user called the save
    /// off.
    /// </summary>
    bool Save(out bool cancelled);
    bool SaveAs();
    void SaveSilently(String filename);
    void MarkNormalTemplateRead();
    void Close();
    Boolean WritingMode { get; }
    Boolean CurrentPositionWritable { get; }

    long LastSavedUser { get; set; }
    String DocumentHTML { get; }

    DocumentKind DocumentKind { get; }
    Boolean IsPublishedDocument { get; }

    List<IAnalyzeRepairCommand> GetAnalyzeRepairCommands();
    void Reset();
    void ReplaceGuid(string currentGuid, String newGuid);
    void RemoveSelraNia();
    String GetSelectedHTML();
    void InsertHtmlToSelection(String html);
    void InsertFileToSelection(String filename);
    /// <summary>
    /// Reports the document positions at which the inserted file starts and ends.
    /// </summary>
    void InsertFileToSelection(String filename, out Int32 startPosition, out Int32 endPosition);
    void DeleteSelection();
    void SetCursorBeforeSelection();
    void SetCursorPosition(Int32 position);
    /// <summary>
    /// Splits one canonized edit area, found by its item GUID, into separate areas.
    /// </summary>
    void SeperateCanonizedEditArea(String itemGuid);
    object getDocumentCOMObject();
    object makeSelraNiaRange(string GUID, int startRange, int endRange);
    bool TrackRevisions { get; set; }
    String DocumentText { get; }
    /// <summary>
    /// Callers pass a specific AreaType; AreaTypeUtil.ThrowIfNotSpecific rejects combined values.
    /// </summary>
    void InsertSpecialAreaToSelection(String areaGuid, AreaType type);
    /// <summary>
    /// A null endIndex leaves the end of the area to the implementation.
    /// </summary>
    void InsertSpecialArea(String guid, Int32 index, Int32? endIndex, AreaType type);
    Int32 GetSelectionStartPosition();
    Int32 GetSelectionEndPosition();
    bool ShowHiddenText { get; set; }
    /// <summary>
    /// Returns whether an area with that GUID and type was found and deleted.
    /// </summary>
    bool DeleteArea(String guid, AreaType type);
    void TurnOffAutoSave();
    void Migrate();
    List<String> GetGuidsForMigration();

    String GetDebugInformation();
    List<String> GetVariableNames();
    String GetVariableContent(String variableName);
    String GetSelectionDebugInformation();
    String GetMoreDebugInfo();

    String GetSelraNiaTemplateString();
    void SetSelraNiaTemplateString(String value);

    /// <summary>
    /// Clears the Undo and Redo queues and supresses Microsoft Word's Save reminder.
    /// </summary>
    /// <remarks>
    /// If the Undo queue is not cleared it is possible for the user to undo
    /// editorial changes made by SelraNia and end up with inaccurate/inconsistent
    /// saved editareas or data. Clearing the Undo queue prevents such a scenario.
    /// </remarks>
    void ClearUndoRedoQueues();

    int GetTableCount();
    ITableWrapper GetTable(int index);
    List<ITableWrapper> GetTablesInSelection();
    List<IRowWrapper> GetRowsInSelection();
    List<ITableWrapper> GetTablesInRange(int startPosition, int endPosition);
    List<ICellWrapper> GetCellsInRange(int startPosition, int endPosition);
    /// <summary>
    /// Returns the position actually used, which may differ from the one asked for unless
    /// forcePosition is set.
    /// </summary>
    int PreparePositionForEditArea(int position, bool forcePosition, bool isNoneFormat);

    bool IsSelraNiaBookmark(String name);
    IRangeWrapper GetRange(int startPosition, int endPosition);
    void FixRangeAlignment(IRangeWrapper range, TableDirection dir);
    ISelectionWrapper GetSelection();
    int GetCommentCount();
    ICommentWrapper GetComment(int index);

    /// <summary>
    /// Clears the document from all unknown selrania bookmarks
    /// </summary>
    /// <param name="prefix">The prefix of the bookmark that we want to delete</param>
    /// <returns>The amount of bookmarks deleted</returns>
    int DeleteUnknownBookmarks(string prefix);

    /// <summary>
    /// Gets binary PDF of the current doc, needed for Webservice mail
    /// </summary>
    /// <returns></returns>
    Byte[] GetDocPDFBinaryData();
  }
}
