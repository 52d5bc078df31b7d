/*
 * Connects an entity editing view to one CDocDataSet. The constructor stores the view, data,
 * recurrence and template, works out the item duration and date mode, subscribes to the view's
 * events and sets which commands are enabled. Each view event is handed to
 * EntityFormActionsHelper, CDocManager or another helper, together with UserID and the current
 * _data. Several handlers pass _data by ref and return it, so a replaced data set is what later
 * handlers, exit points and the view see. Print preview keeps its options and one CDocPrinter
 * between calls. Dispose unsubscribes from the view before dropping it.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;

using SelraNia.Shared.Resources;
using SelraNia.Shared.Resources.Messages;

using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DocPreview;
using SelraNia.Common.Entities;
using SelraNia.Common.ExitPoints;
using SelraNia.Common.JobScheduler;
using SelraNia.Common.Logging;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.Types;

using SelraNia.Client.Common;
using SelraNia.Client.Common.Enums;
using SelraNia.Client.Common.ExitPoints;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.Common.View;

using SelraNia.Client.Logic;
using SelraNia.Client.Logic.Document;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.Logic;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Logic.Print;

using SelraNia.Client.Process.Proxy;

using SelraNia.Client.UI.MessageBoxExLib;
#endregion

namespace SelraNia.Client.Presenters.Forms
{
    /// <summary>
    /// GenericPresenter supplies UserID and _userID, and reads the data for its exit points through
    /// the GetExitPointData override below.
    /// </summary>
    public class EntityFormPresenter : GenericPresenter, IDisposable
    {
        #region Fields

        /// <summary>
        /// Key in _data.ExtendedProperties under which a CRecurrence is stored. Its presence is
        /// what sends Save down the recurrent path and what IsRecurrentTask checks.
        /// </summary>
        public static string RECURRENCE_KEY = "Recurrence";
        /// <summary>
        /// Key in ExtendedProperties for the RecurrenceAction. It must be present when saving a
        /// recurrent task, because SaveRecurrentTask unboxes it straight to the enum.
        /// </summary>
        public static string RECURRENCE_ACTION_KEY = "RecurrenceStatus";

        private IEntityView _view;
        private CDocDataSet _data;
        private CRecurrence _recurrence;
        private CTemplateDataset _template;
        private CalendarLogic calendarLogic = new CalendarLogic();
        private CDocPrinter _printer;
        /// <summary>
        /// Set once in the constructor, from the template's duration type or from the user's
        /// settings.
        /// </summary>
        private bool UseDateTime;

        /// <summary>
        /// Keeps track whether the the presenter has registered
        /// with the events raised by the view.
        /// </summary>
        private bool _isRegistered = false;

        /// <summary>
        /// For keep track on wether changes has been made to the CDocDataSet.
        /// </summary>
        private bool _hasChanges = false;
        
        /// <summary>
        /// Loaded lazily by GetPreviewFile, ShowPrintPreview or PrintDetails. A meeting gets
        /// DocPrintOptions and any other type gets ItemPrintOptions.
        /// </summary>
        private PrintOptions _printOptions;
        /// <summary>
        /// Starts true, so the first GetPreviewFile call loads the options. Only GetPreviewFile
        /// checks this flag; ShowPrintPreview and PrintDetails load options only when none are
        /// loaded yet.
        /// </summary>
        private bool _printOptionsDirty = true;
        /// <summary>
        /// Duration in whole hours, worked out in the constructor.
        /// </summary>
        private int _itemDuration;
        /// <summary>
        /// Setting this to true makes the next GetPreviewFile call reload the print options from
        /// PrintOptionsManager.
        /// </summary>
        public bool printOptionsDirty
        {
            get
            {
                return _printOptionsDirty;
            }
            set
            {
               _printOptionsDirty = value;
            }
        }

        #endregion

        #region Properties

        public IEntityView View
        {
            get { return _view; }
        }

        public CDocDataSet Data
        {
            get { return _data; }
        }

        /// <summary>
        /// The recurrence passed to the constructor wins. Otherwise the one stored in the data's
        /// extended properties is used, and null is returned if neither exists or the stored value
        /// is not a CRecurrence.
        /// </summary>
        public CRecurrence Recurrence
        {
            get
            {
                if (_recurrence != null)
                    return _recurrence;

                if (_data.ExtendedProperties.Contains(RECURRENCE_KEY))
                    return _data.ExtendedProperties[RECURRENCE_KEY] as CRecurrence;

                return null;
            }
        }

        public CTemplateDataset Template
        {
            get { return _template; }
        }

        /// <summary>
        /// Backed by _hasChanges, which OnEditUpdates overwrites with the manager's result.
        /// </summary>
        public bool HasChanged
        {
            get { return _hasChanges; }
            set { _hasChanges = value; }
        }

        public int ItemDuration
        {
            get { return _itemDuration; }
            set { _itemDuration = value; }
        }

        /// <summary>
        /// Set to true by the constructor. SaveRecurrentTask reads it to decide whether to keep the
        /// due date and work out a duration.
        /// </summary>
        public bool HasTimeline { get; set; }

        public CalendarLogic CalendarLogic
        {
            get { return calendarLogic; }
        }

        #endregion

        #region Constructor

        public EntityFormPresenter(long userID, IEntityView view, CDocDataSet data, CRecurrence recurrence, CTemplateDataset template) : base(userID)
        {
            _view = view;
            _data = data;
            _recurrence = recurrence;
            _template = template;
            _hasChanges = false;
            _printOptionsDirty = true;
            // A positive stored ItemDuration is used as is. Otherwise the hours between start and
            // due are used when both dates are set. Example: start 09:00 and due 17:30 on the same
            // day give 8.5 hours, which the cast truncates to 8. If either date is
            // DateTime.MinValue the result is 0.
            _itemDuration = data.ItemDuration > 0 ? data.ItemDuration : 
                data.PrimaryDoc.DueDate != DateTime.MinValue && data.PrimaryDoc.StartDate != DateTime.MinValue ? (int)(data.PrimaryDoc.DueDate - data.PrimaryDoc.StartDate).TotalHours : 0;
            HasTimeline = true;
            // When template is null the lifted comparison is null > 0, which is false, so the
            // user's setting is fetched. A non-null template is indexed at row 0, and its positive
            // TemplateID chooses the template's Duration type.
            UseDateTime = (template?.Template[0].TemplateID > 0 ? template.Template[0].Duration == (int)DurationType.DateTime :
                       ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(userID, false).UseDateTime);
            // Subscribing and toggling come after all fields are set, because ToggleCommands reads
            // _data and UserID.
            RegisterEvents();
            ToggleCommands();
        }

        #endregion

        #region Public Methods

        public static bool IsRecurrentTask(CDocDataSet cdoc)
        {
            // Returns false for a null data set. It only checks that the key is present, not what
            // type the value has.
            return cdoc != null && cdoc.ExtendedProperties.Contains(RECURRENCE_KEY);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Returns the current _data, so exit points see any replacement made by earlier actions.
        /// </summary>
        protected override CDocDataSet GetExitPointData()
        {
            return _data;
        }

        #endregion

        #region Private Methods
        
        /// <summary>
        /// Recomputes every command flag on the view from _data and the user's settings. The
        /// constructor and DiscardChanges call it, and other callers can call it again after the
        /// state changes. Delete is always enabled.
        /// </summary>
        public void ToggleCommands()
        {
            bool isItemsOwner = _data.IsItemsOwner(UserID);

            _view.CanDelete = true;
            _view.CanCancel = _data.PrimaryDoc.CanCancel;
            _view.CanComplete = _data.PrimaryDoc.CanComplete;
            _view.CanReopen = _data.PrimaryDoc.CanReopen;

            // A quick doc is tested before IsDocument, so a data set that is both gets the
            // quick-doc rule. Both document rules require the user to own the items and to hold
            // the matching creation right.
            if (_data.IsQuickDoc())
            {
                bool canCreateQuickDoc = ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(UserID).CanCreateQuickDoc;
                _view.CanEdit = _data.PrimaryDoc.CanEdit && _data.IsItemsOwner(UserID) && canCreateQuickDoc;
            }
            else if (_data.IsDocument)
            {
                bool canCreateActionDoc = ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(UserID).CanCreateActionDoc;
                _view.CanEdit = _data.PrimaryDoc.CanEdit && _data.IsItemsOwner(UserID) && canCreateActionDoc;
            }
            else
            {
                // Other entity types need only some rights for the user, not ownership.
                _view.CanEdit = _data.PrimaryDoc.CanEdit && _data.HasAnyRights(UserID);
            }

            _view.CanRefresh = !_data.IsDraft;

            _view.CanArchive = _data.PrimaryDoc.CanMoveToRecycle;
            _view.CanDecline = _data.PrimaryDoc.CanReject;
            _view.CanForward = _data.PrimaryDoc.CanForward;
            _view.CanFreeze = _data.PrimaryDoc.CanFreeze;
            _view.CanStart = _data.PrimaryDoc.CanStart;

            _view.CanResponsesView = isItemsOwner && _data.HasResponseCustomFields && !_data.IsDraft;
            _view.CanChangePriority = isItemsOwner;
            // Attachments can be viewed only for a saved document (DocID above zero) that has at
            // least one attachment.
            _view.CanViewAttachments = _data.PrimaryDoc.DocID > 0 && _data.Attachments.Count > 0;
            _view.CanViewProcessExplorer = !_data.IsDraft && ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(UserID).CanProcessExplorer;
            _view.CanViewGraphicProcessExplorer = !_data.IsDraft && ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(UserID).CanGraphicProcessExplorer;
            _view.UseBestPractice = false;
        }

        /// <summary>
        /// The flag makes a repeated call do nothing. It also lets RegisterEvents attach the
        /// handlers again later.
        /// </summary>
        public virtual void UnRegisterEvents()
        {
            if (!_isRegistered)
                return;

            _view.Publish -= View_Publish;
            _view.Save -= View_Save;
            _view.Complete -= View_Complete;
            _view.CompleteAndArchive -= View_CompleteAndArchive;
            _view.Freeze -= View_Freeze;
            _view.Cancel -= View_Cancel;
            _view.Delete -= View_Delete;
            _view.Archive -= View_Archive;
            _view.SendMail -= View_SendEmail;
            _view.Reopen -= View_Reopen;
            _view.RefreshData -= View_Refresh;
            _view.RefreshDescription -= View_RefreshDescription;
            _view.Duplicate -= View_Duplicate;
            _view.Decline -= View_Decline;
            _view.Forward -= View_Forward;
            _view.ImOnIt -= View_ImOnIt;
            _view.Print -= View_Print;
            _view.DiscardChanges -= View_DiscardChanges;
            _view.CarryForward -= View_CarryForward;

            _isRegistered = false;
        }

        /// <summary>
        /// The flag stops handlers from being attached twice, which would make each view event run
        /// its action twice.
        /// </summary>
        private void RegisterEvents()
        {
            if (_isRegistered)
                return;

           _view.Publish += View_Publish;
           _view.Save += View_Save;
           _view.Complete += View_Complete;
           _view.CompleteAndArchive += View_CompleteAndArchive;
           _view.Freeze += View_Freeze;
           _view.Cancel += View_Cancel;
           _view.Delete += View_Delete;
           _view.Archive += View_Archive;
           _view.SendMail += View_SendEmail;
           _view.Reopen += View_Reopen;
           _view.RefreshData += View_Refresh;
           _view.RefreshDescription += View_RefreshDescription;
           _view.Duplicate += View_Duplicate;
           _view.Decline += View_Decline;
           _view.Forward += View_Forward;
           _view.ImOnIt += View_ImOnIt;
           _view.Print += View_Print;
           _view.DiscardChanges += View_DiscardChanges;

           _view.OnExitPointCommand += OnExitPointCommand;
           _view.EditUpdates += OnEditUpdates;

           _view.CarryForward += View_CarryForward;
           _view.Schedule += View_Schedule;

            _isRegistered = true;
        }

        /// <summary>
        /// Publishes the current data and returns _data, which the helper may have replaced by ref.
        /// When progress args are null, null progress details are passed on.
        /// </summary>
        private CDocDataSet Publish(EventArgs<ProgressNotifierDetails> e)
        {
            ProgressNotifierDetails progressDetails = null;

            if (e != null)
                progressDetails = e.Argument;

            try
            {
                // Numerator bookmarks are replaced only for an unsaved document (negative DocID).
                // The parent document comes from the cache when the first parent row has a
                // positive ParentID; otherwise null is passed.
                if (_data.PrimaryDoc.DocID < 0)
                {
                    CDocDataSet parentDoc = null;
                    if (_data != null && _data.DocParents != null && _data.DocParents.Count > 0 && _data.DocParents[0].ParentID > 0)
                        parentDoc = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(UserID, _data.DocParents[0].ParentID);
                    BookmarkHelper.Instance.ReplaceDocNumeratorBookmarks(ref _data, parentDoc, Template);
                }
            }
            catch (Exception ex)
            { Log.ClientLog.Error(string.Format("Error in Replacing Numerator bookmarks for Doc {0}", _data.PrimaryDoc.Subject), ex); }

            // A failure while replacing bookmarks is only logged, so publishing still goes ahead
            // with the data as it is.
            EntityFormActionsHelper.Instance.Publish(UserID, ref _data, progressDetails);
            return _data;
        }

        /// <summary>
        /// Reopen brokered task including multi select reopen.
        /// </summary>
        /// <param name="docs">Tasks</param>
        /// <param name="progressDetails">Progress Details</param>
        private CDocDataSet Reopen(CDocDataSet[] docs, TaskReopen[] reopenParams, ProgressNotifierDetails progressDetails)
        {
            // The Reopen view handler passes a single-element array holding _data.
            EntityFormActionsHelper.Instance.ReopenTasks(UserID, ref _data, docs, reopenParams, progressDetails);
            return _data;
        }

        /// <summary>
        /// Also runs after Decline, Archive, and CompleteAndArchive when that one reports no
        /// completed request.
        /// </summary>
        private void Delete()
        {
            EntityFormActionsHelper.Instance.Delete(UserID, _data);
        }

        /// <summary>
        /// A null duplicate does nothing. A task's duplicate is opened. Any other type goes to
        /// DuplicateQuickDoc together with the result object from the view.
        /// </summary>
        private void Duplicate(DuplicateResult duplicateResult)
        {
            CDocDataSet duplicatedDoc = EntityFormActionsHelper.Instance.Duplicate(UserID, _data);
            if (_data.PrimaryDoc.DocType == (int)DocTypeEnum.Task)
            {
                if (duplicatedDoc != null)
                    CDocManager.Instance.Open(UserID, duplicatedDoc);
            }
            else //quick document
            {
                if (duplicatedDoc != null)
                    CDocManager.Instance.DuplicateQuickDoc(UserID, _data, duplicatedDoc, duplicateResult);
            }
        }

        private void Decline(EventArgs<ProgressNotifierDetails> e)
        {
            // The helper receives a one-element reject array and, after declining, the same delete
            // as the Delete command.
            TaskReject[] rejectParams = new TaskReject[1];
            ProgressNotifierDetails progressDetails = null;

            if (e != null)
                progressDetails = e.Argument;

            EntityFormActionsHelper.Instance.Decline(UserID, _data, rejectParams, progressDetails);
            Delete();
        }

        /// <summary>
        /// With null args, null forward parameters and null progress details are passed to the
        /// helper.
        /// </summary>
        private void Forward(ForwardEventArgs e)
        {
            TaskForward[] forwardParams = null;
            ProgressNotifierDetails progressDetails = null;

            if (e != null)
            {
                forwardParams = e.ForwardParams;
                progressDetails = e.ProgressDetails;
            }

            EntityFormActionsHelper.Instance.Forward(UserID, _data, forwardParams, progressDetails);
        }

        private CDocDataSet ImOnIt(EventArgs<ProgressNotifierDetails> e)
        {
            ProgressNotifierDetails progressDetails = null;

            if (e != null)
                progressDetails = e.Argument;

            // The helper may replace _data by ref, and the new value is returned to the view.
            EntityFormActionsHelper.Instance.ImOnIt(UserID, ref _data, progressDetails);

            return _data;
        }
        
        private void View_Print(object sender, EventArgs e)
        {
            // Printing goes through ABClient with the current data and does not use the cached
            // _printer.
            ABClient.PrintDocument(UserID, _data);
        }

        private PrintOptions getPrintOptions()
        {
            if (_data.PrimaryDoc.DocType == (int)DocTypeEnum.Meeting)
                return PrintOptionsManager.Load<DocPrintOptions>();
            else
                return PrintOptionsManager.Load<ItemPrintOptions>();
        }

        /// <summary>
        /// Returns the preview file that ShowPrintPreview and PrintDetails take. Options are
        /// reloaded only when dirty. An existing printer is kept and given the options again.
        /// </summary>
        public string GetPreviewFile()
        {
            if (_printOptionsDirty)
            {
                _printOptions = getPrintOptions();
                _printOptionsDirty = false;
            }
            if (_printer == null)
                _printer = new CDocPrinter(UserID, _printOptions);
            else
                _printer.SetOptions(_printOptions);

            string preview = _printer.CreatePreview(_data, _printOptions);

            // Fields that the document rules hide in the "View" context are removed from the
            // preview text before it is written to a file.
            var removePattern = DocumentRuleHelper.Instance.GetHiddenFields(_userID, "View", _data, _template);
            preview = PreviewRulesHelper.HideFields(preview, removePattern, false);

            return _printer.CreatePreviewFile(preview);
        }

        /// <summary>
        /// If GetPreviewFile has already run, the options it loaded are reused here even when they
        /// have since been marked dirty.
        /// </summary>
        public void ShowPrintPreview(string previewFile)
        {
            if (_printOptions == null)
                _printOptions = getPrintOptions();
            if (_printer == null)
                _printer = new CDocPrinter(UserID, _printOptions);
            else
                _printer.SetOptions(_printOptions);

            _printer.ShowPreview(previewFile);
        }

        /// <summary>
        /// Prepares options and printer the same way as ShowPrintPreview, then prints the given
        /// preview file.
        /// </summary>
        public void PrintDetails(string previewFile)
        {
            if (_printOptions == null)
                _printOptions = getPrintOptions();
            if (_printer == null)
                _printer = new CDocPrinter(UserID, _printOptions);
            else
                _printer.SetOptions(_printOptions);

            _printer.PrintDetails(previewFile);
        }

        /// <summary>
        /// Will method try to discards all document changes, and restore to what was in the database.
        /// </summary>
        private void DiscardChanges()
        {
            // The server copy for the current DocID replaces _data. Bindings are undone first so
            // the view lets go of the old data set. Commands are then recomputed from the new data
            // before the view is bound to it.
            var originalCDoc = ClientProxy.Instance.EntityAPI.ActionItem.DiscardChanges(UserID, _data.PrimaryDoc.DocID);

            _data = originalCDoc;

            // Undobind the databindings
            _view.UndoDataBind();

            // Toggle commands  
            ToggleCommands();

            // DataBind the view.
            _view.DataBind(UserID, originalCDoc, null);
        }
        
        /// <summary>
        /// Opens the document for editing.
        /// </summary>
        public void EditInQADE()
        {
            CDocManager.Instance.Edit(UserID, _data);
        }

        /// <summary>
        /// For updating the CDoc
        /// </summary>
        /// <param name="data"></param>
        internal void UpdateData(CDocDataSet data)
        {
            // Only replaces the reference. The view is not rebound and the commands are not
            // toggled here.
            _data = data;
        }

        /// <summary>
        /// Runs each email exit-point module's BeforeSend in order, and each may change _data
        /// through ref. A module that throws is reported and skipped, and status keeps the previous
        /// module's value. Example: A returns Modified and B throws, so the result is Modified. A
        /// Canceled status stops the loop. If no module produced a status, including when none are
        /// loaded, an Accepted result is returned.
        /// </summary>
        private IExitPointResult<DataSet> CallExitPoint(IntPtr handle)
        {
            Stopwatch sw = new Stopwatch();
            IList<IExitPointModule<IEmailEvents>> modules = ExitPointsManager.Instance.LoadModules<IEmailEvents>();
            ExitPointContext cxt = ExitPointsAssistant.CreateContext(UserID, UserID);
            sw.Start();
            IExitPointResult<DataSet> status = null;
            foreach (IExitPointModule<IEmailEvents> module in modules)
            {
                try
                {
                    status = module.Instance.BeforeSend(handle, cxt, ref _data);
                }
                catch (Exception e)
                {
                    ExitPointsAssistant.HadleExitPointError(module, e);
                    continue;
                }
                ExitPointsAssistant.TraceExitPointResult(module, status);
                if (status != null && status.Status == ExitPointStatus.Canceled)
                    break;
            }
            sw.Stop();
            // The time is measured across all modules together, not per module.
            ExitPointsAssistant.TraceExitPointTiming(modules, sw.ElapsedMilliseconds);
            return status == null ? new EmailEventResult(ExitPointStatus.Accepted, string.Empty, null) : status;
        }
        
        private void SendMail(MailDistribution mailDistribution)
        {
            // Passes the current data and the given distribution to the helper.
            EntityFormActionsHelper.Instance.SendMail(UserID, _data, mailDistribution);
        }
        
        /// <summary>
        /// Save action for Recurrent Task.
        /// </summary>
        /// <param name="progressDetails"></param>
        private void SaveRecurrentTask(ProgressNotifierDetails progressDetails)
        {
            // Throws when the key is missing or its value is not a CRecurrence.
            CRecurrence recurrence = _data.ExtendedProperties[RECURRENCE_KEY] as CRecurrence;
            if (recurrence == null)
                throw new InvalidOperationException("'recurrence' must not be null.");

            // The action is only compared with RecurrenceAction.New, and that comparison is passed
            // to the helper as a bool.
            RecurrenceAction action = (RecurrenceAction)_data.ExtendedProperties[RECURRENCE_ACTION_KEY];
            // With a timeline, the duration is the number of whole hours from start to due; for
            // example, 10:00 to 10:00 the next day gives 24. Without one, the duration becomes -1
            // and the due date is set to Entity.NULL_DATE. The constructor only trusts a stored
            // duration above zero.
            _data.ItemDuration = HasTimeline ? (int)(_data.PrimaryDoc.DueDate - _data.PrimaryDoc.StartDate).TotalHours : -1; 
            _data.PrimaryDoc.DueDate = HasTimeline ? _data.PrimaryDoc.DueDate : Entity.NULL_DATE;
            EntityFormActionsHelper.Instance.SaveRecurrentTask(UserID, (action == RecurrenceAction.New), _data, recurrence, progressDetails);
        }
        
        #endregion

        #region Events subscriptions

        private CDocDataSet View_Publish(object sender, EventArgs<ProgressNotifierDetails> e)
        {
            return Publish(e);
        }

        private CDocDataSet View_Save(object sender, EventArgs<ProgressNotifierDetails> e)
        {
            ProgressNotifierDetails progressDetails = null;

            if (e != null)
                progressDetails = e.Argument;

            //If the document is recurrence, call seperate action for saving.
            if (_data.ExtendedProperties.Contains(RECURRENCE_KEY))
                SaveRecurrentTask(progressDetails);
            else
                EntityFormActionsHelper.Instance.Save(UserID, ref _data, progressDetails);

            // On the normal path the helper may have replaced _data by ref. On the recurrent path
            // _data is returned as it was passed.
            return _data;
        }

        private void View_Complete(object sender, EventArgs<ProgressNotifierDetails> e)
        {
            ProgressNotifierDetails progressDetails = null;

            if (e != null)
                progressDetails = e.Argument;

            // Null progress args pass null details to the helper.
            EntityFormActionsHelper.Instance.Complete(UserID, _data, progressDetails);
        }

        private void View_CompleteAndArchive(object sender, EventArgs<ProgressNotifierDetails> e)
        {
            ProgressNotifierDetails progressDetails = null;

            if (e != null)
                progressDetails = e.Argument;

            EntityFormActionsHelper.Instance.CompleteAndArchive(UserID, _data, progressDetails);
            // The delete runs only when progress details were given and they report no completed
            // request. Null args skip it.
            if (progressDetails != null && !progressDetails.RequestCompletedExist)
                Delete();
        }
        
        private void View_Freeze(object sender, EventArgs<ProgressNotifierDetails> e)
        {
            ProgressNotifierDetails progressDetails = null;

            if (e != null)
                progressDetails = e.Argument;

            // Null progress args pass null details to the helper.
            EntityFormActionsHelper.Instance.Freeze(UserID, _data, progressDetails);
        }

        private void View_Cancel(object sender, EventArgs<ProgressNotifierDetails> e)
        {
            ProgressNotifierDetails progressDetails = null;

            if (e != null)
                progressDetails = e.Argument;

            // Null progress args pass null details to the helper.
            EntityFormActionsHelper.Instance.Cancel(UserID, _data, progressDetails);
        }

        private void View_Delete(object sender, EventArgs e)
        {
            Delete();
        }

        private void View_Archive(object sender, EventArgs e)
        {
            // Archiving is followed by the same delete as the Delete command.
            EntityFormActionsHelper.Instance.Archive(UserID, _data);
            Delete();
        }

        private CDocDataSet View_Reopen(object sender, ReopenEventArgs e)
        {
            // Unlike the other handlers, this one reads e without a null check, so it needs reopen
            // args.
            return Reopen(new CDocDataSet[] { _data }, e.ReopenParams, e.ProgressDetails);
        }

        private CDocDataSet View_Refresh(object sender, EventArgs e)
        {
            // The refreshed data may replace _data by ref and is returned to the view.
            EntityFormActionsHelper.Instance.Refresh(UserID, ref _data);
            return _data;
        }

        private CDocDataSet View_RefreshDescription(object sender, EventArgs e)
        {
            // The description is refreshed from the template into the same _data instance, so the
            // returned reference does not change.
            EntityFormActionsHelper.Instance.RefreshDescription(UserID, _template, _data);
            return _data;
        }

        private void View_Duplicate(object sender, EventArgs<DuplicateResult> args)
        {
            Duplicate(args.Argument);
        }

        private void View_Decline(object sender, EventArgs<ProgressNotifierDetails> e)
        {
            Decline(e);
        }

        private void View_Forward(object sender, ForwardEventArgs e)
        {
            Forward(e);
        }

        private CDocDataSet View_ImOnIt(object sender, EventArgs<ProgressNotifierDetails> e)
        {
            return ImOnIt(e);
        }

        private void View_DiscardChanges(object sender, EventArgs e)
        {
            DiscardChanges();
        }

        private void View_SendEmail(object sender, SendMailEventArgs e)
        {
            IExitPointResult<DataSet> status;
            // Control.FromHandle returns null when the view's handle is not a Windows Forms
            // control. Modules then get IntPtr.Zero and run on the calling thread.
            Control control = Control.FromHandle(View.Handle);
            IntPtr hWnd = control == null ? IntPtr.Zero : control.Handle;
            View.OnBeforeExitPoint();
            // Invoke runs CallExitPoint on the control's UI thread when this handler is raised
            // from another thread, and waits for its result.
            if (control != null && control.InvokeRequired)
                status = (IExitPointResult<DataSet>)control.Invoke(new CallExitPointDelegate(CallExitPoint), 
                                                                   new object[] { hWnd});
            else
                status = CallExitPoint(hWnd);

            // Mail is sent unless a module cancelled. The view is told the exit points have
            // finished only when the status is Modified.
            if (status.Status != ExitPointStatus.Canceled)
            {
                // Data is read after the modules ran, so any change they made through ref is what
                // gets sent.
                CDocManager.Instance.SendEmail(UserID, Data, Template, e.Distribution);
                if (status.Status == ExitPointStatus.Modified)
                    View.OnAfterExitPoint();
            }
        }

        private void View_CarryForward(object sender, EventArgs e)
        {
            // The carried-forward result is opened directly, without a null check.
            CDocDataSet carryForwardedDoc = CarryForwardHelper.Instance.CarryForward(UserID, _data);
            CDocManager.Instance.Open(UserID, carryForwardedDoc);
        }

        private void OnEditUpdates(object sender, EventArgs e)
        {
            // The current flag goes in and the manager's result overwrites it.
            CDocManager.Instance.EditUpdates(UserID, Data, _hasChanges, out _hasChanges);
        }

        private void View_Schedule(object sender, EventArgs e)
        {
            // Opens the calendar entry at its reference, or an empty one, at the scheduled time or
            // now. If that fails and the user answers Yes, both fields are cleared on _data and a
            // new entry is opened for now. The result of that second open is not checked.
            if (!calendarLogic.Open(_data.PrimaryDoc.IsCalendarReferenceNull() ? string.Empty : _data.PrimaryDoc.CalendarReference, _data.PrimaryDoc.IsScheduledToNull() ? DateTime.Now : _data.PrimaryDoc.ScheduledTo))
                if (LocalizedMessageBox.Show(Information.ScheduleNotFound, Captions.SelraNia, MessageBoxExButtons.YesNo) == DialogResultEx.Yes)
                {
                    _data.PrimaryDoc.SetCalendarReferenceNull();
                    _data.PrimaryDoc.SetScheduledToNull();

                    calendarLogic.Open(string.Empty, DateTime.Now);
                }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Unsubscribing comes before _view is set to null because UnRegisterEvents uses _view.
            // On a second Dispose the flag is already false, so the null view is never touched.
            UnRegisterEvents();
            _view = null;
        }

        #endregion

    }
}
