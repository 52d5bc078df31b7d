using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

using SelraNia.Client.Common;
using SelraNia.Client.Common.Commands;
using SelraNia.Client.Common.ExitPoints;
using SelraNia.Client.Common.IPC.Exceptions;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Common.Utils;

using SelraNia.Client.Logic;
using SelraNia.Client.Logic.Document;
using CloneHelper = SelraNia.Client.Logic.Document.CloneHelper;
using ClonedData = SelraNia.Client.Logic.Document.ClonedData;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Logic.Utils;

using SelraNia.Client.Process.Proxy;

using SelraNia.Client.View.CommonControls.Users;
using SelraNia.Client.View.Document;
using SelraNia.Client.View.Dialogs;

using SelraNia.Common;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.EmailGateway;
using SelraNia.Common.Entities;
using SelraNia.Common.Types;
using SelraNia.Common.Meeting;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.Utilities;
using SelraNia.Common.Utilities.Checksum;
using SelraNia.Common.ExitPoints;

using SelraNia.Document.Logic.Helpers;
using SelraNia.Document.Logic.Publish;
using SelraNia.Document.Logic.ActionTables;
using SelraNia.Document.Logic.Properties;

using SelraNia.Document.Common;
using SelraNia.Document.Common.Exceptions;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Document.Common.EventArgs;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.UI.Utils;

using SelraNia.Client.API;

using Messages = SelraNia.Shared.Resources.Messages;
using Captions = SelraNia.Shared.Resources.Captions;

namespace SelraNia.Document.Logic
{
    public class DocumentLogic : IDisposable
    {
        private const string SELRANIA_TEMPLATE_STRING = "ABDoc";
        private const string DOCUMENT_PUBLISH_TYPE = "DocumentPublishType";
        private const long TOP_LEVEL_CUSTOM_FIELD_ID = -1;
        private const long NONE_TEMPLATE_ID = -1;

        private long _currentUserId = -1;
        public UsersTextBox usersTextBox;

        private IDocumentExtender _docExtender;
        private bool _isABDocument;
        private bool _treatSaveAsLikeRegularSave;
        private HeaderEditAreaLogic _headerEditArea; //lazy populated

        private StatusReportProgressDialog _statusReportProgressDialog;
        private bool _isStatusReport;
        private bool _saveInProcess; // calling the save method twice when publishing from save

        private RefreshProgressDialog _refreshProgressDialog;
        public event EventHandler ReloadFinished;

        /// <summary>
        /// gets a value indicating whether to show the refresh dialog during the initialization process
        /// </summary>
        private bool _showRefreshDialog = true;

        private StartupArguments _args;
        private DocumentPublishType _docPublishType;
        private ItemEditWindowManager _itemEditWindowManager;
        private ActionTableLogic _actionTableLogic;
        private bool isSetDataFromBin;

        protected string _webSitePath = String.Empty;

        #region Properties

        public long UserID
        {
            get 
            {
                // -1 marks an unset user. The first read falls back to the application user and,
                // through SetUserID, also writes that user into the document variable as the last
                // saving user.
                if (_currentUserId < 0)
                {
                    SetUserID(Globals.AddinLogic.ApplicationUserId);
                }
                return _currentUserId; 
            }
        }

        /// <summary>
        /// gets a value indicating whether the document is an ActionDoc
        /// </summary>
        public bool IsActionDoc
        {
            get
            {
                if (!IsSelraNiaDocument)
                {
                    return false;
                }

                // A SelraNia document only counts as an action document once its header item has a
                // server ID, meaning it has been published at least once. Drafts with ID 0 or
                // negative IDs return false.
                return HeaderEditArea.DocItem.ItemID > 0;
            }
        }

        /// <summary>
        /// gets a value indicating whether the document is an SelraNia document
        /// </summary>
        public bool IsSelraNiaDocument
        {
            get
            {
                // Only a true result is cached. A document that is not yet a SelraNia document
                // asks the extender again on every read, so the value flips to true as soon as
                // conversion marks the document.
                if (!_isABDocument)
                {
                    _isABDocument = _docExtender.IsSelraNiaDocument;
                }

                return _isABDocument;
            }
        }

        public bool DocumentIsActive
        {
            get
            {
                return this == Globals.AddinLogic.ActiveDocument;
            }
        }

        /// <summary>
        /// gets the document extender 
        /// </summary>
        public IDocumentExtender DocExtender
        {
            get
            {
                return _docExtender;
            }
        }

        private bool IsInitialized
        {
            get
            {
                return _docExtender.DocVariableFacade.DataDeserialized;
            }
        }

        [DebuggerNonUserCode()]
        public bool HasDocData
        {
            get { return DocExtender.DocVariableFacade.DataDeserialized; }
        }

        public DocumentData DocData
        {
            get { return DocExtender.DocVariableFacade.DocData; }
            set
            {
                // Only the items, link and user are copied into the existing DocData instance. Any
                // other state on the assigned object is ignored, and the facade keeps its own
                // instance.
                DocExtender.DocVariableFacade.DocData.DocumentItems = value.DocumentItems;
                DocExtender.DocVariableFacade.DocData.Link = value.Link;
                DocExtender.DocVariableFacade.DocData.UserID = value.UserID;
            }
        }

        public HeaderEditAreaLogic HeaderEditArea
        {
            get
            {
                if (_headerEditArea == null)
                {
                    _headerEditArea = new HeaderEditAreaLogic(this);
                }

                return _headerEditArea;
            }
        }

        /// <summary>
        /// gets or sets the path of the most recently used format for a header
        /// </summary>
        public string RecentHeaderFormat
        {
            get
            {
                return EditingPreferencesHelper.ActionDocFormat;
            }
            set
            {
                // Null or empty values are ignored, so the stored preference is never cleared
                // through this setter.
                if (String.IsNullOrEmpty(value))
                {
                    return;
                }

                // remove the dll install path from the beginning of the path
                EditingPreferencesHelper.ActionDocFormat = value.Replace(ClientProxy.Instance.ABSettings.FilesAndFolders.InstallDir, string.Empty);
            }
        }

        /// <summary>
        /// gets or sets the path of the most recently used format for an item
        /// </summary>
        public string RecentNewItemFormat
        {
            get
            {
                return EditingPreferencesHelper.ActionMailFormat;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    return;
                }

                // remove the dll install path from the beginning of the path
                EditingPreferencesHelper.ActionMailFormat = value.Replace(ClientProxy.Instance.ABSettings.FilesAndFolders.InstallDir, string.Empty);
            }
        }

        public bool TreatSaveAsLikeRegularSave
        {
            get { return _treatSaveAsLikeRegularSave; }
            set { _treatSaveAsLikeRegularSave = value; }
        }

        public bool IsStatusReport
        {
            get { return _isStatusReport; }
            set { _isStatusReport = value; }
        }

        /// <summary>
        /// gets and sets a value indiacting whether the doc is Published
        /// </summary>
        public DocumentPublishType PublishType
        {
			get { return _docPublishType; }
            set
            {
                _docPublishType = value;
                _docExtender.DocVariableFacade.SetPublishType(value);
            }
        }

        public ItemEditWindowManager ItemEditWindowManager
        {
            get { return _itemEditWindowManager; }
        }

        public ActionTableLogic ActionTableLogic
        {
            get { return _actionTableLogic; }
        }


        /// <summary>
        /// got or sets a value indicating whether the reloadItems dialog should be displayed
        /// </summary>
        public bool ShowRefreshDialog
        {
            get { return _showRefreshDialog; }
            set { _showRefreshDialog = value; }
        }

        public bool SaveInProcess
        {
            get { return _saveInProcess; }
            set { _saveInProcess = value; }
        }

        protected string WebSitePath
        {
            get
            {
                // Computed once and cached, so later changes to the GeneralAPI setting are not
                // picked up by this instance.
                if (String.IsNullOrEmpty(_webSitePath))
                {
                    Uri generalVDir = new Uri(ClientProxy.Instance.ABSettings.Urls.GeneralAPI);
                    _webSitePath = generalVDir.Scheme + "://" + generalVDir.Host + ":" + generalVDir.Port + "/" + generalVDir.Segments[1];
                }

                return _webSitePath;
            }
        }

        /// <summary>
        /// gets a value indicating whether to run automatic refresh on open for the draft
        /// </summary>
        public bool RefreshDraftOnOpen
        {
            get
            {
                // to be able to disable this per org or user we're checking the options first
                // if the option is disabled we're returning false
                if (!ClientProxy.Instance.ABSettings.Document.RefreshDraftOnOpen)
                {
                    return false;
                }

                DocumentItem mainDocItem = DocData.GetMainItem();
                if (mainDocItem != null && mainDocItem.ItemID > 0)
                {
                    // Only a main item already on the server (ItemID > 0) is looked up, and only a
                    // cached version whose primary doc is still Draft triggers a draft refresh.
                    CDocDataSet publishedVersion = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(UserID, mainDocItem.ItemID);
                    if (publishedVersion != null && publishedVersion.Docs.Count > 0)
                    {
                        return publishedVersion.PrimaryDoc.Status == (int)StatusEnum.Draft;
                    }
                }
                return false;
            }
        }

        #endregion

        #region C'Tor
        /// <summary>
        /// Create a new DocumentLogic
        /// </summary>
        /// <param name="document"></param>
        public DocumentLogic(IDocumentExtender document)
            : this(document, StartupArguments.Empty)
        {
        }

        /// <summary>
        /// Create a new DocumentLogic
        /// </summary>
        /// <param name="document"></param>
        public DocumentLogic(IDocumentExtender document, StartupArguments args)
        {
            _docExtender = document;
            _args = args;

            _itemEditWindowManager = new ItemEditWindowManager();
            _actionTableLogic = new ActionTableLogic(this);

            RegisterEvents();
			
            usersTextBox = new UsersTextBox();
        }

        #endregion

        #region Methods

