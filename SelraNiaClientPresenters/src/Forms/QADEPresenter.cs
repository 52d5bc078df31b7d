/*
 * Runs a quick-meeting document form by handling the view's publish, save, delete, archive, email,
 * print and flow-change events against the DocumentData it holds. Send builds a PublishMeetingData
 * from the main item and its changed sub items, fills in parent references and numerator
 * bookmarks, and asks the user whether to copy differing fields from the parent meeting. It then
 * starts a publish operation whose completion event leads to EndSend, which swaps the refreshed
 * datasets in and notifies the view. _sendAction is written by Send and read later by EndSend, and
 * the print methods share a cached PrintOptions guarded by a dirty flag. The constructor
 * subscribes to the view's events, and Dispose removes the handlers that UnregisterEvents lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Document;
using SelraNia.Client.Common.ExitPoints;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Common.View;
using SelraNia.Client.Common.View.QADE;
using SelraNia.Client.Logic;
using SelraNia.Client.Logic.Document;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Logic.Print;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DocPreview;
using SelraNia.Common.ExitPoints;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;
using SelraNia.Common.Validation;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using SelraNia.Client.UI.MessageBoxExLib;
using Log = SelraNia.Common.Logging.Log;

namespace SelraNia.Client.Presenters.Forms
{
  public class QADEPresenter : GenericPresenter
  {

    private IQADEView _view;
    private DocumentData _data;
    private CTemplateDataset _template;
    /// <summary>
    /// Action of the most recent Send, kept because EndSend runs later from the publish completion
    /// event and needs it to decide whether to surface the publish dialog.
    /// </summary>
    private DocSendActionEnum _sendAction;
    /// <summary>
    /// Cached print options shared by the preview, show-preview and print methods; each loads them
    /// on first use.
    /// </summary>
    private PrintOptions _printOptions;
    /// <summary>
    /// Starts true so the first GetPreviewFile loads options; only ShowPrintPreview clears it, and
    /// outside callers can set it through printOptionsDirty.
    /// </summary>
    private bool _printOptionsDirty;
    /// <summary>
    /// Handles of publish dialogs collected by EndSend after each publish, exposed to callers
    /// through PublishDialogHandle.
    /// </summary>
    private List<IntPtr> _publishDialogHandle;

    public bool printOptionsDirty
    {
      get { return _printOptionsDirty; }
      set { _printOptionsDirty = value; }
    }

    public List<IntPtr> PublishDialogHandle
    {
      get { return _publishDialogHandle; }
    }

    /// <summary>
    /// ToggleCommands runs before events are registered and reads the main item of data, so data
    /// must already contain a main item or construction fails.
    /// </summary>
    public QADEPresenter(long userID, IQADEView view, DocumentData data, CTemplateDataset template)
      : base(userID)
    {
      _view = view;
      _data = data;
      _template = template;
      this._publishDialogHandle = new List<IntPtr>();
      this._printOptionsDirty = true;

      ToggleCommands();

      RegisterEvents();
    }

    /// <summary>
    /// Exit points receive the dataset at index 0 of DocumentItems rather than the result of
    /// GetMainItem; an empty item list throws here.
    /// </summary>
    protected override CDocDataSet GetExitPointData()
    {
      return _data.DocumentItems[0].Datasource;
    }

    private void RegisterEvents()
    {
      _view.PublishCommand += View_PublishCommand;
      _view.SaveCommand += View_SaveCommand;
      _view.DeleteCommand += View_DeleteCommand;
      _view.ArchiveCommand += View_ArchiveCommand;
      _view.SendMailCommand += View_SendEmail;
      ((IExitPointView)_view).OnExitPointCommand += OnExitPointCommand;
      _view.Print += this.View_Print;
      _view.DocumentFlowChanged += View_DocumentFlowChanged;
    }

    private void UnregisterEvents()
    {
      _view.PublishCommand -= View_PublishCommand;
      _view.SaveCommand -= View_SaveCommand;
      _view.DeleteCommand -= View_DeleteCommand;
      _view.ArchiveCommand -= View_ArchiveCommand;
      _view.SendMailCommand -= View_SendEmail;

    }

    public void ToggleCommands()
    {
      // Email is enabled only once the main document has a positive DocID; new documents carry
      // negative IDs until published.
      this._view.CanEmail = (this._data.GetMainItem().Datasource.PrimaryDoc.DocID > 0L);
      this._view.CanArchive = this._data.GetMainItem().Datasource.PrimaryDoc.CanMoveToRecycle;
    }

    public void Dispose()
    {
      this.UnregisterEvents();
    }

    /// <summary>
    /// Returns the main item first, then sub items in the order GetOrderedSubItems gives, skipping
    /// deleted rows and references not found in the document data. In linear-progress flow every
    /// sub item is set to Save, except that the first non-deleted sub row, when its document is
    /// still new, is set to Publish. Example: rows A (deleted), B (DocID -3), C give B position 0,
    /// so B gets Publish and C gets Save. A row whose item is missing still advances the counter,
    /// so then no item is promoted.
    /// </summary>
    private List<DocumentItem> GetOrderedItems()
    {
      List<DocumentItem> _docs = new List<DocumentItem>();
      DocumentItem _mainDoc = _data.GetMainItem();

      List<CDocDataSet.DocsRow> orderedSubItems = _mainDoc.Datasource.GetOrderedSubItems();
      _docs.Add(_mainDoc);
      int subDocOrder = 0;
      foreach (CDocDataSet.DocsRow item in orderedSubItems)
      {
        if (item.RowState != DataRowState.Deleted)
        {
          DocumentItem doc2 = _data.GetItemByRef(item.Reference);
          if (doc2 != null)
          {
            if (_view.DocFlowType == FlowType.LinearProgress)
            {
              doc2.Datasource.SendAction = DocSendActionEnum.Save;
              if (subDocOrder == 0 && doc2.Datasource.PrimaryDoc.DocID < 0)
                doc2.Datasource.SendAction = DocSendActionEnum.Publish;
            }
            _docs.Add(doc2);
          }
          subDocOrder++;
        }
      }
      return _docs;
    }

    /// <summary>
    /// Collects the Reference of every item, main item included, sent as the set of items currently
    /// on the document.
    /// </summary>
    private List<string> GetAllItemGuids()
    {
      List<string> _docs = new List<string>();
      foreach (DocumentItem item in this._data.DocumentItems)
      {
        _docs.Add(item.Datasource.PrimaryDoc.Reference);
      }
      return _docs;
    }

    private void Send(DocSendActionEnum sendAction, DocumentPublishEventHandler callback)
    {
      // Only a publish asks for linear-progress confirmation; on No the view is told to cancel and
      // nothing is sent.
      if (sendAction == DocSendActionEnum.Publish && !ConfirmDocumentFlow())
      {
        this._view.CancelSend();
        return;
      }

      this._sendAction = sendAction;
      // Sub items are linked to the main document before the publish list is built, so the
      // relationship rows travel with the published datasets.
      EnsureRelationshipLinks();
      EnsureModifiedByUser();

      PublishMeetingData publishData = new PublishMeetingData();
      // GetOrderedItems sets SendAction on every sub item, while GetUpdatedList then keeps meeting
      // items and dirty items only.
      List<CDocDataSet> itemsToPublish = GetUpdatedList(this.GetOrderedItems());
      List<string> currentGuids = this.GetAllItemGuids();

      publishData.UserID = this.UserID;
      publishData.DeletedGUIDs = null;
      publishData.ItemsToUpdate = itemsToPublish;
      publishData.CurrentItemsOnDocument = currentGuids;
      publishData.DocSubType = DocSubTypeEnum.QuickMeeting;
      publishData.DocSendAction = sendAction;

      // Each entry collects indexes into ItemsToUpdate whose field differs from the parent
      // meeting; the user is asked about them after the loop.
      var fieldsFromDocParentDictionary = this.GetFieldsFromDocParentEntitiesDic();

      // Each item has its own try block, so a failure is logged and the remaining items are still
      // processed and published.
      for (int i = 0; i < publishData.ItemsToUpdate.Count; i++)
      {
        var cdoc = publishData.ItemsToUpdate[i];

        try
        {
          CDocDataSet docParentCDoc = null;

          // The first parent is looked up among the items being published by DocID, which covers
          // parents that are still new; otherwise it is fetched from the cache only when its ID is
          // positive. Its Reference is then copied onto every DocParents row with that ParentID.
          if (cdoc != null && cdoc.DocParents != null && cdoc.DocParents.Count > 0)
          {
            var subs = itemsToPublish.Where(d => d.PrimaryDoc.DocID == cdoc.DocParents[0].ParentID).ToList();
            if (subs.Count > 0)
              docParentCDoc = subs[0];
            else if (cdoc.DocParents[0].ParentID>0)
              docParentCDoc = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(this.UserID, cdoc.DocParents[0].ParentID);

            if (docParentCDoc != null && docParentCDoc.PrimaryDoc != null 
              && !string.IsNullOrEmpty(docParentCDoc.PrimaryDoc.Reference))
            {
              for (int j = 0; j < cdoc.DocParents.Count; j++)
              {
                if (cdoc.DocParents[j].ParentID == docParentCDoc.PrimaryDoc.DocID)
                {
                  cdoc.DocParents[j].Reference = docParentCDoc.PrimaryDoc.Reference;
                }
              }
            }

          }

          // New documents get their numerator bookmarks replaced, using the parent found above
          // and, when CustomTemplateID is positive, the cached custom template.
          if (cdoc.PrimaryDoc.DocID < 0)//New doc
          {
            CTemplateDataset customCTemplateDoc = null;
            if (cdoc.PrimaryDoc.CustomTemplateID > 0)
              customCTemplateDoc = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(this.UserID, cdoc.PrimaryDoc.CustomTemplateID);

            BookmarkHelper.Instance.ReplaceDocNumeratorBookmarks(ref cdoc, docParentCDoc, customCTemplateDoc);
          }

          if (cdoc.PrimaryDoc.DocType == (int)DocTypeEnum.Task)
          {
            // Only tasks that are new, forwarded or waiting for answers are compared with their
            // parent meeting; a task with no DocParents throws here and is logged by the inner
            // catch.
            if (cdoc.PrimaryDoc.DocID < 0 || cdoc.PrimaryDoc.Status == (int)StatusEnum.Forwarded || cdoc.PrimaryDoc.Status == (int)StatusEnum.WAITING_FOR_ANSWERS)
            {
              try
              {
                //get the main doc from publish data
                var mainDocumentInPublishData = itemsToPublish.Where(d => d.PrimaryDoc.DocID == cdoc.DocParents[0].ParentID && d.PrimaryDoc.DocType == (int)DocTypeEnum.Meeting).ToList();
                // The parent must be a meeting present in this publish batch; otherwise no field
                // differences are recorded for the task.
                if (mainDocumentInPublishData.Count > 0)
                {
                  docParentCDoc = mainDocumentInPublishData[0];
                  #region External Events

                  if (DocFactory.Instance.StartDateFromDocParentDifferent(cdoc, docParentCDoc))
                  {
                    fieldsFromDocParentDictionary["StartDate"].DocIndexes.Add(i);
                  }
                  if (DocFactory.Instance.RecipientsFromDocParentDifferent(cdoc, docParentCDoc))
                  {
                    fieldsFromDocParentDictionary["Recipients"].DocIndexes.Add(i);
                  }
                  if (DocFactory.Instance.CreatorFromDocParentDifferent(cdoc, docParentCDoc))
                  {
                    fieldsFromDocParentDictionary["Creator"].DocIndexes.Add(i);
                  }
                }
                #endregion
              }
              catch (Exception exception)
              {
                Log.ClientLog.Error($"Error in Checking for Fields from parent for doc: {cdoc.PrimaryDoc.Subject}", exception);
              }
            }
          }
        }
        catch (Exception ex)
        {
          Log.ClientLog.Error($"Error in Replacing Numerator bookmarks for Doc {cdoc.PrimaryDoc.Subject}", ex);
        }
      }

      // One Yes/No prompt is shown per field that recorded at least one index. Yes replaces each
      // recorded entry with UpdateFunc's result, using the parent meeting found again in the
      // batch; No leaves those items unchanged.
      foreach (string field in fieldsFromDocParentDictionary.Keys)
      {
        try
        {
          if (fieldsFromDocParentDictionary[field].DocIndexes.Count > 0)
          {
            if (LocalizedMessageBox.Show(fieldsFromDocParentDictionary[field].Msg, Captions.SelraNia, MessageBoxExButtons.YesNo) == DialogResultEx.Yes)
            {
              foreach (var index in fieldsFromDocParentDictionary[field].DocIndexes)
              {
                var cDoc = publishData.ItemsToUpdate[index];
                var documentInPublishData = publishData.ItemsToUpdate.Where(d => d.PrimaryDoc.DocID == cDoc.DocParents[0].ParentID && d.PrimaryDoc.DocType == (int)DocTypeEnum.Meeting).ToList();
                if (documentInPublishData.Count > 0)
                {
                  publishData.ItemsToUpdate[index] = fieldsFromDocParentDictionary[field].UpdateFunc(cDoc, documentInPublishData[0]);
                }
              }
            }
          }
        }
        catch (Exception ex)
        {
          Log.ClientLog.Error($"Error while Updating {field} from Parent Doc", ex);
        }
      }

      string publishOperation;
      // Publish returns an operation identifier through the out parameter, which the status
      // checker uses to report progress and completion.
      ClientProxy.Instance.EntityAPI.Document.Publish(this.UserID, publishData, out publishOperation);

      var _publishStatus = new PublishStatusChecker(publishOperation);
      _publishStatus.ItemComplete += PublishStatusChecker_ItemComplete;
      _publishStatus.PublishComplete += PublishStatusChecker_SendComplete;
      if (callback != null)
      {
        // The caller's callback is subscribed after the presenter's own handler, so for an
        // ordinary event it runs after EndSend.
        _publishStatus.PublishComplete += callback;
      }
      _publishStatus.StartCheckingStatus();
    }

    /// <summary>
    /// A new dictionary is built on each call, so recorded indexes never carry over between sends.
    /// Each UpdateFunc takes a sub item and its parent meeting and returns the dataset stored in
    /// place of the sub item.
    /// </summary>
    private Dictionary<string, FieldsFromDocParentEntity> GetFieldsFromDocParentEntitiesDic()
    {
      return new Dictionary<string, FieldsFromDocParentEntity>()
      {
        {"StartDate",
          new FieldsFromDocParentEntity()
          {
            DocIndexes = new List<int>(),
            Msg = Messages.Validations.StartDateFromDocParentDiffernetInSubItems,
            UpdateFunc = DocFactory.Instance.StartDateFromDocParent
          }
         },
        {"Recipients",
          new FieldsFromDocParentEntity()
          {
            DocIndexes = new List<int>(),
            Msg = Messages.Validations.RecipientsFromDocParentDiffernetInSubItems,
            UpdateFunc = DocFactory.Instance.RecipientsFromDocParent
          }
         },
        {"Creator",
          new FieldsFromDocParentEntity()
          {
            DocIndexes = new List<int>(),
            Msg = Messages.Validations.CreatorFromDocParentDiffernetInSubItems,
            UpdateFunc = DocFactory.Instance.CreatorFromDocParent
          }
         }
      };
    }

    private bool ConfirmDocumentFlow()
    {
      // Returns true without prompting when the main document is not in linear-progress flow or
      // the document has at most one item.
      return _data.GetMainItem().Datasource.FlowType != FlowType.LinearProgress || _data.DocumentItems.Count <= 1 ||
             LocalizedMessageBox.Show(Messages.Information.ConfirmLinearProgress, Captions.SelraNia,
                 MessageBoxExButtons.YesNo) == DialogResultEx.Yes;
    }

    private void EnsureModifiedByUser()
    {
      var _doc = _data.GetMainItem();
      // The main document is marked as modified by its sender before it is published.
      _doc.Datasource.PrimaryDoc.ModifiedBy = _doc.Datasource.PrimaryDoc.FromUser;
    }

    private void Delete()
    {
      EntityFormActionsHelper.Instance.Delete(UserID, _data.GetMainItem().Datasource);
    }

    private void EnsureRelationshipLinks()
    {
      DocumentItem _doc = _data.GetMainItem();
      // Every item other than the main one is attached to the main document as a sub item.
      foreach (var item in _data.DocumentItems)
      {
        if (item != _doc)
          RelationHelper.AddSubItemToDocument(_doc.Datasource, item.Datasource);
      }
    }

    private void SendMail(MailDistribution mailDistribution)
    {
      EntityFormActionsHelper.Instance.SendMail(UserID, _data.GetMainItem().Datasource, mailDistribution);
    }

    /// <summary>
    /// Per-item completion needs no action; only the whole-operation completion is handled.
    /// </summary>
    private void PublishStatusChecker_ItemComplete(object sender, EventArgs e)
    {
    }

    private void PublishStatusChecker_SendComplete(object sender, DocumentPublishEventArgs e)
    {
      EndSend(e.OperationInfo);
    }


    /// <summary>
    /// Flattens the nested item lists and keeps only IDs whose status is Sent. Example: [[1 Sent, 2
    /// other], [3 Sent]] gives [1, 3].
    /// </summary>
    private long[] GetUpdatedDocsIds(DocumentPublishOperationInfo documentPublishOperationInfo)
    {
      List<long> idList = new List<long>();
      foreach (System.Collections.Generic.List<ItemDataForPublish> sublist in documentPublishOperationInfo.Items)
        foreach (ItemDataForPublish item in sublist)
          if (item.Status == PublishedItemStatus.Sent)
            idList.Add(item.ID);
      return idList.ToArray();
    }

    private void EndSend(DocumentPublishOperationInfo documentPublishOperationInfo)
    {
      try
      {
        long[] ids = GetUpdatedDocsIds(documentPublishOperationInfo);
        // Sent documents are re-read from the cache and replace the local dataset with the same
        // Reference; local datasets with no sent match are left as they are.
        CDocDataSet[] updatedDocs = ClientProxy.Instance.CacheAPI.GetObjects<CDocDataSet>(UserID, ids);
        CDocDataSet[] docsSource = _data.getUnderlyingDataSets();
        foreach (CDocDataSet cdoc in updatedDocs)
        {
          for (int i = 0; i < docsSource.Length; i++)
          {
            if (docsSource[i].PrimaryDoc.Reference == cdoc.PrimaryDoc.Reference)
            {
              docsSource[i] = cdoc;
              break;
            }
          }
        }
        // The refresh-started notice is paired with the refresh-completed notice in the finally
        // block, so the completion is sent even if the refresh or the view update throws.
        ClientProxy.Instance.EntityAPI.Document.SendRefreshStartedNotificationAfterDocPublish(documentPublishOperationInfo.OperationGuid);
        RelationBuilder.RecoverBrokenRelationshipsInCache(this.UserID, docsSource, updatedDocs, ClientProxy.Instance
            .CacheAPI);
        _view.EndSend(documentPublishOperationInfo, this._sendAction);
      }
      finally
      {
        ClientProxy.Instance.EntityAPI.Document.SendRefreshCompletedNotificationAfterDocPublish(documentPublishOperationInfo.OperationGuid);

        // _sendAction is the action of the latest Send, so for a publish the dialog is recorded
        // and brought to the front.
        if (_sendAction == DocSendActionEnum.Publish)
        {
          try
          {
            IntPtr handle = documentPublishOperationInfo.Dialog.Handle;
            this._publishDialogHandle.Add(handle);
            Win32ApiHelper.SetForegroundWindow(handle);
            // The view is cast to Form here, so it must be one. If the form is already disposed,
            // the dialog is closed; any error in this block is swallowed.
            if (((Form)_view).IsDisposed)
            {
              var dia = Control.FromHandle(handle) as Form;
              if (dia != null)
              {
                dia.Close();
              }
            }
          }
          catch (System.Exception)
          {
          }

        }
      }
    }

    /// <summary>
    /// Keeps the input order; meeting items are always included and other items only when marked
    /// Dirty.
    /// </summary>
    public static List<CDocDataSet> GetUpdatedList(List<DocumentItem> items)
    {
      List<CDocDataSet> updated = new List<CDocDataSet>();
      for (int i = 0; i < items.Count; i++)
      {
        DocumentItem di = items[i];
        if (di.ItemType == DocTypeEnum.Meeting)
        {
          updated.Add(di.Datasource);
        }
        else if (di.Status == DocumentItemStatus.Dirty)
        {
          updated.Add(di.Datasource);
        }
      }

      return updated;
    }

    /// <summary>
    /// Add sub item's recepients to the main doc's recepients list.
    /// </summary>
    public void AddSubItemRecipientsToDoc()
    {
      // Recipients of each sub item are merged into the main document's users and recipient
      // rights.
      DocumentItem _doc = _data.GetMainItem();
      foreach (DocumentItem item in _data.DocumentItems)
      {
        if (item != _doc)
        {
          CDocDataSet.UsersRow[] toUsers = item.Datasource.GetTOUsersRows();
          if (toUsers != null)
          {
            foreach (CDocDataSet.UsersRow user in toUsers)
            {
              // A user who already holds the recipient right on the main document is skipped entirely.
              string filter = $"PrincipalID = {user.PrincipalID} AND Right = {(int)DocRightsEnum.RECIPIENT}";
              if (_doc.Datasource.Rights.Select(filter).Length == 0)
              {
                //doc level - recepients list can contains external recepients that have no ID
                string filter2;
                // Users with a positive PrincipalID are matched by ID; external recipients are
                // matched by email, with apostrophes passed through FixApostrophes before being
                // used in the quoted filter.
                if (user.PrincipalID > 0)
                  filter2 = $"PrincipalID = {user.PrincipalID}";
                else
                  filter2 = $"Email = '{EmailValidator.FixApostrophes(user.Email)}'";
                long principalID;
                DataRow[] ret = _doc.Datasource.Users.Select(filter2);
                // A missing user row is imported; otherwise the existing row's PrincipalID is
                // used, which for an email match may differ from the sub item's value.
                if (ret.Length == 0)
                {
                  _doc.Datasource.Users.ImportRow(user);
                  principalID = user.PrincipalID;
                }
                else
                {
                  principalID = ((CDocDataSet.UsersRow)ret[0]).PrincipalID;
                }

                // Only the user's recipient rights are copied through the UsersRights relation,
                // pointed at the main document's PrincipalID and added only when no identical
                // principal and right pair exists yet.
                DataRow[] rights = user.GetChildRows("UsersRights");
                foreach (DataRow right in rights)
                {
                  if ((int)right["Right"] == (int)DocRightsEnum.RECIPIENT)
                  {
                    CDocDataSet.RightsRow rw = _doc.Datasource.Rights.NewRightsRow();
                    rw.ItemArray = right.ItemArray;
                    rw.PrincipalID = principalID;
                    string filter3 = $"PrincipalID = {rw.PrincipalID} AND Right = {rw.Right}";
                    if (_doc.Datasource.Rights.Select(filter3).Length == 0)
                      _doc.Datasource.Rights.AddRightsRow(rw);
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Replaces the document data without re-running ToggleCommands.
    /// </summary>
    public void SetData(DocumentData data)
    {
      _data = data;
    }

    /// <summary>
    /// The refreshed dataset is returned to the caller but not stored back into the document data.
    /// </summary>
    public CDocDataSet RefreshData()
    {
      CDocDataSet updatedDoc = _data.GetMainItem().Datasource;
      EntityFormActionsHelper.Instance.Refresh(UserID, ref updatedDoc);
      return updatedDoc;
    }

    /// <summary>
    /// Every loaded validator module runs even after one cancels; any Canceled status makes the
    /// overall result Canceled. A module that throws is handled and leaves the result unchanged,
    /// and timing is traced once for the whole run.
    /// </summary>
    public virtual ExitPointStatus RunExternalValidations()
    {
      ExitPointStatus result = ExitPointStatus.Accepted;

      var stopwatch = new Stopwatch();
      var documentValidatorModules = ExitPointsManager.Instance.LoadModules<IDocumentValidatorEvents>();
      ExitPointContext context = ExitPointsAssistant.CreateContext(ClientProxy.Instance.DelegateAgentAPI.UserAccountId, UserID);

      stopwatch.Start();
      foreach (var module in documentValidatorModules)
      {
        try
        {
          IExitPointResult<DataSet[]> moduleResult;
          // The datasets are fetched again for each module and passed by ref to Validate.
          CDocDataSet[] docs = _data.getUnderlyingDataSets();
          moduleResult = module.Instance.Validate(context, ref docs);
          ExitPointsAssistant.TraceExitPointResult(module, moduleResult);

          if (moduleResult != null && moduleResult.Status == ExitPointStatus.Canceled)
            result = ExitPointStatus.Canceled;
        }
        catch (Exception ex)
        {
          ExitPointsAssistant.HadleExitPointError(module, ex);
        }
      }
      stopwatch.Stop();

      ExitPointsAssistant.TraceExitPointTiming(documentValidatorModules, stopwatch.ElapsedMilliseconds);
      return result;
    }

    private PrintOptions getPrintOptions()
    {
      // Meeting documents use DocPrintOptions; any other type uses ItemPrintOptions.
      return _data.GetMainItem().Datasource.PrimaryDoc.DocType == (int)DocTypeEnum.Meeting
          ? (PrintOptions)PrintOptionsManager.Load<DocPrintOptions>()
          : PrintOptionsManager.Load<ItemPrintOptions>();
    }


    public string GetPreviewFile()
    {
      // Options are reloaded whenever the flag is set, but this method does not clear it, so each
      // call reloads until ShowPrintPreview resets it.
      if (this._printOptionsDirty)
      {
        this._printOptions = this.getPrintOptions();
      }

      CDocPrinter cdocPrinter = new CDocPrinter(UserID, this._printOptions);
      string previewFile = cdocPrinter.CreatePreview(this._data.GetMainItem().Datasource, this._printOptions);

      //Apply doc hindden field settings
      List<string> hideFields = DocumentRuleHelper.Instance.GetHiddenFields(this._userID, "View", this._data.GetMainItem().Datasource, this._template);
      previewFile = PreviewRulesHelper.HideFields(previewFile, hideFields, false);


      return cdocPrinter.CreatePreviewFile(previewFile);
    }

    public void ShowPrintPreview(string previewFile)
    {
      // Loads options only when none are cached, and then marks them current.
      if (this._printOptions == null)
      {
        this._printOptions = this.getPrintOptions();
        this._printOptionsDirty = false;
      }

      CDocPrinter cdocPrinter = new CDocPrinter(this.UserID, this._printOptions);
      cdocPrinter.ShowPreview(previewFile);
    }

    public void PrintDetails(string previewFile)
    {
      // Loads options only when none are cached and leaves the dirty flag untouched.
      if (this._printOptions == null)
        this._printOptions = getPrintOptions();

      var printer = new CDocPrinter(this.UserID, this._printOptions);
      printer.PrintDetails(previewFile);
    }

    #region Event Handlers
    /// <summary>
    /// Only errors thrown synchronously by Send reach EndSendWithError; after the publish starts,
    /// completion runs through EndSend.
    /// </summary>
    private void View_PublishCommand(object sender, PublishCommandEventArgs args)
    {
      try
      {
        Send(DocSendActionEnum.Publish, args.Callback);
      }
      catch (Exception error)
      {
        _view.EndSendWithError(error);
      }
    }

    private void View_SaveCommand(object sender, PublishCommandEventArgs args)
    {
      try
      {
        Send(DocSendActionEnum.Save, args.Callback);
      }
      catch (Exception error)
      {
        _view.EndSendWithError(error);
      }
    }

    private void View_DeleteCommand(object sender, EventArgs e)
    {
      try
      {
        Delete();
      }
      catch (Exception error)
      {
        ExceptionHandler.Instance.Publish(error);
      }
    }

    private void View_ArchiveCommand(object sender, EventArgs e)
    {
      try
      {
        // Archiving comes first; if it throws, Delete is skipped and the error is published.
        EntityFormActionsHelper.Instance.Archive(UserID, this._data.GetMainItem().Datasource);
        Delete();
      }
      catch (Exception error)
      {
        ExceptionHandler.Instance.Publish(error);
      }
    }

    private void View_Print(object sender, EventArgs e)
    {
      // Exceptions from printing are not caught here and propagate to whatever raised the view
      // event.
      ABClient.PrintDocument(UserID, this._data.GetMainItem().Datasource);
    }

    void View_SendEmail(object sender, SendMailEventArgs e)
    {
      // The email exit point runs on the control's UI thread, receiving the control's handle or
      // IntPtr.Zero when no control maps to the view handle.
      Control ctrl = Control.FromHandle(_view.Handle);
      IntPtr exitPointHandle = ctrl ?. Handle ?? IntPtr.Zero;

      IExitPointResult<DataSet> result;
      if (ctrl != null && ctrl.InvokeRequired)
      {
        result = (IExitPointResult<DataSet>)ctrl.Invoke(new CallExitPointDelegate(OnEmailEvents), exitPointHandle);
      }
      else
      {
        result = OnEmailEvents(exitPointHandle);
      }

      // A cancelled exit point suppresses the mail. A modified result triggers OnAfterExitPoint
      // after the send attempt, even when sending failed and was published as an error.
      if (result.Status != ExitPointStatus.Canceled)
      {
        try
        {
          CDocManager.Instance.SendEmail(this.UserID, this._data.GetMainItem().Datasource, this._template, e.Distribution);
        }
        catch (Exception ex)
        {
          ExceptionHandler.Instance.Publish(ex);
        }
        if (result.Status == ExitPointStatus.Modified)
        {
          ((IExitPointView)this._view).OnAfterExitPoint();
        }
      }
    }

    private void View_DocumentFlowChanged(object sender, DocumentFlowEventArgs args)
    {
      // ConfirmDocumentFlow reads this dataset FlowType, whereas GetOrderedItems reads the view's
      // DocFlowType.
      _data.GetMainItem().Datasource.FlowType = args.FlowType;
    }
    #endregion
  }
}
