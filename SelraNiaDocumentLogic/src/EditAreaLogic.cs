using System;
using System.Collections.Generic;
using SelraNia.Document.Common;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Document.Logic.Tables;
using SelraNia.Client.Logic.ExceptionManagement;
using System.Globalization;
using System.Windows.Forms;
using SelraNia.Document.Logic.Helpers;
using System.Runtime.InteropServices;
using SelraNia.Document.Common.Exceptions;
using SelraNia.Common.Meeting;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Helpers;
using SelraNia.Document.Logic.Properties;
using SelraNia.Common.Types;
using SelraNia.Common.Logging;
using SelraNia.Client.API;
using SelraNia.Client.Common.View;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.Common.Cache;

namespace SelraNia.Document.Logic
{
  public class EditAreaLogic : IDisposable
  {
    //Constants
    private const int WARMUP_WAIT_TIMEOUT = 15000;

    protected IEditArea _editArea;

    protected DocumentLogic _docLogic;
    protected DocumentItem _docItem;

    private bool? _isActionTableItem = null;
    private ICellWrapper _actionTableCell;

    public virtual IEditArea EditArea
    {
      get { return _editArea; }
      set { _editArea = value; }
    }

    public DocumentLogic DocLogic
    {
      get { return _docLogic; }
      set { _docLogic = value; }
    }

    public virtual CDocDataSet Datasource
    {
      get { return _docItem.Datasource; }
      set
      {
        _docItem.Datasource = value;
        UpdateMetaData();
      }
    }

    public DocumentItem DocItem
    {
      get { return _docItem; }
      set
      {
        _docItem = value;
        UpdateMetaData();
      }
    }

    public bool IsActionTableItem
    {
      get
      {
        // The result is cached only when an edit area is attached. Without one, the item's area is
        // looked up by guid on every call and nothing is stored, so a later call after EditArea is
        // set can still compute and cache.
        if (!_isActionTableItem.HasValue)
        {
          if (_editArea == null)
          {
            IEditArea ea = _docLogic.DocExtender.GetEditAreaByGuid(DocItem.ItemGuid);
            if (ea == null)
              return false;

            return _docLogic.ActionTableLogic.IsActionTable(ea.StartPosition);
          }

          // This lookup also fills _actionTableCell as a side effect, so ActionTableCell does not
          // have to search the document again.
          _isActionTableItem = _docLogic.ActionTableLogic.IsActionTable(_editArea.StartPosition, out _actionTableCell);
        }
        return _isActionTableItem.Value;
      }
      set
      {
        _isActionTableItem = value;
      }
    }

    public ICellWrapper ActionTableCell
    {
      get
      {
        // The cell is resolved lazily and stays null for items that are not in an action table.
        if (_actionTableCell == null)
        {
          if (IsActionTableItem)
          {
            _actionTableCell = Logic.Tables.CellLogic.GetFirstCellByPosition(_docLogic.DocExtender, _editArea.StartPosition);
          }
        }
        return _actionTableCell;
      }
    }

    public virtual bool IsHeaderItem
    {
      get { return false; }
    }

    public event EventHandler<Client.Common.EventArgs<int>> Deleted;

      [DllImport("user32.dll")]
      public static extern bool SetForegroundWindow( IntPtr hWnd );

    #region Constructor

    /// <summary>
    /// Edit Area for an existing item
    /// </summary>
    /// <param name="docLogic"></param>
    /// <param name="editArea"></param>
    public EditAreaLogic(DocumentLogic docLogic, IEditArea editArea)
        : this(docLogic)
    {
      ExceptionHelper.ThrowIfArgumentNull(editArea, "editArea");
      this._editArea = editArea;

      // Action table builder areas have no matching document item in the metadata, so they skip
      // the guid lookup, which would otherwise throw.
      if (editArea.BookmarkType != BookmarkType.NonSelraNia)
      {
        SetDocItemByGuid(editArea.DocGuid);
      }
    }

    public EditAreaLogic(DocumentLogic docLogic)
    {
      ExceptionHelper.ThrowIfArgumentNull(docLogic, "docLogic");
      this._docLogic = docLogic;

      // subscribe DeleteHandler for this EditAreaLogic
      this.Deleted += _docLogic.ActionTableLogic.ItemDeletedHandler;
    }