        public void Activate()
        {
            Log.ClientLog.Debug("Entering Activate");
            try
            {
                if (!IsSelraNiaDocument)
                {
                    Log.ClientLog.Debug("!IsSelraNiaDocument -> calling ActivateNonSelraNiaDocument method");
                    // Three cases: documents that are not SelraNia yet are migrated, converted or
                    // just hooked up; loaded SelraNia documents only refresh the toolbar; others
                    // get a full load.
                    ActivateNonSelraNiaDocument();
                }
                else if (IsInitialized)
                {
                    Log.ClientLog.Debug("IsSelraNiaDocument And IsInitialized -> calling ActivateInitializedDocument method");
                    ActivateInitializedDocument();
                }
                else
                {
                    Log.ClientLog.Debug("IsSelraNiaDocument And !IsInitialized -> calling Initialize method");
                    Initialize();
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Document Activation Failed.", ex);
                ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), ex, Messages.Errors.DocumentActivationFailed);
            }
        }
        public void ActivateInitializedDocument()
        {
            Globals.ToolbarLogic.RefreshLoadedDocumentToolbar();
            Globals.ToolbarLogic.UpdateDelegateButton();
        }
        private void ActivateNonSelraNiaDocument()
        {
            // Migration takes priority over startup arguments. A document that needs migration is
            // never converted from arguments here.
            if (MigrationHelper.ShouldDocumentMigrate(DocExtender))
            {
                MigrateDocument();
            }
            else if (_args.ArgumentsExist)
            {
                ConvertToSelraNiaDocument();
            }
            else
            {
                DocExtender.Init();
                Globals.ToolbarLogic.RefreshEntireToolbar();
            }
        }


        /// <summary>
        /// Migrate the document, report failures, and reinitialize and save the document afterwards.
        /// </summary>
        private void MigrateDocument()
        {
            List<string> errors;

            // the using statement here was inserted because we are wrapping the entire migration with the undo statement.
            // the problem was that the progress dialog is a modal window so no new undo operation could be registered and
            // the normal undo stack was meddled and stopped working.
            using (Globals.AddinLogic.HostApplication.SuspendedLayout())
            {
                UpgradeProgressDialog progressDlg = new UpgradeProgressDialog();
                progressDlg.TopMost = true;
                progressDlg.Show();
                try
                {
                    progressDlg.Refresh();
                    errors = MigrationHelper.MigrateDocument(DocExtender);
                    // Items are rendered only when migration reported no errors and the setting
                    // asks for it. The render runs inside the suspended layout, before the dialog
                    // closes.
                    if (errors.Count == 0 && ClientProxy.Instance.ABSettings.Document.RenderItemsAfterMigration)
                    {
                        Render(ReloadState.All);
                    }
                }
                finally
                {
                    progressDlg.Close();
                    progressDlg = null;
                }
            }

            // On migration errors the document is neither initialized nor saved. The user only
            // sees the list of errors, one per line.
            if (errors.Count > 0)
            {
                LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), String.Format(Properties.Resources.DocumentMigrationFail, String.Join(Environment.NewLine, errors.ToArray())), Properties.Resources.DocumentMigrationCaption, MessageBoxExButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Initialize(false) skips the server refresh and the influencing-field defaults,
            // because the migrated data is already complete.
            Initialize(false);
            // A read-only document cannot be saved, so migration results stay in memory only until
            // the user saves elsewhere.
            if (DocExtender.IsReadOnly)
            {
                Log.ClientLog.Info("Document is raedonly and NOT saved after migration");
            }
            else
            {
                Log.ClientLog.Info("Document is saved after migration");
                bool success;
                DocExtender.Save(out success);
            }
            LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Properties.Resources.DocumentMigrationSuccess, Properties.Resources.DocumentMigrationCaption, MessageBoxExButtons.OK, MessageBoxIcon.Information);
        }

        private void RegisterEvents()
        {
            // Unsubscribing first makes RegisterEvents safe to call repeatedly, for example after
            // conversion or Initialize, without a handler running twice per click.
            UnregisterEvents();

            Globals.ToolbarLogic.AddNewItemClick += new EventHandler<AddNewItemEventArgs>(ToolbarLogic_AddNewItemClick);
            Globals.ToolbarLogic.DocumentPropertiesClick += new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_DocumentPropertiesClick);
            Globals.ToolbarLogic.DelegateClick += new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_DelegateClick);
            Globals.ToolbarLogic.PublishClick += new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_Publish);
            Globals.ToolbarLogic.SaveClick += new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_Save);
            Globals.ToolbarLogic.PreparePublishClick += new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_PreparePublish);
            Globals.ToolbarLogic.ReparentClick += new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_ReparentClick);
            Globals.ToolbarLogic.BuiltInControlClick += new EventHandler<SelraNia.Office.Common.CommandBar.BuiltInControlClickEventArgs>(ToolbarLogic_BuiltInControlClick);
            Globals.ToolbarLogic.InsertActionTableClick += new EventHandler<InsertActionTableEventArgs>(ToolbarLogic_InsertActionTableClick);
            Globals.ToolbarLogic.ConvertSelectedRowsToActionsClick += new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_ConvertSelectedRowsToActionsClick);
            Globals.ToolbarLogic.ConvertTablesToActionsClick += new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_ConvertTablesToActionsClick);
            Globals.ToolbarLogic.RecipientsClick += new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_RecipientsClick);
            _docExtender.AfterSaveAsDoc += new EventHandler<SelraNia.Document.Common.EventArgs.DocumentEventArgs>(Document_AfterSaveAsDoc);
            _docExtender.BeforeClose += new EventHandler<SelraNia.Document.Common.EventArgs.DocumentCancelEventArgs>(Document_BeforeClose);
            _docExtender.COMInvalidated += new EventHandler<SelraNia.Client.Common.EventArgs<Exception>>(Document_COMInvalidated);
            
            // Clone, report, refresh, carry-forward and save handlers are wired only for SelraNia
            // documents. Conversion calls RegisterEvents again to add them once the document
            // becomes one.
            if (IsSelraNiaDocument)
            {
                Globals.ToolbarLogic.CloneClick += new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_CloneClick);
                Globals.ToolbarLogic.AnalyzeAndRepairClick += new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_AnalyzeAndRepairClick);
                Globals.ToolbarLogic.ProgressReportClick += new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_ProgressReportClick);
                Globals.ToolbarLogic.ProcessExplorerClick += new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_ProcessExplorerClick);
                Globals.ToolbarLogic.GraphicalProcessExplorerClick += new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_GraphicalProcessExplorerClick);
                Globals.ToolbarLogic.RefreshAllItemsClick += new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_RefreshAllItems);
                Globals.ToolbarLogic.CarryForwardClick += new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_CarryForward);
                Globals.ToolbarLogic.SaveAsPlainWordDocumentClick +=new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_SaveAsPlainWordDocumentClick);
                _docExtender.BeforeSave += new EventHandler<SelraNia.Document.Common.EventArgs.DocumentCancelEventArgs>(Document_BeforeSave);
                _docExtender.BeforeSave1 += new EventHandler<SelraNia.Document.Common.EventArgs.DocumentCancelEventArgs>(Document_BeforeSave1);
                _docExtender.AfterSaveAsTemplate += new EventHandler<SelraNia.Document.Common.EventArgs.DocumentEventArgs>(Document_AfterSaveAsTemplate);
                _docExtender.SelectionChange += new EventHandler<SelraNia.Document.Common.EventArgs.DocumentSelectionChangedEventArgs>(Document_SelectionChange);
                _docExtender.EditAreaDoubleClick += new EventHandler<SelraNia.Document.Common.EventArgs.EditAreaEventArgs>(Document_EditAreaDoubleClick);

            }
        }
        private void UnregisterEvents()
        {
            // Every handler is removed, including those added only for SelraNia documents.
            // Removing a delegate that was never added has no effect.
            Globals.ToolbarLogic.AddNewItemClick -= new EventHandler<AddNewItemEventArgs>(ToolbarLogic_AddNewItemClick);
            Globals.ToolbarLogic.ReparentClick -= new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_ReparentClick);
            Globals.ToolbarLogic.DocumentPropertiesClick -= new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_DocumentPropertiesClick);
            Globals.ToolbarLogic.CloneClick -= new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_CloneClick);
            Globals.ToolbarLogic.AnalyzeAndRepairClick -= new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_AnalyzeAndRepairClick);
            Globals.ToolbarLogic.DelegateClick -= new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_DelegateClick);
            Globals.ToolbarLogic.PublishClick -= new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_Publish);
            Globals.ToolbarLogic.SaveClick -= new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_Save);
            Globals.ToolbarLogic.PreparePublishClick -= new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_PreparePublish);
            Globals.ToolbarLogic.ProgressReportClick -= new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_ProgressReportClick);
            Globals.ToolbarLogic.ProcessExplorerClick -= new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_ProcessExplorerClick);
            Globals.ToolbarLogic.GraphicalProcessExplorerClick -= new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_GraphicalProcessExplorerClick);
            Globals.ToolbarLogic.RefreshAllItemsClick -= new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_RefreshAllItems);
            Globals.ToolbarLogic.SaveAsPlainWordDocumentClick -= new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_SaveAsPlainWordDocumentClick);
            Globals.ToolbarLogic.BuiltInControlClick -= new EventHandler<SelraNia.Office.Common.CommandBar.BuiltInControlClickEventArgs>(ToolbarLogic_BuiltInControlClick);
            Globals.ToolbarLogic.CarryForwardClick -= new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_CarryForward);
            Globals.ToolbarLogic.InsertActionTableClick -= new EventHandler<InsertActionTableEventArgs>(ToolbarLogic_InsertActionTableClick);
            Globals.ToolbarLogic.ConvertSelectedRowsToActionsClick -= new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_ConvertSelectedRowsToActionsClick);
            Globals.ToolbarLogic.ConvertTablesToActionsClick -= new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_ConvertTablesToActionsClick);
            Globals.ToolbarLogic.RecipientsClick -= new EventHandler<SelraNia.Office.Common.CommandBar.ClickEventArgs>(ToolbarLogic_RecipientsClick);
            _docExtender.BeforeSave -= new EventHandler<SelraNia.Document.Common.EventArgs.DocumentCancelEventArgs>(Document_BeforeSave);
            _docExtender.BeforeSave1 -= new EventHandler<SelraNia.Document.Common.EventArgs.DocumentCancelEventArgs>(Document_BeforeSave1);
            _docExtender.BeforeClose -= new EventHandler<SelraNia.Document.Common.EventArgs.DocumentCancelEventArgs>(Document_BeforeClose);
            _docExtender.AfterSaveAsTemplate -= new EventHandler<SelraNia.Document.Common.EventArgs.DocumentEventArgs>(Document_AfterSaveAsTemplate);
            _docExtender.AfterSaveAsDoc -= new EventHandler<SelraNia.Document.Common.EventArgs.DocumentEventArgs>(Document_AfterSaveAsDoc);
            _docExtender.SelectionChange -= new EventHandler<SelraNia.Document.Common.EventArgs.DocumentSelectionChangedEventArgs>(Document_SelectionChange);
            _docExtender.COMInvalidated -= new EventHandler<SelraNia.Client.Common.EventArgs<Exception>>(Document_COMInvalidated);
            _docExtender.EditAreaDoubleClick -= new EventHandler<SelraNia.Document.Common.EventArgs.EditAreaEventArgs>(Document_EditAreaDoubleClick);
        }

        public void Initialize()
        {
            Initialize(true);
        }

        public void Initialize(bool checkForUpdates)
        {
            try
            {
                Log.ClientLog.Info("Loading document " + _docExtender.GetName());
            }
            catch { Log.ClientLog.Info("Loading document (name could not be retrieved)"); }

            try
            {
                LoadActiveUser();
                Log.ClientLog.Debug("Loading as user " + UserID);
                Log.ClientLog.Debug("Removing protection");
                _docExtender.Unprotect();


                bool publishTypeSet = false;
                // A document created from a template gets new items and its publish type from the
                // template variable. The later SetPublishType(null) is then skipped so the
                // template value is not overwritten.
                if (IsNewFromTemplate())
                {
                    PrepareDocFromTemplate();
                    publishTypeSet = true;
                }

                Log.ClientLog.Debug("Loading metadata");
                EnsureDocDataInstance();



                // publish type is set based on document properties; prior to this type was set before metadata loaded
                //              loading the metadata can potentially turn the flow from parallel to linear (leave out of edit mode).  
                //              This happens in the datasource setter once all statuses are checked to be existing.
                //              If all docs were deleted then there might be no link/attachment and publish type was incorrectly set to the settings default value.
                if (!publishTypeSet)
                {
                    // There may be an xml publish type setting, so try to get that
                    // from the xml, rather than use the Dot file setting.
                    SetPublishType(null);
                }

                Log.ClientLog.Debug("Initializing the document");
                _docExtender.Init();

                Log.ClientLog.Debug("Refreshing the toolbar");
                Globals.ToolbarLogic.RefreshEntireToolbar();

                RegisterEvents();

                // Loading an existing document must not leave it marked as changed. Documents
                // freshly created from a template keep their dirty state, so the user is asked to
                // save them.
                if (!publishTypeSet)
                {
                    _docExtender.IsSaved = true;
                }

                //restore header format field

                if (HeaderEditArea.EditArea == null || !HeaderEditArea.IsHeaderItem)
                {
                    Log.ClientLog.Debug("checking for DotDefaultHeaderTemplateOnInit");
                    String headerFormat = "";
                    headerFormat = ClientProxy.Instance.ABSettings.Document.DotDefaultHeaderTemplateOnInit;
                    if (!string.IsNullOrEmpty(headerFormat))
                    {
                        Log.ClientLog.Debug("setting DotDefaultHeaderTemplateOnInit " + headerFormat);
                        HeaderEditArea.DocItem.FormatPath = headerFormat;
                        HeaderEditArea.Render(false, false, true, -1, false);
                    }
                    else
                    {
                        Log.ClientLog.Debug("DotDefaultHeaderTemplateOnInit is empty");
                    }
                }

                //  Check if the document should not have the save button available.
                if (ClientProxy.Instance.ABSettings.Document.DocsDismissRegularSave &&
                    _docExtender.IsPublishedDocument)
                {
                    _docExtender.TurnOffAutoSave();
                }

                try
                {
                    _docExtender.RemoveSmartTags();
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Debug("Cannot deattach smart tags from this document ", ex);
                }

                if (checkForUpdates)
                {
                    // on demand refresh
                    Log.ClientLog.Debug("Starting refresh operation");

                    // The refresh runs only while the server is online. Offline, the document
                    // opens with the cached metadata as is.
                    if (ClientProxy.Instance.ServerAvailabilityStatusAndError.Status == ConnectionStatus.Connected)
                    {
                        var type = RefreshDraftOnOpen ? RefreshType.OnLoad : RefreshType.MetaDataOnly;
                        RefreshHelper dt = new RefreshHelper(this, type);
                        dt.Start();
                    }
                }

                Log.ClientLog.Info("Document fininshed loading");

                // The delegate notice is skipped for status reports and when the document user is
                // the application user.
                if (!_isStatusReport && UserID != Globals.AddinLogic.ApplicationUserId)
                {
                    string delegateName = ClientProxy.Instance.DelegateAgentAPI.GetUserName(UserID);
                    // the working-as-delegate notification is shown only when the refresh dialog is enabled
                    if (_showRefreshDialog)
                    {
                        LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), String.Format(Properties.Resources.WorkingAsDelegate, delegateName), Captions.SelraNia);
                    }
                }

                Log.ClientLog.Info("Document Validating ownership");
                // The ownership check runs after loading so HeaderEditArea already has the
                // server-side datasource. It runs on every Initialize, while influencing fields
                // are applied only when checking for updates.
                ValidateOwnership();
                Log.ClientLog.Info("Document applying influencing field");
                if (checkForUpdates)
                {
                    ApplyInfluencingField();
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed Initializing document!!! check for updates: " + checkForUpdates, ex);
            }
        }


        /// <summary>
        /// To fix: "To:" addresses are not being applied when inserting new emails w/AA
        /// Apply subject and cc fields through "influencing field" mechanism
        /// </summary>
        private void ApplyInfluencingField()
        {
            CDocDataSet item = DocData.GetMainItem().Datasource;
            // Do it only for new documents
            if (item.PrimaryDoc.DocID >= 0)
            {
                return;
            }

            CTemplateDataset ctemplate = ABClientAPI.TemplateManager.GetTemplate(
                UserID, item.PrimaryDoc.CustomTemplateID);
            if (ctemplate == null)
            {
                return;
            }

            // Look for influencing field with default lookup value
            foreach (CTemplateDataset.FieldsRow field in ctemplate.Fields)
            {
                if (field.IsIsInfluencingNull() || !field.IsInfluencing)
                {
                    continue;
                }

                // Only the first influencing field that has a default lookup value is applied. The
                // method returns after it, so later influencing fields are ignored.
                foreach (CTemplateDataset.LookupValuesRow l in ctemplate.LookupValues)
                {
                    if (l.FieldID == field.FieldID && l.IsDefault)
                    {
                        ApplyInfluencingFieldInner(item, ctemplate, l.FieldID, l.LookupID);
                        return;
                    }
                }
            }
        }
        private void ApplyInfluencingFieldInner(CDocDataSet item, CTemplateDataset ctemplate, long fieldID, long lookupID)
        {
            // The filter uses numeric IDs only, so no quoting is needed in the DataTable Select
            // expression.
            string whereStr = string.Format("TemplateID = {0} AND FieldID = {1} AND LookupID = {2}",
                ctemplate.Template.Rows[0]["TemplateID"], fieldID, lookupID);

            DataRow[] fields = ctemplate.FieldsDefaults.Select(whereStr);
            if (fields.Length == 0)
            {
                return;
            }

            // Gather fields of all custom fields to KVP: CustomFieldID -> KVP: Name -> Value
            Dictionary<long, List<KeyValuePair<string, string>>> customFields =
                new Dictionary<long, List<KeyValuePair<string, string>>>();

            foreach (DataRow row in fields)
            {
                  long customFieldID = ((CTemplateDataset.FieldsDefaultsRow)row).CustomFieldID;
                KeyValuePair<string, string> namevalue =
                    new KeyValuePair<string,string>(
                        ((CTemplateDataset.FieldsDefaultsRow)row).Name,
                        ((CTemplateDataset.FieldsDefaultsRow)row).Value);

                if (customFields.ContainsKey(customFieldID))
                {
                    customFields[customFieldID].Add(namevalue);
                }
                else
                {
                    customFields.Add(customFieldID,
                        new List<KeyValuePair<string, string>>() { namevalue });
                }
            }
            // Process top level fields first
            if (customFields.ContainsKey(TOP_LEVEL_CUSTOM_FIELD_ID) &&
                customFields[TOP_LEVEL_CUSTOM_FIELD_ID] != null &&
                customFields[TOP_LEVEL_CUSTOM_FIELD_ID].Count > 0)
            {
                foreach (KeyValuePair<string, string> kvp in customFields[TOP_LEVEL_CUSTOM_FIELD_ID])
                {
                    // Field names are compared case-insensitively. "cc" fills Recipients, and any
                    // name other than subject or cc is ignored.
                    if (kvp.Key.ToLower() == "subject")
                    {
                        item.PrimaryDoc.Subject = kvp.Value;
                    }
                    else if (kvp.Key.ToLower() == "cc")
                    {
                        item.PrimaryDoc.Recipients = kvp.Value;
                    }
                }
            }
        }


        // verify the current user can actually modify the doc
        private void ValidateOwnership()
        {
            // A negative DocID means the item is not on the server yet, so it has no ownership to
            // check.
            if (HeaderEditArea.Datasource.PrimaryDoc.DocID < 0)
            {
                // the item doesnt really exist in the system so we cannot check ...
                return;
            }

            if (HeaderEditArea.Datasource.IsItemsOwner(UserID))
            {
                return;
            }

            if (ClientProxy.Instance.ServerAvailabilityStatusAndError.Status != ConnectionStatus.Connected)
            {
                return;
            }

            // The reload is offered only to users who are admins of the document without being its
            // owner. Other non-owners get no prompt.
            if (ClientProxy.Instance.EntityAPI.Document.GetIsUserAdmin(
                    UserID, HeaderEditArea.Datasource.PrimaryDoc.DocID)
                && LocalizedMessageBox.Show(
                        WindowHelper.GetCurrentMainWindow(),
                        Properties.Resources.WrongOwnershipInformation,
                        Captions.SelraNia,
                        MessageBoxExButtons.OKCancel) == DialogResultEx.OK)
            {
                RefreshHelper dt = new RefreshHelper(this, RefreshType.MetaDataOnly);
                dt.Start();
            }
        }

        private void LoadActiveUser()
        {
            // An explicit user in the startup arguments overrides the user recorded in the
            // document.
            if (_args.UserID != 0)
            {
                SetUserID(_args.UserID);
                return;
            }

            long previousUser = _docExtender.LastSavedUser;

            if (previousUser != 0)
            {
                try
                {
                    if (ClientProxy.Instance.DelegateAgentAPI.IsDelegate(previousUser))
                    {
                        // The name lookup throws when the delegation is no longer active. That is
                        // what sends the flow to the catch block and leaves the document with its
                        // default user.
                        ClientProxy.Instance.DelegateAgentAPI.GetUserName(previousUser);
                        // The last saving user is adopted without writing it back to the document
                        // variable, since it is already stored there.
                        SetUserID(_docExtender.LastSavedUser, false);
                    }
                }
                catch
                {
                    // Not an active delegation, do nothing, the user will be set as an owner.
                    Log.ClientLog.Error(String.Format("Last user that saved the document: {0} is not a delegate of user : {1}", previousUser, UserID));
                }
            }
        }

        public void ReloadDocument()
        {
            // Dispose(false) only unhooks events and drops the header cache. The extender is kept,
            // so it can be reset and loaded again.
            Dispose(false);
            _docExtender.Reset();
            Initialize(false);
            _docExtender.GoToDocumentStart();
        }

        private void PrepareDocFromTemplate()
        {
            Log.ClientLog.Debug("Preparing the document from template");
            // create new docItems and maintain reference association between the template and the new docItems
            DocExtender.SetSelraNiaTemplateString(string.Empty);
            // Items get new guids and dynamic fields are evaluated, so the new document never
            // shares item identities with the template it came from.
            PrepareDocFromTemplate_CreateItems(true);

            DocumentPublishType? publishType = DocExtender.DocVariableFacade.GetPublishType();
            if (publishType.HasValue)
            {
                SetPublishType(publishType);
            }

            // turn on validation on save so that items will be created
            DocData.ValidateItemsOnSave = true;
            DocumentItem mainItem = DocData.GetMainItem();

            // if the type is not os the main item (doc of the dot file) replace the main item with the type
            if (mainItem.Datasource.PrimaryDoc.CustomTemplateID == 0 && _args.TypeID != 0)
            {
                Log.ClientLog.Debug("Preparing the document from template - changing template to "+_args.TypeID);
                CDocTemplateSync.ReplaceCDocTemplate(UserID, mainItem.Datasource, _args.TypeID, null);
            }

            // if a parent exists add the parent to the document
            if (_args.ParentID > 0)
            {
                Log.ClientLog.Debug("Preparing the document from template - adding document parent " + _args.ParentID);

                CDocDataSet parentDoc = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(UserID, _args.ParentID);
                mainItem.Datasource.AddDocParent(parentDoc);
                InheritGlobalFields(mainItem, parentDoc);

                bool getParentSubject = ClientProxy.Instance.DelegateAgentAPI.DefaultTaskCopySubjectFromParent(UserID);
                if (!String.IsNullOrEmpty(parentDoc.PrimaryDoc.Subject) & getParentSubject)
                {
                    mainItem.Datasource.PrimaryDoc.Subject = parentDoc.PrimaryDoc.Subject + ">>" +
                                                             mainItem.Datasource.PrimaryDoc.Subject;
                }
            }            

            // If there is a Outlook item, add this back into the document
            Log.ClientLog.Debug("DataFilePath: " + (string.IsNullOrEmpty(_args.DataFilePath) ? "" : _args.DataFilePath) + "' isSetDataFromBin: '" + isSetDataFromBin);
            // The data file is merged only once. isSetDataFromBin guards against applying it
            // again.
            if (!string.IsNullOrEmpty(_args.DataFilePath) && !isSetDataFromBin)
            {
                Log.ClientLog.Debug("Preparing the document from template - adding calendar information ");

                DocumentCreationHelper.DocFromFileInfo docInfo = new DocumentCreationHelper.DocFromFileInfo();
                docInfo.DocLogic = this;
                docInfo.FilePath = _args.DataFilePath;
                DocumentData docData = DocumentCreationHelper.SetDocumentData(docInfo);
                CDocDataSet cdoc = docData.GetMainItem().Datasource;
                DocData.GetMainItem().Datasource.PrimaryDoc.Subject = cdoc.PrimaryDoc.Subject;
                DocData.GetMainItem().Datasource.PrimaryDoc.DescriptionText = cdoc.PrimaryDoc.DescriptionText;
                DocData.GetMainItem().Datasource.PrimaryDoc.DescriptionHTML = cdoc.PrimaryDoc.DescriptionHTML;
                DocData.GetMainItem().Datasource.PrimaryDoc.StartDate = cdoc.PrimaryDoc.StartDate;
                DocData.GetMainItem().Datasource.PrimaryDoc.CalendarReference = cdoc.PrimaryDoc.CalendarReference;

                // Add any carried over user rights...
                foreach (CDocDataSet.RightsRow parentRight in cdoc.Rights)
                {
                    if (parentRight.RowState != DataRowState.Deleted)
                    {
                        // The user row must exist before a rights row can reference it, so missing
                        // users are copied from the source first.
                        CDocDataSet.UsersRow userRow = DocData.GetMainItem().Datasource.Users.FindByPrincipalID(parentRight.PrincipalID);
                        if (userRow == null)
                        {
                            CDocDataSet.UsersRow parentUser = cdoc.Users.FindByPrincipalID(parentRight.PrincipalID);
                            userRow = DocData.GetMainItem().Datasource.Users.NewUsersRow();
                            userRow.PrincipalID = parentUser.PrincipalID;
                            userRow.PrincipalName = parentUser.PrincipalName;
                            userRow.Email = parentUser.Email;
                            DocData.GetMainItem().Datasource.Users.AddUsersRow(userRow);
                        }

                        // A right that already exists for the same principal and right is skipped,
                        // so repeated merges do not create duplicate rights.
                        if (DocData.GetMainItem().Datasource.Rights.FindByPrincipalIDRight(parentRight.PrincipalID, parentRight.Right) == null)
                        {
                            DocData.GetMainItem().Datasource.Rights.AddRightsRow(userRow, parentRight.Right, parentRight.SortIndex, parentRight.UserStatus, parentRight.StatusDate, cdoc.PrimaryDoc.StartDate);
                        }
                    }
                }

                //Get the users Calendar settings
                CSettingsDataSet userSettings = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(UserID, false);

                // Go through the newly created Doc's Custom fields to find the Date/Location
                for (int i = 0; i < DocData.GetMainItem().Datasource.CustomFields.Count; i++)
                {
                    CDocDataSet.CustomFieldsRow customFieldRow = DocData.GetMainItem().Datasource.CustomFields[i];

                    // Found either the Date or Location Field
                    if (customFieldRow.FieldID == userSettings.Documents[0].LocationFieldID || customFieldRow.FieldID == userSettings.Documents[0].MeetingDateFieldID)
                    {
                        CDocDataSet.CustomFieldsRow appointmentsCustomFieldRow =
                        cdoc.CustomFields.FindByDocIDFieldIDPrincipalID(cdoc.PrimaryDoc.DocID, customFieldRow.FieldID, 0);

                        if (customFieldRow.FieldID == userSettings.Documents[0].LocationFieldID)
                        {
                            Log.ClientLog.Debug("Preparing the document from template - setting value to Location field " + customFieldRow.FieldID);
                            DocData.GetMainItem().Datasource.CustomFields[i].StringValue = appointmentsCustomFieldRow.StringValue;
                        }

                        if (customFieldRow.FieldID == userSettings.Documents[0].MeetingDateFieldID)
                        {
                            Log.ClientLog.Debug("Preparing the document from template - setting value to meeting date " + customFieldRow.FieldID);
                            DocData.GetMainItem().Datasource.CustomFields[i].DateValue = appointmentsCustomFieldRow.DateValue;
                        }
                    }
                }

                // Metadata is written into the document variables before the body text is
                // inserted, so a failure while inserting cannot lose the merged fields.
                DocExtender.DocVariableFacade.SerializeDocData();

                // Put the text into the Header Edit Area
                string outlookBody = docData.GetMainItem().Datasource.PrimaryDoc.DescriptionHTML;
                if (null != outlookBody)
                {
                    outlookBody = EditAreaBuildingHelper.EnsureBodyTags(outlookBody);
                    docInfo.DocLogic.DocExtender.InsertHtmlToSelection(outlookBody);
                }
            }

            // Run the render on the new items in the background thread
            ReloadInBackgroundThread();
        }

        /// <summary>
        /// Returns true only when a data file path was given and a document was created from it.
        /// Callers then skip creating a default header item.
        /// </summary>
        private bool PrepareDocumentFromDataFile()
        {
            try
            {
                if (_args.DataFilePath != null)
                {
                    DocumentCreationHelper dispatcher = new DocumentCreationHelper();
                    dispatcher.CreateFromDataFile(this, _args.DataFilePath);

                    try
                    {
                        // Failing to end the server-side operation is only logged. The document
                        // has already been created locally and stays usable.
                        ClientProxy.Instance.EntityAPI.Document.EndClientOperation(_args.OperationGuid);
                    }
                    catch (Exception ex)
                    {
                        Log.ClientLog.Error(String.Format("Could not end the client operation (conversion of quick doc to word). Operation guid: {0}", _args.OperationGuid), ex);
                    }

                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                throw new Exception("Error while trying to create a document from a data file.", ex);
            }
        }

        private void OpenReparentDialog()
        {
            ConvertToSelraNiaDocument();

            // save the mapping of the current order of the items
            Log.ClientLog.Info("Open reparenting dialog started");
            try
            {
                UpdateItemStatuses();

                ReparentDialog reparentDialog = new ReparentDialog();

                List<DocumentItem> orderedList = GetOrderedItemsList();
                // Items missing from the text but not deleted are appended after the ordered ones,
                // so the reparent dialog shows every live item.
                UpdateOrderedCDocList(orderedList);

                if (orderedList == null || orderedList.Count == 0) { return; }

                reparentDialog.Init(UserID, orderedList);

                if (reparentDialog.ShowDialog() == DialogResult.OK)
                {
                    _docExtender.DocVariableFacade.SerializeChangedItems();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), ex, Messages.Errors.DocumentParentingDialogOpenFailed);
            }

            Log.ClientLog.Info("Open reparenting dialog finished");
        }

        /// <summary>
        /// gets all items inthe document sorted by their order in the text
        /// </summary>
        /// <returns></returns>
        private List<DocumentItem> GetOrderedItemsList()
        {
            List<DocumentItem> result = new List<DocumentItem>();

            // iterate over all edit areas
            foreach (IEditArea area in _docExtender.GetAllEditAreas())
            {
                DocumentItem currentItem = CDocHelper.FindItemInList(_docExtender.DocVariableFacade.DocData.DocumentItems, area.DocGuid);
                if (currentItem != null)
                {
                    result.Add(currentItem);
                }
            }

            // insert the header item at the beginnnig incase it exists but isn't in the text yet
            if (!result.Contains(HeaderEditArea.DocItem))
            {
                // The header is always first, even if its area has not been inserted into the text
                // yet.
                result.Insert(0, HeaderEditArea.DocItem);
            }

            return result;
        }

        /// <summary>
        /// gets the guids of area in the doc sorted by their order in the text
        /// </summary>
        /// <param name="bmType"></param>
        /// <returns></returns>
        private List<string> GetOrderedGuidsList(BookmarkType bmType)
        {
            List<string> list = new List<string>();

            // iterate over all bookmarks
            foreach (IEditArea area in _docExtender.GetAllEditAreas())
            {
                // BookmarkType is a flag set. An area is included when it shares any bit with the
                // requested type.
                if ((area.BookmarkType & bmType) > 0)
                {
                    list.Add(area.DocGuid);
                }
            }

            return list;
        }


        private void GenerateStatusReport()
        {
            try
            {
                if (ClientProxy.Instance.ServerAvailabilityStatusAndError.Status != ConnectionStatus.Connected)
                {
                    LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Properties.Resources.StatusReportOffline, Properties.Resources.StatusReport);
                    return;
                }

                if (LocalizedMessageBox.Show(
                        WindowHelper.GetCurrentMainWindow(),
                        Properties.Resources.StatusReportWarning, 
                        Properties.Resources.StatusReport, 
                        MessageBoxExButtons.OKCancel, true, "GenerateStatusReport") != DialogResultEx.OK)
                {
                    return;
                }

                // The dialog is created before the report thread starts, so the thread can close
                // it through CloseStatusReportDialog.
                _statusReportProgressDialog = new StatusReportProgressDialog(); 

                
                // The BeginGenerate will start saving the document as a new document on a background thread. The progress dialog will
                // then be displayed to inform that progress and to allow the user to cancel the operation. The progress dialog's form
                // load event will continue the operation as this is in the UI thread. If we created the dialog before the
                // background thread started, then the dialog would always be displayed even for very small documents.
                Thread generateReportThread = StatusReportHelper.BeginGenerateStatusReport(this);
                _statusReportProgressDialog.ShowDialog();
                // Join after ShowDialog: the dialog closes when the report work signals it, and
                // then the thread is awaited before returning.
                generateReportThread.Join();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), ex, Messages.Errors.DocumentProgressReportFailed);
            }           
        }

        public void CloseStatusReportDialog()
        {
            if (_statusReportProgressDialog != null)
            {
                if (_statusReportProgressDialog.InvokeRequired)
                {
                    // Form methods must run on the thread that created the form. Calls from the
                    // report thread are therefore marshalled with Invoke.
                    _statusReportProgressDialog.Invoke(new MethodInvoker(_statusReportProgressDialog.Close));
                }
                else
                {
                    _statusReportProgressDialog.Close();
                }

                _statusReportProgressDialog = null;
            }
        }

        private void GenerateProcessExplorer()
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = ViewURLs.GetProcessExplorerURL(WebSitePath, UserID, HeaderEditArea.Datasource.PrimaryDoc.DocID, false);
            Process.Start(startInfo);
        }

        private void GenerateGraphicalProcessExplorer()
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            GatewaySession session = new GatewaySession(UserID, HeaderEditArea.Datasource.PrimaryDoc.DocID);
            startInfo.FileName = ViewURLs.GetGraphicProcessExplorerURL(WebSitePath, session.ToString(), false);
            Process.Start(startInfo);
        }

        private void CloneDocument()
        {
            if (DocHasOpenEditWindows())
            {
                return;
            }

            Log.ClientLog.Info("Clone document started");
            try
            {
                // Init the Duplicate Dialog to do a better clone using the Duplicate Dialog Score Window
                DuplicateDialog dlg = new DuplicateDialog(true, false);
                dlg.TableFormat = ActionTableManager.Instance.FileList;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    DuplicateResult result = dlg.GetDuplicateResult();

                    // clone with attachments and parenting changes
                    // no need to wrap with synchronized method because we are reading from the original document
                    // before actually working on the new one and not changing the original document while running this method.
                    // no need to distract the user from his work there.

                    using (Globals.HostApplication.SuspendedLayout())
                    {
                        var originalDocLogic = Globals.AddinLogic.ActiveDocument; 
                        var newDocExtend = Globals.HostApplication.CreateDocumentExtender();

                        // must serialize before open new document or items will be missing if the dot retains data from a published doc
                        UpdateItemStatuses();

                        // clone the data needed to create items in the new document
                        ClonedData clonedData = CloneHelper.GetClonedData(DocData.DocumentItems, UserID, false);

                        if (result.Content)
                        {
                            // clone all bookmarks
                            _docExtender.CloneContent(newDocExtend, clonedData.GuidMapping);
                        }

                        // open a new document with the new document's header edit area
                        DocumentLogic newDocument = new DocumentLogic(newDocExtend);
                        newDocument.SetUserID(UserID);
                        // The new document must be registered with the add-in before its data is
                        // filled in and it is made active.
                        Globals.AddinLogic.AddDocumentToList(newDocument);

                        // ensure items arent missing 
                        newDocument.EnsureDocDataInstance();

                        // The cloned items replace whatever the new document's variables held, and
                        // are stored immediately.
                        newDocument.DocExtender.DocVariableFacade.DocData.DocumentItems = clonedData.DocItemList;
                        newDocument.DocExtender.DocVariableFacade.SerializeDocData();

                        // bring the new document to the front
                        newDocument.DocExtender.ActivateDocumentWindow();
                        Globals.AddinLogic.SetActiveDocument(newDocument);

                        // Create the New Docs Main item - Header/Email/Task
                        DocumentItem newDocMainItem = newDocument.DocData.GetMainItem();

                        if (!result.Attachments)
                        {
                            // Attachments are cleared from the main item only. Sub-items keep
                            // theirs.
                            newDocMainItem.Datasource.Attachments.Clear();
                        }

                        if (result.ParentItems)
                        {
                            if (this.DocData != null && this.DocData.DocumentItems != null && this.DocData.DocumentItems.Count > 0)
                            {
                                // Parents are taken from the first item of the original document,
                                // assumed to be the main item.
                                CDocDataSet ds = this.DocData.DocumentItems[0].Datasource;
                                if (ds != null && ds.DocParents != null && ds.DocParents.Count > 0)
                                {
                                    // Clone parents to the new doc's Datasource
                                    foreach (CDocDataSet.DocParentsRow parentsRow in ds.DocParents.Rows)
                                    {
                                        newDocMainItem.Datasource.DocParents.AddDocParentsRow(parentsRow.ParentID, parentsRow.Subject, parentsRow.CanView, parentsRow.StartDate, parentsRow.DocType, parentsRow.Reference);
                                    }
                                }
                            }
                        }

                        List<ITableWrapper> ats = null;
                        if (!result.Content)
                        {
                            // remove all child items whose docs are open
                            List<CDocDataSet> taskDocsToAdd = new List<CDocDataSet>();
                            // Iterates backwards so RemoveSubItem can remove entries without
                            // shifting the items still to be visited. Index i is also used for the
                            // original document's list. This relies on the cloned list keeping the
                            // same order and count as the original at the start of the loop.
                            for (int i = newDocument.DocExtender.DocVariableFacade.DocData.DocumentItems.Count - 1; i >= 0; i--)
                            {
                                DocumentItem newItem = newDocument.DocExtender.DocVariableFacade.DocData.DocumentItems[i];
                                DocumentItem oldItem = originalDocLogic.DocExtender.DocVariableFacade.DocData.DocumentItems[i];
                                if (newItem.Datasource.PrimaryDoc.DocType == (int)DocTypeEnum.Task)
                                {
                                    // Without content, tasks are kept when all sub-items are
                                    // requested, or when the original task is still open. The rest
                                    // are detached from the main item.
                                    if (result.SubItems == SubItemsEnum.All || CDocManager.TaskIsOpen(oldItem.Datasource))
                                    {
                                        taskDocsToAdd.Add(newItem.Datasource);
                                    }
                                    else
                                    {
                                        RemoveSubItem(newDocument, newItem, newDocMainItem);
                                    }
                                }
                            }
                            // ADD ALL THE CLONED DOCUMENTS IN THE TABLE FORMAT THAT THE SCORE WINDOW SELECTED
                            DocCarryForwardHelper docCarryForwardHelper = new DocCarryForwardHelper(_docExtender, UserID);

                            CarryForwardArguments args = new CarryForwardArguments();
                            args.templateID = NONE_TEMPLATE_ID;
                            args.templatePath = null;
                            // Only the first table format selected in the dialog is used for the
                            // new action table.
                            args.selectedTableFormat = dlg.TableFormat[0];

                            docCarryForwardHelper.CreateActionTableWithDocs(newDocument, newDocument.DocExtender, args.selectedTableFormat, new List<CDocDataSet>(taskDocsToAdd));

                            if (originalDocLogic.HeaderExists())
                            {
                                newDocument.HeaderEditArea.Render(false, false, true, -1, false);
                            }

                        }
                        else
                        {
                            // remove all child items whose cdocs are closed
                            for (int i = newDocument.DocExtender.DocVariableFacade.DocData.DocumentItems.Count - 1; i >= 0; i--)
                            {
                                DocumentItem newItem = newDocument.DocExtender.DocVariableFacade.DocData.DocumentItems[i];
                                DocumentItem oldItem = originalDocLogic.DocExtender.DocVariableFacade.DocData.DocumentItems[i];
                                if (newItem.Datasource.PrimaryDoc.DocType == (int)DocTypeEnum.Task)
                                {
                                    if ((result.SubItems == SubItemsEnum.Open && !CDocManager.TaskIsOpen(oldItem.Datasource))
                                        || result.SubItems == SubItemsEnum.None)
                                    {
                                        RemoveSubItem(newDocument, newItem, newDocMainItem);
                                        // remove the area contents
                                        IEditArea area = newDocument.DocExtender.GetEditAreaByGuid(newItem.Datasource.PrimaryDoc.Reference);
                                        ats = newDocument.DocExtender.GetTablesInRange(area.StartPosition, area.EndPosition);
                                        // now remove the taskArea
                                        newDocument.DocExtender.DeleteEditArea(newItem.Datasource.PrimaryDoc.Reference);
                                    }
                                }
                            }
                        }

                        newDocument.DocExtender.DocVariableFacade.SerializeDocData();

                        // The new document takes the original's publish type rather than resolving
                        // its own.
                        newDocument.SetPublishType(_docPublishType);

                        // Initialize the new Dated document
                        newDocument.Initialize(false);

                        // Render the new Dated Doc's content
                        newDocument.ReloadInBackgroundThread();

                        // mark the doc as dirty since it has reserved guids
                        newDocument.DocExtender.IsSaved = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), ex, Messages.Errors.DocumentCloningFailed);
            }
            Log.ClientLog.Info("Clone document finished");
        }


        /// <summary>
        /// Take an existing item out of the document.
        /// </summary>
        /// <param name="newDocLogic">The document to be closed for editing.</param>
        /// <param name="item">The item pertaining to the clonedDoc.</param>
        /// <param name="mainItem">The main doc.</param>
        private static void RemoveSubItem(DocumentLogic newDocLogic, DocumentItem item, DocumentItem mainItem)
        {
            // Remove the doc item from the newdocs docItem list
            newDocLogic.DocExtender.DocVariableFacade.DocData.DocumentItems.Remove(item);

            // Remove the doc reference from the mainDoc
            CDocDataSet.DocsRow delDocsRow = mainItem.Datasource.Docs.FindByDocID(item.Datasource.PrimaryDoc.DocID);
            // The child row is looked up by the sub-item's DocID in the main item's Docs table and
            // removed from it.
            mainItem.Datasource.Docs.RemoveDocsRow(delDocsRow);

            // Remove the task's parent from the task
            mainItem.Datasource.DeleteChild(item.Datasource.PrimaryDoc.Reference);
        }


        public void PrepareDocFromTemplate_CreateItems(bool evaluateDynamicFields)
        {
            Log.ClientLog.Info("Duplicate meta-data started");

            // make sure the docData has been created
            EnsureDocDataInstance();

            // make sure old items statuses are updated based on the bookmarks
            UpdateItemStatuses();

            // delete the variables to release its size limitation
            DocExtender.DocVariableFacade.Delete();

            // clone the document and replace guids
            ClonedData clonedData = CloneHelper.GetClonedData(DocExtender.DocVariableFacade.DocData.DocumentItems, UserID, evaluateDynamicFields);

            foreach (DocumentItem newDocItem in clonedData.DocItemList)
            {
                // handling of cloned documents causing creation of malformed child item
                // copy of document is creating malformed item

                ((DataSet)newDocItem.Datasource).AcceptChanges();
            }
            // set the new docItems as the document's documentItems
            DocExtender.DocVariableFacade.DocData.DocumentItems = clonedData.DocItemList;

            // replace the old guids in the doc with the new guids
            foreach (KeyValuePair<string, string> kvp in clonedData.GuidMapping)
            {
                // Every old guid in the text is replaced with its new guid, so the edit areas stay
                // linked to the cloned items.
                DocExtender.ReplaceGuid(kvp.Key, kvp.Value);
            }

            // serialize the variables
            DocExtender.DocVariableFacade.SerializeDocData();

            Log.ClientLog.Info("Duplicate meta-data finished");
        }

        private void ReloadInBackgroundThread()
        {
            // The threaded render with a dialog is used only when the dialog is enabled and COM
            // calls from background threads are allowed. Otherwise it renders synchronously on the
            // caller's thread.
            if (ShowRefreshDialog && ClientProxy.Instance.ABSettings.Document.UseCOMObjectsInBackgroundThreads)
            {
                this.ReloadFinished += new EventHandler(docLogic_ReloadFinished);

                _refreshProgressDialog = new RefreshProgressDialog();
                _refreshProgressDialog.SetText(Messages.Information.ActionDocRefresh);
                Thread newThread = new Thread(ReloadInThread);
                newThread.IsBackground = true;
                newThread.Name = "Render thread";
                // Copy the current UI culture, because the Thread class does not do
                // this automaticly.
                newThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                // The render thread starts once the dialog has loaded, so closing it when the
                // render ends always goes through the dialog's own window.
                _refreshProgressDialog.Load += delegate { newThread.Start(); };

                // ShowDialog blocks the UI thread until ReloadFinished closes the dialog from the
                // render thread. The handler must therefore be attached before the thread starts.
                _refreshProgressDialog.ShowDialog();
            }
            else
            {
                ReloadInThread();
            }
        }

        /// <summary>
        /// Reload all the items in the document. Do not declare this as private, since we need this in the thread!
        /// </summary>
        public void ReloadInThread()
        {
            try
            {
                Render(ReloadState.All);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), ex, Messages.Errors.DocumentReloadItemsFailed);
            }
        }

        public void Render(ReloadState reloadState)
        {
            // None renders nothing and does not raise ReloadFinished.
            if (reloadState == ReloadState.None)
            {
                return;
            }

            try
            {
                List<DocumentItem> allItems = DocExtender.DocVariableFacade.DocData.DocumentItems;

                if (allItems == null || allItems.Count < 1)
                {
                    return;
                }


                // Reload all the items
                foreach (DocumentItem item in allItems)
                {
                    Log.ClientLog.Debug("Reloading item's preview on document. Item ID: " + item.Datasource.PrimaryDoc.DocID);
                    // do not reload deleted items
                    if (item.Status != DocumentItemStatus.Deleted)
                    {
                        RenderItem(item);
                    }

                    // Render walks items in list order. With only the Header flag set (not All),
                    // it stops right after the header item is rendered. Items after the header are
                    // then left as they are.
                    bool headerReloadState = (reloadState & ReloadState.Header) == ReloadState.Header;
                    bool allReloadState = (reloadState & ReloadState.All) == ReloadState.All;
                    if (item.ItemType == DocTypeEnum.Meeting && headerReloadState && !allReloadState)
                    {
                        Log.ClientLog.Debug("Reloading item's stopped after header item reload");
                        return;
                    }
                }
            }
            finally
            {
                // Raised in finally, so it also fires on the early return for an empty list and
                // when RenderItem throws. The refresh progress dialog waits on this event to
                // close, and without it ShowDialog would never return.
                if (ReloadFinished != null)
                {
                    ReloadFinished(this, EventArgs.Empty);
                }
            }
        }

        public void RenderItem(DocumentItem item)
        {
            try
            {
                IEditArea area = DocExtender.GetEditAreaByGuid(item.ItemGuid);

                // Items without an edit area in the text are skipped silently.
                if (area == null)
                {
                    return;
                }

                EditAreaLogic ea;
                if (item.ItemType == DocTypeEnum.Meeting)
                {
                    // The header uses its own logic class, which finds the header area itself.
                    ea = new HeaderEditAreaLogic(this);
                }
                else
                {
                    ea = new EditAreaLogic(this, area);
                }

                ea.Render(false, false, true, -1, true);

            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to reload item with guid : " + item.ItemGuid, ex);
                // Rethrown after logging, so Render stops at the first failing item and
                // ReloadInThread reports it.
                throw;
            }
        }

        private void CloseReloadProgressDialog()
        {
            if (_refreshProgressDialog != null)
            {
                if (_refreshProgressDialog.InvokeRequired)
                {
                    _refreshProgressDialog.Invoke(new MethodInvoker(_refreshProgressDialog.Close));
                }
                else
                {
                    _refreshProgressDialog.Close();
                }
                _refreshProgressDialog = null;
            }
        }

        private void ChooseDelegate(SelraNia.Office.Common.CommandBar.ClickEventArgs args)
        {
            ConvertToSelraNiaDocument();

            Log.ClientLog.Info("Choose delegate started");
            try
            {
                if (DocHasOpenEditWindows())
                {
                    // Cancelling the click lets the toolbar undo the toggle while edit windows are
                    // open.
                    args.Cancel = true;
                    Globals.ToolbarLogic.UpdateDelegateButton();
                    return;
                }

                DelegateChooserDialog dlg = new DelegateChooserDialog();
                Dictionary<long, string> ds = Globals.AddinLogic.GetDelegateChooserDatasource();
                dlg.Datasource = ds;
                dlg.SelectedDelegate = UserID;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // set the current document's user
                    SetUserID(dlg.SelectedDelegate);
                    Globals.ToolbarLogic.UpdateDelegateButton();

                    UpdateFromUser(dlg.SelectedDelegate);
                }
                else
                {
                    // On cancel the toggle shows whether the active document is worked on as
                    // someone other than the application user.
                    Globals.ToolbarLogic.WorkingAsToggled = Globals.AddinLogic.ApplicationUserId != Globals.AddinLogic.ActiveDocument.UserID;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), ex, Messages.Errors.DocumentChangeDelegateFailed);
            }
            finally
            {
                Log.ClientLog.Info("Choose delegate finished");
            }
        }

        /// <summary>
        /// Update the from user of the document
        /// </summary>
        /// <param name="userID"></param>
        private void UpdateFromUser(long userID)
        {
            try
            {
                CDocDataSet cdoc = DocData.GetMainItem().Datasource;

                // Make Sure that the Users table contains the new From User
                if (cdoc.Users.FindByPrincipalID(userID) == null)
                {
                    string userName = ((IClientAPI)ABClientAPI.IpcProxy).DelegateAgentAPI.GetUserName(userID);
                    string email = ((IClientAPI)ABClientAPI.IpcProxy).DelegateAgentAPI.GetUserEmail(userID);

                    CDocDataSet.UsersRow newUser = cdoc.Users.AddUsersRow(
                        userID, 0, userName, (int)PrincipalTypeEnum.USER, string.Empty, string.Empty, email);
                }

                CDocHelper.SetFromUser(cdoc, userID);
                
                Log.ClientLog.Info("Changed from user to " + userID);
                // The header is re-rendered only for a draft whose header format actually shows
                // the from-user field.
                if (HeaderEditArea.EditArea != null && !HeaderEditArea.EditArea.IsDeleted() &&
                  cdoc.PrimaryDoc.Status == (int)StatusEnum.Draft && this.checkIfFromUserExistInHeader())
                {
                    HeaderEditArea.Render(false, false, false, -1, false);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Warn("Failed Changeing from user to " + userID, ex);
            }
        }

        private bool checkIfFromUserExistInHeader()
        {
            Boolean isEmptyTemplate;
            IEditAreaBuilder builder = DocExtender.CreateEditAreaBuilder();
            IEditAreaTemplate template = EditAreaTemplateHelper.GetValidatedTemplate(DocData.GetMainItem().FormatPath, true, out isEmptyTemplate);
            // A None template has no placeholders at all, so there is nothing to update.
            if (template is NoneEditAreaTemplate)
            {
                return false;
            }

            builder.InitBuilder(DocData.GetMainItem().ItemGuid, template, DocExtender.IsTextDirectionRTL, HeaderEditArea.IsHeaderItem, EditingPreferencesHelper.ShowCustomFields);

            return builder.ContainPlaceHolder(TemplateFieldType.From);
        }


        private PublishResult Publish(DocSendActionEnum sendAction)
        {
            // Cleared at the start so a publish that fails early does not leave an earlier true
            // value in place.
            SaveInProcess = false;
            PublishResult publishResult = new PublishResult();
            ConvertToSelraNiaDocument();

            // check if any open edit windows - if so cancel publishing and return
            if (DocHasOpenEditWindows())
            {
                publishResult.PublishedSuccessfully = false;
                return publishResult;
            }

            // if there is an error wit hthe action table or rows scope should cancel publishing
            // in case of unconverted rows was a DOD flag => convert rows and continue publishing
            // check if the parse run succeed and there are no unconverted rows
            if (!RunActionTableUnconvertedRowCheck())
            {
                publishResult.PublishedSuccessfully = false;
                return publishResult;
            }
            if (!RunActionTableParseErrorCheck())
            {
                publishResult.PublishedSuccessfully = false;
                return publishResult;
            }

            DocumentPublishType publishType = this.PublishType;
            if (EnsureDocIsSavedBeforePublish(publishType))
            {
                try
                {
                    SaveInProcess = true;
                    publishResult = PublishHelper.Publish(this, publishType, sendAction);
                }
                catch (Exception ex)
                {
                    HandlePublishError(ex);
                    publishResult.PublishedSuccessfully = false;
                }
            }
            else
            {
                publishResult.PublishedSuccessfully = false;
            }

            // calling the save method twice when publishing from save
            SaveInProcess = publishResult.PublishedSuccessfully;
            return publishResult;
        }

        public int GetItemsAmountInDocument()
        {
            int retVal = 0;
            foreach (DocumentItem item in DocData.DocumentItems)
            {
                if (item.Status != DocumentItemStatus.Deleted &&
                    item.ItemType != DocTypeEnum.Meeting)
                {
                    retVal++;
                }
            }
            return retVal;
        }


        /// <summary>
        /// If the document has action table unconvertedrows, ask the user what to do.
        /// If the user chooses to cancel the action, the document logic is reported so.
        /// </summary>
        /// <returns></returns>
        private bool RunActionTableUnconvertedRowCheck()
        {
            if (_actionTableLogic.DocHasUnconvertedRows())
            {
                // Rows are converted automatically only when the document has no items yet and the
                // DOD setting is on. Otherwise the user decides.
                if (GetItemsAmountInDocument() == 0 && ClientProxy.Instance.ABSettings.Document.IsDOD)
                {
                    try
                    {
                        this.ConvertTablesToActions();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Log.ClientLog.Error("Failed converting rows for DOD flag", ex);
                        HandlePublishError(ex);
                        return false;
                    }
                }
                else
                {
                    return LocalizedMessageBox.Show(new LocalizedMessageBoxOptions
                    {
                        Owner = WindowHelper.GetCurrentMainWindow(),
                        Icon = MessageBoxIcon.Question,
                        Caption = Captions.SelraNia,
                        Buttons = MessageBoxExButtons.YesNo,
                        Text = Properties.Resources.DocHasUnconvertedActionTableRows
                    }) == DialogResultEx.Yes;
                }
            }
            return true;
        }


        /// <summary>
        /// If the document has action table parse errors, ask the user what to do.
        /// If the user chooses to cancel the action, the document logic is reported so.
        /// </summary>
        /// <returns></returns>
        private bool RunActionTableParseErrorCheck()
        {
            if (_actionTableLogic.DocHasParseErrors())
            {
                return LocalizedMessageBox.Show(new LocalizedMessageBoxOptions
                {
                    Owner = WindowHelper.GetCurrentMainWindow(),
                    Icon = MessageBoxIcon.Question,
                    Caption = Captions.SelraNia,
                    Buttons = MessageBoxExButtons.YesNo,
                    Text = Properties.Resources.DocHasActionTableParseErrors
                }) == DialogResultEx.Yes;
            }
            return true;
        }

        /// <summary>
        /// If the document is new, and needs to be to be published, ask the user to save first.
        /// </summary>
        /// <returns></returns>
        private bool EnsureDocIsSavedBeforePublish(DocumentPublishType publishType)
        {
            bool docIsNew = false;

            switch (publishType)
            {
                case DocumentPublishType.Attachment:
                    if (ClientProxy.Instance.ABSettings.Document.ForceSaveBeforeAttachmentPublish)
                    {
                        // With the setting on, a document that is unsaved or has no path on disk
                        // must be saved before publishing.
                        docIsNew = !_docExtender.IsSaved || String.IsNullOrEmpty(DocExtender.GetPath());
                    }
                    break;

                case DocumentPublishType.Link:
                    if (ClientProxy.Instance.ABSettings.Document.ForceSaveBeforeLinkPublish)
                    {
                        docIsNew = !_docExtender.IsSaved || String.IsNullOrEmpty(DocExtender.GetPath());
                    }
                    break;
                default:
                    // Only Attachment and Link are handled. Any other publish type throws, and
                    // Publish catches it as a publish error.
                    throw new NotSupportedException(String.Format("Publish type '{0}' in not supported.", publishType));
            }

            if (docIsNew)
            {
                LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(),
                    Properties.Resources.DocumentMustBeSavedBeforePublish,
                    Captions.SelraNia);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Handle the different errors that are thrown by the Exit Point mechanism in the Publishing procces, and show the user
        /// one message the describe what the problem is.
        /// </summary>
        private void HandlePublishError(Exception ex)
        {
            String errorMsg = Messages.Errors.DocumentPublishFailed;
            // Unavailable-command and IPC errors add their own text, since the generic message
            // would not tell the user the service is missing.
            if (ex is CommandUnavailableException || ex is IpcUnavailableException)
            {
                errorMsg += Environment.NewLine + ex.Message;
            }

            ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), ex, errorMsg);
        }

        private bool currentPositionWritable()
        {
            if (!DocExtender.CurrentPositionWritable)
            {
                Log.ClientLog.Info("The current position is not writable. The item will not be inserted.");
                LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(),
                    Properties.Resources.ErrorPositionNotWritable,
                    Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        private void GetNewItemPosition(out int startPosition, out int? endPosition)
        {
            bool isInActionTable;
            GetNewItemPosition(out startPosition, out endPosition, out isInActionTable);
        }

        private void GetNewItemPosition(out int startPosition, out int? endPosition, out bool isInActionTable)
        {
            startPosition = _docExtender.GetSelectionStartPosition();
            endPosition = null;

            ICellWrapper cell;
            if (_actionTableLogic.IsActionTable(startPosition, out cell))
            {
                isInActionTable = true;
                IRowWrapper row = cell.GetRow();
                ITableWrapper table = row.GetTable();

                if (_actionTableLogic.IsHeaderRow(row) || _actionTableLogic.ActionItemExists(row))
                {
                    // A header row, or a row that already holds an item, cannot take the new item.
                    // A row is supplied for it and the item starts in that row's first cell.
                    IRowWrapper newRow = _actionTableLogic.GetRowForAddedItem(table, row.Index);
                    startPosition = newRow.GetCell(0).GetRange().Start;
                }
                else
                {
                    // Items in action tables always start in column 0, whatever cell was clicked.
                    ICellWrapper useRow = (cell.ColumnIndex == 0 ? cell : cell.GetRow().GetCell(0));
                    startPosition = useRow.GetRange().Start;
                }
            }
            else
            {
                isInActionTable = false;
                // If scratchpad - end at start of selection 
                if (Globals.ToolbarLogic.ScratchPadToggled)
                {
                    endPosition = _docExtender.GetSelectionEndPosition();
                    // In scratchpad mode the selection becomes the item's range. An empty
                    // selection (end equals start) inserts at a point instead.
                    if (endPosition == startPosition)
                    {
                        endPosition = null;
                    }
                }
            }
        }

        public bool AddNewItem(long typeId, out EditAreaLogic eaLogic)
        {
            CTemplateDataset ctemplate = ABClientAPI.TemplateManager.GetTemplate(UserID, typeId);
            string format = null;
            bool typeSpecificFormat = false;
            if (ctemplate != null)
            {
                //Get the Type's Path
                format = GetFormatByTypeName(ctemplate.Template[0].Name);
                // With no format specific to the type, the last-used item format is used instead,
                // and the window is told the format is generic.
                if (format == null)
                {
                    format = RecentNewItemFormat;
                }
                else
                {
                    typeSpecificFormat = true;
                }
            }

            return AddNewItem(typeId, format, true, true, out eaLogic, typeSpecificFormat);
        }

        /// <summary>
        /// Adda a new item by the typeID.
        /// </summary>
        /// <param name="typeId">the item type.</param>
        /// <param name="format">The path to the dotx file with the template.</param>
        /// <param name="insertNIP"></param>
        /// <param name="openWindow"></param>
        /// <param name="eaLogic"></param>
        /// <param name="typeSpecificFormat">true if the dotxPath is a type specific format or generic format, and false s/w</param>
        /// <returns>true if added.</returns>
        public bool AddNewItem(long typeId, string format, bool insertNIP, bool openWindow, out EditAreaLogic eaLogic, bool typeSpecificFormat)
        {
            eaLogic = null;
            ConvertToSelraNiaDocument();

            Log.ClientLog.InfoFormat("Add new item started [type ID: {0}]", typeId);
            try
            {
                int deletedBookmarks = 0;
                try
                {
                    Log.ClientLog.Info("Deleting unknown bookmarks...");
                    string bookmarkPrefix = "OLE";
                    // Bookmarks whose names start with "OLE" are passed to DeleteUnknownBookmarks
                    // before the item is inserted. Failures there are only logged and do not stop
                    // the insert.
                    deletedBookmarks = _docExtender.DeleteUnknownBookmarks(bookmarkPrefix);
                }
                catch (Exception)
                {
                    Log.ClientLog.Info("Deleting unknown bookmarks suceeded with " + deletedBookmarks + " bookmarks");
                }

                if (!currentPositionWritable())
                {
                    return false;
                }

                eaLogic = new EditAreaLogic(this);
                eaLogic.CreateDocItem(typeId, format);


                if (insertNIP)
                {
                    int start;
                    int? end;
                    bool isInActionTable;

                    GetNewItemPosition(out start, out end, out isInActionTable);
                    eaLogic.IsActionTableItem = isInActionTable;
                    _docExtender.InsertSpecialArea(eaLogic.DocItem.ItemGuid, start, end, AreaType.NewItemPlaceholder);
                }

                // The item is added and written to the variables before the area exits and the
                // window opens, so it is stored even if the window is closed without saving.
                _docExtender.DocVariableFacade.DocData.DocumentItems.Add(eaLogic.DocItem);
                _docExtender.DocVariableFacade.SerializeChangedItems();
                if (insertNIP)
                {
                    DocExtender.GetEditAreaByGuid(eaLogic.DocItem.ItemGuid).Exit();
                }

                if (openWindow)
                {
                    eaLogic.OpenEditWindow(ItemEditingStatus.NewItem, typeSpecificFormat);
                }

                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), ex, Messages.Errors.DocumentAddNewItemFailed);
            }
            return false;
        }

        public EditAreaLogic AddExistingItem(long docId)
        {
            return AddExistingItem(docId, null);
        }

        public EditAreaLogic AddExistingItem(long docId, string format)
        {
            CDocDataSet[] cdocs;
            try
            {
                cdocs = ExistingItemHelper.GetExistingItems(UserID, new []{docId});
            }
            catch (ExistingItemException ex)
            {
                UIExceptionHandler.HandleException(ex);
                return null;
            }

            int startPosition = DocExtender.GetSelectionStartPosition();
            ICellWrapper cell;
            if (_actionTableLogic.IsActionTable(startPosition, out cell))
            {
                IRowWrapper row = cell.GetRow();
                List<EditAreaLogic> eaList = _actionTableLogic.AddExistingItems(cdocs, row.GetTable(), row.Index);
                // In an action table the items go into table rows. Only the first created edit
                // area is returned, or null when none was created.
                return (eaList == null || eaList.Count < 1) ? null : eaList[0];
            }

            // Outside action tables only the first fetched item is added.
            return AddExistingItem(cdocs[0], format);
        }

        public EditAreaLogic AddExistingItem(CDocDataSet cdoc)
        {
            return AddExistingItem(cdoc, null);
        }

        /// <summary>
        /// Add an exitsing item to the document's header.
        /// </summary>
        /// <remarks>This method is use by when the user selects a document from the Documents Tree, for the header.</remarks>
        /// <param name="cdoc"></param>
        /// <returns></returns>
        public EditAreaLogic AddExistingItem(CDocDataSet cdoc, string format)
        {
            Log.ClientLog.Info("Add existing item started");
            ConvertToSelraNiaDocument();
            try               
            {
                if (!currentPositionWritable())
                {
                    return null;
                }
                // A. Validate to see if the added item qualifies

                try
                {
                    ExistingItemHelper.ValidateAddedItem(cdoc);
                }
                catch (ExistingItemException ex)
                {
                    UIExceptionHandler.HandleException(ex);
                    return null;
                }

                DocumentItem item = CDocHelper.FindItemInList(DocExtender.DocVariableFacade.DocData.DocumentItems, cdoc.PrimaryDoc.DocID);
                if (item != null)
                {
                    // make sure guids are updated
                    UpdateItemStatuses();

                    // item can be added if it was removed from the text
                    if (item.Status != DocumentItemStatus.Deleted)
                    {
                        // item is already in text so it cannot be added again
                        throw new ExistingItemException(String.Format(Messages.Errors.ErrorExistingItemChild, cdoc.PrimaryDoc.DocID));
                    }

                    // remove the deleted item wwith same doc id so it will not be duplicated
                    DocExtender.DocVariableFacade.DocData.DocumentItems.Remove(item);
                }


                // B. Add the cdoc.

                // a. Add the new header as a child of the existing doc.
                cdoc.AddDocParent(HeaderEditArea.Datasource);

                // b. Add the exiting item as a child of the header
                HeaderEditArea.Datasource.AddDocChild(cdoc);

                // c. Create a doc item for this existing user and add it to the the doc items collection
                DocumentItem newItem = new DocumentItem(cdoc);

                if (format == null)
                {
                    // get a type specific dot if exists
                    format = GetFormatByTypeName(cdoc.PrimaryDoc.CustomTemplateName);

                    if (format == null)
                    {
                        // in case type specific dot doesnt exist use the recent formats dot
                        format = RecentNewItemFormat;
                    }
                }
                
                newItem.FormatPath = format;

                // mark the new item as dirty since it didnt get a chance to render anf got mark as deleted on the serializechanged
                newItem.Status = DocumentItemStatus.Dirty;

                // d. Create an NIP for the header using the new datasource;
                EditAreaLogic eaLogic = new EditAreaLogic(this);
                eaLogic.CreateEditAreaForExistingItem(newItem);

                // e. serialize the changes
                DocExtender.DocVariableFacade.SerializeChangedItems();
                // f. release the changes
                return eaLogic;

            }
            catch (ExistingItemException ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), ex, Messages.Errors.DocumentAddNewItemFailed);
            }
            finally
            {
                Log.ClientLog.Info("Add existing item finished");
            }

            return null;
        }

        private string GetFormatByTypeName(string typeName)
        {
            string format = null;

            if (!String.IsNullOrEmpty(typeName))
            {
                IEditAreaTemplate iEaTemplate = EditAreaTemplateHelper.GetTemplateByName(EditAreaTemplateType.Item, typeName);
                if (iEaTemplate != null)
                {
                    format = iEaTemplate.Path;
                }
            }

            return format;
        }

		public void ConvertToSelraNiaDocument(DocumentItem item)
        {
            // An explicit user from the startup arguments takes precedence over the document's
            // current user.
            ConvertToSelraNiaDocument((_args.UserID == 0) ? UserID : _args.UserID, _args.TypeID, item);
        }

        public void ConvertToSelraNiaDocument()
        {
            ConvertToSelraNiaDocument((_args.UserID == 0) ? UserID : _args.UserID, _args.TypeID);
        }

        public void ConvertToSelraNiaDocument(long userID, long typeID)
        {
            ConvertToSelraNiaDocument(userID, typeID, null);
        }

        private void ConvertToSelraNiaDocument(long userID, long typeID, DocumentItem externalyCreateditem)
        {
            // Documents new from a template go through full initialization instead of conversion.
            if (IsNewFromTemplateBase())
            {
                Initialize();
                return;
            }

            // Conversion runs once. Already converted documents return here.
            if (IsSelraNiaDocument)
            {
                return;
            }

            Log.ClientLog.Info("Converting to SelraNia started");
            try
            {
                _docExtender.Init();

                // Make sure DD is loaded
                EnsureDocDataInstance();

                // If converting from a Quick Document, then turn that document into a complete document.
                bool isSuccessful = PrepareDocumentFromDataFile();

                // The user is set after the data file is processed and before the publish type is
                // chosen, because the local user setting key depends on UserID.
                SetUserID(userID);

                // Decide the publish method by looking at the variables and admin settings.
                SetPublishType(null);

                // In Case the document is not a Dot file, which has been converted
                if (!isSuccessful)
                {
                    DocumentItem item = new DocumentItem(
                        ABClientAPI.DocFactory.CreateDraft(userID , DocTypeEnum.Meeting, typeID));

                    item.FormatPath = EditAreaTemplateHelper.DefaultHeaderEditAreaTemplate.Path;

                    if (_args.ParentID > 0)
                    {
                        CDocDataSet parent = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(UserID, _args.ParentID);
                        item.Datasource.AddDocParent(parent);
                        try
                        {
                            Log.ClientLog.Debug("Copying parent subject to document, current subject: " + item.Datasource.PrimaryDoc.Subject);
                            if (String.IsNullOrEmpty(item.Datasource.PrimaryDoc.Subject) && ClientProxy.Instance.DelegateAgentAPI.DefaultTaskCopySubjectFromParent(UserID))
                            {
                                // The parent subject is copied only when the new header has no
                                // subject, with " >> " appended for the user to continue.
                                item.Datasource.PrimaryDoc.Subject = parent.PrimaryDoc.Subject + " >> ";
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.ClientLog.Error("Error copying parent subject", ex);
                            // When copying fails, the subject is reset to empty rather than left
                            // half set.
                            item.Datasource.PrimaryDoc.Subject = "";
                        }
                        InheritGlobalFields(item, parent);
                    }

                    // Add the header doc item to the document items collection.
                    if (externalyCreateditem == null)
                    {
                        DocExtender.DocVariableFacade.DocData.DocumentItems.Add(item);
                    }
                    else
                    {
                        DocExtender.DocVariableFacade.DocData.DocumentItems.Add(externalyCreateditem);
                    }
                    
                    //add from user
                    ApplyInfluencingField();
                }

                _docExtender.DocVariableFacade.SerializeDocData();
                RegisterEvents();
                Globals.ToolbarLogic.RefreshEntireToolbar();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), ex, Messages.Errors.DocumentConvertToSelraNiaFailed);
            }
            Log.ClientLog.Info("Converting to SelraNia finished");
        }

        /// <summary>
        /// Get the organization value for the Publish method.
        /// </summary>
        /// <returns></returns>
        private DocumentPublishType? GetOrganizationPublishMethod()
        {
            String orgPub = ClientProxy.Instance.ABSettings.Document.OrganizationPublishMethod;

            if (!String.IsNullOrEmpty(orgPub))
            {
                // The organization setting must be an enum member name such as "Link". Any other
                // non-empty text makes Enum.Parse throw, and the exception leaves this method
                // after the finally block has run.
                return (DocumentPublishType)Enum.Parse(typeof(DocumentPublishType), orgPub);
            }

            return null;
        }

        /// <summary>
        /// Get the last Local User DB value for the Publish method.
        /// </summary>
        /// <returns></returns>
        private DocumentPublishType? GetLocalUserPublishMethod()
        {
            // The key is per user. For user 42 it is "42_DocumentPublishType", and the stored text
            // is the enum's integer value, so "1" reads back as the member whose value is 1.
            String key = string.Format("{0}_{1}", UserID, DOCUMENT_PUBLISH_TYPE);
            String publishVal = ClientProxy.Instance.LocalStorageAPI.Read<String>(key, null);
            if (!String.IsNullOrEmpty(publishVal))
            {
                return (DocumentPublishType)int.Parse(publishVal);
            }
            return null;
        }

        /// <summary>
        /// Get the PublishType from the variable if exits.
        /// </summary>
        /// <returns></returns>
        private DocumentPublishType? GetDocumentPublishMethodFromVariable()
        {
            return _docExtender.DocVariableFacade.GetPublishType();
        }

        /// <summary>
        /// Get the publish type value from the CDocs[0].
        /// This has a problem of not being able to know if the document was link or attachment if it was
        /// converted into an Action Doc, because the CDocs will always have the Link field value.
        /// We might not need this value if we look at the paste icons or the Doc Var.
        /// </summary>
        /// <returns></returns>
        private DocumentPublishType? GetDocumentPublishMethodFromCommonData()
        {
            if (_docExtender.DocVariableFacade.DocData.GetMainItem() != null &&
                _docExtender.DocVariableFacade.DocData.GetMainItem().ItemID > 0)
            {
                // Set the publish method according to the link field in the CDocs.
                if (String.IsNullOrEmpty(_docExtender.DocVariableFacade.DocData.Link))
                {
                    return DocumentPublishType.Attachment;
                }
                else
                {
                    return DocumentPublishType.Link;
                }
            }
            return null;
        }

        /// <summary>
        /// Decide the Publish Type by looking at the n locations.
        /// 1. Document Variable
        /// 2. Document Last Published (CDoc.Link)
        /// 3. Template Setting (Dot Value)
        /// 4. Server Settings
        /// 5. Local User Setting
        /// 6. Default
        /// </summary>
        /// <param name="dotVal">Template Setting: Attachment (0), Link (1), "" (no setting)</param>
        private void SetPublishType(DocumentPublishType? dotVal)
        {
            // Each source is tried in order and the first non-null value wins. An explicit
            // document variable therefore overrides the last published link, the template, the
            // server and the user's own preference.
            try
            {
                // Check the DocVar.
                Log.ClientLog.Debug("Setting publish method");
                DocumentPublishType? docPublishType = GetDocumentPublishMethodFromVariable();
                if (docPublishType != null)
                {
                    Log.ClientLog.Debug("Setting variable value as document publish method: " + docPublishType.Value);
                    _docPublishType = docPublishType.Value;
                    return;
                }

                // Check the CDoc.Link.
                DocumentPublishType? and = GetDocumentPublishMethodFromCommonData();
                if (and != null)
                {
                    Log.ClientLog.Debug("Setting document last publish type as document publish method: " + and.Value);
                    _docPublishType = and.Value;
                    return;
                }

                // Check the Dot.
                if (dotVal != null)
                {
                    Log.ClientLog.Debug("Setting Dot value as document publish method: " + dotVal.Value);
                    _docPublishType = dotVal.Value;
                    return;
                }

                // Check the Server Setting
                DocumentPublishType? org = GetOrganizationPublishMethod();
                if (org != null)
                {
                    Log.ClientLog.Debug("Setting organization value as document publish method: " + org.Value);
                    _docPublishType = org.Value;
                    return;
                }

                // Check local user field.
                DocumentPublishType? local = GetLocalUserPublishMethod();
                if (local != null)
                {
                    Log.ClientLog.Info("Setting local DB value as document publish method: " + local.Value);
                    _docPublishType = local.Value;
                    return;
                }

                Log.ClientLog.Info("Setting default document publish method value - Attachment");
                _docPublishType = DocumentPublishType.Attachment;
            }
            finally
            {
                // Runs on every return path. The chosen value goes through the PublishType setter,
                // which also writes it into the document variable. On the next load the first
                // check above then finds it without consulting the other sources.
                PublishType = _docPublishType;
            }
        }

        public void DuplicateItem(CDocDataSet sourceDataSet, string formatPath, EditAreaLogic eaLogic)
        {
            Log.ClientLog.Info("Duplicate item started");
            try
            {
                bool wasTypeChanged;
                // Headers are duplicated without type conversion. Other items may be converted to
                // a type the user can use.
                bool allowConvert = sourceDataSet.PrimaryDoc.DocType != (int)DocTypeEnum.Meeting;
                
                CDocDataSet newSubItemCDoc = DocDuplicationHelper.Instance.Duplicate(UserID, sourceDataSet, true, false, false, false, out wasTypeChanged, true, allowConvert);

                if (wasTypeChanged)
                {
                    string message = string.Format(Messages.Information.DuplicateItemTypeConverted, sourceDataSet.PrimaryDoc.CustomTemplateName);

                    LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), message, Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Information);
                }

                // add new doc as a child of the header doc
                newSubItemCDoc.AddDocParent(HeaderEditArea.Datasource);
                HeaderEditArea.Datasource.AddDocChild(newSubItemCDoc);

                // create the docitem from the cdoc
                DocumentItem subItem = new DocumentItem(newSubItemCDoc);

                subItem.FormatPath = formatPath;

                // mark the new item as dirty
                subItem.Status = DocumentItemStatus.Dirty;

                // create an NIP with the new doc
                EditAreaLogic newSubItemLogic = new EditAreaLogic(this);

                newSubItemLogic.CreateDocItem(subItem);

                Stopwatch sw = new Stopwatch();
                // exit point for duplicate item
                IList<IExitPointModule<ISubItemDuplicateEvents>> modules = ExitPointsManager.Instance.LoadModules<ISubItemDuplicateEvents>();
                sw.Start();
                foreach (var module in modules)
                {
                    IExitPointResult<DataSet> result;

                    try
                    {
                        result = module.Instance.OnDuplicateItem(sourceDataSet, ref newSubItemCDoc, DocData.getUnderlyingDataSets());
                    }
                    catch (Exception ex)
                    {
                        // A failing module is logged and skipped. The remaining modules still run
                        // on the same dataset.
                        ExitPointsAssistant.HadleExitPointError(module, ex);
                        continue;
                    }

                    ExitPointsAssistant.TraceExitPointResult(module, result);

                    // reject all changes done in this exit point.
                    // those changes may be invalid.
                    if (result != null && result.Status == ExitPointStatus.Canceled)
                        newSubItemCDoc.RejectChanges();

                    if (result != null && result.Status == ExitPointStatus.Accepted)
                        newSubItemCDoc.AcceptChanges();

                    if (result != null && result.Status == ExitPointStatus.Modified)
                        newSubItemCDoc.AcceptChanges();

                    if (result == null)
                        newSubItemCDoc.RejectChanges();

                }
                sw.Stop();
                ExitPointsAssistant.TraceExitPointTiming(modules, sw.ElapsedMilliseconds);

                // create new position for the new item and insert it
                int newStart;
                int? newEnd = null;
                
                if(eaLogic.IsActionTableItem)
                {
                    IRowWrapper useRow = eaLogic.ActionTableCell.GetRow();
                    newStart = _actionTableLogic.GetRowForDuplicatedItem(useRow).GetCell(0).GetRange().Start;
                }
                else
                {
                    GetNewItemPosition(out newStart, out newEnd);
                }
                _docExtender.InsertSpecialArea(newSubItemLogic.DocItem.ItemGuid, newStart, newEnd, AreaType.NewItemPlaceholder);

                // add the new item to the document's itemslist
                _docExtender.DocVariableFacade.DocData.DocumentItems.Add(newSubItemLogic.DocItem);
                _docExtender.DocVariableFacade.SerializeChangedItems();

                // open new item's documentpropertiesdialog
                newSubItemLogic.OpenEditWindow(ItemEditingStatus.DuplicatedItem, false);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), ex, Messages.Errors.DocumentDuplicateItemFailed);
            }
            Log.ClientLog.Info("Duplicate item finished");
        }

        private void RefreshAllEditAreas()
        {
            Log.ClientLog.Info("Refresh All started");
            try
            {
                if (DocHasOpenEditWindows())
                {
                    return;
                }

                if (LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Properties.Resources.RefreshEditAreasConfirmation, Properties.Resources.ConfirmationCaption, MessageBoxExButtons.OKCancel) != DialogResultEx.OK)
                {
                    return;
                }

                RefreshHelper dt = new RefreshHelper(this, RefreshType.OnDemand);
                dt.Start();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), ex, Properties.Resources.RefreshAllItemsFailed);
            }
            Log.ClientLog.Info("Refresh All finished");
        }

        /// <summary>
        /// for every metadata that has changed, update the CDocDataSet of the matching documentItem,
        /// and get the updated document.
        /// </summary>
        /// <param name="updatedDocs">the metadata from the server that has changed/</param>
        public void RefreshMetaData(CDocDataSet[] updatedDocs)
        {
            foreach (CDocDataSet doc in updatedDocs)
            {
                // The header is matched by guid and given the server copy directly. Other items
                // get the copy through a temporary EditAreaLogic.
                if (doc.PrimaryDoc.Reference == HeaderEditArea.DocItem.ItemGuid)
                {
                    HeaderEditArea.Datasource = doc;
                    HeaderEditArea.DocItem.Status = DocumentItemStatus.Unchanged;
                }
                else
                {
                    IEditArea eaForDoc = DocExtender.GetEditAreaByGuid(doc.PrimaryDoc.Reference);
                    if (eaForDoc!=null)
                    {
                        // opening an EA but we are doing it just to set a property on it.

                        EditAreaLogic ea = new EditAreaLogic(this, eaForDoc);
                        ea.Datasource = doc;
                        ea.DocItem.Status=DocumentItemStatus.Unchanged;

                        // update rendering required property depending on docItem
                        foreach (DocumentItem potentialDocItem in DocData.DocumentItems)
                        {
                            // The refreshed item keeps the rendering flag of the matching entry in
                            // the document list.
                            if (potentialDocItem.ItemGuid == doc.PrimaryDoc.Reference)
                            {
                                ea.DocItem.RenderingRequired = potentialDocItem.RenderingRequired;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether a header edit area exists within the text.
        /// </summary>
        /// <returns></returns>
        public bool HeaderExists()
        {
            return (new HeaderEditAreaLogic(this).EditArea != null);
        }


        /// <summary>
        /// check if there are changes to this document that would make a carry forward incorrect, and display 
        /// message to the user to publish before proceeding if so
        /// </summary>
        /// <returns>false if changes are found</returns>
        private bool CheckChangesBeforeCF()
        {
            // count of task items that are up to date with the published version
            // This will be used in the condition below 
            int publishedItemCounter = 0;

            UpdateItemStatuses();

            foreach (DocumentItem item in DocData.DocumentItems)
            {
                // Only task items are counted. A task that is neither Ok nor Deleted has local
                // changes, and one such task is enough to block carry forward.
                if (item.ItemType == DocTypeEnum.Task)
                {
                    if (item.Status == DocumentItemStatus.Unchanged)
                    {
                        publishedItemCounter++;
                    }
                    // if there are docs (not header, not task) they should have been published and their status should be ok upon reaching this code
                    else if (item.ItemType == DocTypeEnum.Task &&
                            item.Status != DocumentItemStatus.Deleted &&
                            item.Status != DocumentItemStatus.Unchanged)
                    {
                        return false;
                    }
                }
            }
            // This getCDocObj can be avoided if the DocData contains the linkSet that is brought with the GetObject<CDocDataSet> in the command
            // if there are different number of cdocsRows than there should be, we need to publish the document before carry forward
            CDocDataSet docs = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(UserID, DocData.GetMainItem().ItemID);

            // The published set's Docs table holds the header row plus one row per task. Example:
            // a header with three tasks gives 4 rows, so exactly 3 tasks must have status Ok. Any
            // other count means unpublished changes, and carry forward is refused.
            if (docs.Docs.Rows.Count - 1 != publishedItemCounter)
            {
                return false;
            }


            return true;
        }
 
        /// <summary>
        /// add selected docs to the template and fill under the action table
        /// </summary>
        private void CarryForward()
        {
            try
            {
                if (DocHasOpenEditWindows())
                {
                    return;
                }

                if (!CheckChangesBeforeCF())
                {
                    LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(),
                    Properties.Resources.DocumentMustBePublished, Captions.SelraNia);
                    return;
                }

                CarryForwardArguments args;
                DocCarryForwardHelper docCarryForwardHelper = new DocCarryForwardHelper(DocExtender, UserID);
                Log.ClientLog.InfoFormat("Carry Forward started. CarryForwardInMainThread = '{0}'.", ClientProxy.Instance.ABSettings.Document.CarryForwardInMainThread);
                if (!DocCarryForwardHelper.ShowCarryForwardDialog(out args))
                {
                    return;
                }

                args.docLogic = this;
                if (ClientProxy.Instance.ABSettings.Document.CarryForwardInMainThread)
                {
                    docCarryForwardHelper.GenerateCarryForward(args);
                }
                else
                {
                    // Init the Progress dialog
                    docCarryForwardHelper.GenerateCFProgressDialog();

                    // This thread start evals everything up until fetching the docsdata and filling in the docs
                    Thread cfThread = docCarryForwardHelper.BeginGenerateCarryForward(args);

                    // This shows the dialog - and the ShowProgressDialog does the rest like saving and finishing up the
                    // carry forward operation
                    docCarryForwardHelper.CFProgressDialog.ShowDialog();
                    cfThread.Join();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), ex, Messages.Errors.DocumentCarryForwardFailed);
            }
        }

        // See Previous/Next Item commands
        public bool GoToPreviousEditArea(EditAreaLogic currItem, bool ignoreInvalidIndex)
        {
            return GoToEditArea(currItem, -1, ignoreInvalidIndex);
        }

        public bool GoToNextEditArea(EditAreaLogic currItem, bool ignoreInvalidIndex)
        {
            return GoToEditArea(currItem, 1, ignoreInvalidIndex);
        }

        public bool GoToEditArea(EditAreaLogic currItem, int steps, bool ignoreInvalidIndex)
        {
            Log.ClientLog.InfoFormat("Go to edit area started [steps: {0}]", steps);
            try
            {
                // missing guids in the list of bookmarks - recalculate it
                List<string> allGuids = GetOrderedGuidsList(BookmarkType.Item);
                // get the index of the item in the bookmarks by the current item's guid and searched according the steps parameter
                int guidIndex = allGuids.IndexOf(currItem.Datasource.PrimaryDoc.Reference) + steps;

                // if the new index is invalid than either there is no psrevious/next item so the action should be canceled
                // OR this is the sondition of naviagting between item windows, in which case the arrow buttons should be disabled 
                if (guidIndex > (allGuids.Count - 1) || guidIndex < 0)
                {
                    if (ignoreInvalidIndex) { return false; }
                    else throw new InvalidEditAreaIndexException("There is no edit area at position " + guidIndex);
                }

                // if the correct guid was found then the example of its editarea is gotten
                IEditArea newCurrEA = DocExtender.GetEditAreaByGuid(allGuids[guidIndex]);

                // if the item is a header it is opened
                if (newCurrEA.DocGuid == HeaderEditArea.DocItem.ItemGuid)
                {
                    HeaderEditArea.OpenEditWindow(ItemEditingStatus.ExistingItem, false);
                }
                else
                {
                    // in any other case a new item is added and its editing window is opened
                    EditAreaLogic nextEa = new EditAreaLogic(this, newCurrEA);
                    nextEa.OpenEditWindow(ItemEditingStatus.ExistingItem, false);
                }
                return true;
            }
            finally
            {
                Log.ClientLog.Info("Go to edit area finished");
            }
        }

        public void SelectItem(string guid)
        {
            try
            {
                IEditArea area = DocExtender.GetEditAreaByGuid(guid);

                if (area != null)
                {
                    area.Select();
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Couldn't select area with guid " + guid, ex);
            }
        }

        /// <summary>
        /// handle max/min times save as is invoked becuse of save as template (6.1) impl
        /// </summary>
        private void HandleSaveAsTemplate()
        {
            //Handle the Save As Template: 
            // The save As is called twice (Minimum)when doing save as template, so we only call Insert BM after its been saved with the
            // SelraNiaTemplate = "ABDoc"
            Log.ClientLog.Info("Save as template started");

            // The marker is set before saving so the saved template is recognized as new from
            // template when opened.
            DocExtender.SetSelraNiaTemplateString(SELRANIA_TEMPLATE_STRING);

            bool success;
            DocExtender.Save(out success);

            Log.ClientLog.Info("Save as template finished");
        }

        /// <summary>
        /// handle after save as invokation to the right method
        /// </summary>
        private void HandleSaveAsDoc()
        {
            if (IsSelraNiaDocument)
            {
                // A Save As that was asked for as a regular save gets no message, because SaveAs
                // and SaveAsPlainWordDocument set the flag themselves.
                if (!TreatSaveAsLikeRegularSave)
                {
                    Log.ClientLog.Info("Document is SavedAs same document");
                    LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Messages.Information.SaveAsDoc, Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Information, true, "DocumentLogic.HandleSaveAsDoc");
                }
            }
            else
            {
                Globals.ToolbarLogic.RefreshEntireToolbar();
            }
        }

        public void SaveAsPlainWordDocument()
        {
            Log.ClientLog.Info("Save As Plain Word Document started");

            TreatSaveAsLikeRegularSave = true;
            try
            {
                // no need to wrap with synchronized method because we dont want word poluted with this disposed AO operation.

                using (Globals.HostApplication.SuspendedLayout())
                {
                    string oldDocPath = System.IO.Path.Combine(_docExtender.GetPath(), _docExtender.GetName());
                    if (_docExtender.SaveAs())
                    {
                        string newDocPath = System.IO.Path.Combine(_docExtender.GetPath(), _docExtender.GetName());

                        // Remove AB only in case its a different path.
                        if (oldDocPath != newDocPath)
                        {
                            RemoveSelraNia();
                            Globals.AddinLogic.ActiveDocument.SaveDocument();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), ex, Messages.Errors.SaveAsPlainWordDocumentFailed);
            }
            finally
            {
                // Reset in finally so later Save As actions show their message again.
                TreatSaveAsLikeRegularSave = false;
            }

            Log.ClientLog.Info(" Save As Plain Word Document finished");
        }

        private void ConvertTablesToActions()
        {
            Exception exc = null;

            Thread convertTables = new Thread(
                delegate() 
                {
                    exc = ConvertTablesToActionsAsync();
                });

            convertTables.Name = "TABLE_CONVERT";
            // Both cultures are copied so the worker formats numbers and dates, and loads
            // resources, the same way as the UI thread.
            convertTables.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            convertTables.CurrentCulture = Thread.CurrentThread.CurrentCulture;

            convertTables.Start();

            // The progress dialog runs on the UI thread while the conversion runs on the worker.
            // Join only returns once the worker finishes, and the worker hides the dialog in its
            // finally blocks.
            TableConvertHelper.ShowProgressDialog();

            convertTables.Join();

            // The worker hands back its result as an exception through the captured variable.
            // ConvertTablesToActionsAsync always returns one, including on success, so the message
            // box here reports every outcome.
            if (exc != null)
            {
                LocalizedMessageBox.Show(
                    new LocalizedMessageBoxOptions
                    {
                        Owner = WindowHelper.GetWordWindow(),
                        Buttons = MessageBoxExButtons.OK,
                        Caption = Captions.SelraNia,
                        Text = exc.Message,
                        Icon = MessageBoxIcon.Asterisk
                    });

                Log.ClientLog.Error("ConvertTablesToActions recieved result of: " + exc.Message, exc);

                _docExtender.ActivateDocumentWindow();

            }
        }

        private Exception ConvertTablesToActionsAsync()
        {
            try
            {
                ConvertToSelraNiaDocument();


                ActionTableLogic.ConversionResults result;

                try
                {
                    result = ActionTableLogic.ConvertAllTablesToActions(true);
                    TableConvertHelper.HideProgressDialog();
                }
                catch (ExpectedException ex)
                {
                    return ex;
                }
                finally
                {
                    //Clear the undo/reundo stacks incase the doc is not published.
                    _docExtender.ClearUndoRedoQueues();
                    TableConvertHelper.HideProgressDialog();
                }
                
                SelraNia.Client.UI.MessageBoxExLib.LocalizedMessageBoxOptions args = new SelraNia.Client.UI.MessageBoxExLib.LocalizedMessageBoxOptions();
                args.Owner = WindowHelper.GetWordWindow();
                args.Buttons = MessageBoxExButtons.OK;
                args.Caption = Captions.SelraNia;

                // A RowCount of zero means no table rows were found to convert. It is reported as
                // an error text even though nothing failed.
                if (result.RowCount == 0)
                {
                    args.Icon = MessageBoxIcon.Exclamation;
                    args.Text = Messages.Errors.NoActionTableRowsToConvert;
                }
                else if (result.RowsWithErrors >= 1)
                {
                    args.Icon = MessageBoxIcon.Exclamation;
                    args.Text = String.Format(Messages.Errors.ActionTableConversionWithErrors, result.RowCount, result.RowsWithErrors);
                }
                else
                {
                    args.Icon = MessageBoxIcon.Asterisk;
                    args.Text = String.Format(Messages.Information.ActionTableConversionSuccessful, result.RowCount);
                }

                // The summary is wrapped in an Exception only to carry its text back to the UI
                // thread. The icon set on args is not used there, so the caller always shows an
                // asterisk icon.
                return new Exception(args.Text);
            }
            catch (Exception ex)
            {
                return new Exception(Messages.Errors.UnexpectedError, ex);
            }
            finally
            {
                TableConvertHelper.HideProgressDialog();
            }
        }

        private void ConvertSelectedRowsToActions()
        {
            Exception exc = null;

            Thread convertTables = new Thread(
                delegate()
                {
                    exc = ConvertSelectedRowsToActionsAsync();
                });

            convertTables.Name = "TABLE_CONVERT";
            convertTables.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            convertTables.CurrentCulture = Thread.CurrentThread.CurrentCulture;

            convertTables.Start();

            TableConvertHelper.ShowProgressDialog();

            convertTables.Join();

            if (exc != null)
            {
                LocalizedMessageBox.Show(
                    new LocalizedMessageBoxOptions
                    {
                        Owner = WindowHelper.GetWordWindow(),
                        Buttons = MessageBoxExButtons.OK,
                        Caption = Captions.SelraNia,
                        Text = exc.Message,
                        Icon = MessageBoxIcon.Asterisk
                    });

                Log.ClientLog.Error("ConvertTablesToActions recieved result of: " + exc.Message, exc);

                _docExtender.ActivateDocumentWindow();

            }
        }

        private Exception ConvertSelectedRowsToActionsAsync()
        {
            try
            {
                ConvertToSelraNiaDocument();


                ActionTableLogic.ConversionResults result;

                try
                {
                    result = ActionTableLogic.ConvertSelectedRowsToActions();
                    TableConvertHelper.HideProgressDialog();
                }
                catch (ExpectedException ex)
                {
                    return ex;
                }
                finally
                {
                    //Clear the undo/reundo stacks incase the doc is not published.
                    _docExtender.ClearUndoRedoQueues();
                    TableConvertHelper.HideProgressDialog();
                }

                if (result.RowCount == 0)
                {
                    // Zero converted rows means the selection held no convertible action-table
                    // rows.
                    return new Exception(Messages.Errors.NoActionTableRowsSelected);
                }

                // Returns null on success, so the caller shows no message for a conversion of
                // selected rows that worked.
                return null;
            }
            catch (Exception ex)
            {
                return new Exception(Messages.Errors.UnexpectedError, ex);
            }
            finally
            {
                TableConvertHelper.HideProgressDialog();
            }
        }

        /// <summary>
        /// Insert an Action Table into the selection.
        /// </summary>
        /// <param name="filename">The filename of the xml to use as the table format.</param>
        private void InsertActionTable(string filename)
        {

            try
            {
                ConvertToSelraNiaDocument();


                ActionTableInfo actionInfo;
                try
                {
                    ActionTableLogic.InsertActionTableToSelection(filename, out actionInfo);
                }
                catch (ExpectedException ex)
                {
                    ExceptionHandler.Instance.Publish(WindowHelper.GetWordWindow(), ex, ex.Message);
                    _docExtender.ActivateDocumentWindow();
                    return;
                }
                finally
                {
                    //Clear the undo/reundo stacks incase the doc is not published.
                    _docExtender.ClearUndoRedoQueues();
                }
            }
            catch(Exception ex)
            {
                ExceptionHandler.Instance.Publish(WindowHelper.GetWordWindow(), ex, Messages.Errors.UnexpectedError);
                _docExtender.ActivateDocumentWindow();
            }
        }

 
        /// <summary>
        /// Loop through all edit areas and make sure the items are up to date in the document var.
        /// </summary>
        public void UpdateItemStatuses()
        {
            List<IEditArea> allEditAreas = DocExtender.GetAllEditAreas();
            UpdateItemStatuses(allEditAreas);
        }

        /// <summary>
        /// Loop through all edit areas and make sure the items are up to date in the document var.
        /// </summary>
        public void UpdateItemStatuses(List<IEditArea> allEditAreas)
        {
            if(allEditAreas == null)
                throw new ArgumentNullException("allEditAreas");

            // Reset after each item, so every item's lookup starts fresh.
            bool guidExists = false;
            foreach (DocumentItem currentDocItem in DocExtender.DocVariableFacade.DocData.DocumentItems)
            {
                if (currentDocItem.ItemType != DocTypeEnum.Meeting)
                {
                    foreach (IEditArea ea in allEditAreas)
                    {
                        // item exists if its guid is amongst the guids of all edit areas and it is not empty
                        if (ea.DocGuid == currentDocItem.ItemGuid && EditAreaLogic.IsContentValid(ea))
                        {
                            guidExists = true;

                            // the item was marked as deleted but it is in the document again, so it seems to have been re-added and should be dirty
                            if (currentDocItem.Status == DocumentItemStatus.Deleted)
                            {
                                currentDocItem.Status = DocumentItemStatus.Dirty;
                            }
                            break;
                        }
                    }

                    if (!guidExists)
                    {
                        // item is deleted and doesnt exist in the text of the document - status should be changed to deleted
                        currentDocItem.Status = DocumentItemStatus.Deleted;
                    }

                    guidExists = false;
                }
            }
        }

        /// <summary>
        /// Make sure that the user in the CDocs matches the ordering in the text and loop all child docs and themselves to be 
        /// added as dependants to the new parent
        /// </summary>
        /// <param name="iEditAreas"></param>
        public void UpdateItemRelations(List<IEditArea> iEditAreas)
        {
            foreach (DocumentItem currentDocItem in DocExtender.DocVariableFacade.DocData.DocumentItems)
            {
                if (currentDocItem.ItemType != DocTypeEnum.Meeting)
                {
                    foreach (IEditArea ea in iEditAreas)
                    {
                        // no need to check if the content is valid since handleCO does that already
                        if (ea.DocGuid == currentDocItem.ItemGuid && currentDocItem.Status != DocumentItemStatus.Deleted)
                        {
                            // Adding the header as parent marks the item dirty only when the
                            // relation was actually new.
                            if (RelationHelper.AddDocumentAsParent(currentDocItem.Datasource, HeaderEditArea.Datasource))
                            {
                                currentDocItem.Status = DocumentItemStatus.Dirty;
                            }
                            RelationHelper.AddSubItemToDocument(HeaderEditArea.Datasource, currentDocItem.Datasource);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check if the use re-arrage existing items.
        /// Mark any existing items that are in draft mode and are om use move as dirty, so that they are published.
        /// doc has deleted items ( re-arranged )
        /// </summary>
        /// <param name="iEditAreas"></param>
        public void MarkDraftItemsDirty(List<IEditArea> iEditAreas)
        {
            foreach (DocumentItem currentDocItem in DocExtender.DocVariableFacade.DocData.DocumentItems)
            {
                if (currentDocItem.ItemType != DocTypeEnum.Meeting)
                {
                    foreach (IEditArea ea in iEditAreas)
                    {
                        // no need to check if the content is valid since handleCO does that already
                        if (ea.DocGuid == currentDocItem.ItemGuid && currentDocItem.Datasource.IsDraft)
                        {
                            // Moving draft items forces them to be stored, published and
                            // re-rendered.
                            currentDocItem.SerializationRequired = true;
                            currentDocItem.Status = currentDocItem.Status = DocumentItemStatus.Dirty;
                            currentDocItem.RenderingRequired = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Append the document items that are not deleted and are missing from the ordered list to its end.
        /// </summary>
        public void UpdateOrderedCDocList(List<DocumentItem> orderedList)
        {
            bool guidExists = false;

            List<DocumentItem> newItems = new List<DocumentItem>();

            foreach (DocumentItem currentDocItem in DocExtender.DocVariableFacade.DocData.DocumentItems)
            {
                foreach (DocumentItem item in orderedList)
                {
                    // Items are matched by guid.
                    if (currentDocItem.ItemGuid == item.ItemGuid)
                    {
                        guidExists = true;
                        break;
                    }
                }
                // item is not in the list even though it exists - so it is new
                if (!guidExists && currentDocItem.Status != DocumentItemStatus.Deleted)
                {
                    newItems.Add(currentDocItem);
                }

                guidExists = false;
            }

            orderedList.AddRange(newItems);
        }

        /// <summary>
        /// Mark the document items of the given docs as not requiring rendering.
        /// </summary>
        public void UnmarkRenderedItems(List<CDocDataSet> updatedDocs)
        {
            foreach (CDocDataSet updatedItem in updatedDocs)
            {
                // remove the items which have just been rendered from the docItems collection
                foreach (DocumentItem currentDocItem in DocExtender.DocVariableFacade.DocData.DocumentItems)
                {
                    // Only the first item with each DocID is unmarked.
                    if (currentDocItem.Datasource.PrimaryDoc.DocID == updatedItem.PrimaryDoc.DocID)
                    {
                        currentDocItem.RenderingRequired = false;
                        break;
                    }
                }
            }
        }

        public void RemoveDeletedItemsFromDocument(List<IEditArea> iEditAreas)
        {
            foreach (DocumentItem currentDocItem in DocExtender.DocVariableFacade.DocData.DocumentItems)
            {
                if (currentDocItem.ItemType != DocTypeEnum.Meeting && currentDocItem.Status == DocumentItemStatus.Deleted)
                {
                    for (int i = 0; i < HeaderEditArea.Datasource.Docs.Count; i++)
                    {
                        // Rows already deleted in this session are skipped, and only the first
                        // live row with the item's guid is removed.
                        if (HeaderEditArea.Datasource.Docs[i].RowState != DataRowState.Deleted && 
                            HeaderEditArea.Datasource.Docs[i].Reference == currentDocItem.ItemGuid)
                        {
                            HeaderEditArea.Datasource.Docs[i].Delete();

                            bool itemRemoved = DocExtender.DocVariableFacade.DeleteItem(currentDocItem);

                            // A failure to drop the variable is only logged. The row deletion in
                            // the header datasource still stands.
                            if (!itemRemoved)
                            {
                                Log.ClientLog.Warn(String.Format("Could not delete item {0} from document variables.", currentDocItem.ItemGuid));
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the Cdoc properties with parent doc's fields
        /// </summary>
        /// <param name="item">The doc item</param>
        /// <param name="parentDoc">The parent doc</param>
        private void InheritGlobalFields(DocumentItem item, CDocDataSet parentDoc)
        {
            // Inherit the Global fields
            if (parentDoc != null && parentDoc.CustomFields != null && item.Datasource != null && item.Datasource.CustomFields != null)
            {
                for (int i = 0; i < item.Datasource.CustomFields.Count; i++)
                {
                    CDocDataSet.CustomFieldsRow row = item.Datasource.CustomFields[i];
                    // Parent fields are looked up under the parent's first Docs row with
                    // PrincipalID 0, meaning the field belongs to the document itself.
                    CDocDataSet.CustomFieldsRow parentRow = parentDoc.CustomFields.FindByDocIDFieldIDPrincipalID(parentDoc.Docs[0].DocID, row.FieldID, 0);
                    if (parentRow != null)
                    {
                        try
                        {
                            object[] myArray = parentRow.ItemArray;
                            // Column 0 is assumed to be DocID. The parent's values are taken under
                            // this item's DocID and loaded as accepted rows, updating an existing
                            // row with the same key.
                            myArray[0] = row.DocID;
                            item.Datasource.CustomFields.LoadDataRow(myArray, true);
                        }
                        catch (Exception ex)
                        {
                            Log.ClientLog.Error("Error in loading data row", ex);
                        }
                    }
                }
            }
        }

#region Delegate Methods

        public void EnsureDocDataInstance()
        {
            _docExtender.DocVariableFacade.EnsureDocDataInstance();
        }

#endregion //Delegate methods

        private bool HandleSave()
        {
            // remove tags before saving even if the document isnt ab so the tags wont be left in the file
            try
            {
                _docExtender.RemoveSmartTags();
            }
            catch (Exception ex)
            {
                Log.ClientLog.Debug("Cannot deattach smart tags from this document ", ex);
            }

            _docExtender.DocVariableFacade.SerializeDocData();
            _docExtender.LastSavedUser = UserID;

            // Always returns false, so Document_BeforeSave never cancels a save. It only runs the
            // steps that must happen before every save: strip the smart tags, write the metadata
            // into the document variables, and record the saving user.
            return false;
        }

        private bool HandleSaveSelraNiaDoc(bool isSaveAs)
        {
            bool cancel = false;

            if (!IsSelraNiaDocument)
            {
                return false;
            }

            String documentName = _docExtender.GetName();
            // remove file extension
            documentName = documentName.Replace("." + Path.GetExtension(documentName), "");

            // The publish prompt appears only for unsaved changes or a Save As.
            if (!_docExtender.IsSaved || isSaveAs)
            {
                try
                {
                    PublishResult publishResult = new PublishResult();
                    if (LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(),
                                                 String.Format(Properties.Resources.DocumentPublishOnSaveConfirmation,
                                                               documentName),
                                                 Properties.Resources.DocumentCloseCaption, MessageBoxExButtons.YesNo,
                                                 MessageBoxIcon.Warning) == DialogResultEx.Yes)
                    {
                        // SAVE Publishes Previous version - good when pressed twice
                        publishResult =
                            (Globals.AddinLogic.ActiveDocument.DocData.GetMainItem().Datasource.PrimaryDoc.
                                 IsDraftStatus
                                 ? Publish(DocSendActionEnum.Save)
                                 : Publish(DocSendActionEnum.Publish));

                        // The document counts as saved only if publishing succeeded.
                        _docExtender.IsSaved = publishResult.PublishedSuccessfully;
                        cancel = !publishResult.PublishedSuccessfully;
                    }
                    else
                    {
                        cancel = false;
                    }
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("HandleSaveSelraNiaDoc failed.", ex);
                    // Errors during the publish prompt are logged, and the save continues with no
                    // failure message.
                    cancel = false;
                }
            }
            if (cancel)
            {
                // in case of publish error
                LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(),
                                         String.Format(Properties.Resources.SaveDuringPublishFailed, documentName),
                                         Properties.Resources.DocumentCloseCaption, MessageBoxExButtons.OK,
                                         MessageBoxIcon.Warning);
            }
            // For a SelraNia document this always returns true, so Document_BeforeSave1 cancels
            // the save Word started. Publishing takes the place of the plain file save. For other
            // documents it returns false and Word saves as usual.
            return true;
        }

        private void HandleClose(out bool cancel)
        {
            cancel = false;

            if (!IsSelraNiaDocument)
            {
                // mark normal doc as read how to bar on save will be presented
                _docExtender.MarkNormalTemplateRead();
                return;
            }

            try
            {
                // gate 1 - cancel process close if there are open windows
                if (DocHasOpenEditWindows())
                {
                    // Close is refused while item edit windows are open.
                    cancel = true;
                    return;
                }

                // gate 2: the document is being refreshed
                bool proceed = true;
                if (IsSelraNiaDocument && (SelraNia.Document.Logic.Helpers.RefreshHelper.IsRefreshInProgress))
                {
                    Log.ClientLog.Debug("Refresh is in progress");
                    // gate 3: the user doesn't want to leave the doc while it is refreshing
                    if (LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(),
                                             Properties.Resources.ConfirmExitWhileDocumentIsRefershing, Captions.SelraNia, MessageBoxExButtons.YesNo, MessageBoxIcon.Warning)
                    != DialogResultEx.Yes)
                    {
                        // gate 4: cancel only if the refresh is still in progress
                        if (SelraNia.Document.Logic.Helpers.RefreshHelper.IsRefreshInProgress)
                        {
                            proceed = false;
                        }
                        else
                        {
                            // inform the user that the document will be normally closed since the refresh is no longer in progress
                            LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Properties.Resources.CloseAfterRefresh, Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }

                if (proceed)
                {
                    //Check if the document needs publishing
                    String documentName = _docExtender.GetName();
                    // remove file extension
                    documentName = documentName.Replace("." + Path.GetExtension(documentName), "");
                    bool dismissRegularSave = ClientProxy.Instance.ABSettings.Document.DocsDismissRegularSave;
                    bool validateOnClose = ClientProxy.Instance.ABSettings.Document.RunValidationsOnClose;
                    // The publish-or-validate prompt appears only when save is dismissed or
                    // validation on close is on, and there are unsaved changes.
                    if ((dismissRegularSave || validateOnClose) && !_docExtender.IsSaved)
                    {
                        // if the read only setting is enabled we should give the doc back to the reader upon close
                        if (_docExtender.IsReadOnly && dismissRegularSave)
                        {
                            if (LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(),
                                                         String.Format(
                                                             Properties.Resources.
                                                                 DocumentPublishOnCloseConfirmationReadOnly, new object[] {}),
                                                         Properties.Resources.DocumentCloseCaption, MessageBoxExButtons.OKCancel,
                                                         MessageBoxIcon.Warning) == DialogResultEx.Cancel)
                            {
                                proceed = false;
                            }
                            else
                            {
                                _docExtender.IsSaved = true;
                            }
                        }
                        else
                        {
                            // ask the user if he want so save/publish the document 
                            PublishResult publishResult = new PublishResult();
                            String message = validateOnClose ? Properties.Resources.DocumentRunValidationsOnCloseConfirmation : Properties.Resources.DocumentPublishOnCloseConfirmation;
                            DialogResultEx result = LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(),
                                                         String.Format(message, documentName),
                                                         Properties.Resources.DocumentCloseCaption, MessageBoxExButtons.YesNoCancel,
                                                         MessageBoxIcon.Warning);
                            //if user clicked Yes -> save(publish) document and then close
                            if (result == DialogResultEx.Yes)
                            {
                                // SAVE Publishes Previous version - good when pressed twice
                                publishResult =
                                    (Globals.AddinLogic.ActiveDocument.DocData.GetMainItem().Datasource.PrimaryDoc.
                                         IsDraftStatus
                                         ? Publish(DocSendActionEnum.Save)
                                         : Publish(DocSendActionEnum.Publish));

                                // The close continues only if publishing succeeded. Otherwise the
                                // document stays open and unsaved.
                                _docExtender.IsSaved = proceed = publishResult.PublishedSuccessfully;
                            }
                            // no = do not publish and close, cancel = do not close document window 
                            else if (result == DialogResultEx.Cancel)
                            {
                                proceed = false;
                            }
                        }
                    }
                    else if (!dismissRegularSave && _docExtender.IsSaved)
                    {

                        // ask user if he wants to close the doc if there havent been an attempt to publish it
                        if (proceed)
                        {


                            DialogResultEx result = LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(),
                                                         String.Format(Properties.Resources.DocumentCloseConfirmation, documentName),
                                                         Properties.Resources.DocumentCloseCaption, MessageBoxExButtons.YesNoCancel,
                                                         MessageBoxIcon.Warning);
                            if (result == DialogResultEx.Yes)
                            {
                                proceed = SaveDocument();
                            }
                            else if (result == DialogResultEx.No)
                            {
                                // Answering No marks the document saved so Word does not ask
                                // again.
                                _docExtender.IsSaved = true;
                            }
                            else
                            {
                                proceed = false;
                            }
                        }
                        // update the user even if the process isnt aborted since it could have been changed by the opening of the document and
                        // it may not have been saved BUT we only want to do the save if document is opened
                        else if (_docExtender.WritingMode)
                        {
                            proceed = SaveDocument();
                        }
                    }
                }

                cancel = !proceed;

                if (proceed)
                {
                    // Only a close that is allowed removes the document from the add-in's list.
                    Globals.AddinLogic.DocumentIsClosing(this);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("HandleClose failed.", ex);
            }
        }

        /// <summary>
        /// Checks weather there are open edit windows.
        /// </summary>
        public bool DocHasOpenEditWindows()
        {
            return DocHasOpenEditWindows(true, true);
        }

        /// <summary>
        /// Checks weather there are open edit windows.
        /// </summary>
        public bool DocHasOpenEditWindows(bool bringToFront, bool showMessage)
        {
            if (_itemEditWindowManager.WindowCount > 0)
            {
                if (bringToFront)
                {
                    _itemEditWindowManager.BringAllWindowsToFront();
                }
                if (showMessage)
                {
                    LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Messages.Errors.CloseOpenWindowsRequest, Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Warning);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// checks if the word doc is in writing mode or not and saves the doc accordingly
        /// </summary>
        /// <returns></returns>
        private bool SaveDocument()
        {
            bool retVal;

            if (DocExtender.WritingMode)
            {
                if (IsSelraNiaDocument)
                {
                    // Protect can change revision tracking, so the user's setting is put back
                    // before saving.
                    bool isTracking = _docExtender.TrackRevisions;
                    _docExtender.DocVariableFacade.SerializeDocData();
                    if (!ClientProxy.Instance.ABSettings.Document.DisableProtection)
                    {
                        _docExtender.Protect();
                    }
                    _docExtender.TrackRevisions = isTracking;
                    bool success;
                    retVal = _docExtender.Save(out success);
                    // If the save fails the protection is removed again, so the user can keep
                    // editing.
                    if (!retVal)
                    {
                        _docExtender.Unprotect();
                    }
                }
                else
                {
                    // Plain documents are saved only if they have changes.
                    retVal = _docExtender.IsSaved;
                    if (!retVal)
                    {
                        bool success;
                        retVal = _docExtender.Save(out success);
                    }
                }
            }
            else
            {
                // Documents not in writing mode are saved through Save As, which counts as a
                // regular save.
                retVal = SaveAs(false);
            }

            return retVal;
        }

        public bool SaveAs(bool showSaveAsOptions)
        {
            // Without options, Save As is treated as a regular save, so HandleSaveAsDoc shows no
            // message.
            TreatSaveAsLikeRegularSave = !showSaveAsOptions;

            try
            {
                return DocExtender.SaveAs();
            }
            finally
            {
                TreatSaveAsLikeRegularSave = false;
            }
        }

        public void RemoveSelraNia()
        {
            DocExtender.Reset();
            DocExtender.RemoveSelraNia();
            DocExtender.DocVariableFacade.Delete();

            // This instance is dropped from the add-in and replaced by a new logic object around
            // the same Word document, which is now a plain document.
            Globals.AddinLogic.DocumentIsClosing(this);
            DocumentLogic newDoc = new DocumentLogic(Globals.HostApplication.GetDocumentExtenderOfCurrentDocument());
            Globals.AddinLogic.AddDocumentToList(newDoc);
            Globals.AddinLogic.SetActiveDocument(newDoc);

            Globals.ToolbarLogic.RefreshEntireToolbar();
        }

        public void OpenDocumentPropertiesDialog()
        {
            ConvertToSelraNiaDocument();
            try
            {
                HeaderEditArea.OpenEditWindow(ItemEditingStatus.ExistingItem, false);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), ex, Messages.Errors.DocumentOpeningDocumentPropertiesWindowFailed);
            }
        }

        private void OpenGalDialog()
        {
            ICellWrapper selectedCell;

            if (ActionTableLogic.IsInUserColumn(out selectedCell))
            {
                List<IResolvable> items = new List<IResolvable>();

                List<IDValue> selectedUsers = new List<IDValue>();
                List<IResolvable> dummyUsers = new List<IResolvable>();

                // Cell text is split on commas and semicolons. Empty parts from a leading,
                // trailing or doubled separator are skipped.
                foreach (string username in selectedCell.GetText().Split(new[] { ',', ';' }))
                {
                    if (!string.IsNullOrEmpty(username))
                    {
                        IResolvable userDetails = usersTextBox.Resolver.ResolveUserName(username);
                        // Names that do not resolve, or have no SMTP address, are kept apart as
                        // dummies and are not given an account ID.
                        if (!userDetails.ResolvedSuccessfully || string.IsNullOrEmpty(userDetails.SMTPAddress))
                        {
                            dummyUsers.Add(userDetails);
                        }
                        else
                        {
                            long userID = ClientProxy.Instance.DelegateAgentAPI.GetUserAccountID(userDetails.SMTPAddress);
                        
                            items.Add(userDetails);
                            selectedUsers.Add(new IDValue(userID, username));
                        }

                        
                    }
                }


                // Open the GAL with those users...
                items = usersTextBox.Resolver.OpenGAL(String.Empty, items, false);

                // Create a list of the users that resolved succesfully and check if the display name of the
                // SMTPAddress is different from the name in the address book.
                List<IDValue> gatesIdAndNewDisplayName = new List<IDValue>();
                Dictionary<long, string> foundUsers = new Dictionary<long, string>();
                foreach (IResolvable resolvedName in items)
                {

                    // Ok Even if the user is a dummy or dynamic dummy we still need to capture the display name
                    if (!resolvedName.ResolvedSuccessfully || string.IsNullOrEmpty(resolvedName.SMTPAddress))
                    {

                        // Dummies are matched to earlier selections by trimmed, case-insensitive
                        // name. Only those with a positive ID are kept.
                        List<IDValue> dummyGateCategoryList = selectedUsers.Where(u => u.Value.ToLower().Trim() == resolvedName.Name.ToLower().Trim()).ToList();
                        if (dummyGateCategoryList.Count > 0)
                        {
                            if (dummyGateCategoryList[0].ID > 0)
                            {
                                foundUsers.Add(dummyGateCategoryList[0].ID, dummyGateCategoryList[0].Value);
                                gatesIdAndNewDisplayName.Add(new IDValue(dummyGateCategoryList[0].ID, dummyGateCategoryList[0].Value));
                            }
                        }
                    }
                    else
                    {
                        long selectedUserID = ClientProxy.Instance.DelegateAgentAPI.GetUserAccountID(resolvedName.SMTPAddress);

                        // make sure same user is not counted twice.
                        // if that user was selected twice, he is counted just once, and
                        // the display name is determined according to the first selection
                        if (!foundUsers.ContainsKey(selectedUserID))
                        {
                            foundUsers.Add(selectedUserID, resolvedName.Name);
                            gatesIdAndNewDisplayName.Add(new IDValue(selectedUserID, resolvedName.Name));
                        }
                    }
                }

                // Replace all , to ¸ in the display names and update the cell with the new names.
                selectedCell.SetText(string.Join(";", gatesIdAndNewDisplayName.Select(name => name.Value.Replace(",","¸")).ToArray()));
                return;
            }
            else
            {
                LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Properties.Resources.NotPlaceHolderPrincipals, Captions.SelraNia, MessageBoxExButtons.OK);
            }
        }

        public string GetDebugInformation()
        {
            string basic = @"\b {0} \b0: {1}\line";
            string output = @"\ul\b DocumentLogic Debug Information\b0\ul0\line";
            output += string.Format(basic, "Name", DocExtender.GetName());
            output += string.Format(basic, "Path", DocExtender.GetPath());
            output += string.Format(basic, "Current UserID", UserID);
            // The lines are RTF, so braces or backslashes in names or paths show up as RTF markup.
            output += string.Format(basic, "MD Exists", DocExtender.DocVariableFacade.VariablesExist());
            output += string.Format(basic, "MD Loaded", DocExtender.DocVariableFacade.DataDeserialized);
            output += string.Format(basic, "MD Items #", DocExtender.DocVariableFacade.DocData.DocumentItems.Count);
            output += @"\line";
            output += DocExtender.GetDebugInformation();
            return output;
        }

        /// <summary>
        /// returns all itemdocs of the current document - the ones which are dsiplayed in the doctree
        /// </summary>
        /// <returns></returns>
        public List<CDocDataSet> GetAllItemDocs()
        {
            List<CDocDataSet> ret = new List<CDocDataSet>();
            foreach (DocumentItem item in DocData.DocumentItems)
            {
                if (item.Datasource.PrimaryDoc.DocType != (int)DocTypeEnum.Meeting)
                {
                    ret.Add(item.Datasource);
                }
            }

            return ret;
        }

        /// <summary>
        /// get the temp path with the document's name
        /// </summary>
        /// <returns></returns>
        public string GetTempSavePath()
        {
            string path = Path.GetTempPath();
            string documentName = _docExtender.GetSaveAsName();
            string ext = Globals.HostApplication.GetDefaultExtension();

            Log.ClientLog.Debug("GetTempSavePath name: " + documentName + ", extansion: " + ext);
            string fileName = documentName + "." + ext;

            Log.ClientLog.Debug("GetTempSavePath Directory: " + path + ", fileName: " + fileName);

            // The next free name in the temp folder is used, so an existing file with the same
            // name is never overwritten.
            return PathEx.GetNextAvailablePath(path, fileName);
        }

        /// <summary>
        /// Set the user ID of the document.
        /// 
        /// The user ID is also stored as the last saving user of the document.
        /// </summary>
        /// <param name="userId">The ID of the user.</param>
        public void SetUserID(long userId)
        {
            SetUserID(userId, true);
        }

        /// <summary>
        /// Set the user ID some value, suggested by the caller. Normally you should call SetUserID(long userId)
        /// unless you know exactly what you want and why.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="updateDocumentVariable"></param>
        public void SetUserID(long userId, bool updateDocumentVariable)
        {
            _currentUserId = userId;
            // Passing false changes only the in-memory user. The recorded last saving user stays
            // as it was.
            if (updateDocumentVariable)
            {
                _docExtender.LastSavedUser = userId;
            }
        }

        /// <summary>
        /// Identifies documents that are not created from the main add-in
        /// but from similar templates
        /// </summary>
        /// <returns></returns>
        private bool IsNewFromTemplateBase()
        {
            Log.ClientLog.Debug("Entering IsNewFromTemplateBase");
            if (DocExtender == null)
            {
                Log.ClientLog.Error("Doc Extender is null!!!!!");
                return false;
            }
            string name = string.IsNullOrEmpty(DocExtender.GetName()) ? string.Empty : DocExtender.GetName();
            string ext = Path.GetExtension(name);

            Log.ClientLog.Debug("IsNewFromTemplateBase, name is: " + name + ", extension is: " + ext);
            // protect against save as dot file
            if (!string.IsNullOrEmpty(ext) && ext.StartsWith(".dot"))
            {
                return false;
            }

            // if the template is a custom template there will be no guid marking in anycase
            // Open Existing Doc From Template
            try
            {
                // The template marker means the document was just created from a SelraNia
                // template. PrepareDocFromTemplate clears it again.
                if (DocExtender.GetSelraNiaTemplateString() == SELRANIA_TEMPLATE_STRING)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("IsNewFromTemplateBase - failed getting IsNewFromTemplateBase! ", ex);
            }

            // All actiondocs opened for the first time dont have paths
            Log.ClientLog.Debug("IsNewFromTemplateBase - checking path");
            // A SelraNia document with no loaded metadata and no path on disk has never been
            // saved, so it is new.
            if (IsSelraNiaDocument && !IsInitialized && string.IsNullOrEmpty(DocExtender.GetPath()))
            {
                return true;
            }

            return false;
        }

        private bool IsNewFromECM()
        {
            bool ret = false;
            try
            {
                // If the template is a custom template there is a guid marking in anycase - verify this is an ECM template
                if (IsSelraNiaDocument && ClientProxy.Instance.ABSettings.Document.IsECM)
                {
                    Log.ClientLog.Debug("Loading metadata to check ECM");
                    EnsureDocDataInstance();

                    // In ECM mode, a document that was never published counts as new from
                    // template.
                    return !_docExtender.IsPublishedDocument;
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("failed Loading metadata to check ECM!", ex);
                ret = false;
            }
            return ret;
        }

        private bool IsNewFromTemplate()
        {
            if (IsNewFromTemplateBase() || IsNewFromECM())
            {
                Log.ClientLog.Debug("Current document is new from template!");
                return true;
            }
            return false;
        }


        #region Size of attachment/link of output document and surpassing max attachment size

        public long GetAttachmentSize(List<IEditArea> allEditAreas, string[] excludedItemGuids)
        {
            UpdateItemStatuses(allEditAreas);

            List<string> allEditAreasGuids = _docExtender.GetEditAreaGuids();
            long size = 0;

            foreach (DocumentItem doci in DocExtender.DocVariableFacade.DocData.DocumentItems)
            {
                // An item's attachments count unless it is deleted or excluded. The header always
                // counts, and other items only if their area is in the text.
                if (doci.Status != DocumentItemStatus.Deleted &&
                    (excludedItemGuids == null || Array.IndexOf(excludedItemGuids, doci.ItemGuid) < 0) &&
                    (doci.ItemType == DocTypeEnum.Meeting || allEditAreasGuids.Contains(doci.ItemGuid)))
                {
                    size += doci.GetAttachmentSize();
                }
            }

            return size;
        }
        #endregion Size of attachment/link of output document and surpassing max attachment size
        #endregion
        #region EventHandlers

        private void ToolbarLogic_AddNewItemClick(object sender, AddNewItemEventArgs e)
        {
            if (!DocumentIsActive)
            {
                return;
            }
            EditAreaLogic ea;
            AddNewItem(e.TypeId, out ea);
        }

        private void ToolbarLogic_ReparentClick(object sender, EventArgs e)
        {
            if (!DocumentIsActive)
            {
                return;
            }
            OpenReparentDialog();
        }

        private void ToolbarLogic_DocumentPropertiesClick(object sender, EventArgs e)
        {
            if (!DocumentIsActive)
            {
                return;
            }
            OpenDocumentPropertiesDialog();
        }

        private void ToolbarLogic_RecipientsClick(object sender, EventArgs e)
        {
            if (!DocumentIsActive)
            {
                return;
            }
            this.OpenGalDialog();
        }

        // Handle the S/AA logic one time before it gets called twice by the word save event and the item send event
        private void ToolbarLogic_BuiltInControlClick(object sender, SelraNia.Office.Common.CommandBar.BuiltInControlClickEventArgs e)
        {
            SelraNia.Office.Common.CommandBar.BuiltInControls control = e.Control;
            if (control == SelraNia.Office.Common.CommandBar.BuiltInControls.SendAsAttachment)
            {
                HandleSendAsAttachmentCommand(e);
            }
        }

        private void HandleSendAsAttachmentCommand(SelraNia.Office.Common.CommandBar.BuiltInControlClickEventArgs e)
        {
            // Handle the S/AA logic one time before it gets called twice by the word save event
            if (!DocumentIsActive || !IsSelraNiaDocument || _docExtender.IsSaved)
            {
                return;
            }
            
            bool success;
            // save as attachment messagebox needs to give the user an option to publish
            if (LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Properties.Resources.SendAsAttachmentSavePrompt, Captions.SelraNia, MessageBoxExButtons.YesNo) == DialogResultEx.No)
            {
                // Saying No cancels the send, so an unsaved document is never sent.
                e.CancelDefault = true;
                return;
            }
			
            _docExtender.Save(out success);
            // The send goes ahead only if the save, which includes the publish prompt, left the
            // document saved.
            e.CancelDefault = !_docExtender.IsSaved;
        }

        private void Document_BeforeSave(object sender, DocumentCancelEventArgs e)
        {
            try
            {
                if (DocumentIsActive)
                {
                    e.Cancel = HandleSave();
                }
            }
            catch (Exception ex)
            {
                e.Cancel = true;
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void Document_BeforeSave1(object sender, DocumentCancelEventArgs e)
        {
            try
            {
                // Saving a read-only document is always refused, with a message.
                if (_docExtender.IsReadOnly)
                {
                    LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), String.Format(Properties.Resources.DocumentPublishOnSaveConfirmationReadOnly, new object[] { }), Properties.Resources.DocumentCloseCaption, MessageBoxExButtons.OK, MessageBoxIcon.Warning);

                    e.Cancel = true;
                    return;
                }

                // While a publish-driven save is running, the save is allowed through without
                // prompting again.
                if (DocumentIsActive && !_saveInProcess)
                {
                    e.Cancel = HandleSaveSelraNiaDoc(e.Cancel);
                }
                else
                {
                    e.Cancel = false;
                }
            }
            catch (Exception ex)
            {
                e.Cancel = true;
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void Document_BeforeClose(object sender, DocumentCancelEventArgs e)
        {
            if (DocumentIsActive)
            {
                bool cancel;
                HandleClose(out cancel);
                e.Cancel = cancel;
            }
        }

        private void Document_AfterSaveAsTemplate(object sender, DocumentEventArgs e)
        {
            if (ClientProxy.Instance.ABSettings.Document.Version6_1Compatibility && DocumentIsActive)
            {
                HandleSaveAsTemplate();
            }
        }

        private void Document_AfterSaveAsDoc(object sender, DocumentEventArgs e)
        {
            if (DocumentIsActive)
            {
                HandleSaveAsDoc();
            }
        }

        private void ToolbarLogic_CloneClick(object sender, EventArgs e)
        {
            if (!DocumentIsActive)
            {
                return;
            }
            CloneDocument();
        }

        private void ToolbarLogic_AnalyzeAndRepairClick(object sender, EventArgs e)
        {
            if (!DocumentIsActive)
            {
                return;
            }
            AnalyzeAndRepairHelper.AnalyzeAndRepair(this);
        }

        private void ToolbarLogic_ProgressReportClick(object sender, EventArgs e)
        {
            if (!DocumentIsActive)
            {
                return;
            }
            GenerateStatusReport();
        }

        private void ToolbarLogic_ProcessExplorerClick(object sender, EventArgs e)
        {
            if (!DocumentIsActive)
            {
                return;
            }
            GenerateProcessExplorer();
        }

        private void ToolbarLogic_GraphicalProcessExplorerClick(object sender, SelraNia.Office.Common.CommandBar.ClickEventArgs e)
        {
            if (!DocumentIsActive)
            {
                return;
            }
            GenerateGraphicalProcessExplorer();
        }

        private void ToolbarLogic_DelegateClick(object sender, SelraNia.Office.Common.CommandBar.ClickEventArgs e)
        {
            if (!DocumentIsActive)
            {
                return;
            }
            ChooseDelegate(e);
        }

        private void ToolbarLogic_Publish(object sender, SelraNia.Office.Common.CommandBar.ClickEventArgs e)
        {
            // Ignored while a publish save is running, so the same publish cannot start twice.
            if (DocumentIsActive && !SaveInProcess)
            {
                Publish(DocSendActionEnum.Publish);
            }
        }

        private void ToolbarLogic_Save(object sender, SelraNia.Office.Common.CommandBar.ClickEventArgs e)
        {
            if (DocumentIsActive && !SaveInProcess)
            {
                Publish(DocSendActionEnum.Save);

                CDocDataSet doc = DocData.GetMainItem().Datasource;
                CTemplateDataset ctemplate = ABClientAPI.TemplateManager.GetTemplate(UserID, doc.PrimaryDoc.CustomTemplateID);
                long approvalProcessParentItemID = -1;
                // The PDF goes to the approval parent only when the template defines one.
                if (HeaderEditArea.ApprovalProcessParentItemExists(doc, ctemplate, out approvalProcessParentItemID))
                {
                    byte[] docToAddAsAnAttachmentInBytes = HeaderEditArea.GetDocPDF(doc);

                    string savePDFFileAsThisName = doc.PrimaryDoc.Subject + ".pdf";

                    //get the parent doc of the approval process
                    CDocDataSet[] docs = ClientProxy.Instance.EntityAPI.GetClientDocs(UserID, new[] { approvalProcessParentItemID });
                    // An empty result means the parent is not available, and the PDF is not
                    // attached.
                    if (docs.Length == 0)
                    {
                        return;
                    }

                    //must delete old files
                    for (int i = 0; i < docs[0].Attachments.Count; i++)
                    {
                        CDocDataSet.AttachmentsRow attachment = docs[0].Attachments[i];
                        // Only the first attachment with the same name is deleted before the new
                        // PDF is added.
                        if (attachment.Name == savePDFFileAsThisName)
                        {
                            attachment.Delete();
                            break;
                        }
                    }

                    CDocDataSet.AttachmentsRow attachmentToAdd = docs[0].Attachments.NewAttachmentsRow();

                    attachmentToAdd.Notes = string.Empty;
                    attachmentToAdd.AttachedBy = UserID;
                    attachmentToAdd.AttachedByDelegate = UserID;
                    attachmentToAdd.AttachType = (int)AttachmentTypeEnum.Document;
                    attachmentToAdd.Name = savePDFFileAsThisName;
                    attachmentToAdd.AttachedOn = DateTime.Now;
                    attachmentToAdd.BinaryData = docToAddAsAnAttachmentInBytes;
                    attachmentToAdd.CanEdit = true;
                    attachmentToAdd.CanDelete = true;

                    docs[0].Attachments.AddAttachmentsRow(attachmentToAdd);

                    //Publish it
                    PublishHelper.PublishSingleItem(UserID, docs[0]);
                }
            }
        }

        private void ToolbarLogic_PreparePublish(object sender, SelraNia.Office.Common.CommandBar.ClickEventArgs e)
        {
            if (DocumentIsActive && !SaveInProcess)
            {
                Publish(DocSendActionEnum.Save);
            }
        }

        private void ToolbarLogic_RefreshAllItems(object sender, SelraNia.Office.Common.CommandBar.ClickEventArgs e)
        {
            if (DocumentIsActive)
            {
                RefreshAllEditAreas();
            }
        }

        private void ToolbarLogic_CarryForward(object sender, SelraNia.Office.Common.CommandBar.ClickEventArgs e)
        {
            if (DocumentIsActive)
            {
                // Linear-flow documents cannot be carried forward.
                if (DocData.GetMainItem().Datasource.FlowType == FlowType.LinearProgress)
                {
                    LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Properties.Resources.CannotCarryForwardLinearProgressDocument, "", MessageBoxExButtons.OK);
                    return;
                }
                CarryForward();
            }
        }
        



        private void ToolbarLogic_SaveAsPlainWordDocumentClick(object sender, SelraNia.Office.Common.CommandBar.ClickEventArgs e)
        {
            if (DocumentIsActive)
            {
                SaveAsPlainWordDocument();
            }
        }

        private void ToolbarLogic_ConvertTablesToActionsClick(object sender, SelraNia.Office.Common.CommandBar.ClickEventArgs e)
        {
            if (DocumentIsActive)
            {
                ConvertTablesToActions();
            }
        }

        private void ToolbarLogic_ConvertSelectedRowsToActionsClick(object sender, SelraNia.Office.Common.CommandBar.ClickEventArgs e)
        {
            if (DocumentIsActive)
            {
                ConvertSelectedRowsToActions();
            }
        }

        private void ToolbarLogic_InsertActionTableClick(object sender, InsertActionTableEventArgs e)
        {
            if (DocumentIsActive)
            {
                InsertActionTable(e.Filename);
            }
        }

        private void Document_SelectionChange(object sender, DocumentSelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// The main Doc's COMInvalidated Event Handler. This is fired when word closed from outside the Add-in.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Document_COMInvalidated(object sender, SelraNia.Client.Common.EventArgs<Exception> e)
        {
           Globals.AddinLogic.DocumentIsClosing(this);
        }

        private void Document_EditAreaDoubleClick(object sender, EditAreaEventArgs e)
        {
            EditAreaLogic eaLogic;

            // The header uses the cached header logic, and other areas get a new logic object.
            if (e.EditArea.DocGuid == HeaderEditArea.DocItem.ItemGuid)
            {
                eaLogic = HeaderEditArea;
            }
            else
            {
                eaLogic = new EditAreaLogic(this, e.EditArea);
            }

            eaLogic.OpenEditWindow(ItemEditingStatus.ExistingItem, false);
        }

        // wait with closing the progress dialog until the document completes rendering
        private void docLogic_ReloadFinished(object sender, EventArgs e)
        {
            CloseReloadProgressDialog();
        }
#endregion //Event Handlers

#region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        public void Dispose(bool disposeDocument)
        {
            Log.ClientLog.Info("Document is disposing");
            try
            {
                this.UnregisterEvents();
                this._headerEditArea = null;

                if (disposeDocument)
                {
                    // After this the extender is null, so the instance must not be used again.
                    this._docExtender.Dispose();
                    this._docExtender = null;
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("disposing document failed.", ex);
            }

            Log.ClientLog.Info("Document has finished disposing");
        }

#endregion
    }
}
