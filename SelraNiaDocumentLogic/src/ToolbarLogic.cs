/*
 * Builds the add-in's toolbar groups, turns each control click into a public event or a direct
 * action, and recomputes which controls are enabled for the active document. CreateToolbar or
 * LoadToolbarWithErrors must run first, because CreateUIExtensionObjects sets _backstageSupport,
 * which decides whether four buttons go into the backstage or into the Options group. The New Item
 * and Insert Action Table split buttons keep their choice in SelectedButton and identify entries
 * by Tag. Exit-point modules get controls mapped to them in two dictionaries. The refresh methods
 * read the active document, delegate settings and server data to set enabled states.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using SelraNia.Client.API;
using SelraNia.Client.Common.ExitPoints;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Logic;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Resources.Graphics;
using SelraNia.Client.View.Dialogs;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.ExitPoints;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Document.Logic.ActionTables;
using SelraNia.Document.Logic.Helpers;
using SelraNia.Document.Logic.Properties;
using SelraNia.Office.Common.CommandBar;
using SelraNia.Office.Common.Ribbon;
using SelraNia.Office.Common.Backstage;
using SelraNia.Office.Common.Ribbon.Backstage;
using SelraNia.Shared.Resources;
using IClientAPI = SelraNia.Client.Common.Interfaces.ClientProxy.IClientAPI;

namespace SelraNia.Document.Logic
{
    public class ToolbarLogic
    {
        #region private fields
        /// <summary>
        /// Group identifiers passed to CommandBar.AddGroup; each creator method adds one group
        /// under its id, while the exit-point group uses the literal "ExternalTools" instead.
        /// </summary>
        private const string GROUPID_PUBLISHING_AND_SAVING = "PublishingAndSaving";
        private const string GROUP_ID_CREATING_AND_REMOVING = "CreatingAndRemoving";
        private const string GROUP_OPTIONS = "Options";
        private const string GROUP_ID_ACTION_TABLES = "ActionTables";
        private const string GROUP_DEBUG = "DocumentDebug";
        private const string GROUP_ID_ERRORS = "Errors";
        private const string GROUPID_PREPARE_PUBLISHING = "PreparePublishing";

        private IGroup _groupErrors;
        private IButton _btnErrorMessage;
        private IGroup _groupPublishing;
        private IGroup _groupPreparePublishing;
        private IButton _btnPublish;
        private IButton _btnSave;
        private IButton _btnRefreshAllItems;
        private IButton _btnRecipients;
        private IButton _btnCarryForward;
        private IButton _btnPreparePublish;
        private IDropDownMenu _menuNewActionDoc;

        private IGroup _groupCreating;
        private ISplitButton _splitNewItem;
        private IButton _btnNewActionItem;
        /// <summary>
        /// Tag marker for the add-existing-item entry of the New Item split button. HideAllTypes
        /// skips entries carrying it, and splitNewItem_DropDownButtonClick uses it to send a click
        /// to the add-existing dialog instead of creating a typed item.
        /// </summary>
        private const string EXISTING_ITEM_TAG = "Add Existing Item";
        private IButton _btnAddExistingItem;
        private IButton _btnDocumentProperties;
        private IToggleButton _toggleScratchPad;
        private IButton _btnParent;

        private IGroup _groupActionTables;
        private IButton _btnAMFromTable;
        private IButton _btnAMFromRow;
        private ISplitButton _splitInsertActionTable;

        private IGroup _groupOptions;
        private IButton _btnClone;
        private IButton _btnAnalyzeAndRepair;
        private IButton _btnOptions;
        private IButton _btnSyncTemplates;

        private IButton _btnAbout;
        private IButton _btnSaveAsPlainWordDocument;
        private IButton _btnProgressReport;
        private IToggleButton _toggleDelegate;
        private IButton _btnProcessExplorer;
        private IButton _btnGraphicalProcessExplorer;
        /// <summary>
        /// Collects every control built for the new-document menu: the delegate separator, each
        /// delegate's submenu and each new-document button added by CreateNewActionDropDown and
        /// CreateNewActionDocUserDropDown.
        /// </summary>
        private readonly List<ICommandBarComponent> _newActionDocButtons = new List<ICommandBarComponent>();
        private IDropDownMenu _menuStatusReport;

        private IGroup _groupDebug;
        private IButton _btnDebugInfo;
        private IButton _btnStartDebugging;

        /// <summary>
        /// Collects the types separator and each type button that LoadTypeList and AddTypesToList
        /// add to the New Item split button.
        /// </summary>
        private readonly List<ICommandBarComponent> _newItemTypeList = new List<ICommandBarComponent>();

        /// <summary>
        /// Maps each exit-point toolbar button to the module it runs, and btnEPInfo_Click looks the
        /// clicked button up here. It stays null when no IWordToolbarCommand modules load, because
        /// the dictionary is only created inside the non-empty branch.
        /// </summary>
        private Dictionary<IButton, IExitPointModule<IWordToolbarCommand>> _exitPointButtons;

        /// <summary>
        /// Maps each entry of an exit-point drop-down menu to its module. All entries of one menu
        /// share the same module and are told apart by their Tag. It stays null when no
        /// IWordToolbarDropDownCommand modules load.
        /// </summary>
        private Dictionary<IButton, IExitPointModule<IWordToolbarDropDownCommand>> _exitPointSplitButtons; 
        #endregion
        
        #region ToggleStatus

        /// <summary>
        /// Reads and writes the scratch-pad toggle directly, so it is usable only after
        /// CreateGroup_Options has created the toggle; LoadToolbarWithErrors alone leaves that
        /// field unassigned.
        /// </summary>
        public bool ScratchPadToggled
        {
            get { return _toggleScratchPad.Checked; }
            set { _toggleScratchPad.Checked = value; }
        }

        /// <summary>
        /// Same precondition as ScratchPadToggled: the delegate toggle exists only after
        /// CreateGroup_Options. UpdateDelegateButton writes this property to mark whether the
        /// active document belongs to another user.
        /// </summary>
        public bool WorkingAsToggled
        {
            get
            {
                return _toggleDelegate.Checked;
            }

            set
            {
                _toggleDelegate.Checked = value;
            }
        }
        #endregion
        
        #region Constructor & Handling New Item Events
        /// <summary>
        /// Raised with the chosen type id when the New Item split button creates an item. The id is
        /// 0 when the selected entry has no Tag, as with the plain new-item button.
        /// </summary>
        public event EventHandler<AddNewItemEventArgs> AddNewItemClick;
        #endregion

        # region Public Events

        /// <summary>
        /// Event that raised when user click Parent button on toolbar.
        /// </summary>
        public event EventHandler<ClickEventArgs> ReparentClick;

        /// <summary>
        /// Event that raised when user click Document Properties button on toolbar.
        /// </summary>
        public event EventHandler<ClickEventArgs> DocumentPropertiesClick;

        /// <summary>
        /// Event that raised when user click Clone button on toolbar.
        /// </summary>
        public event EventHandler<ClickEventArgs> CloneClick;

        /// <summary>
        /// Event that raised when user click Repair Document button on toolbar.
        /// </summary>
        public event EventHandler<ClickEventArgs> AnalyzeAndRepairClick;

        /// <summary>
        /// Event that raised when user click Progress Report button on toolbar.
        /// </summary>
        public event EventHandler<ClickEventArgs> ProgressReportClick;

        /// <summary>
        /// Event that raised when user click Process Explorer button on toolbar.
        /// </summary>
        public event EventHandler<ClickEventArgs> ProcessExplorerClick;

        /// <summary>
        /// Event that raised when user click Graphical Process Explorer button on toolbar.
        /// </summary>
        public event EventHandler<ClickEventArgs> GraphicalProcessExplorerClick;

        /// <summary>
        /// Event that raised when user click the Delegate button on the toolbar.
        /// </summary>
        public event EventHandler<ClickEventArgs> DelegateClick;

        /// <summary>
        /// Event that raised when user click Send button on toolbar.
        /// </summary>
        public event EventHandler<ClickEventArgs> PublishClick;

        /// <summary>
        /// Event that raised when user click Save button on toolbar.
        /// </summary>
        public event EventHandler<ClickEventArgs> SaveClick;

        /// <summary>
        /// Event that raised when user click Run Validations button on toolbar.
        /// </summary>
        public event EventHandler<ClickEventArgs> PreparePublishClick;

        /// <summary>
        /// Event that raised when user click Refresh all items button on toolbar.
        /// </summary>
        public event EventHandler<ClickEventArgs> RefreshAllItemsClick;

        /// <summary>
        /// Event that raised when user click Carry Forword button on toolbar.
        /// </summary>
        public event EventHandler<ClickEventArgs> CarryForwardClick;

        /// <summary>
        /// Event that raised when user click Editing Options button o toolbar.
        /// </summary>
        public event EventHandler<ClickEventArgs> EditingPrefrencesClick;

        /// <summary>
        /// Occurs when sync ab templates should run.
        /// </summary>
        public event EventHandler<ClickEventArgs> SyncABTemplatesClick;

        /// <summary>
        /// Event that raised when user click About button on toolbar.
        /// </summary>
        public event EventHandler<ClickEventArgs> AboutClick;


        /// <summary>
        /// Event that raised when user click on a new type from the AddActionDoc button.
        /// </summary>
        public event EventHandler<AddNewActionDocEventArgs> AddNewActionDocClick;

        /// <summary>
        /// Event that raised when user click Save As Plain Word Document button on toolbar.
        /// </summary>
        public event EventHandler<ClickEventArgs> SaveAsPlainWordDocumentClick;

        /// <summary>
        /// Event that raised when user click the Action Matrix From Selected Rows button.
        /// </summary>
        public event EventHandler<ClickEventArgs> ConvertSelectedRowsToActionsClick;
        
        /// <summary>
        /// Event that raised when user click the Action Matrix From Selected Table(s) button.
        /// </summary>
        public event EventHandler<ClickEventArgs> ConvertTablesToActionsClick;

        /// <summary>
        /// Event that raised when user choose an action table to insert.
        /// </summary>
        public event EventHandler<InsertActionTableEventArgs> InsertActionTableClick;

        /// <summary>
        /// Event that is raised when the Recipients Button is clicked.
        /// </summary>
        public event EventHandler<ClickEventArgs> RecipientsClick;

        /// <summary>
        /// The custom accessors pass subscriptions straight to the host's BuiltInControlManager
        /// rather than storing them here. When the manager is null at the moment of subscribing,
        /// the handler is dropped without error. An unsubscribe only reaches a manager that exists
        /// at that moment.
        /// </summary>
        public event EventHandler<BuiltInControlClickEventArgs> BuiltInControlClick
        {
            add
            {
                if (Globals.HostApplication.BuiltInControlManager != null)
                {
                    Globals.HostApplication.BuiltInControlManager.BuiltInControlClick += value;
                }
            }
            remove
            {
                if (Globals.HostApplication.BuiltInControlManager != null)
                {
                    Globals.HostApplication.BuiltInControlManager.BuiltInControlClick -= value;
                }
            }
        }
        #endregion

        #region Public Methods

        #region Loading the ToolBar

        /// <summary>
        /// Set by CreateUIExtensionObjects from the host's ribbon capabilities. The group creators
        /// read it, so it must be set before any CreateGroup_ method runs, and both toolbar
        /// builders keep that order.
        /// </summary>
        private bool _backstageSupport;

        /// <summary>
        /// Builds a minimal toolbar: one group holding a single disabled button whose label,
        /// description and screen tip come from the error resources, then shows the command bar.
        /// None of the other control fields are assigned on this path.
        /// </summary>
        public void LoadToolbarWithErrors()
        {
            CreateUIExtensionObjects();

            _groupErrors = Globals.HostApplication.CommandBar.AddGroup(
               GROUP_ID_ERRORS,
               Toolbar.ErrorGroup);

            _btnErrorMessage = _groupErrors.Add<IButton>(new ComponentProperties
            {
                Label = Toolbar.ErrorCaption,
                Description = Toolbar.ErrorDescription,
                ScreenTip = Toolbar.ErrorScreenTip
            });

            // Disabled so the entry only displays the message and cannot be clicked.
            _btnErrorMessage.Enabled = false;

            ShowToolbar();
        }

        /// <summary>
        /// Load all tools to the Word Ribbon.
        /// </summary>
        public void CreateToolbar()
        {
            // Must come first: it checks the host objects and sets _backstageSupport.
            // CreateGroup_CreatingRemoving and CreateGroup_Options read that flag to decide where
            // several controls are created.
            CreateUIExtensionObjects();

            // Groups are created in this order. The prepare-to-publish group only appears under
            // DOD settings and is added after Options. The exit-point group is added last, and
            // only when modules load.
            CreateGroup_PublishingSaving();

            CreateGroup_CreatingRemoving();

            CreateGroup_ActionTables();

            CreateGroup_Options();

            CreateGroup_Debug();

            CreateGroup_PrepareToPublish();

            CreateGroup_ExitPoints();

            // With backstage support, the save-as-plain, options, sync and about buttons are built
            // here and not in the Options group, so on either path each of those fields is
            // assigned once.
            if (_backstageSupport)
            {
                CreateBackstage();
            }

            ShowToolbar();
        }

        private void CreateBackstage()
        {
            // Try to load the Backstage
            if (!_backstageSupport)
            {
                return;
            }

            // Places four backstage groups in the first column of the tab keyed "Main". Each call
            // adds one group with one main button and returns that button, which is stored in the
            // same field the ribbon version would use, so the enable logic covers both cases.
            var mainTab = Globals.HostApplication.UIExtension.Backstage.Tabs["Main"];
            var target = mainTab.FirstColumn;

            const string TARGET_GROUP_KEY = "btnSaveAsPlainDoc";
            string TARGET_GROUP_NAME = Toolbar.SaveAsPlainWordDocumentCaption;
            string TARGET_DESCRIPTION = Toolbar.SaveAsPlainWordDocumentDescription;
            string TARGET_BUTTON_NAME = Toolbar.SaveAsPlainWordDocumentCaption;
            Image targetImage = ImagesByContext.WordPublish48x48.Word;
            // The group key indexes the column's Groups collection; the four keys used in this
            // method are distinct.
            _btnSaveAsPlainWordDocument = CreateBackstageButtonGroup(
                target, TARGET_GROUP_KEY, TARGET_GROUP_NAME, TARGET_DESCRIPTION, TARGET_BUTTON_NAME, targetImage, true, btnSaveAsPlainWordDocument_Click);

            const string OPTIONS_TARGET_GROUP_KEY = "btnOptions";
            string OPTIONS_TARGET_GROUP_NAME = Toolbar.OptionsCaption;
            string OPTIONS_TARGET_DESCRIPTION = Toolbar.OptionsDescription;
            string OPTIONS_TARGET_BUTTON_NAME = Toolbar.OptionsCaption;
            Image optionsTargetImage = ImagesByContext.WordPublish48x48.WordOptions;
            _btnOptions = CreateBackstageButtonGroup(
                target, OPTIONS_TARGET_GROUP_KEY, OPTIONS_TARGET_GROUP_NAME, OPTIONS_TARGET_DESCRIPTION, OPTIONS_TARGET_BUTTON_NAME, optionsTargetImage, true, btnOptions_Click);

            const string SYNC_TARGET_GROUP_KEY = "btnSyncTemplates";
            string SYNC_TARGET_GROUP_NAME = Toolbar.SyncTemplatesCaption;
            string SYNC_TARGET_DESCRIPTION = Toolbar.SyncTemplatesDescription;
            string SYNC_TARGET_BUTTON_NAME = Toolbar.SyncTemplatesCaption;
            Image syncOptionsTargetImage = ImagesByContext.WordPublish48x48.RefreshAllItems;
            _btnSyncTemplates = CreateBackstageButtonGroup(
                target, SYNC_TARGET_GROUP_KEY, SYNC_TARGET_GROUP_NAME, SYNC_TARGET_DESCRIPTION, SYNC_TARGET_BUTTON_NAME, syncOptionsTargetImage, true, this._btnSyncTemplates_Click);

            const string ABOUT_TARGET_GROUP_KEY = "btnAbout";
            string ABOUT_TARGET_GROUP_NAME = Toolbar.AboutCaption;
            string ABOUT_TARGET_DESCRIPTION = Toolbar.AboutDescription;
            string ABOUT_TARGET_BUTTON_NAME = Toolbar.AboutCaption;
            Image aboutTargetImage = ImagesByContext.WordPublish48x48.SelraNiaLogo;
            _btnAbout = CreateBackstageButtonGroup(
                target, ABOUT_TARGET_GROUP_KEY, ABOUT_TARGET_GROUP_NAME, ABOUT_TARGET_DESCRIPTION, ABOUT_TARGET_BUTTON_NAME, aboutTargetImage, true, btnAbout_Click);
        }

        /// <summary>
        /// Creates a backstage group with the given label and helper text and registers it under
        /// groupKey in the target column. It then makes a button with the given label, image and
        /// IsDefinitive flag the group's main button. The click handler is attached before the
        /// button is returned, so the caller only needs to store the result.
        /// </summary>
        private IBackstageButton CreateBackstageButtonGroup(
            IBackstageColumn target,
            string groupKey,
            string groupLabel,
            string helperText,
            string btnLabel,
            Image btnImage,
            bool isDefinitive,
            EventHandler<ClickEventArgs> clickEventHandler)
        {
            // The cast requires the host's UIExtension to be a RibbonUIExtension; this method is
            // reached only from CreateBackstage, which runs only when backstage support was
            // reported.
            var uiExtension = (RibbonUIExtension)Globals.HostApplication.UIExtension;
            var group = new BackstageGroup(uiExtension);
            group.Label = groupLabel;
            group.Description = helperText;
            BackstageGroup backstageGroup = group;
            target.Groups.Add(groupKey, backstageGroup);

            var btnControl = new BackstageButton(uiExtension);
            btnControl.Label = btnLabel;
            btnControl.Image = btnImage;
            btnControl.IsDefinitive = isDefinitive;
            BackstageButton backstageButton = btnControl;
            backstageButton.Click += clickEventHandler;
            backstageGroup.MainButton = backstageButton;
            return backstageButton;
        }

        /// <summary>
        /// Reloads the edit-area templates through EditAreaTemplateHelper. The sync button itself
        /// only raises SyncABTemplatesClick and reloads nothing.
        /// </summary>
        public void RefreshTemplatesAfterSync()
        {
            EditAreaTemplateHelper.ReloadTemplates();
        }

        /// <summary>
        /// Create the buttons for publishing and saving.
        /// </summary>
        private void CreateGroup_PublishingSaving()
        {
            // Holds the Send, Save, Document Properties and Recipients buttons.
            // SetSendButtonStatus, RefreshLoadedDocumentToolbar and the DOD overrides set their
            // enabled states later.
            _groupPublishing = Globals.HostApplication.CommandBar.AddGroup(
                GROUPID_PUBLISHING_AND_SAVING,
                Toolbar.PublishingAndSavingGroup);

            _btnPublish = _groupPublishing.Add<IButton>(new ComponentProperties
            {
                Label = Toolbar.SendCaption,
                Image = ImagesByContext.WordPublish48x48.WordPublishing,
                MaskImage = ImagesByContext.WordMaskIcons.SendActionDoc,
                Description = Toolbar.SendDescription,
                ScreenTip = Toolbar.SendScreenTip,
                SuperTip = Toolbar.SendSuperTip,
                ShortcutKey = new KeyStroke(Keys.P, true, false, true)
            });

            _btnPublish.Click += btnPublish_Click;

            _btnSave = _groupPublishing.Add<IButton>(new ComponentProperties
            {
                Label = Toolbar.SaveCaption,
                Image = ImagesByContext.WordPublish48x48.WordSaveDraft,
                MaskImage = ImagesByContext.WordMaskIcons.SaveActionDoc,
                Description = Toolbar.SaveDescription,
                ScreenTip = Toolbar.SaveScreenTip,
                SuperTip = Toolbar.SaveSuperTip
            });

            _btnSave.Click += btnSave_Click;

            _btnDocumentProperties = _groupPublishing.Add<IButton>(new ComponentProperties
            {
                Label = Toolbar.DocumentPropertiesCaption,
                Image = ImagesByContext.WordPublish48x48.WordActionDocProperties,
                MaskImage = ImagesByContext.WordMaskIcons.ActionDocProperties,
                Description = Toolbar.DocumentPropertiesDescription,
                ScreenTip = Toolbar.DocumentPropertiesScreenTip,
                SuperTip = Toolbar.DocumentPropertiesSuperTip
            });

            _btnDocumentProperties.Click += btnDocumentProperties_Click;

            _btnRecipients = _groupPublishing.Add<IButton>(new ComponentProperties
            {
                Label = Toolbar.RecipientsCaption,
                Image = ImagesByContext.WordPublish48x48.WordRecipients,
                MaskImage = ImagesByContext.WordMaskIcons.Recipients,
                Description = Toolbar.RecipientsDescription,
                ScreenTip = Toolbar.RecipientsScreenTip,
                SuperTip = Toolbar.RecipientsSuperTip,
                TB_ShowLabel = false
            });

            _btnRecipients.Click += btnRecipients_Click;
        }


        /// <summary>
        /// Create the button for preparing to publish.
        /// </summary>
        private void CreateGroup_PrepareToPublish()
        {
            // The group and _btnPreparePublish exist only when the settings mark the document as
            // DOD. The refresh methods touch _btnPreparePublish only under the same IsDOD check.
            if (! ClientProxy.Instance.ABSettings.Document.IsDOD)
            {
                return;
            }

            _groupPreparePublishing = Globals.HostApplication.CommandBar.AddGroup(
                GROUPID_PREPARE_PUBLISHING,
                Toolbar.PreparePublishingGroup);

            _btnPreparePublish = _groupPreparePublishing.Add<IButton>(new ComponentProperties
            {
                Label = Toolbar.RunValidationsCaption,
                Image = ImagesByContext.WordPublish48x48.WordPublishing,
                MaskImage = ImagesByContext.WordMaskIcons.SendActionDoc,
                Description = Toolbar.RunValidationsDescription,
                ScreenTip = Toolbar.RunValidationsScreenTip,
                SuperTip = Toolbar.RunValidationsSuperTip,
            });

            _btnPreparePublish.Click += btnPreparePublish_Click;
        }

        /// <summary>
        /// Create the buttons for creating and removing.
        /// </summary>
        private void CreateGroup_CreatingRemoving()
        {
            _groupCreating = Globals.HostApplication.CommandBar.AddGroup(
                 GROUP_ID_CREATING_AND_REMOVING,
                Toolbar.CreatingAndRemovingGroup);

            // Without backstage support, the new-document drop-down is built here from the
            // delegate list. With backstage support, _menuNewActionDoc is never created.
            if (!_backstageSupport)
            {
                _menuNewActionDoc = _groupCreating.Add<IDropDownMenu>(new ComponentProperties
                {
                    Label = Toolbar.NewActionDoc,
                    Title = Toolbar.NewActionDocGroupAddAsMe,
                    Image = ImagesByContext.WordPublish48x48.WordNewActionDoc,
                    MaskImage = ImagesByContext.WordMaskIcons.AddNewActionDoc,
                    Description = Toolbar.NewActionDocDescription,
                    ScreenTip = Toolbar.NewActionDoc,
                    SuperTip = Toolbar.NewActionDocDescription,
                    DisplayLocation = DisplayLocation.OverflowOnlyBackstageFirst// Let the logic determine whether it should only be visible from the backstage

                });
                
                CreateNewActionDropDown();
            }

            // The main button repeats the last chosen entry through splitNewItem_MainButtonClick.
            // The drop-down entries come in this order: the optional plain new-item button, the
            // types separator and type buttons, a separator, and the add-existing button.
            _splitNewItem = _groupCreating.Add<ISplitButton>(new ComponentProperties
            {
                Label = Toolbar.NewItemButtonCaption,
                DropDownLabel = Toolbar.NewItemDropDownCaption,
                Title = Toolbar.NewItemTitle,
                Image = ImagesByContext.WordPublish48x48.WordNewAMail,
                MaskImage = ImagesByContext.WordMaskIcons.NewActionMail,
                Description = Toolbar.NewItemDescription,
                ScreenTip = Toolbar.NewItemScreenTip,
                SuperTip = Toolbar.NewItemSuperTip,
                ShortcutKey = new KeyStroke(Keys.N, true, false, true)
            });

            _splitNewItem.MainButtonClick += splitNewItem_MainButtonClick;
            _splitNewItem.DropDownButtonClick += splitNewItem_DropDownButtonClick;

            // The plain new-item entry is added only when the application user's delegate settings
            // allow non-typed items. Its Tag stays null, so GetTypeIdFromButton yields 0 for it.
            if (((IClientAPI)ABClientAPI.IpcProxy).DelegateAgentAPI.GetSettingsByUser(Globals.AddinLogic.ApplicationUserId).AllowNonTypeItems)
            {
                _btnNewActionItem = _splitNewItem.AddButton(new ComponentProperties
                {
                    Label = Toolbar.NewItemDropDownCaption,
                    Size = ControlSize.Normal,
                    Image = ImagesByContext.WordPublish48x48.WordNewAMail,
                    MaskImage = ImagesByContext.WordMaskIcons.NewActionMail,
                    Description = Toolbar.NewActionItemDescription,
                    ScreenTip = Toolbar.NewActionItemScreenTip,
                    SuperTip = Toolbar.NewActionItemSuperTip
                }); 
            }

            // Types must come after the optional plain button, because LoadTypeList adds the
            // types separator only after it.
            LoadTypeList(_splitNewItem);

            //Seperator between types and AddEists
            _splitNewItem.AddSeparator();

            // The add-existing entry carries EXISTING_ITEM_TAG, which keeps it visible in
            // HideAllTypes and sends its click to the add-existing dialog. Its Tag is a string, so
            // the unboxing casts in ShowExistingTypeButton and FindDefaultTypeButton throw for it
            // and the entry is skipped.
            _btnAddExistingItem = _splitNewItem.AddButton(new ComponentProperties
            {
                Label = Captions.AddExistingItem + "...",
                Size = ControlSize.Normal,
                Image = ImagesByContext.WordPublish48x48.AddActionMail,
                MaskImage = ImagesByContext.WordMaskIcons.AddActionMail,
                Description = null,
                ScreenTip = Captions.AddExistingItem,
                SuperTip = CommonStrings.ToolbarAddExistingItemSuperTip
            });

            _btnAddExistingItem.Tag = EXISTING_ITEM_TAG;
            _btnAddExistingItem.SaveSelection = false;
            
            _btnParent = _groupCreating.Add<IButton>(new ComponentProperties
            {
                Label = Toolbar.ParentCaption,
                Image = ImagesByContext.WordPublish48x48.WordRlations,
                MaskImage = ImagesByContext.WordMaskIcons.Parent,
                Description = Toolbar.ParentDescription,
                ScreenTip = Toolbar.ParentScreenTip,
                SuperTip = Toolbar.ParentSuperTip,
                TB_ShowLabel = false
            });

            _btnParent.Click += btnParent_Click;

            _btnRefreshAllItems = _groupCreating.Add<IButton>(new ComponentProperties
            {
                Label = Toolbar.RefreshAllItemsCaption,
                Image = ImagesByContext.WordPublish48x48.RefreshAllItems,
                MaskImage = ImagesByContext.WordMaskIcons.Refresh,
                Description = Toolbar.RefreshAllItemsDescription,
                ScreenTip = Toolbar.RefreshAllItemsScreenTip,
                SuperTip = Toolbar.RefreshAllItemsSuperTip,
                TB_ShowLabel = false
            });

            _btnRefreshAllItems.Click += btnRefreshAllItems_Click;

            _btnCarryForward = _groupCreating.Add<IButton>(new ComponentProperties
            {
                Label = Toolbar.CarryForwardCaption,
                Image = ImagesByContext.WordPublish48x48.WordCarryForward,
                MaskImage = ImagesByContext.WordMaskIcons.CarryForward,
                Description = Toolbar.CarryForwardDescription,
                ScreenTip = Toolbar.CarryForwardScreenTip,
                SuperTip = Toolbar.CarryForwardSuperTip,
                TB_ShowLabel = false
            });

            _btnCarryForward.Click += btnCarryForward_Click;
           

            // The status-report drop-down holds Progress Report, Process Explorer and Graphical
            // Process Explorer. SetProcessExplorerButtonsStatus later enables the two explorer
            // buttons only for published documents.
            _menuStatusReport = _groupCreating.Add<IDropDownMenu>(new ComponentProperties
            {
                Label = Toolbar.StatusReportCaption,
                Title = Toolbar.StatusReportCaption,
                Image = ImagesByContext.WordPublish48x48.WordProgressReport,
                MaskImage = ImagesByContext.WordMaskIcons.StatusReport,
                Description = "",
                ScreenTip = Toolbar.StatusReportCaption,
                SuperTip = Toolbar.StatusReportSuperTip
            });

            _btnProgressReport = _menuStatusReport.Add<IButton>(new ComponentProperties
            {
                Label = Toolbar.ProgressReportCaption,
                Image = null,
                MaskImage = null,
                Description = Toolbar.ProgressReportDescription,
                ScreenTip = Toolbar.ProgressReportScreenTip,
                SuperTip = "",
                ShortcutKey = new KeyStroke(Keys.S, true, false, true)
            });

            _btnProgressReport.Click += btnProgressReport_Click;

            _btnProcessExplorer = _menuStatusReport.Add<IButton>(new ComponentProperties
            {
                Label = Toolbar.ProcessExplorerCaption,
                Image = null,
                MaskImage = null,
                Description = "",
                ScreenTip = Toolbar.ProcessExplorerScreenTip,
                SuperTip = Toolbar.ProcessExplorerSupertTip,
                ShortcutKey = new KeyStroke(Keys.P, true, false, true)
            });

            _btnProcessExplorer.Click += btnProcessExplorer_Click;

            _btnGraphicalProcessExplorer = _menuStatusReport.Add<IButton>(new ComponentProperties
            {
                Label = Toolbar.GraphicalProcessExplorerCaption,
                Image = null,
                MaskImage = null,
                Description = "",
                ScreenTip = Toolbar.GraphicalProcessExplorerScreenTip,
                SuperTip = Toolbar.GraphicalProcessExplorerSuperTip
            });

            _btnGraphicalProcessExplorer.Click += btnGraphicalProcessExplorer_Click;
        }

        /// <summary>
        /// Create the buttons for action tables.
        /// </summary>
        private void CreateGroup_ActionTables()
        {
            _groupActionTables = Globals.HostApplication.CommandBar.AddGroup(
                 GROUP_ID_ACTION_TABLES,
                Toolbar.ActionTablesGroup);
            
            // Insert Action Table split button. CreateActionTableButtons adds one entry per file
            // from ActionTableManager, and each entry keeps its file entry as Tag.
            _splitInsertActionTable = _groupActionTables.Add<ISplitButton>(new ComponentProperties
            {
                Label = Toolbar.InsertActionTableCaption,
                DropDownLabel = Toolbar.InsertActionTableCaption,
                Title = Toolbar.InsertActionTableTitle,
                Image = ImagesByContext.WordPublish48x48.ActionTable,
                MaskImage = ImagesByContext.WordMaskIcons.ActionTable,
                Description = Toolbar.InsertActionTableDescription,
                ScreenTip = Toolbar.InsertActionTableScreenTip,
                SuperTip = Toolbar.InsertActionTableSuperTip
            });

            _splitInsertActionTable.MainButtonClick += splitInsertActionTable_MainButtonClick;
            _splitInsertActionTable.DropDownButtonClick += splitInsertActionTable_DropDownButtonClick;

            // The entries must exist before EnsureActionTableSelectedButton runs below, so that
            // the first file can be preselected and its name shown as the drop-down label.
            CreateActionTableButtons(_splitInsertActionTable);

            _btnAMFromTable = _groupActionTables.Add<IButton>(new ComponentProperties
            {
                Label = Toolbar.AMFromTableCaption,
                Image = ImagesByContext.WordPublish48x48.ActionTableRows,
                MaskImage = ImagesByContext.WordMaskIcons.ActionTableRows,
                Description = Toolbar.AMFromTableDescription,
                ScreenTip = Toolbar.AMFromTableScreenTip,
                SuperTip = Toolbar.AMFromTableSuperTip,
                TB_ShowLabel = false
            });

            _btnAMFromTable.Click += btnAMFromTable_Click;

            _btnAMFromRow = _groupActionTables.Add<IButton>(new ComponentProperties
            {
                Label = Toolbar.AMFromRowCaption,
                Image = ImagesByContext.WordPublish48x48.ActionTableRow,
                MaskImage = ImagesByContext.WordMaskIcons.ActionTableRow,
                Description = Toolbar.AMFromRowDescription,
                ScreenTip = Toolbar.AMFromRowScreenTip,
                SuperTip = Toolbar.AMFromRowSuperTip,
                TB_ShowLabel = false
            });

            _btnAMFromRow.Click += btnAMFromRow_Click;

            EnsureActionTableSelectedButton();
        }

        /// <summary>
        /// Create the buttons for options group.
        /// </summary>
        private void CreateGroup_Options()
        {
            _groupOptions = Globals.HostApplication.CommandBar.AddGroup(
                 GROUP_OPTIONS,
                Toolbar.OptionsGroup);

            _toggleScratchPad = _groupOptions.Add<IToggleButton>(new ComponentProperties
            {
                Label = Toolbar.ScratchPadCaption,
                Image = ImagesByContext.WordPublish48x48.WordScratchpad,
                MaskImage = ImagesByContext.WordMaskIcons.Scratchpad,
                Description = Toolbar.ScratchPadDescription,
                ScreenTip = Toolbar.ScratchPadScreenTip,
                SuperTip = Toolbar.ScratchPadSuperTip,
                TB_ShowLabel = false
            });

            // The toggle starts from the stored preference; toggleScratchPad_Click writes the new
            // state back through HandleScratchPadClick.
            _toggleScratchPad.Checked = EditingPreferencesHelper.UseScratchPad;
            _toggleScratchPad.Click += toggleScratchPad_Click;

            _btnClone = _groupOptions.Add<IButton>(new ComponentProperties
            {
                Label = Toolbar.CloneCaption,
                Image = ImagesByContext.WordPublish48x48.WordClone,
                MaskImage = ImagesByContext.WordMaskIcons.Clone,
                Description = Toolbar.CloneDescription,
                ScreenTip = Toolbar.CloneScreenTip,
                SuperTip = Toolbar.CloneSuperTip,
                TB_ShowLabel = false
            });

            _btnClone.Click += btnClone_Click;

            _btnAnalyzeAndRepair = _groupOptions.Add<IButton>(new ComponentProperties
            {
                Label = Toolbar.AnalyzeAndRepairCaption,
                Image = ImagesByContext.WordPublish48x48.WordAnalyzeRepair,
                MaskImage = null,
                Description = Toolbar.AnalyzeAndRepairDescription,
                ScreenTip = Toolbar.AnalyzeAndRepairScreenTip,
                SuperTip = Toolbar.AnalyzeAndRepairSuperTip,
                TB_ShowLabel = false
            });

            _btnAnalyzeAndRepair.Click += btnAnalyzeAndRepair_Click;

            // These three buttons exist on the ribbon only without backstage support; otherwise
            // CreateBackstage builds them.
            if (!_backstageSupport)
            {
                _btnSaveAsPlainWordDocument = _groupOptions.Add<IButton>(new ComponentProperties
                {
                    Label = Toolbar.SaveAsPlainWordDocumentCaption,
                    Size = ControlSize.Normal,
                    Image = ImagesByContext.WordPublish48x48.Word,
                    MaskImage = ImagesByContext.WordMaskIcons.Word,
                    Description = Toolbar.SaveAsPlainWordDocumentDescription,
                    ScreenTip = string.Empty,
                    SuperTip = string.Empty,
                    DisplayLocation = DisplayLocation.OverflowOnlyBackstageFirst //Let the logic determine whether it should only be visible from the backstage
                });
                _btnSaveAsPlainWordDocument.Click += btnSaveAsPlainWordDocument_Click;

                _btnOptions = _groupOptions.Add<IButton>(new ComponentProperties
                {
                    Label = Toolbar.OptionsCaption,
                    Size = ControlSize.Normal,
                    Image = ImagesByContext.WordPublish48x48.WordOptions,
                    MaskImage = ImagesByContext.WordMaskIcons.Options,
                    Description = Toolbar.OptionsDescription,
                    ScreenTip = Toolbar.OptionsScreenTip,
                    SuperTip = Toolbar.OptionsSuperTip,
                    DisplayLocation = DisplayLocation.OverflowOnlyBackstageFirst //Let the logic determine whether it should only be visible from the backstage
                });
                _btnOptions.Click += btnOptions_Click;

                _btnSyncTemplates = _groupOptions.Add<IButton>(new ComponentProperties
                {
                    Label = Toolbar.SyncTemplatesCaption,
                    Size = ControlSize.Normal,
                    Image = ImagesByContext.WordPublish48x48.RefreshAllItems,
                    MaskImage = ImagesByContext.WordMaskIcons.Refresh,
                    Description = Toolbar.SyncTemplatesDescription,
                    ScreenTip = Toolbar.SyncTemplatesScreenTip,
                    SuperTip = Toolbar.SyncTemplatesSuperTip,
                    DisplayLocation = DisplayLocation.OverflowOnlyBackstageFirst// Let the logic determine whether it should only be visible from the backstage
                });
                _btnSyncTemplates.Click += _btnSyncTemplates_Click;
            }

            // The label is first formatted with "..." in place of the user name.
            // UpdateDelegateButton replaces it with the real name or the "me" caption once a
            // document is active.
            _toggleDelegate = _groupOptions.Add<IToggleButton>(new ComponentProperties
            {
                Label = string.Format(Toolbar.DelegateCaption, "..."),
                Image = ImagesByContext.WordPublish48x48.WordWorkingAsDelegate,
                MaskImage = ImagesByContext.WordMaskIcons.WorkingAsDelegate,
                Description = Toolbar.DelegateDescription,
                ScreenTip = Toolbar.DelegateScreenTip,
                SuperTip = Toolbar.DelegateSuperTip,
                TB_ShowLabel = false
            });

            _toggleDelegate.Click += toggleDelegate_Click;
            // Starts unchecked; UpdateDelegateButton sets the actual state for each document.
            _toggleDelegate.Checked = false;

            if (!_backstageSupport)
            {
                _btnAbout = _groupOptions.Add<IButton>(new ComponentProperties
                {
                    Label = Toolbar.AboutCaption,
                    Size = ControlSize.Normal,
                    Image = null,
                    MaskImage = null,
                    Description = Toolbar.AboutDescription,
                    ScreenTip = string.Empty,
                    SuperTip = string.Empty,
                    DisplayLocation = DisplayLocation.OverflowOnlyBackstageFirst// Let the logic determine whether it should only be visible from the backstage
                });

                _btnAbout.Click += btnAbout_Click;
                _btnAbout.Enabled = true;
            }
        }

        private void CreateGroup_Debug()
        {
        }

        /// <summary>
        /// Loads the two kinds of exit-point modules and gives each one a control in a shared
        /// "ExternalTools" group. Each module has its own try/catch, so a failing module is
        /// reported through ExitPointsAssistant while the others still get their controls. The load
        /// time of each kind is traced.
        /// </summary>
        private void CreateGroup_ExitPoints()
        {
            var sw = new Stopwatch();
            sw.Start();

            IGroup externalToolsGroup = null;
            var buttonModules = ExitPointsManager.Instance.LoadModules<IWordToolbarCommand>();

            // With no button modules, neither the group nor _exitPointButtons is created here.
            if (buttonModules.Count > 0)
            {

                _exitPointButtons = new Dictionary<IButton, IExitPointModule<IWordToolbarCommand>>();
                externalToolsGroup = Globals.HostApplication.CommandBar.AddGroup("ExternalTools",
                    Properties.Resources.ExternalGroup);

                foreach (var container in buttonModules)
                {
                    try
                    {
                        var tooltip = container.Instance.GetButtonTooltip();
                        var btn = externalToolsGroup.Add<IButton>(new ComponentProperties
                        {
                            Label = container.Instance.GetButtonText(),
                            Image = container.Instance.GetButtonIcon(),
                            MaskImage = null,
                            Description = tooltip,
                            ScreenTip = tooltip,
                            SuperTip = tooltip,
                        });

                        _exitPointButtons.Add(btn, container);

                        btn.Click += btnEPInfo_Click;
                    }
                    catch (Exception ex)
                    {
                        ExitPointsAssistant.HadleExitPointError(container, ex);
                    }
                }

                sw.Stop();
                ExitPointsAssistant.TraceExitPointTiming(buttonModules, sw.ElapsedMilliseconds);
            }

            sw.Start();
            var splitModules = ExitPointsManager.Instance.LoadModules<IWordToolbarDropDownCommand>();

            if (splitModules.Count > 0)
            {
                _exitPointSplitButtons = new Dictionary<IButton, IExitPointModule<IWordToolbarDropDownCommand>>();
                // Reuses the group from the button phase, or creates it when only drop-down
                // modules exist, so at most one ExternalTools group is added.
                if (externalToolsGroup == null)
                {
                    externalToolsGroup = Globals.HostApplication.CommandBar.AddGroup("ExternalTools",
                    Properties.Resources.ExternalGroup);
                }

                foreach (var container in splitModules)
                {
                    try
                    {
                        var tooltip = container.Instance.GetButtonTooltip();

                        var exitPointSplitButton = externalToolsGroup.Add<IDropDownMenu>(new ComponentProperties
                        {
                            Label = container.Instance.GetButtonText(),
                            Title = "",
                            Image = container.Instance.GetButtonIcon(),
                            MaskImage = null,
                            Description = tooltip,
                            ScreenTip = tooltip,
                            SuperTip = tooltip
                        });

                        // GetDropDownValues must return a Dictionary<object, string>. Any other
                        // type makes the cast throw; the catch below reports that for this module,
                        // and its menu, already added, stays empty.
                        AddEPSplitList(exitPointSplitButton, container, (Dictionary<object, string>)container.Instance.GetDropDownValues());
                    }
                    catch (Exception ex)
                    {

                        ExitPointsAssistant.HadleExitPointError(container, ex);
                    }
                }
                sw.Stop();
                ExitPointsAssistant.TraceExitPointTiming(splitModules, sw.ElapsedMilliseconds);
            }
        }

        /// <summary>
        /// Adds one button per dictionary entry: the value becomes the label and the key becomes
        /// the Tag, which btnEPSplitInfo_Click later passes to the module. For example, an entry
        /// {3, "Export"} yields a button labelled "Export" whose click calls ExecuteCommand with 3.
        /// Every button in the menu maps to the same module.
        /// </summary>
        private void AddEPSplitList(IDropDownMenu parent,
            IExitPointModule<IWordToolbarDropDownCommand> module,Dictionary<object,string> buttons)
        {
            foreach (var buttonData in buttons)
            {
                var expBtn = parent.Add<IButton>(new ComponentProperties
                {
                    Label = buttonData.Value,
                    Size = ControlSize.Normal
                });

                expBtn.Tag = buttonData.Key;

                expBtn.Click += btnEPSplitInfo_Click;

                _exitPointSplitButtons.Add(expBtn,module);
            }
        }
        #endregion

        #region Event Handling
      
       
        #region <Menu Command events>

        /// <summary>
        /// Asks TypeListHelper for the complete type list and appends one button per type. If
        /// fetching the list fails, the error is logged and the split button gets no type entries.
        /// </summary>
        private void LoadTypeList(ISplitButton parent)
        {
            Dictionary<long, string> typeDict;
            try
            {
                typeDict = TypeListHelper.TaskTypesInstance.CreateCompleteTypeList();
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Couldn't get type list", ex);
                return;
            }

            // Items.Count == 1 holds only when the plain new-item button was added just before.
            // Without the plain button, the list starts directly with the types. With no types, no
            // separator is added.
            if (typeDict.Count > 0 && parent.Items.Count == 1)
            {
                var typesSeparator = parent.AddSeparator(Toolbar.TypesSeparator);
                _newItemTypeList.Add(typesSeparator);
            }

            AddTypesToList(parent, typeDict);
        }

        /// <summary>
        /// For example, a file entry "Weekly Review.xml" gets the label "Weekly Review" while its
        /// Tag keeps the full entry. GetActionTableFilenameFromButton later returns that Tag for
        /// RaiseInsertActionTableClick.
        /// </summary>
        private void CreateActionTableButtons(ISplitButton parent)
        {
            foreach (string actionTable in ActionTableManager.Instance.FileList)
            {
                string label = Path.GetFileNameWithoutExtension(actionTable);
                var btn = parent.AddButton(ComponentProperties.Create(label, ControlSize.Normal));
                btn.Tag = actionTable;
            }
        }

        /// <summary>
        /// Narrows the New Item menu to the given user's types and picks the preselected entry. The
        /// fallback default is the first IButton in Items, which is the plain button when present
        /// and otherwise the first type. HideAllTypes then hides every typed entry, and the user's
        /// types are shown again. The server-side default type replaces the fallback when a button
        /// with that id exists. The drop-down label is refreshed last.
        /// </summary>
        private void ShowUserTypesOnly(long userID, ISplitButton typesSplitButton)
        {
            CEntityList.ListDataTable userTypes = TypeListHelper.TaskTypesInstance.GetTypeList(userID);
            IButton defaultButton = null;

            foreach (var item in typesSplitButton.Items)
            {
                if (item is IButton)
                {
                    defaultButton = (IButton)item;
                    break;
                }
            }

            HideAllTypes(typesSplitButton);

            foreach (CEntityList.ListRow type in userTypes)
            {
                ShowExistingTypeButton(typesSplitButton, type.EntityID);
            }

            // A returned default of 0 is skipped, which keeps the fallback selection.
            long selectedType = ClientProxy.Instance.TypesAPI.GetDefaultType(userID, DocTypeEnum.Task);
            if (selectedType != 0L)
            {
                IButton button = FindDefaultTypeButton(typesSplitButton, selectedType);
                if (button != null)
                {
                    defaultButton = button;
                }
            }

            if (defaultButton != null)
            {
                typesSplitButton.SelectedButton = defaultButton;
            }

            // Copies the selected entry's label onto the drop-down part of the split button.
            UpdateNewItemButtonLabel();
        }

        /// <summary>
        /// The Tag holds the type id as a boxed long. ShowExistingTypeButton, FindDefaultTypeButton
        /// and GetTypeIdFromButton all read it back in that form.
        /// </summary>
        private void AddTypesToList(ISplitButton parent, Dictionary<long, string> types)
        {
            foreach (var type in types)
            {
                var button = parent.AddButton(ComponentProperties.Create(type.Value, ControlSize.Normal));
                button.Tag = type.Key;
                _newItemTypeList.Add(button);
            }
        }

        /// <summary>
        /// Hide all item types on the New Item menu. Leev the New Item button and Add Existing Items button visible.
        /// </summary>
        private void HideAllTypes(ISplitButton parent)
        {
            // Entries with a null Tag, such as separators and the plain new-item button, are left
            // alone.
            for (int i = 0; i < parent.Items.Count; i++)
            {
                // The add-existing entry stays visible because its Tag is the EXISTING_ITEM_TAG
                // constant.
                if (parent.Items[i].Tag != null && parent.Items[i].Tag != EXISTING_ITEM_TAG)
                {
                    parent.Items[i].Visible = false;
                }
            }
        }

        /// <summary>
        /// Makes visible the first entry whose Tag is a long equal to key, and reports whether one
        /// was found. Entries with non-long Tags, such as the add-existing string, throw
        /// InvalidCastException on the unboxing cast and are skipped. For example, key 12 shows the
        /// button tagged 12L.
        /// </summary>
        private static bool ShowExistingTypeButton(ISplitButton parent, long key)
        {
            for (int i = 0; i < parent.Items.Count; i++)
            {
                if (parent.Items[i] != null && parent.Items[i].Tag != null)
                {
                    long t;

                    try
                    {
                        t = (long)parent.Items[i].Tag;
                    }
                    catch (InvalidCastException)
                    {
                        continue;
                    }

                    if (t == key)
                    {
                        parent.Items[i].Visible = true;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Opens the add-existing dialog over the current main window. Only on OK is the chosen
        /// item id passed to the active document; any other result does nothing.
        /// </summary>
        private void AddExistingItem()
        {
            AddExistingActionDialog addExistingItemDlg = new AddExistingActionDialog();

            if (addExistingItemDlg.ShowDialog(WindowHelper.GetCurrentMainWindow()) != DialogResult.OK)
            {
                return;
            }

            Globals.AddinLogic.ActiveDocument.AddExistingItem(addExistingItemDlg.ItemId);
        }

        /// <summary>
        /// Uses the same Tag matching as ShowExistingTypeButton but returns the button without
        /// changing its visibility, or null when no entry matches. A hidden entry can also be
        /// returned.
        /// </summary>
        private IButton FindDefaultTypeButton(ISplitButton parent, long key)
        {
            IButton retVal = null;

            for (int i = 0; i < parent.Items.Count; i++)
            {
                if (parent.Items[i] != null && parent.Items[i].Tag != null)
                {
                    long t;

                    try
                    {
                        t = (long)parent.Items[i].Tag;
                    }
                    catch (InvalidCastException)
                    {
                        continue;
                    }

                    if (t == key)
                    {
                        retVal = (IButton)parent.Items[i];
                        break;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Checks the event for null so that a click with no subscribers does nothing.
        /// </summary>
        private void RaiseAddNewItemClick(long typeId)
        {
            if (AddNewItemClick != null)
            {
                AddNewItemClick(this, new AddNewItemEventArgs(typeId));
            }
        }

        private void RaiseInsertActionTableClick(string fileName)
        {
            if (InsertActionTableClick != null)
            {
                InsertActionTableClick(this, new InsertActionTableEventArgs(fileName));
            }
        }

        /// <summary>
        /// Forwards the click to the given event with the same ClickEventArgs instance, so any
        /// value a handler sets on it is visible to the code that raised the click. A null event,
        /// meaning no subscribers, is skipped.
        /// </summary>
        private void RaiseCancellableEvent(EventHandler<ClickEventArgs> invokingEvent, ClickEventArgs e)
        {
            if (invokingEvent != null)
            {
                invokingEvent(this, e);
            }
        }

        /// <summary>
        /// Handles a choice in the New Item drop-down. For a typed or plain entry it updates the
        /// label, stores the selected type as the user's default Task type and raises
        /// AddNewItemClick. The type id comes from SelectedButton, not from sender, and is 0 for
        /// the plain entry. A null sender or the add-existing entry opens the add-existing dialog
        /// instead.
        /// </summary>
        private void splitNewItem_DropDownButtonClick(object sender, ClickEventArgs e)
        {
            if (sender != null && ((IButton)sender).Tag != EXISTING_ITEM_TAG)
            {
                UpdateNewItemButtonLabel();
                ClientProxy.Instance.TypesAPI.SetDefaultType(Globals.AddinLogic.ActiveDocument.UserID, GetTypeIdFromButton(), DocTypeEnum.Task);
                RaiseAddNewItemClick(GetTypeIdFromButton());
            }
            else
            {
                AddExistingItem();
            }
        }

        /// <summary>
        /// The main button replays the drop-down click with the current selection, so it repeats
        /// the last chosen entry. If nothing is selected, the sender is null and the add-existing
        /// dialog opens.
        /// </summary>
        private void splitNewItem_MainButtonClick(object sender, ClickEventArgs e)
        {
            _splitNewItem.RaiseDropDownButtonClick(_splitNewItem.SelectedButton, e);
        }

        private void UpdateNewItemButtonLabel()
        {
            _splitNewItem.DropDownLabel = _splitNewItem.SelectedButton.Label;
        }

        /// <summary>
        /// Shortens long table names for the drop-down label: a name over 20 characters keeps its
        /// first 18 and gets one more character appended. For example, a 25-character name becomes
        /// 19 characters, while a name of exactly 20 is shown unchanged.
        /// </summary>
        private void UpdateInsertActionTableButtonLabel()
        {
            var text = _splitInsertActionTable.SelectedButton.Label;
            int trimTo = 20;
            if (text.Length > trimTo)
            {
                text = text.Substring(0, trimTo - 2) + Convert.ToChar(0x2026);
            }
            _splitInsertActionTable.DropDownLabel = text;
        }

        /// <summary>
        /// This handler and the similar ones after it only forward the click to their public event
        /// through RaiseCancellableEvent; the subscribers do the actual work.
        /// </summary>
        private void btnParent_Click(object sender, ClickEventArgs e)
        {
            RaiseCancellableEvent(ReparentClick, e);
        }

        private void btnDocumentProperties_Click(object sender, ClickEventArgs e)
        {
            RaiseCancellableEvent(DocumentPropertiesClick, e);
        }

        private void btnRecipients_Click(object sender, ClickEventArgs e)
        {
            RaiseCancellableEvent(RecipientsClick, e);
        }

        private void btnClone_Click(object sender, ClickEventArgs e)
        {
            RaiseCancellableEvent(CloneClick, e);
        }

        private void btnAnalyzeAndRepair_Click(object sender, ClickEventArgs e)
        {
            RaiseCancellableEvent(AnalyzeAndRepairClick, e);
        }

        private void btnSaveAsPlainWordDocument_Click(object sender, ClickEventArgs e)
        {
            RaiseCancellableEvent(SaveAsPlainWordDocumentClick, e);
        }

        private void btnProgressReport_Click(object sender, ClickEventArgs e)
        {
            RaiseCancellableEvent(ProgressReportClick, e);
        }

        private void btnProcessExplorer_Click(object sender, ClickEventArgs e)
        {
            RaiseCancellableEvent(ProcessExplorerClick, e);
        }

        private void btnGraphicalProcessExplorer_Click(object sender, ClickEventArgs e)
        {
            RaiseCancellableEvent(GraphicalProcessExplorerClick, e);
        }

        private void toggleDelegate_Click(object sender, ClickEventArgs e)
        {
            RaiseCancellableEvent(DelegateClick, e);
        }

        private void btnPublish_Click(object sender, ClickEventArgs e)
        {
            RaiseCancellableEvent(PublishClick, e);
        }

        private void btnSave_Click(object sender, ClickEventArgs e)
        {
            RaiseCancellableEvent(SaveClick, e);
        }

        private void btnPreparePublish_Click(object sender, ClickEventArgs e)
        {
            RaiseCancellableEvent(PreparePublishClick, e);
        }

        private void btnRefreshAllItems_Click(object sender, ClickEventArgs e)
        {
            RaiseCancellableEvent(RefreshAllItemsClick, e);
        }

        private void btnCarryForward_Click(object sender, ClickEventArgs e)
        {
            RaiseCancellableEvent(CarryForwardClick, e);
        }

        /// <summary>
        /// The Options button raises EditingPrefrencesClick, which has a different name from the
        /// button.
        /// </summary>
        private void btnOptions_Click(object sender, ClickEventArgs e)
        {
            RaiseCancellableEvent(EditingPrefrencesClick, e);
        }

        private void _btnSyncTemplates_Click(object sender, ClickEventArgs e)
        {
            RaiseCancellableEvent(SyncABTemplatesClick, e);
        }

        private void btnAbout_Click(object sender, ClickEventArgs e)
        {
            RaiseCancellableEvent(AboutClick, e);
        }

        /// <summary>
        /// HandleScratchPadClick reads the toggle's state after the click and stores it as the
        /// preference.
        /// </summary>
        private void toggleScratchPad_Click(object sender, ClickEventArgs e)
        {
            HandleScratchPadClick();
        }

        /// <summary>
        /// The Tag has the form "userID/typeID" set by CreateNewActionDocUserDropDown. For example,
        /// "42/7" raises AddNewActionDocClick with user 42 and type 7, and the plain entry's "42/0"
        /// gives type 0. Nothing is parsed when no one subscribes.
        /// </summary>
        private void newActionDocButton_Click(object sender, ClickEventArgs e)
        {
            if (AddNewActionDocClick != null)
            {
                string[] data = ((sender as IButton).Tag).ToString().Split('/');

                long userID = Convert.ToInt64(data[0]);
                long typeID = Convert.ToInt64(data[1]);
                AddNewActionDocClick(this, new AddNewActionDocEventArgs(userID, typeID));
            }
        }

        /// <summary>
        /// A second handler attached to the same buttons. It parses the same "userID/typeID" Tag
        /// and stores the type as that user's default Meeting type, so choosing the plain entry
        /// stores 0.
        /// </summary>
        private void newActonDocButtonDefaultType_Click(object sender, ClickEventArgs e)
        {
            string[] data = ((sender as IButton).Tag).ToString().Split('/');

            long userID = Convert.ToInt64(data[0]);
            long typeID = Convert.ToInt64(data[1]);

            ClientProxy.Instance.TypesAPI.SetDefaultType(userID, typeID, DocTypeEnum.Meeting);
        }

        private void btnAMFromRow_Click(object sender, ClickEventArgs e)
        {
            RaiseCancellableEvent(ConvertSelectedRowsToActionsClick, e);
        }

        private void btnAMFromTable_Click(object sender, ClickEventArgs e)
        {
            RaiseCancellableEvent(ConvertTablesToActionsClick, e);
        }

        /// <summary>
        /// Makes sure a selection exists before reading it, then raises InsertActionTableClick with
        /// the selected entry's Tag. With no entries, the file name is null and nothing is raised.
        /// </summary>
        private void splitInsertActionTable_DropDownButtonClick(object sender, ClickEventArgs e)
        {
            EnsureActionTableSelectedButton();

            string fileName = GetActionTableFilenameFromButton();
            if (!string.IsNullOrEmpty(fileName))
            {
                RaiseInsertActionTableClick(fileName);
            }
        }

        /// <summary>
        /// Uses the same replay pattern as the New Item button: the main button re-raises the
        /// drop-down click with the current selection.
        /// </summary>
        private void splitInsertActionTable_MainButtonClick(object sender, ClickEventArgs e)
        {
            _splitInsertActionTable.RaiseDropDownButtonClick(_splitInsertActionTable.SelectedButton, e);
        }

        /// <summary>
        /// Selects the first entry when none is selected and the list is not empty, then refreshes
        /// the label. It runs after the entries are created and again on every drop-down click.
        /// </summary>
        private void EnsureActionTableSelectedButton()
        {
            if (_splitInsertActionTable.SelectedButton == null && _splitInsertActionTable.Items.Count > 0)
            {
                _splitInsertActionTable.SelectedButton = (IButton)_splitInsertActionTable.Items[0];
            }
            if (_splitInsertActionTable.SelectedButton != null)
            {
                UpdateInsertActionTableButtonLabel();
            }
        }

        /// <summary>
        /// Runs a drop-down exit-point command. It finds the module for the clicked entry and
        /// collects the data sets of SelraNia documents only. It then calls ExecuteCommand with the
        /// document COM object, the entry's Tag and those data sets. Module errors are reported
        /// through ExitPointsAssistant, not rethrown.
        /// </summary>
        private void btnEPSplitInfo_Click(object sender, ClickEventArgs e)
        {
            IButton button = sender as IButton;
            if (button == null)
            {
                Log.ClientLog.Error("Exit point called with no associated button");
                return;
            }

            var module = _exitPointSplitButtons[button];

            // Non-SelraNia documents pass null data sets to the exit point module.
            CDocDataSet[] underlyingDatasource = null;
            if (Globals.AddinLogic.ActiveDocument.IsSelraNiaDocument)
            {
                underlyingDatasource = Globals.AddinLogic.ActiveDocument.DocExtender.DocVariableFacade.DocData.getUnderlyingDataSets();
            }

            if (module == null)
            {
                Log.ClientLog.Error("Exit point called with no associated module");
                return;
            }

            try
            {
                var doc = Globals.HostApplication.GetDocumentExtenderOfCurrentDocument();
                var ret = module.Instance.ExecuteCommand(doc.getDocumentCOMObject(),button.Tag,underlyingDatasource);
                // The document is re-rendered only when the module reports success and the
                // document is a SelraNia document.
                if (ret != null
                    && ret.Status == ExitPointStatus.Accepted
                    && Globals.AddinLogic.ActiveDocument.IsSelraNiaDocument)
                {
                    Globals.AddinLogic.ActiveDocument.Render(Publish.ReloadState.All);
                }
            }
            catch (Exception ex)
            {
                ExitPointsAssistant.HadleExitPointError(module, ex);
            }
        }

        /// <summary>
        /// Follows the same flow as btnEPSplitInfo_Click for plain exit-point buttons, except that
        /// no Tag is passed to ExecuteCommand.
        /// </summary>
        private void btnEPInfo_Click(object sender, ClickEventArgs e)
        {
            IButton button = sender as IButton;
            if (button == null)
            {
                Log.ClientLog.Error("Exit point called with no associated button");
                return;
            }

            var module = _exitPointButtons[button];

            CDocDataSet[] underlyingDatasource = null;
            if (Globals.AddinLogic.ActiveDocument.IsSelraNiaDocument)
            {
                underlyingDatasource = Globals.AddinLogic.ActiveDocument.DocExtender.DocVariableFacade.DocData.getUnderlyingDataSets();
            }

            if (module == null)
            {
                Log.ClientLog.Error("Exit point called with no associated module");
                return;
            }

            try
            {
                var doc = Globals.HostApplication.GetDocumentExtenderOfCurrentDocument();
                var ret = module.Instance.ExecuteCommand(doc.getDocumentCOMObject(), underlyingDatasource);
                if (ret != null 
                    && ret.Status == ExitPointStatus.Accepted 
                    && Globals.AddinLogic.ActiveDocument.IsSelraNiaDocument)
                {
                    Globals.AddinLogic.ActiveDocument.Render(Publish.ReloadState.All);
                } 
            }
            catch (Exception ex)
            {
                ExitPointsAssistant.HadleExitPointError(module, ex);
            }
        }
        #endregion

        #endregion

        #region Handling toolbar buttons
        // Will make sure that Globals.HostApplication is not null (if it is throw error).
        private void CreateUIExtensionObjects()
        {
            if (Globals.HostApplication == null)
            {
                throw new Exception("Globals.HostApplication must not be null.");
            }

            // The toolbar title resource names the UI extension objects the host creates; the
            // checks below confirm that creation produced them.
            Globals.HostApplication.CreateUIExtensionObjects(Toolbar.Title);

            // If not check for AppCapabilites creation and UIExtension
            // then we will get exceptions if using a backstage property that is not created.
            if (Globals.HostApplication.UIExtension == null)
            {
                throw new Exception("Globals.HostApplication.UIExtension must not be null.");
            }

            if (Globals.HostApplication.UIExtension.AppCapabilities == null)
            {
                throw new Exception("Globals.HostApplication.UIExtension.AppCapabilities must not be null.");
            }

            // Captured here so that every later CreateGroup_ call sees the same value.
            _backstageSupport = Globals.HostApplication.UIExtension.AppCapabilities.RibbonBackstageSupport;
        }

        /// <summary>
        /// Builds the new-document drop-down from the delegate chooser list. The application user's
        /// own entries go straight into _menuNewActionDoc. Each other user gets a submenu, and one
        /// separator is added before the first such submenu only. The build time is logged at debug
        /// level.
        /// </summary>
        private void CreateNewActionDropDown()
        {
            LoggingTimer timer = new LoggingTimer();
            ISeparator separator = null;

            foreach (KeyValuePair<long, string> delegateUser in Globals.AddinLogic.GetDelegateChooserDatasource())
            {
                IDropDownMenu userDropDown;

                if (delegateUser.Key == Globals.AddinLogic.ApplicationUserId)
                {
                    userDropDown = _menuNewActionDoc;
                }
                else
                {
                    if (separator == null)
                    {
                        separator = _menuNewActionDoc.Add<ISeparator>(ComponentProperties.Create(Toolbar.NewActionDocGroupAddAsDelegate));
                        _newActionDocButtons.Add(separator);
                    }

                    // Only the text before the first comma becomes the menu label, so "Lastname,
                    // Firstname" becomes "Lastname"; a value without a comma is used whole.
                    string userName = delegateUser.Value.Split(',')[0];

                    userDropDown = _menuNewActionDoc.Add<IDropDownMenu>(new ComponentProperties
                    {
                        Label = userName,
                        Title = string.Format(Toolbar.NewActionDocAddAsDelegateGroup, userName),
                        Size = ControlSize.Normal,
                        Image = ImagesByContext.WordPublish48x48.WordUser,
                        MaskImage = null
                    });

                    _newActionDocButtons.Add(userDropDown);
                }

                CreateNewActionDocUserDropDown(delegateUser.Key, userDropDown);
            }

            Log.ClientLog.Debug(timer.End("CreateNewActionDropDown method complete"));
        }

        /// <summary>
        /// Fills one user's menu: first a plain entry tagged "userID/0", then one entry per sorted
        /// document type tagged "userID/typeID". Each entry gets both new-document handlers. If the
        /// type list cannot be fetched, the error is logged and the menu keeps only the plain
        /// entry.
        /// </summary>
        private void CreateNewActionDocUserDropDown(long userID, IDropDownMenu menu)
        {
            IButton button = menu.Add<IButton>(new ComponentProperties
            {
                Label = Toolbar.NewPlainActionDoc,
                Size = ControlSize.Normal
            });
            
            button.Tag = string.Format("{0}/{1}", userID, 0);
            _newActionDocButtons.Add(button);
            button.Click += newActionDocButton_Click;
            button.Click += newActonDocButtonDefaultType_Click;

            try
            {
                foreach (KeyValuePair<long, string> docType in TypeListHelper.DocumentTypesInstance.GetSortedTypesList(userID))
                {
                    button = menu.Add<IButton>(new ComponentProperties
                    {
                        Label = docType.Value,
                        Size = ControlSize.Normal
                    });
                    
                    button.Tag = string.Format("{0}/{1}", userID, docType.Key);
                    _newActionDocButtons.Add(button);
                    button.Click += newActionDocButton_Click;
                    button.Click += newActonDocButtonDefaultType_Click;
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Could not get types of user " + userID.ToString(), ex);
            }
        }

        #endregion

        #region Method changing toolbar buttons availability

        /// <summary>
        /// Refresh all toolbar components. 
        /// </summary>
        public void RefreshEntireToolbar()
        {
            // Non-SelraNia documents get the reduced control set, and SelraNia documents get the
            // full refresh. UpdateDelegateButton runs in both cases and re-applies the Send, Save,
            // Document Properties and DOD states afterwards.
            if (!Globals.AddinLogic.ActiveDocument.IsSelraNiaDocument)
            {
                SetToolbarForNonSelraNiaDocument();
            }
            else
            {
                SetActiveToolbar();
            }

            UpdateDelegateButton();
        }

        /// <summary>
        /// Refresh toolbar buttons selection based on the loaded document.
        /// </summary>
        public void RefreshLoadedDocumentToolbar()
        {
            // Enables the controls for a loaded SelraNia document, then narrows them.
            // NoTypesDefinedAndDraftDoc gates Document Properties, document state gates Carry
            // Forward, and publication and settings gate the explorers. SetSendButtonStatus sets
            // Send and Save, and the DOD restrictions come last. Any exception is logged and
            // leaves the states already set.
            try
            {
                Globals.HostApplication.CommandBar.Enable();
                _btnParent.Enabled = _btnRecipients.Enabled = true;
                _splitNewItem.Enabled = _toggleScratchPad.Enabled = _btnAbout.Enabled = true;
                _btnDocumentProperties.Enabled = NoTypesDefinedAndDraftDoc();
                EnableActionTableInsertButton(true);
                _btnClone.Enabled = _btnAnalyzeAndRepair.Enabled = _btnOptions.Enabled = _btnProgressReport.Enabled = _btnSyncTemplates.Enabled = true;
                _btnRefreshAllItems.Enabled = _btnSaveAsPlainWordDocument.Enabled = true;
                // Carry Forward needs all three conditions: the main item is not a draft, the
                // document's user owns its items, and the flow type is not LinearProgress. For
                // example, a published item owned by the user with any other flow type enables it,
                // while a draft never does.
                _btnCarryForward.Enabled = !Globals.AddinLogic.ActiveDocument.DocData.GetMainItem().Datasource.IsDraft &&
                    Globals.AddinLogic.ActiveDocument.DocData.GetMainItem().Datasource.IsItemsOwner(Globals.AddinLogic.ActiveDocument.UserID) &&
                    Globals.AddinLogic.ActiveDocument.DocData.GetMainItem().Datasource.FlowType != FlowType.LinearProgress;

                SetProcessExplorerButtonsStatus();

                SetSendButtonStatus();

                SetToolbarForNoEditArea();

                // The DOD overrides come last so they take precedence over the states set above.
                // The scratch pad is forced on and locked, the editing and publishing buttons are
                // disabled, and only Run Validations is left to decide.
                if (ClientProxy.Instance.ABSettings.Document.IsDOD)
                {
                    _toggleScratchPad.Checked = true;

                    _btnClone.Enabled =
                    _toggleScratchPad.Enabled =
                    _btnPublish.Enabled =
                    _btnSave.Enabled =
                    _btnDocumentProperties.Enabled =
                    _btnRecipients.Enabled = false;

                    // Run Validations is allowed when no active approval parent exists and the
                    // document is either not a SelraNia document or still a draft.
                    _btnPreparePublish.Enabled = !HasApprovalProcessParent() 
                        && (!Globals.AddinLogic.ActiveDocument.IsSelraNiaDocument 
                        || Globals.AddinLogic.ActiveDocument.DocData.GetMainItem().Datasource.PrimaryDoc.IsDraftStatus);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to update Toolbar status",ex);
            }
        }

        /// <summary>
        /// Returns true for documents that are not action documents. For action documents it
        /// returns true only when the header edit area's rights table has an entry for the
        /// document's user with right 1. Send and Save both depend on this result.
        /// </summary>
        private bool GetActionDocRight()
        {
            if (!Globals.AddinLogic.ActiveDocument.IsActionDoc)
            {
                return true;
            }

            if (Globals.AddinLogic.ActiveDocument.HeaderEditArea.Datasource.Rights.FindByPrincipalIDRight(Globals.AddinLogic.ActiveDocument.UserID, 1) != null)
            {
                return true;
            }

            return false;
        }

        private void SetActiveToolbar()
        {
            RefreshLoadedDocumentToolbar();
        }

        private void SetToolbarForNoEditArea()
        {
        }

        /// <summary>
        /// Sets the delegate toggle for the active document. When the document's user is the
        /// application user, the toggle shows the "me" captions and is unchecked; otherwise its
        /// captions name the document's user and it is checked. The method then narrows the New
        /// Item menu and re-runs Send/Save, Document Properties, Carry Forward (action documents
        /// only) and the DOD rules.
        /// </summary>
        public void UpdateDelegateButton()
        {
            _toggleDelegate.Visible = _toggleDelegate.Enabled = true;

            if (Globals.AddinLogic.ApplicationUserId == Globals.AddinLogic.ActiveDocument.UserID)
            {
                _toggleDelegate.Label = Toolbar.DelegateMeCaption;
                _toggleDelegate.ScreenTip = Toolbar.DelegateMeScreenTip;
                _toggleDelegate.SuperTip = Toolbar.DelegateMeSuperTip;
                Globals.ToolbarLogic.WorkingAsToggled = false;
            }
            else
            {
                _toggleDelegate.Label = string.Format(Toolbar.DelegateCaption, ((IClientAPI)ABClientAPI.IpcProxy).DelegateAgentAPI.GetUserName(Globals.AddinLogic.ActiveDocument.UserID));
                _toggleDelegate.ScreenTip = Toolbar.DelegateScreenTip;
                _toggleDelegate.SuperTip = string.Format(Toolbar.DelegateSuperTip, ((IClientAPI)ABClientAPI.IpcProxy).DelegateAgentAPI.GetUserName(Globals.AddinLogic.ActiveDocument.UserID));
                Globals.ToolbarLogic.WorkingAsToggled = true;
            }

            // Uses the document's user, not the application user, so while working as a delegate
            // the menu shows that delegate's types and default type.
            ShowUserTypesOnly(Globals.AddinLogic.ActiveDocument.UserID, _splitNewItem);
            SetSendButtonStatus();
            _btnDocumentProperties.Enabled = NoTypesDefinedAndDraftDoc();
            if (Globals.AddinLogic.ActiveDocument.IsActionDoc)
            {
                _btnCarryForward.Enabled = !Globals.AddinLogic.ActiveDocument.DocData.GetMainItem().Datasource.IsDraft &&
                    Globals.AddinLogic.ActiveDocument.DocData.GetMainItem().Datasource.IsItemsOwner(Globals.AddinLogic.ActiveDocument.UserID) &&
                    Globals.AddinLogic.ActiveDocument.DocData.GetMainItem().Datasource.FlowType != FlowType.LinearProgress;
            }

            if (ClientProxy.Instance.ABSettings.Document.IsDOD)
            {
                _toggleScratchPad.Checked = true;

                _btnClone.Enabled =
                _toggleScratchPad.Enabled =
                _btnPublish.Enabled =
                _btnSave.Enabled =
                _btnDocumentProperties.Enabled =
                _btnRecipients.Enabled = false;

                _btnPreparePublish.Enabled = !HasApprovalProcessParent() 
                    && (!Globals.AddinLogic.ActiveDocument.IsSelraNiaDocument 
                    || Globals.AddinLogic.ActiveDocument.DocData.GetMainItem().Datasource.PrimaryDoc.IsDraftStatus);
            }
        }
        /// <summary>
        /// Enables or disables the "Send" and "Save" buttons in the toolbar.
        /// </summary>
        private void SetSendButtonStatus()
        {
            try
            {
                Log.ClientLog.Debug("SetSendButtonStatus - started");

                // In case the document is not an SelraNia Document - the function is called and SendButton and SaveButton might be null.
                if (_btnPublish != null && _btnSave != null)
                {
                    // The "Send" button will be enabled ONLY if it fits the criteria - otherwise disable it
                    _btnPublish.Enabled = !HasApprovalProcessParent() && GetActionDocRight() && NoTypesDefinedAndDraftDoc();
                    // Save follows the same rules as Send, minus the approval-parent check.
                    _btnSave.Enabled = GetActionDocRight() && NoTypesDefinedAndDraftDoc();
                }

                Log.ClientLog.Debug("SetSendButtonStatus - Enabled value is " + _btnPublish.Enabled);
                // The "Save" button stays enabled only while the main item is a draft.
                if (_btnSave.Enabled && Globals.AddinLogic.ActiveDocument.HasDocData)
                {
                    Log.ClientLog.Debug("SetSendButtonStatus - has DocData ");
                    CDocDataSet dataSource = Globals.AddinLogic.ActiveDocument.DocData.GetMainItem().Datasource;
                    Log.ClientLog.Debug("SetSendButtonStatus - found data source! ");
                    _btnSave.Enabled = dataSource.PrimaryDoc.Status == (long)StatusEnum.Draft;
                }

                Log.ClientLog.Debug("SetSendButtonStatus - Finished");
            }
            catch (Exception ex)
            {
                Log.ClientLog.Debug("SetSendButtonStatus - has failed!!! ", ex);
            }
        }

        /// <summary>
        /// Checks if the document is a draft with an approval process and
        /// if the approving super task is still active.
        /// </summary>
        /// <returns>True if document has approval process parent that has not been rejected or approved yet, False otherwise.</returns>
        private bool HasApprovalProcessParent()
        {
            // Returns true only when every condition holds: the main item is a draft with a custom
            // template id above 0, the cached template's approval process allows approval, and its
            // ApprovalSubTaskID is 0 or more. Also, one of the document's parents must use that
            // template id and not be Canceled. Any exception is logged and yields false.
            bool isParentSuperTaskEmpty = false;
            try
            {
                CDocDataSet dataSource = Globals.AddinLogic.ActiveDocument.DocData.GetMainItem().Datasource;

                if(dataSource.PrimaryDoc.IsDraftStatus && dataSource.PrimaryDoc.CustomTemplateID > 0)
                {
                    var templateDataSet = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(Globals.AddinLogic.ActiveDocument.UserID, dataSource.PrimaryDoc.CustomTemplateID);
                    if(templateDataSet != null && templateDataSet.Template != null && templateDataSet.Template.Count > 0)
                    {
                        ApprovalProcess approvalProcess = new ApprovalProcess(templateDataSet.Template[0].ApprovalProcessJSON);
                        if(approvalProcess.ApprovalProcessAllowed)
                        {
                            long parentTemplateID = approvalProcess.ApprovalSubTaskID;
                            if (parentTemplateID > -1)
                            {
                                CDocDataSet docDataSet = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(Globals.AddinLogic.ActiveDocument.UserID, dataSource.PrimaryDoc.DocID);
                                // The parent list is read from the cached copy of the document.
                                // Each parent is fetched through EntityAPI, one call per parent,
                                // and the loop stops at the first match.
                                if (docDataSet.DocParents != null && docDataSet.DocParents.Count > 0)
                                {
                                    // check the non rejected or approved parents to see if the parent has the desired template.
                                    foreach (CDocDataSet.DocParentsRow docParent in docDataSet.DocParents)
                                    {
                                        var fetchedDocDataSets = ClientProxy.Instance.EntityAPI.GetClientDocs(Globals.AddinLogic.ActiveDocument.UserID, new long[] { docParent.ParentID });
                                        
                                        if(fetchedDocDataSets.Length > 0)
                                        {
                                            CDocDataSet parentDataSource = fetchedDocDataSets[0];
                                            if (parentDataSource != null && parentDataSource.PrimaryDoc.CustomTemplateID == parentTemplateID && parentDataSource.PrimaryDoc.Status != (long)StatusEnum.Canceled)
                                            {
                                                isParentSuperTaskEmpty = true;
                                                break;
                                            }
                                        }
                                        }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("HasApprovalProcessParent - has failed!!! ", ex);
                isParentSuperTaskEmpty = false;
            }

            return isParentSuperTaskEmpty;
        }

        private bool NoTypesDefinedAndDraftDoc()
        {
            // Both lookups use the document's user, so a delegate's settings and favourite Meeting
            // templates decide the result. For example, a draft whose user disallows non-typed
            // items and has no favourites gives false, which disables Send, Save and Document
            // Properties.
            bool isDelegateSettingsAllowNonTypeItems = ((IClientAPI)ABClientAPI.IpcProxy).DelegateAgentAPI.GetSettingsByUser(Globals.AddinLogic.ActiveDocument.UserID).AllowNonTypeItems;
            DataRowCollection rows = ClientProxy.Instance.DelegateAgentAPI.GetFavoriteTemplatesTableFromSettings(Globals.AddinLogic.ActiveDocument.UserID, DocTypeEnum.Meeting).Rows;
           
            bool isDraftItem = Globals.AddinLogic.ActiveDocument.IsSelraNiaDocument ? Globals.AddinLogic.ActiveDocument.DocData.GetMainItem().Datasource.IsDraft : true;

            // True when non-typed items are allowed, the user has favourite document templates, or
            // the item is no longer a draft; non-SelraNia documents count as drafts.
            return isDelegateSettingsAllowNonTypeItems || rows.Count > 0 || !isDraftItem;
        }

        /// <summary>
        /// Both explorers are disabled first, so an unpublished document or a failure while reading
        /// settings leaves them off. For a published document, each explorer follows its own
        /// permission in the user's delegate settings.
        /// </summary>
        private void SetProcessExplorerButtonsStatus()
        {
            try
            {
                _btnProcessExplorer.Enabled = _btnGraphicalProcessExplorer.Enabled = false;

                if(!Globals.AddinLogic.ActiveDocument.DocExtender.IsPublishedDocument)
                {
                    return;
                }

                _btnProcessExplorer.Enabled = ((IClientAPI)ABClientAPI.IpcProxy).DelegateAgentAPI.GetSettingsByUser(Globals.AddinLogic.ActiveDocument.UserID).CanProcessExplorer;
                _btnGraphicalProcessExplorer.Enabled = ((IClientAPI)ABClientAPI.IpcProxy).DelegateAgentAPI.GetSettingsByUser(Globals.AddinLogic.ActiveDocument.UserID).CanGraphicProcessExplorer;
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to update Process Explorer buttons with status", ex);
            }
        }

        /// <summary>
        /// Acts on non-SelraNia documents only in writing mode; otherwise the toolbar is left as it
        /// was. General and creation controls are enabled, controls that need SelraNia document
        /// data are disabled, and the DOD restrictions are applied last. Here only the
        /// approval-parent check gates Send.
        /// </summary>
        private void SetToolbarForNonSelraNiaDocument()
        {
            if (!Globals.AddinLogic.ActiveDocument.DocExtender.WritingMode)
            {
                return;
            }

            Globals.HostApplication.CommandBar.Enable();

            _btnPublish.Enabled = !HasApprovalProcessParent();

            _btnRecipients.Enabled =
            _splitNewItem.Enabled =
            _btnDocumentProperties.Enabled =
            _toggleScratchPad.Enabled =
            _btnOptions.Enabled =
            _toggleDelegate.Visible =
            _btnSyncTemplates.Enabled =
            _btnAbout.Enabled = true;

            EnableActionTableInsertButton(true);

            _btnParent.Enabled =
                _btnRefreshAllItems.Enabled =
                _btnClone.Enabled =
                _btnAnalyzeAndRepair.Enabled =
                _btnProgressReport.Enabled =
                _btnGraphicalProcessExplorer.Enabled =
                _btnProcessExplorer.Enabled =
                _btnSaveAsPlainWordDocument.Enabled =
                _btnCarryForward.Enabled = false;

            if (ClientProxy.Instance.ABSettings.Document.IsDOD)
            {
                _toggleScratchPad.Checked = true;

                _btnClone.Enabled =
                _toggleScratchPad.Enabled =
                _btnRecipients.Enabled =
                _btnPublish.Enabled =
                _btnSave.Enabled =
                _btnDocumentProperties.Enabled = false;

                _btnPreparePublish.Enabled = !HasApprovalProcessParent() 
                    && (!Globals.AddinLogic.ActiveDocument.IsSelraNiaDocument || Globals.AddinLogic.ActiveDocument.DocData.GetMainItem().Datasource.PrimaryDoc.IsDraftStatus);
            }
        }

        /// <summary>
        /// The split button is enabled only when requested and when at least one action table entry
        /// exists, so an empty list keeps it disabled.
        /// </summary>
        private void EnableActionTableInsertButton(bool enabled)
        {
            _splitInsertActionTable.Enabled = (enabled && (_splitInsertActionTable.Items.Count > 0));
        }

        /// <summary>
        /// Both toolbar builders call this as their last step.
        /// </summary>
        public void ShowToolbar()
        {
            Globals.HostApplication.CommandBar.Show();
        }

        public void HideToolbar()
        {
            Globals.HostApplication.CommandBar.Hide();
        }
        #endregion

        #region Event Helper Methods

        /// <summary>
        /// Converts the selected entry's Tag to a long. A null selection or a null Tag, as with the
        /// plain entry, gives 0.
        /// </summary>
        private long GetTypeIdFromButton()
        {
            long typeId = 0;
            if (_splitNewItem.SelectedButton != null && _splitNewItem.SelectedButton.Tag != null)
            {
                typeId = Convert.ToInt64(_splitNewItem.SelectedButton.Tag);
            }
            return typeId;
        }

        /// <summary>
        /// Returns the selected entry's Tag as a string, falling back to the first entry's Tag when
        /// the selection supplies none. The result is null or empty when no entry supplies a Tag,
        /// and the caller then inserts nothing.
        /// </summary>
        private string GetActionTableFilenameFromButton()
        {
            string fileName = null;
            if (_splitInsertActionTable.SelectedButton != null && _splitInsertActionTable.SelectedButton.Tag != null)
            {
                fileName = Convert.ToString(_splitInsertActionTable.SelectedButton.Tag);
            }
            if (fileName == null && _splitInsertActionTable.Items.Count > 0)
            {
                fileName = Convert.ToString(_splitInsertActionTable.Items[0].Tag);
            }
            return fileName;
        }

        /// <summary>
        /// Stores the toggle's new state as the scratch-pad preference. A failure is logged, and
        /// the toggle keeps its visible state.
        /// </summary>
        private void HandleScratchPadClick()
        {
            try
            {
                EditingPreferencesHelper.UseScratchPad = ScratchPadToggled;
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Could not save scratch pad preference in the local DB", ex);
            }
        }
        #endregion

        #endregion
    }
}