    #endregion

    private void SetDocItemByGuid(string guid)
    {

      foreach (DocumentItem docItem in DocLogic.DocData.DocumentItems)
      {
        if (docItem.ItemGuid == guid)
        {
          _docItem = docItem;
          return;
        }
      }

      // Reached only when no document item carries the guid; the constructor depends on this throw
      // to refuse areas that have no metadata.
      throw new ArgumentOutOfRangeException("guid", guid, "Guid does not appear in MetaData [" + guid + "]");
    }

    /// <summary>
    /// Creates an uninitialized document item
    /// </summary>
    /// <param name="typeId"></param>
    /// <param name="formatPath"></param>
    public void CreateDocItem(long typeId, string formatPath)
    {
        CreateDocItem(DocLogic.UserID, typeId, formatPath);
    }

    /// <summary>
    /// Creates DocItem from existing DocumentItem
    /// </summary>
    /// <param name="docItem"></param>
    public virtual void CreateDocItem(DocumentItem docItem)
    {
      if (docItem == null)
      {
        throw new System.ArgumentNullException("docItem");
      }
      this._docItem = docItem;
    }

    /// <summary>
    /// Create a new edit area for an existing item
    /// </summary>
    /// <param name="docItem"></param>
    public void CreateEditAreaForExistingItem(DocumentItem docItem)
    {
      if (docItem == null)
      {
        throw new System.ArgumentNullException("docItem");
      }
      this._docItem = docItem;
      InsertToMetaData();
      Render(true, false, true, -1, true);
    }



    /// <summary>
    /// Opens Edit Window for the corresponding item
    /// </summary>
    /// <param name="status"></param>
    /// <param name="typeSpecificFormat"></param>
    public virtual void OpenEditWindow(ItemEditingStatus status, bool typeSpecificFormat)
    {
      // The status is forced to New only for footer areas, because the header check is already
      // implied by the footer comparison.
      if (_editArea != null &&
          (_editArea.BookmarkType != BookmarkType.Item &&
           _editArea.BookmarkType == BookmarkType.NonSelraNia)) // patch for header and footers 
      {
        status = ItemEditingStatus.NewItem;
      }

      ItemEditWindow iw = FindEditWindow();

      // An item has at most one edit window. If one is already open it is brought forward instead
      // of opening a second.
      if (iw != null)
      {
          iw.View.BringToFrontAndRestore();
          return;
      }

      OpenNewEditWindow(status, typeSpecificFormat, EditWindowClosedHandler);
    }

    private ItemEditWindow FindEditWindow()
    {
      EnsureDocItem();

      ItemEditWindow iw =
        DocLogic.ItemEditWindowManager.GetWindow(_docItem.ItemGuid);
      return iw;
    }

    private void EnsureDocItem()
    {
      if (this._docItem == null)
      {
        throw new InvalidOperationException(
          "'_docItem' member was not set. Call the 'CreateDocItem()' method before this method.");
      }
    }

    private void EditWindowClosedHandler(ItemEditWindowArgs args)
    {
      try
      {
        ExecuteEditWindowAction(args);
      }
      catch (Exception ex)
      {
        ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(),ex);
      }
    }

    public virtual void ExecuteEditWindowAction(ItemEditWindowArgs args)
    {
      ItemEditWindow iw = args.Window;

      switch (iw.View.FormResult)
      {
        case EntityFormDialogResult.SaveAndClose:
          EditWindowAction_Save(iw);
          break;

        case EntityFormDialogResult.None:
          EditWindowAction_DiscardChanges(iw);
          break;

        case EntityFormDialogResult.Delete:
          // Delete on an existing item removes it from the document, while deleting a new or
          // duplicated item only throws away its draft. Cancel leaves the result at None.
          if (iw.ItemEditingStatus == ItemEditingStatus.ExistingItem)
            Delete();
          else
            EditWindowAction_DiscardNewItem(iw);
          break;

        case EntityFormDialogResult.SaveAndDuplicate:
          EditWindowAction_Save(iw);
          EditWindowAction_DuplicateAndOpen(iw);
          break;

        case EntityFormDialogResult.Duplicate:
          EditWindowAction_DiscardChanges(iw);
          EditWindowAction_DuplicateAndOpen(iw);
          break;

        case EntityFormDialogResult.SaveAndNextItem:
          EditWindowAction_Save(iw);
          _docLogic.GoToNextEditArea(this, true);
          break;

        case EntityFormDialogResult.SaveAndPreviousItem:
          EditWindowAction_Save(iw);
          _docLogic.GoToPreviousEditArea(this, true);
          break;

        // Navigation happens before the discard, so the next area is located while this item's
        // area is still in its current state.
        case EntityFormDialogResult.NextItem:
          _docLogic.GoToNextEditArea(this, true);
          EditWindowAction_DiscardChanges(iw);
          break;

        case EntityFormDialogResult.PreviousItem:
          _docLogic.GoToPreviousEditArea(this, true);
          EditWindowAction_DiscardChanges(iw);
          break;

        case EntityFormDialogResult.SendNow:
          EditWindowAction_Save(iw);
          // When publishing fails validation, the area reference is fetched again because
          // rendering during save may have replaced it, and then the window reopens in Edit mode.
          PublishResult pr = PublishHelper.Publish(_docLogic, DocumentPublishType.SingleActionItem, this.DocItem);
          if (!pr.PublishedSuccessfully && pr.HasValidationErrors)
          {
            _editArea = _docLogic.DocExtender.GetEditAreaByGuid(_docItem.ItemGuid);
            OpenEditWindow(ItemEditingStatus.ExistingItem, false);
          }
          break;
      }
    }

    private bool BringDocumentWindowToFront(ItemEditWindow iw)
    {
        if (iw.DocumentWinow != null)
        {
            try
            {
              SetForegroundWindow(iw.DocumentWinow.Handle);
            }
            catch (Exception ex)
            {
                // Failures are wrapped here; the caller logs them as a warning and carries on with
                // the save.
                throw new Exception("Error while trying to bring document window to front.",ex);
            }
            return true;
        }
        return false;
    }

    private void EditWindowAction_Save(ItemEditWindow iw)
    {
      // bring focus back to the document window
      try
      {
          BringDocumentWindowToFront(iw);
      }
      catch (Exception exception)
      {
          Log.GetLog().Warn(exception.Message, exception);
      }     

      // Action table items always use the NONE format and ignore whatever format the window
      // selected.
      if (IsActionTableItem)
      {
        // set special format path for action table items
        DocItem.FormatPath = Globals.NONE_FORMAT;
      }
      else
      {
        DocItem.FormatPath = iw.View.GetRelativeSelectedFormatPath();
      }

      switch (iw.ItemEditingStatus)
      {
        case ItemEditingStatus.ExistingItem:
          // Changed items are serialized before rendering, so the document variables hold the
          // edited values.
          _docLogic.DocExtender.DocVariableFacade.SerializeChangedItems();
          DocItem.Status = DocumentItemStatus.Dirty;
          Render(false, false, true, -1, true);
          break;
        case ItemEditingStatus.NewItem:
        case ItemEditingStatus.DuplicatedItem:
          InsertNewItemToDocument(true, -1, true);
          Globals.ToolbarLogic.RefreshLoadedDocumentToolbar();
          // Only a new item whose format the user picked becomes the remembered recent format;
          // duplicates and type-specific formats leave it as it is.
          if (!iw.TypeSpecificFormat && iw.ItemEditingStatus == ItemEditingStatus.NewItem)
          {
            // if items format has changed because a user interaction we save this new format in the docLogic
            // it will be saved to the user profile when closing meeting module
            this._docLogic.RecentNewItemFormat = _docItem.FormatPath;
          }
          break;
      }
    }

    private void EditWindowAction_DiscardChanges(ItemEditWindow iw)
    {
      if (iw.ItemEditingStatus == ItemEditingStatus.ExistingItem)
      {
        // The clone taken when the window opened replaces the edited item in the metadata, which
        // rolls back the in-memory changes.
        _docItem = iw.OriginalItem;

        UpdateMetaData();

        // Patch for headers
        if (_editArea != null)
        {
          _editArea.Exit();
        }
      }
      else // new or duplicate
      {
        EditWindowAction_DiscardNewItem(iw);
      }
    }

    private void EditWindowAction_DiscardNewItem(ItemEditWindow iw)
    {      
      DeleteNIP(false);

      this._docLogic.DocExtender.DocVariableFacade.DeleteItem(iw.DocItem);
    }

    private void EditWindowAction_DuplicateAndOpen(ItemEditWindow iw)
    {
      _docLogic.DuplicateItem(iw.DocItem.Datasource, _docItem.FormatPath, this);
    }

    #region Action Table Items Callbacks

    /// <summary>
    /// Returns false when the cell is unknown and the position is negative, which means no position
    /// was supplied.
    /// </summary>
    private bool containStatusField(int position)
    {
      if (IsActionTableItem)
      {
        if (_actionTableCell == null)
        {
          if (position < 0)
          {
            return false;
          }
          _actionTableCell = Logic.Tables.CellLogic.GetFirstCellByPosition(_docLogic.DocExtender, position);
        }
        return _docLogic.ActionTableLogic.ContainsStatusField(_docItem, _actionTableCell);
      }

      return false;
    }

    private void UpdateActionTableRow(int position)
    {
      if (IsActionTableItem)
      {
        if (_actionTableCell == null)
        {
          // A negative position means there is no known cell location, so the row is left
          // untouched.
          if (position < 0)
          {
            return;
          }
          _actionTableCell = Logic.Tables.CellLogic.GetFirstCellByPosition(_docLogic.DocExtender, position);
        }

        _docLogic.ActionTableLogic.ApplyValuesFromItem(_docItem, _actionTableCell);
      }
    }

    #endregion Action Table Items Callbacks


    /// <summary>
    /// Inserts a new item that has already been created to the database
    /// </summary>
    public void InsertNewItemToDocument(bool deleteNIP, int position, bool updateActionTableRow)
    {
      // Serialization runs first, so the metadata is current before the placeholder is deleted and
      // the item rendered.
      _docLogic.DocExtender.DocVariableFacade.SerializeChangedItems();
      bool containsStatusField = false;

      if (deleteNIP)
      {
        // Scratchpad content is removed only when the format is not the NONE template. With NONE
        // the content is kept, presumably to become the item's text.
        bool underline = EditAreaTemplateHelper.GetEditAreaTemplateByPath(DocItem.FormatPath) is NoneEditAreaTemplate;

        // The placeholder's start position is reused as the render position. It stays -1 if no
        // placeholder exists.
        DeleteNIP(!underline, out position);
      }


      Render(true, false, true, position, updateActionTableRow, out containsStatusField);
      if (containsStatusField)
      {
        // A status column means the row depends on the item's status, so the item is flagged for
        // another render and serialization.
        DocItem.RenderingRequired = true;
        DocItem.SerializationRequired = true;
      }
    }


    /// <summary>
    /// Deletes the edit area from Document only (no affect on DB) 
    /// </summary>
    private void DeleteNIP(bool removeScratchpadContent)
    {
      int dummy;
      DeleteNIP(removeScratchpadContent, out dummy);
    }

    /// <summary>
    /// Deletes the edit area from Document only (no affect on DB) 
    /// </summary>
    private void DeleteNIP(bool removeScratchpadContent, out int position)
    {
      // The position is -1 when the item has no edit area in the document.
      position = -1;
      IEditArea ea = DocLogic.DocExtender.GetEditAreaByGuid(DocItem.ItemGuid);
      if (ea != null)
      {
        position = ea.StartPosition;
        ea.Select();
        ea.DeleteNIP(removeScratchpadContent);
      }
      //clear Undo Redo Queues to be sure that the Undo of "DeleteNIP" will not happen later - it is a bug in EntityEditor
      _docLogic.DocExtender.ClearUndoRedoQueues();
    }

    /// <summary>
    /// renders the edit area
    /// </summary>
    public virtual EditAreaResult Render(bool isNew, bool statusReportMode,
      bool showInvalidFormatMessage, int position, bool updateActionTableRow)
    {
      bool containsStatusField;
      return Render(isNew, statusReportMode, showInvalidFormatMessage, position, updateActionTableRow, out containsStatusField);
    }

    /// <summary>
    /// renders the edit area and return a flag is column on action table is status
    /// </summary>
    public virtual EditAreaResult Render(bool isNew, bool statusReportMode,
      bool showInvalidFormatMessage, int position, bool updateActionTableRow, out bool containsStatusField)
    {
      try
      {
        EditAreaResult result = new EditAreaResult();
        // Layout is suspended for the whole rebuild so the host does not redraw after each step.
        using (Globals.AddinLogic.HostApplication.SuspendedLayout())
        {
          EditHeader(isNew, statusReportMode, out containsStatusField, result);
          if (IsActionTableItem)
          {
            // For action table items, the status-field flag from building the area is replaced by
            // the check against the table cell.
            containsStatusField = containStatusField(position);
          }

          if (updateActionTableRow)
          {
            UpdateActionTableRow(position);
          }
        }
        //Show Message after all editarea was rendered
        if (showInvalidFormatMessage && !result.FormatValid)
        {
          EditAreaTemplateHelper.ShowInvalidFormatMessage();
        }

        return result;
      }
      catch (Exception ex)
      {
        throw new EditAreaRenderException(Resources.RenderEditAreaFailed, ex);
      }
      finally
      {
        // The undo history is cleared on success and on failure, so a partial render cannot be
        // undone.
        _docLogic.DocExtender.ClearUndoRedoQueues();
      }
    }

    public void EditHeader(bool isNew, bool statusReportMode, out bool containsStatusField, EditAreaResult result)
    {
      // The canonized area is split off before a new builder is added, so the old and new areas do
      // not merge.
      _docLogic.DocExtender.SeperateCanonizedEditArea(DocItem.ItemGuid);

      IEditAreaBuilder eaOut = DocLogic.DocExtender.CreateEditAreaBuilder();

      EditAreaBuildingHelper.BuildEditArea(DocLogic, DocItem, eaOut,
        DocLogic.DocExtender.IsTextDirectionRTL, IsHeaderItem, statusReportMode, out result.FormatValid, out containsStatusField);


      bool scrollToStartPos = false;

      // A new item is inserted at the cursor. An existing one replaces its selected area and is
      // scrolled into view.
      if (isNew)
      {
        DocLogic.DocExtender.SetCursorBeforeSelection();
      }
      else
      {
        if (this.EditArea != null)
        {
          this.EditArea.Select();
          scrollToStartPos = true;
        }
      }
      DocLogic.DocExtender.AddEditArea(eaOut, scrollToStartPos);

    }

    /// <summary>
    /// Creates new draft of the item with default primary doc and TypeID. 
    /// Sets values to attachment object in datasource only (no affect on DB).
    /// </summary>
    /// <param name="userID">The user id</param>
    /// <param name="typeId"></param>
    protected virtual void CreateDocItem(long userId, long typeId)
    {
      CreateDocItem(userId, DocTypeEnum.Task, typeId);
    }

    /// <summary>
    /// Creates new draft of the item with default primary doc.
    /// Sets values to attachment object in datasource only (no affect on DB).
    /// </summary>
    /// <param name="userID">The user id</param>    
    /// <param name="typeId"></param>
    /// <param name="formatPath">The primary doc format path</param>
    protected virtual void CreateDocItem(long userId, long typeId, string formatPath)
    {
      CreateDocItem(userId, DocTypeEnum.Task, typeId, formatPath);
    }

    /// <summary>
    /// Creates new draft item. 
    /// Sets values to attachment object in datasource only (no affect on DB).
    /// </summary>
    /// <param name="userID">The user id</param>
    /// <param name="docType">The type of the item</param>     
    /// <param name="typeId"></param>
    public void CreateDocItem(long userID, DocTypeEnum docType, long typeId)
    {
      CreateDocItem(userID, docType, typeId, null);
    }

    /// <summary>
    /// Creates new draft item. 
    /// Sets values to attachment object in datasource only (no affect on DB).
    /// </summary>
    /// <param name="userID">The user id</param>
    /// <param name="docType">The type of the item</param>     
    /// <param name="typeId"></param>
    /// <param name="formatPath">The primary doc format path</param>
    public void CreateDocItem(long userID, DocTypeEnum docType, long typeId, string formatPath)
    {
      // This does nothing if an item is already set, so repeated calls never replace an existing
      // item.
      if (_docItem != null) return;

      // create CDoc for this item
      CDocDataSet cDocDataset = ABClientAPI.DocFactory.CreateDraft(userID, docType, typeId, this.DocLogic.HeaderEditArea.Datasource, null);

      // The parent and child links are set in both directions, so the header and the item
      // reference each other.
      cDocDataset.AddDocParent(_docLogic.HeaderEditArea.Datasource); //dataSource of Header is always parent of the item
      _docLogic.HeaderEditArea.Datasource.AddDocChild(cDocDataset);

      // copy scratchpad string
      bool isScratchpadContentEmpty = !Globals.ToolbarLogic.ScratchPadToggled || _docLogic.DocExtender.SelectionContainsEditAreas;
      if (!isScratchpadContentEmpty)
      {
        string html = _docLogic.DocExtender.GetSelectedHTML();
        isScratchpadContentEmpty = string.IsNullOrEmpty(html.Trim());
        if (!isScratchpadContentEmpty)
        {
          //get only html from the selected area not the whole document
          cDocDataset.PrimaryDoc.DescriptionHTML = html;
        }
      }

      _docItem = new DocumentItem(cDocDataset);
      // set image path
      if (string.IsNullOrEmpty(formatPath))
      {
        // With no format given, attachments get the default item template and every other doc type
        // gets the header template.
        _docItem.FormatPath = docType == DocTypeEnum.Task ? EditAreaTemplateHelper.DefaultEditAreaTemplate.Path : EditAreaTemplateHelper.DefaultHeaderEditAreaTemplate.Path;
      }
      else
      {
        _docItem.FormatPath = formatPath;
      }

      //set new item's status
      _docItem.Status = DocumentItemStatus.Dirty;
    }

    /// <summary>
    /// Inserts current item to document variables
    /// </summary>
    protected void InsertToMetaData()
    {
      _docLogic.DocExtender.DocVariableFacade.DocData.DocumentItems.Add(this._docItem);
    }

    /// <summary>
    /// updates _docItem to metadata (docVars)
    /// </summary>
    private void UpdateMetaData()
    {
      CDocHelper.ReplaceDocInList(DocLogic.DocExtender.DocVariableFacade.DocData.DocumentItems, this.DocItem);
    }

    private void GetAreaPosition(List<IEditArea> allAreas, out bool first, out bool last)
    {
      if (allAreas == null)
      {
        throw new ArgumentNullException("allAreas");
      }

      for (int i = 0; i < allAreas.Count; i++)
      {
        if (allAreas[i].DocGuid == DocItem.ItemGuid)
        {
          // For example, index 0 of 3 gives first true and last false. An area that is not found
          // is treated as both first and last.
          first = (i == 0);
          last = (i == allAreas.Count - 1);
          return;
        }
      }

      // This is reached for an empty list or when the item is not among the headers.
      first = last = true;
    }

    private bool IsAreaOnDocument(List<IEditArea> areas)
    {
      bool appearsInDocument = false;

      for (int j = 0; j < areas.Count; j++)
      {
        if (areas[j].DocGuid == DocItem.ItemGuid)
        {
          appearsInDocument = true;
          break;
        }
      }
      return appearsInDocument;
    }

    private void OpenNewEditWindow(ItemEditingStatus editingStatus, bool typeSpecificFormat, ItemWindowDelegate closeDelegate)
    {
      List<IEditArea> allHeaders = DocLogic.DocExtender.GetAllEditAreas(BookmarkType.Item);
      List<IEditArea> allAreas = DocLogic.DocExtender.GetAllEditAreas();
      bool first, last;
      GetAreaPosition(allHeaders, out first, out last);

      CultureInfo culture = SelraNia.Client.UI.HtmlEditor.NativeMethods.GetKeyboardCulture();
      var formats = EditAreaTemplateHelper.LanguagesList;

      // find out if item exists in document
      bool appearsInDocument = IsAreaOnDocument(allAreas);

      DocumentItem itemOriginal = null;
      // The original is cloned only for items already in the document. New items get null, because
      // discarding them deletes them rather than restoring them.
      if (appearsInDocument)
      {
        itemOriginal = (DocumentItem)DocItem.Clone();
      }

      DialogEditParams dp = new DialogEditParams();
      dp.UserID = DocLogic.UserID;
      dp.DocItem = DocItem;
      dp.Modal = false;
      dp.IsFirstItem = first;
      dp.IsLastItem = last;
      dp.ApprearsInDocument = appearsInDocument;
      dp.RTL = this._docLogic.DocExtender.IsTextDirectionRTL;
      dp.Culture = culture;
      dp.Formats = formats;
      dp.AllowMinimize = true;
      dp.ValidationDelegate = this.ValidateItem;

      EntityViewOptions options = new EntityViewOptions();
      options.DocumentAttachmentSize = _docLogic.GetAttachmentSize(allAreas, new string[] { this._docItem.ItemGuid });
      // Next and previous navigation is offered only when editing an existing item.
      options.AllowNextItem = options.AllowPreviousItem = (editingStatus == ItemEditingStatus.ExistingItem); // when headers changed to subject
      options.AlwaysSaveBeforeDuplicate=(editingStatus == ItemEditingStatus.NewItem || editingStatus == ItemEditingStatus.DuplicatedItem);
      IWin32Window hostWindow = WindowHelper.GetCurrentMainWindow();

      IEntityView entityView = ABClientAPI.CDocManager.Edit(dp, options);

      ItemEditWindow iw = new ItemEditWindow(DocItem, itemOriginal, editingStatus,
        entityView, closeDelegate, hostWindow, typeSpecificFormat);

      DocLogic.ItemEditWindowManager.Add(iw);
    }

    private void ValidateItem(SelraNia.Common.Validation.ValidationInfo info)
    {
      if (this._docLogic.DocData.ValidateItemsOnSave)
      {
        SelraNia.Client.Logic.Helpers.EntityFormActionsHelper.Instance.Validate(info.UserId, info.ValidatedData, info.ValidatorType, info.DataTemplate, info.PartOfDocument);
      }
    }

    public virtual void Delete()
    {
      DocItem.Status = DocumentItemStatus.Deleted;

      int position = -1;
      if (_editArea != null)
      {
        position = _editArea.StartPosition;
      }

      _docLogic.DocExtender.DeleteEditArea(DocItem.ItemGuid);

      // The area is dropped before the event fires, and handlers receive the old start position,
      // or -1 if there was none.
      EditArea = null;
      OnDeleted(new Client.Common.EventArgs<int>(position));
    }

    #region  Implementation of EditAreaUtils functions

    /// <summary>
    /// <p>This function checks if the EditArea contains any real content.</p>
    /// </summary>
    /// <param name="ea">EditArea to check.</param>
    public static bool IsContentValid(IEditArea ea)
    {
      // Inline shapes or table cells count as content without checking the text.
      if (ea.GetInlineShapeCount() > 0)
        return true;

      if (ea.GetCellCount() > 0)
      {
        return true;
      }

      try
      {
        string text = ea.GetText();
        if ((text != null) && (text.Trim().Length > 0))
          return true;
      }

      catch (Exception)
      {
        // If the text cannot be read, the area is treated as having content rather than being
        // discarded.
        return true;
      }

      return false;
    }

    #endregion

    #region Implementation of IDisposable

    protected virtual void OnDeleted(Client.Common.EventArgs<int> args)
    {
      if (Deleted != null)
      {
        Deleted(this, args);
      }
    }

    public void Dispose()
    {
      if (_editArea != null)
        _editArea.Dispose();
      _docLogic = null;
      _docItem = null;
    }

    #endregion
  }
}
