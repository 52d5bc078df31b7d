/*
 * Builds a custom Outlook ribbon tab labelled "SelraNia" and, when the host supports it, a
 * matching backstage page. It routes every control's click or selection back into the inherited
 * CommandManager command dispatch. The constructor calls CreateRibbon, which first creates the
 * extension and tab, then the backstage, then groups, then controls. A user marked limited by the
 * IsSaar value in the settings file gets no Process, Options or Tools groups, so their control
 * fields stay null. Each button or gallery stores its CmdType as an integer string in CommandCode,
 * and a click parses that value back and resolves the Outlook explorer from the control's context.
 * Filter dropdowns keep their choices in fields, persist them to local storage and rebuild the
 * folder view filter string. Type galleries are filled from favourite template lists, and
 * PopulateTypeList needs SetExplorer to have been called first.
 */
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Utils;
using SelraNia.Office.Common;
using SelraNia.Office.OutlookAddIn.Helpers;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI.Filters;
using SelraNia.Office.OutlookAddIn.UI.Resx;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Client.Logic;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.View;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using static SelraNia.Client.API.ABClientAPI;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Resources.Graphics;
using static SelraNia.Client.Resources.Graphics.ImagesByContext;
using SelraNia.Client.Common.Utils;
using SelraNia.Office.Common;
using SelraNia.Office.OutlookAddIn.UICommands;
using SelraNia.Office.OutlookAddIn.UI.Resx;
using Microsoft.Office.Core;

using outlook = Microsoft.Office.Interop.Outlook;
using ABResources = SelraNia.Client.Resources;
using System.IO;
using SelraNia.Office.OutlookAddIn.UI.Filters;
using SelraNia.Office.Common.Ribbon;
using System.Drawing;
using SelraNia.Office.Common.CommandBar;
using SelraNia.Shared.Resources.Enums;
using DocTypeEnum = SelraNia.Common.Types.DocTypeEnum;
using System.Diagnostics;

namespace SelraNia.Office.OutlookAddIn.UI.Ribbon
{
    /// <summary>
    /// Represents a ribbon command manager.
    /// </summary>
    internal class RibbonCommandManager : CommandManager
    {
        #region Ribbon ids
        /// <summary>
        /// Object-type prefixes form the first segment of every resource key built by GetResource
        /// as "{type}_{id}_{property}", for example "BTN_Refresh_Label" or "GRP_Help_Label";
        /// renaming one requires renaming every matching entry in UIResx.
        /// </summary>
        private const string OBJ_TYPE_GROUP = "GRP";
        private const string OBJ_TYPE_BUTTON = "BTN";
        private const string OBJ_TYPE_DROPDOWN = "DD";
        private const string OBJ_TYPE_DROPDOWNMENU = "DDMENU";
        private const string OBJ_TYPE_SPBUTTON = "SPBTN";
        private const string OBJ_TYPE_LISTITEM = "LI";
        private const string OBJ_TYPE_GALLERY = "GLR";

        /// <summary>
        /// Group ids serve as the tab's group keys, as the middle segment of the group label
        /// resource key and as the key for Images.GetGroupImage.
        /// </summary>
        private const string GROUP_ID_PROCESS = "Process";
        private const string GROUP_ID_FILTERS = "Filters";
        private const string GROUP_ID_ACCEPT = "Accept";
        private const string GROUP_ID_ACTIONS = "Actions";
        private const string GROUP_ID_OPTIONS = "Options";
        private const string GROUP_ID_TOOLS = "Tools";
        private const string GROUP_ID_HELP = "Help";
        /// <summary>
        /// File name appended to the settings directory, or to a program files folder, when
        /// IsLimitedUser has to locate the settings file itself.
        /// </summary>
        private const string ABSETTINGS = "ABSettings.xml";
        /// <summary>
        /// Opening tag that IsLimitedUser searches for in the raw settings text; its characters are
        /// also used as the trim set that strips the tag from the extracted value.
        /// </summary>
        private const string IS_SAAR = "<IsSaar>";


        /// <summary>
        /// These object ids are compared literally in InvokeCreateCommand and
        /// GetDocTypeByGallertyObjId to choose Task or Meeting, and they also key the resources and
        /// images, so a change must be made in all of those places.
        /// </summary>
        private const string OBJ_ID_BTN_NEW_ITEM = "CreateNewItem";
        private const string OBJ_ID_GLR_ITEM_TYPES = "ItemTypes";
        private const string OBJ_ID_BTN_NEW_DOC = "CreateNewDoc";
        private const string OBJ_ID_GLR_DOC_TYPES = "DocTypes";

        /// <summary>
        /// Sample text assigned to all three filter dropdowns as their SizeString, so they share
        /// one width based on ten digits.
        /// </summary>
        private const string FILTER_SIZE_STRING= "1234567890";
        #endregion

        /// <summary>
        /// Owns the tab (key "Main") and the backstage; GetXml returns its XML and
        /// RibbonUIExtension exposes it.
        /// </summary>
        private RibbonUIExtension _ribbonUIExt;
        private RibbonTab _ribbonTab;

        private SelraNia.Office.Common.Backstage.IBackstage _backstage; // Ribbon backstage (File tab)
        /// <summary>
        /// Backstage page that holds the first-column button groups and the second-column info
        /// group; it stays null when backstage is not supported.
        /// </summary>
        private SelraNia.Office.Common.Backstage.IBackstageTab _backstageTab;

        /// <summary>
        /// Groups for Process, Options and Tools are created only for users who are not limited;
        /// otherwise these fields and every control built inside them remain null.
        /// </summary>
        private IGroup _grpProcess;
        private IGroup _grpFilters;
        private IGroup _grpAccept;
        private IGroup _grpActions;
        private IGroup _grpOptions;
        private IGroup _grpTools;
        private IGroup _grpHelp;

        /// <summary>
        /// Button group that pairs the create-new-item button with its type gallery; the doc
        /// variant below has the same layout.
        /// </summary>
        private IButtonGroup _btnGrpCreateNewItem;
        private IButton _btnCreateNewItem;
        private IGallery _glrItemTypes;
        /// <summary>
        /// Extra button inside the gallery that opens the type window; it carries the
        /// OpenTypeWindow command code.
        /// </summary>
        private IButton _glrBtnOpenItemTypeWindow;

        private IButtonGroup _btnGrpCreateNewDoc;
        private IButton _btnCreateNewDoc;
        private IGallery _glrDocTypes;
        private IButton _glrBtnOpenDocTypeWindow;

        /// <summary>
        /// Control fields are assigned once during construction and looked up by EnableCommand; any
        /// control whose group was not built stays null and is skipped there.
        /// </summary>
        private IButton _btnDuplicate;

        private IDropDown _ddDocTypeFilter;
        private IDropDown _ddRelatedToMeFilter;
        private IDropDown _ddStatusFilter;

        private IButton _btnAccept;
        private IButton _btnForward;
        private IButton _btnDecline;

        private IButton _btnRefresh;
        private IButton _btnRespond;
        private IButton _btnComplete;
        private IButton _btnArchive;
        private IButton _btnLabel;
        private IButton _btnReopen;
        private IButton _btnCancel;
        private IButton _btnFreeze;

        private IButton _btnDelete;

        private IButton _btnSearch;
        private IButton _btnPrint;
        private IButton _btnOpenMyViewsWindow;
        private IButton _btnOpenReportWindow;
        private IButton _btnOpenTypeWindow;
        private IButton _btnOpenRecurrentTasksWindow;
        private IButton _btnLaunchDebugger;

        private IButton _btnHelp;
        private IButton _btnAbout;

        /// <summary>
        /// Capabilities of the running Outlook, passed to the ribbon extension and checked for
        /// backstage support.
        /// </summary>
        private readonly OutlookCapabilities _outlookCap;

        private static List<string> _missingResources;

        // Filter selection
        private DocTypeOptions _selectedDocTypeOpt;
        /// <summary>
        /// Together with _selectedDocTypeOpt above, these fields hold the last choice of each
        /// filter dropdown. This class assigns them only in the SelectionChanged handlers, and
        /// ApplyFilter(exp) reads all three to build the view filter.
        /// </summary>
        private RelationOptions _selectedRelationOpt;
        private StatusOptions _selectedStatusOpt;

        /// <summary>
        /// Backstage buttons exist only when the host supports backstage; EnableCommand targets
        /// them like ordinary ribbon buttons.
        /// </summary>
        private SelraNia.Office.Common.Backstage.IBackstageButton _btnOpenSettingsWindow;
        private SelraNia.Office.Common.Backstage.IBackstageButton _btnServerSync;
        private SelraNia.Office.Common.Backstage.IBackstageButton _btnRefreshSchedules;
        /// <summary>
        /// Explorer set through SetExplorer; PopulateTypeList uses it to record the default
        /// selected type.
        /// </summary>
        private Managers.OutlookExplorer explorer;
        
        /// <summary>
        /// Created and started by TraceRibbonState, which logs the tab visibility on every tick.
        /// </summary>
        private Timer _ribbonStateTimer;
        /// <summary>
        /// Creates a new instance of the <see cref="RibbonCommandManager" /> class.
        /// </summary>
        /// <param name="oc">The outlook capabilities of the current Outlook instance.</param>
        /// <exception cref="System.ArgumentNullException" />
        public RibbonCommandManager(OutlookCapabilities oc)
        {
            // Validation comes before CreateRibbon, because the ribbon extension is built from
            // these capabilities and the backstage decision reads them.
            if (oc == null)
            {
                throw new ArgumentNullException("oc");
            }
            _outlookCap = oc;
            // The whole ribbon is built here, so every control field is either assigned or left
            // null by the time the constructor returns.
            CreateRibbon();
        }

        #region CommandManager overrides

        /// <summary>
        /// Returns true if the SelraNia ribbon tab is visible; otherwise, false.
        /// </summary>
        public override bool CommandBarsVisible
        {
            // Reads the tab's own visibility flag; it returns false after construction until
            // something shows the tab.
            get
            {
                return _ribbonTab.Visible;
            }
            set
            {
                // A request to show the tab while the inherited _disposing flag is set is ignored,
                // but hiding is still applied.
                if (value && _disposing)
                {
                    return;
                }
                _ribbonTab.Visible = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="RibbonCommandManager" /> class is a ribbon command manager
        /// </summary>
        /// <value>
        ///   <c>true</c> if it's a ribbon command manager; otherwise, <c>false</c>.
        /// </value>
        public override bool IsRibbon
        {
            // Tells the debugger to step over this constant getter.
            [DebuggerNonUserCode()]
            get { return true; }
        }

        /// <summary>
        /// Returns the ribbon UI extension.
        /// </summary>
        public RibbonUIExtension RibbonUIExtension
        {
            get
            {
                return _ribbonUIExt;
            }
        }

        /// <summary>
        /// Starts a Windows Forms timer that ticks on the UI thread every 60000 ms (one minute);
        /// each call creates and starts another timer with its own handler subscription.
        /// </summary>
        private void TraceRibbonState()
        {
            _ribbonStateTimer = new Timer();
            _ribbonStateTimer.Interval = 60000;
            _ribbonStateTimer.Tick +=new EventHandler(_ribbonStateTimer_Tick);
            _ribbonStateTimer.Start();
        }

        /// <summary>
        /// Writes the current tab visibility to the client log at debug level on each tick.
        /// </summary>
        void _ribbonStateTimer_Tick(object sender, EventArgs e)
        {
            Log.ClientLog.Debug("RibbonStateTimer returned ribbon visibility "+_ribbonTab.Visible.ToString());
        }
        #endregion

        #region Ribbon creation

        private void CreateRibbon()
        {
            // The extension must exist before the tab, because the tab is created against it and
            // then registered under the key "Main".
            _ribbonUIExt = new RibbonUIExtension(_outlookCap);
            _ribbonTab = new RibbonTab(_ribbonUIExt, "SelraNia");
            _ribbonUIExt.CommandBars.Add("Main", _ribbonTab);
            
            //Backstage
            if (_outlookCap.RibbonBackstageSupport)
                CreateBackstage();
            
            // The tab starts hidden; CommandBarsVisible and ActivateCommandBar are the paths that
            // change it later.
            _ribbonTab.Visible = false;
            // The limited flag is read once; CreateGroups must run before CreateControls because
            // the control builders add into the group fields it assigns.
            bool isLimitedUser = IsLimitedUser();
            CreateGroups(!isLimitedUser);
            CreateControls(!isLimitedUser);
        }

        /// <summary>
        /// Returns true if the IsSaar setting in the ABSettings file is true
        /// </summary>
        /// <returns>boolean indicator</returns>
        private bool IsLimitedUser()
        {
            // Default result; it is returned as not limited when no settings file is found or the
            // tag is absent.
            string isSaar = "false";
            // The application-data settings file is tried first; if it does not exist, the path is
            // rebuilt from the settings directory plus the file name.
            string filePath = ABSettings.GetAppDataFilePath();
            if (!File.Exists(filePath))
            {
                try
                {
                    filePath = Path.Combine(ABSettings.GetSelraNiaSettingsDir(), ABSETTINGS);
                }
                catch (Exception e)
                {
                    // When the settings directory cannot be determined, the 64-bit program files
                    // folder is used if the file exists there, otherwise the x86 folder; the
                    // chosen path is logged as an error.
                    if(File.Exists(@"C:\Program Files\SelraNia\ABSettings.xml"))
                        filePath = Path.Combine(@"C:\Program Files", "SelraNia" );
                    else
                        filePath = Path.Combine(@"C:\Program Files (x86)", "SelraNia");
                    filePath = Path.Combine(filePath, ABSETTINGS);
                    Log.ClientLog.Error("Can't read SelraNiaSettingsDir, default value will be used " + filePath);
                }
            }
            // The file is scanned as plain text rather than parsed as XML.
            if (File.Exists(filePath))
            {
                string abSettings = File.ReadAllText(filePath);
                int startpos = abSettings.IndexOf(IS_SAAR);
                // The check is startpos > 0, so a tag at the very first character of the file
                // counts as not found.
                if(startpos > 0)
                {
                    // Example: for text containing "<IsSaar>True</IsSaar>" followed by a line
                    // break, the 22 characters are "<IsSaar>True</IsSaar>" plus one more
                    // character. TrimStart then removes the leading '<','I','s','S','a','r','>'
                    // characters, leaving "True</IsSaar>…". Cutting at the first '<' yields
                    // "True".
                    abSettings = abSettings.Substring(startpos, 22);// Opening tag, value and closing tag
                    abSettings = abSettings.TrimStart(IS_SAAR.ToCharArray());
                    isSaar = abSettings.Substring(0, abSettings.IndexOf('<'));
                }                   
            } 
            // The comparison ignores case through ToLower, so "True" and "TRUE" both mark a
            // limited user; any other value means not limited.
            return isSaar.ToLower().Equals("true");
        }
        private void CreateBackstage()
        {
            // The backstage page uses the same "Main" key and "SelraNia" label as the ribbon tab.
            _backstage = _ribbonUIExt.Backstage;
            // The backstage page gets the same "Main" key and "SelraNia" label as the ribbon tab.
            _backstageTab = new global::SelraNia.Office.Common.Ribbon.Backstage.BackstageTab(_ribbonUIExt);
            _backstageTab.Label = "SelraNia";
            _backstage.Tabs.Add("Main", _backstageTab);

            // The call order sets the order of the first-column groups: settings, server sync,
            // then refresh schedules. The info column is added last.
            CreateBackstage_Settings();
            CreateBackstage_ServerSync();
            CreateBackstage_RefreshSchedules();
            CreateBackstage_SecondColumn();
        }
        private void CreateBackstage_SecondColumn()
        {
            // Info group in the second column: a logo image, a label with the version of the
            // executing add-in assembly, and a hyperlink, added in that order under fixed keys.
            SelraNia.Office.Common.Ribbon.Backstage.BackstageGroup secondColumnGroup = new SelraNia.Office.Common.Ribbon.Backstage.BackstageGroup(_ribbonUIExt);
            SelraNia.Office.Common.Ribbon.Backstage.BackstageImage topItem1 = new SelraNia.Office.Common.Ribbon.Backstage.BackstageImage(_ribbonUIExt);
            topItem1.Image = ABResources.Binaries.Resx.Images.OfficeLogo;
            SelraNia.Office.Common.Ribbon.Backstage.BackstageLabel topItem2 =
                    new SelraNia.Office.Common.Ribbon.Backstage.BackstageLabel(_ribbonUIExt);
            topItem2.Label = "Version " + Assembly.GetExecutingAssembly().GetName().Version;

            SelraNia.Office.Common.Ribbon.Backstage.BackstageHyperlink topItem3 =
                new SelraNia.Office.Common.Ribbon.Backstage.BackstageHyperlink(_ribbonUIExt);
            topItem3.Label = "http://www.vendor.example/";
            topItem3.Target = "http://www.vendor.example/";

            secondColumnGroup.TopItems.Add("ABImage", topItem1);
            secondColumnGroup.TopItems.Add("lblVersion", topItem2);
            secondColumnGroup.TopItems.Add("ABLink", topItem3);

            _backstageTab.SecondColumn.Groups.Add("ABInfo", secondColumnGroup);
        }
        private void CreateBackstage_ServerSync()
        {
            // The same localized text serves as both the group label and its description; the
            // button label still comes from the "BTN_ServerSync_Label" resource.
            _btnServerSync = CreateBackstageButtonGroup("GrpServerSync", MiscResx.DownloadAllActiveItems, MiscResx.DownloadAllActiveItems, "ServerSync", CmdType.ServerSync);
        }

        private void CreateBackstage_Settings()
        {
            // Group label and description come from the "BTN_OpenSettingsWindow_ScreenTip" and
            // "…_SuperTip" resources.
            _btnOpenSettingsWindow = CreateBackstageButtonGroup("GrpOpenSettingsWindow", GetResource(OBJ_TYPE_BUTTON, "OpenSettingsWindow", "ScreenTip"), GetResource(OBJ_TYPE_BUTTON, "OpenSettingsWindow", "SuperTip"), "OpenSettingsWindow", CmdType.OpenSettingsWindow);
        }

        private void CreateBackstage_RefreshSchedules()
        {
            _btnRefreshSchedules = CreateBackstageButtonGroup("GrpRefreshSchedules", MiscResx.RefreshSchedules, MiscResx.RefreshSchedules, "RefreshSchedules", CmdType.RefreshSchedules);
        }

        /// <summary>
        /// Adds one first-column group with one definitive main button. objectId drives the label
        /// resource, the image and ObjectID. The command is stored as its integer string, so
        /// Button_Click can dispatch it through InvokeCommand like a ribbon button. The group is
        /// added to the tab before the button is attached to it.
        /// </summary>
        private SelraNia.Office.Common.Ribbon.Backstage.BackstageButton CreateBackstageButtonGroup(string groupKey, string groupLabel, string helperText, string objectId, CmdType cmdType)
        {
            SelraNia.Office.Common.Ribbon.Backstage.BackstageGroup settingsGroup = new global::SelraNia.Office.Common.Ribbon.Backstage.BackstageGroup(_ribbonUIExt) { Label = groupLabel, Description = helperText };
            _backstageTab.FirstColumn.Groups.Add(groupKey, settingsGroup);

            SelraNia.Office.Common.Ribbon.Backstage.BackstageButton refreshButton = new SelraNia.Office.Common.Ribbon.Backstage.BackstageButton(_ribbonUIExt);
            refreshButton.Label = GetResource(OBJ_TYPE_BUTTON, objectId, "Label");
            refreshButton.Image = Images.GetImage(objectId);
            refreshButton.IsDefinitive = true;
            refreshButton.ObjectID = objectId;
            refreshButton.CommandCode = ((int)cmdType).ToString();
            refreshButton.Click += Button_Click;

            settingsGroup.MainButton = refreshButton;
            return refreshButton;
        }

        /// <summary>
        /// Groups appear on the tab in creation order. For limited users Process, Options and Tools
        /// are never added, so their fields stay null.
        /// </summary>
        private void CreateGroups(bool notLimited)
        {
            if (notLimited)
                _grpProcess = CreateGroup(GROUP_ID_PROCESS);
            _grpFilters = CreateGroup(GROUP_ID_FILTERS);
            _grpAccept = CreateGroup(GROUP_ID_ACCEPT);
            _grpActions = CreateGroup(GROUP_ID_ACTIONS);
            if (notLimited)
            {
                _grpOptions = CreateGroup(GROUP_ID_OPTIONS);
                _grpTools = CreateGroup(GROUP_ID_TOOLS);
            }
            _grpHelp = CreateGroup(GROUP_ID_HELP);
        }

        /// <summary>
        /// Mirrors CreateGroups exactly: control builders run only for groups that exist, because
        /// each one adds into its group field.
        /// </summary>
        private void CreateControls(bool notLimited)
        {
            if (notLimited)
                CreateProcessGroupControls();
            CreateFiltersGroupControls();
            CreateAcceptGroupControls();
            CreateActionsGroupControls();
            if (notLimited)
            {
                CreateOptionsGroupControls();
                CreateToolsGroupControls();
            }
            CreateHelpGroupControls();
        }

        /// <summary>
        /// Both create button groups come first, followed by a small Duplicate button in the same
        /// Process group.
        /// </summary>
        private void CreateProcessGroupControls()
        {
            CreateNewItemButtonGroup();
            CreateNewDocButtonGroup();
            _btnDuplicate = CreateButton(_grpProcess, "Duplicate", CmdType.Duplicate, ControlSize.cbsSmall);
        }

        private void CreateNewItemButtonGroup()
        {
            _btnGrpCreateNewItem = CreateButtonGroup(_grpProcess);
            // The create button uses CreateButton_Click instead of Button_Click, so the click
            // resolves the remembered or favourite type before the command runs.
            _btnCreateNewItem = CreateButton(_btnGrpCreateNewItem, OBJ_ID_BTN_NEW_ITEM, CmdType.CreateNewItem, ControlSize.cbsSmall, new KeyStroke(Keys.N, true, false, true), CreateButton_Click);
            // The gallery is created empty, with no column, row or item settings; PopulateTypeList
            // fills it later.
            _glrItemTypes = CreateGallery(_btnGrpCreateNewItem, OBJ_ID_GLR_ITEM_TYPES, CmdType.CreateNewItem, null, null, null, null);
            // Choosing a gallery entry records that type and immediately runs the create command
            // for it.
            _glrItemTypes.SelectionChanged += TypeGallery_SelectionChanged;
            // Passed by ref so the helper assigns the field directly.
            CreateTypeWindowGalleryButton(ref _glrBtnOpenItemTypeWindow, _glrItemTypes);
        }

        private void CreateNewDocButtonGroup()
        {
            _btnGrpCreateNewDoc = CreateButtonGroup(_grpProcess);
            _btnCreateNewDoc = CreateButton(_btnGrpCreateNewDoc, OBJ_ID_BTN_NEW_DOC, CmdType.CreateNewDoc, ControlSize.cbsSmall, null, CreateButton_Click);
            _glrDocTypes = CreateGallery(_btnGrpCreateNewDoc, OBJ_ID_GLR_DOC_TYPES, CmdType.CreateNewDoc, null, null, null, null);
            _glrDocTypes.SelectionChanged += TypeGallery_SelectionChanged;
            CreateTypeWindowGalleryButton(ref _glrBtnOpenDocTypeWindow, _glrDocTypes);
        }

        private void CreateFiltersGroupControls()
        {
            CreateDocTypeFilter();
            CreateRelatedToMeFilter();
            CreateStatusFilter();
        }

        /// <summary>
        /// The change handler is attached before the items are added and SelectedItemID is set. dd
        /// is passed by ref so the caller's field receives the new control. A null items array
        /// leaves the list empty.
        /// </summary>
        private void CreateFilterDropDown(ref IDropDown dd, string objectId, ListItem[] items, string selectedItemId, string sizeString, EventHandler<ListControlEventArgs> changeHandler)
        {
            dd = CreateDropDown(_grpFilters, objectId, ControlSize.cbsSmall);
            dd.SelectionChanged += changeHandler;

            if (items != null)
            {
                foreach (ListItem item in items)
                {
                    dd.Items.Add(item);
                }
            }

            dd.SelectedItemID = selectedItemId;
            dd.SizeString = sizeString; // Defines the width
        }

        private void CreateDocTypeFilter()
        {
            // Each item's Tag holds the option that DocTypeFilter_SelectionChanged casts back.
            // Empty strings rather than null for the tips stop CreateListItem from looking them up
            // in resources.
            ListItem[] items = new ListItem[] {
                CreateListItem("DocTypeFilterAll", "All", DocTypeOptions.All, MiscResx.ALL_ABDOCUMENTS, "", ""),
                CreateListItem("DocTypeFilterActionMail", "ActionMail", DocTypeOptions.ActionMail, MiscResx.TASKS, "", ""),
                CreateListItem("DocTypeFilterActionDoc", "ActionDoc", DocTypeOptions.ActionDoc, MiscResx.MEETINGS, "", "")
            };
            int selectedItem;
            // Chooses the index to preselect: it is the persisted value when saving defaults is
            // enabled, otherwise 0 (All).
            GetDefaultFilter(FilterEnum.DocType, items, out selectedItem);
            CreateFilterDropDown(ref _ddDocTypeFilter, "DocTypeFilter", items, items[selectedItem].ID, FILTER_SIZE_STRING, DocTypeFilter_SelectionChanged);
        }

        private void CreateRelatedToMeFilter()
        {
            // This dropdown starts with no items and "All" as the selected id;
            // PopulateRelationFilter adds the items once the user name is known.
            CreateFilterDropDown(ref _ddRelatedToMeFilter, "RelToMeFilter", null, "All", FILTER_SIZE_STRING, RelatedToMeFilter_SelectionChanged);
        }

        private void CreateStatusFilter()
        {
            // As with the doc-type filter, each Tag is a StatusOptions value and the labels come
            // from enum resource managers or MiscResx.
            ListItem[] items = new ListItem[]
                {
                    CreateListItem("StatusFilterAll", "All", StatusOptions.All, SelraNia.Shared.Resources.Enums.StatusSummeryEnum.ResourceManager.GetString(SelraNia.Common.Types.StatusSummeryEnum.All.ToString()), "", ""),
                    CreateListItem("StatusFilterUnread", "Unread", StatusOptions.Unread, SelraNia.Shared.Resources.Enums.StatusSummeryEnum.ResourceManager.GetString(SelraNia.Common.Types.StatusSummeryEnum.Unread.ToString()), "", ""),
                    CreateListItem("StatusFilterOpen", "Open", StatusOptions.Open, MiscResx.STATUS_OPEN, "", ""),
                    CreateListItem("StatusFilterCompleted", "Completed", StatusOptions.Completed,
                    SelraNia.Shared.Resources.Enums.StatusEnum.ResourceManager.GetString(SelraNia.Common.Types.StatusEnum.Completed.ToString()), "", "")
                };
            int selectedItem;
            GetDefaultFilter(FilterEnum.Status, items, out selectedItem);
            CreateFilterDropDown(ref _ddStatusFilter, "StatusFilter", items, items[selectedItem].ID, FILTER_SIZE_STRING, StatusFilter_SelectionChanged);
        }

        private void GetDefaultFilter(FilterEnum filter, ListItem[] items,out int selectedItem)
        {
            // The result is 0 (the first item) unless the user setting to save filter defaults is
            // on.
            selectedItem = 0;
            if (ClientProxy.Instance.ABSettings.UI.SaveFilterDefaults)
            {
                // The stored integer under the filter's key is used directly as an index into
                // items, and 0 is used when nothing is stored.
                selectedItem = ClientProxy.Instance.LocalStorageAPI.Read<int>(GetFiterKey(filter), 0);
                // An index past the end falls back to 0; for example, a stored 5 with four items
                // selects item 0.
                selectedItem = (selectedItem <= items.Length - 1) ? selectedItem : 0;
            }
        }

        /// <summary>
        /// With all texts null, the label, screen tip and super tip are all taken from
        /// "LI_{objectId}_…" resources.
        /// </summary>
        private ListItem CreateListItem(string objectId, string itemId, object tag)
        {
            return CreateListItem(objectId, itemId, tag, null, null, null);
        }

        private ListItem CreateListItem(string objectId, string itemId, object tag, string label, string screenTip, string superTip)
        {
            // The ?? operator falls back to a resource only for null; an empty string is kept as
            // an empty text.
            ListItem item = new ListItem()
                {
                    ID = itemId,
                    Label = label ?? GetResource(OBJ_TYPE_LISTITEM, objectId, "Label"),
                    ScreenTip = screenTip ?? GetResource(OBJ_TYPE_LISTITEM, objectId, "ScreenTip"),
                    SuperTip = superTip ?? GetResource(OBJ_TYPE_LISTITEM, objectId, "SuperTip"),
                    Tag = tag
                };
            return item;
        }

        private void RelatedToMeFilter_SelectionChanged(object sender, SelraNia.Office.Common.CommandBar.ListControlEventArgs e)
        {
            // Casts the item's Tag back to the option that was stored when the item was created,
            // keeps it for later view rebuilds, then persists it and applies it.
            _selectedRelationOpt = (RelationOptions)e.SelectedItem.Tag;
            ApplyFilter(e.ControlInfo, FilterEnum.RelatedToMe, _selectedRelationOpt);
        }

        private void StatusFilter_SelectionChanged(object sender, ListControlEventArgs e)
        {
            _selectedStatusOpt = (StatusOptions)e.SelectedItem.Tag;
            ApplyFilter(e.ControlInfo, FilterEnum.Status, _selectedStatusOpt);
        }

        private void DocTypeFilter_SelectionChanged(object sender, ListControlEventArgs e)
        {
            _selectedDocTypeOpt = (DocTypeOptions)e.SelectedItem.Tag;
            ApplyFilter(e.ControlInfo, FilterEnum.DocType, _selectedDocTypeOpt);
        }

        /// <summary>
        /// Persists the option under the filter's storage key, resolves the explorer from the
        /// clicked control's context, then rebuilds the view using all three stored selections, not
        /// only the one that changed.
        /// </summary>
        private void ApplyFilter(IControlInfo controlInfo, FilterEnum filterKey, object filterValue)
        {
            ClientProxy.Instance.LocalStorageAPI.Write(CommandManager.GetFiterKey(filterKey), filterValue);
            Managers.OutlookExplorer exp = GetExplorer(controlInfo);
            ApplyFilter(exp);
        }

        /// <summary>
        /// The mail type derived from the doc-type option picks the concrete Filter through
        /// FilterFactory. The explorer's current user name and all three options feed
        /// CreateFilterString. The resulting string changes the current folder's view. Example:
        /// ActionMail maps to ABMailType.Task, so a task filter is built.
        /// </summary>
        private void ApplyFilter(Managers.OutlookExplorer exp)
        {
            ABMailType abMailType = GetABMailType();
            Filter filter = FilterFactory.CreateFilter(abMailType);
            filter.Username = exp.CurrentSelraNiaUserName;
            filter.DocTypeOpt = _selectedDocTypeOpt;
            filter.RelationOpt = _selectedRelationOpt;
            filter.StatusOpt = _selectedStatusOpt;
            string filterString = filter.CreateFilterString();
            AddInManager.Instance.OutlookFolderManager.ChangeCurrentABFolderView(abMailType, filterString);
        }

        private ABMailType GetABMailType()
        {
            ABMailType abMailType;
            switch (_selectedDocTypeOpt)
            {
                case DocTypeOptions.ActionMail:
                    abMailType = ABMailType.Task;
                    break;
                case DocTypeOptions.ActionDoc:
                    abMailType = ABMailType.Meeting;
                    break;
                // DocTypeOptions.All, and any option not listed above, maps to MTD (all items).
                default:
                    abMailType = ABMailType.MTD;
                    break;
            }
            return abMailType;
        }

        private void CreateAcceptGroupControls()
        {
            IGroup grp = _grpAccept;
            // Accept reuses the group id as its object id, so its resources are "BTN_Accept_…".
            // With no size given it keeps the component's default size, while Forward and Decline
            // are small.
            _btnAccept = CreateButton(grp, GROUP_ID_ACCEPT, CmdType.Accept);
            _btnForward = CreateButton(grp, "Forward", CmdType.Forward, ControlSize.cbsSmall);
            _btnDecline = CreateButton(grp, "Decline", CmdType.Decline, ControlSize.cbsSmall);
        }

        private void CreateActionsGroupControls()
        {
            IGroup grp = _grpActions;
            // Refresh, Respond and Complete use the default size; the remaining action buttons are
            // created small.
            _btnRefresh = CreateButton(grp, "Refresh", CmdType.Refresh);
            _btnRespond = CreateButton(grp, "Respond", CmdType.Respond);
            _btnComplete = CreateButton(grp, "Complete", CmdType.Complete);
            _btnReopen = CreateButton(grp, "Reopen", CmdType.Reopen, ControlSize.cbsSmall);
            _btnCancel = CreateButton(grp, "Cancel", CmdType.Cancel, ControlSize.cbsSmall);
            _btnFreeze = CreateButton(grp, "Freeze", CmdType.Freeze, ControlSize.cbsSmall);
            _btnDelete = CreateButton(grp, "Delete", CmdType.Delete, ControlSize.cbsSmall);
            _btnArchive = CreateButton(grp, "Archive", CmdType.Archive, ControlSize.cbsSmall);
            _btnLabel = CreateButton(grp, "Label", CmdType.Label, ControlSize.cbsSmall);
        }

        private void CreateOptionsGroupControls()
        {
            IGroup grp = _grpOptions;
            // Search is wired to CmdType.OpenSearchWindow, which EnableCommand toggles together
            // with the My Views button.
            _btnSearch = CreateButton(grp, "Search", CmdType.OpenSearchWindow);
            _btnPrint = CreateButton(grp, "Print", CmdType.Print);
        }

        private void CreateToolsGroupControls()
        {
            IGroup grp = _grpTools;
            _btnOpenMyViewsWindow = CreateButton(grp, "OpenMyViewsWindow", CmdType.OpenMyViewsWindow);
            _btnOpenReportWindow = CreateButton(grp, "OpenReportWindow", CmdType.OpenReportWindow);
            _btnOpenTypeWindow = CreateButton(grp, "OpenTypeWindow", CmdType.OpenTypeWindow);

            // When the setting hides recurrent tasks, the button field stays null and
            // EnableCommand skips it.
            if (!SettingsWrapper.UI_HideRecurrentTasks)
                _btnOpenRecurrentTasksWindow = CreateButton(grp, "OpenRecurrentTasksWindow", CmdType.OpenRecurrentTasksWindow);
        }

        private void CreateHelpGroupControls()
        {
            IGroup grp = _grpHelp;
            _btnHelp = CreateButton(grp, "Help", CmdType.Help);
            _btnAbout = CreateButton(grp, "About", CmdType.About);
        }
        #endregion

        #region Create helper methods

        /// <summary>
        /// The label comes from "GRP_{groupId}_Label" and the image from the group image lookup
        /// keyed by the same id.
        /// </summary>
        private IGroup CreateGroup(string groupId)
        {
            IGroup grp = _ribbonTab.AddGroup(groupId, GetResource(OBJ_TYPE_GROUP, groupId, "Label"));
            grp.Image = Images.GetGroupImage(groupId);
            return grp;
        }

        private IButtonGroup CreateButtonGroup(IGroup parent)
        {
            // The button group gets empty properties; it only wraps the controls added to it.
            return parent.Add<IButtonGroup>(new ComponentProperties());
        }

        /// <summary>
        /// The overload chain fills in the defaults: no explicit size, no shortcut key, and
        /// Button_Click as the handler.
        /// </summary>
        private IButton CreateButton(IContainerComponent parent, string objectId, SelraNia.Office.OutlookAddIn.UICommands.CmdType cmdType)
        {
            return CreateButton(parent, objectId, cmdType, null);
        }

        private IButton CreateButton(IContainerComponent parent, string objectId, SelraNia.Office.OutlookAddIn.UICommands.CmdType cmdType, ControlSize? size)
        {
            return CreateButton(parent, objectId, cmdType, size, null);
        }

        private IButton CreateButton(IContainerComponent parent, string objectId, SelraNia.Office.OutlookAddIn.UICommands.CmdType cmdType, ControlSize? size, KeyStroke shortcutKey)
        {
            return CreateButton(parent, objectId, cmdType, size, shortcutKey, Button_Click);
        }

        /// <summary>
        /// Texts come from "BTN_{objectId}_Label/Desc/ScreenTip/SuperTip". Size is applied only
        /// when given, otherwise the component default stays. CommandCode stores the integer value
        /// of cmdType as a string, which InvokeCommand later parses back.
        /// </summary>
        private IButton CreateButton(IContainerComponent parent, string objectId, SelraNia.Office.OutlookAddIn.UICommands.CmdType cmdType, ControlSize? size, KeyStroke shortcutKey, EventHandler<ClickEventArgs> eventHandler)
        {
            ComponentProperties cp = new ComponentProperties()
            {
                Label = GetResource(OBJ_TYPE_BUTTON, objectId, "Label"),
                Image = GetImage(objectId),
                Description = GetResource(OBJ_TYPE_BUTTON, objectId, "Desc"),
                ScreenTip = GetResource(OBJ_TYPE_BUTTON, objectId, "ScreenTip"),
                SuperTip = GetResource(OBJ_TYPE_BUTTON, objectId, "SuperTip"),
                ShortcutKey = shortcutKey
            };
            if (size != null)
            {
                cp.Size = (ControlSize)size;
            }
            IButton btn = parent.Add<IButton>(cp);
            btn.ObjectID = objectId;
            btn.CommandCode = ((int)cmdType).ToString();
            btn.Click += eventHandler;
            return btn;
        }

        /// <summary>
        /// Dropdowns get no CommandCode because they are never dispatched through InvokeCommand;
        /// their SelectionChanged handlers act directly.
        /// </summary>
        private IDropDown CreateDropDown(IGroup parent, string objectId, ControlSize? size)
        {
            return CreateDropDown(parent, objectId, size, null);
        }

        private IDropDown CreateDropDown(IGroup parent, string objectId, ControlSize? size, KeyStroke shortcutKey)
        {
            ComponentProperties cp = new ComponentProperties()
            {
                Label = GetResource(OBJ_TYPE_DROPDOWN, objectId, "Label"),
                Title = GetResource(OBJ_TYPE_DROPDOWN, objectId, "Title"),
                Image = GetImage(objectId),
                Description = GetResource(OBJ_TYPE_DROPDOWN, objectId, "Desc"),
                ScreenTip = GetResource(OBJ_TYPE_DROPDOWN, objectId, "ScreenTip"),
                SuperTip = GetResource(OBJ_TYPE_DROPDOWN, objectId, "SuperTip"),
                ShortcutKey = shortcutKey
            };

            if (size != null)
            {
                cp.Size = (ControlSize)size;
            }

            IDropDown dd = parent.Add<IDropDown>(cp);
            dd.ObjectID = objectId;
            return dd;
        }

        /// <summary>
        /// Creates a split button. A split button is a combination of a normal button and a dropdown button.
        /// </summary>
        /// <param name="parent">Parent container</param>
        /// <param name="objectId">Control ID</param>
        /// <returns>Split button</returns>
        private ISplitButton CreateSplitButton(IContainerComponent parent, string objectId)
        {
            return CreateSplitButton(parent, objectId, null);
        }

        /// <summary>
        /// Creates a split button. A split button is a combination of a normal button and a dropdown button.
        /// </summary>
        /// <param name="parent">Parent container</param>
        /// <param name="objectId">Control ID</param>
        /// <param name="shortcutKey">Shortcut key</param>
        /// <returns>Split button</returns>
        private ISplitButton CreateSplitButton(IContainerComponent parent, string objectId, KeyStroke shortcutKey)
        {
            // Split-button texts use the "SPBTN_" prefix, and the dropdown part takes its label
            // from the "DDLabel" property rather than "Label".
            ComponentProperties cp = new ComponentProperties()
            {
                DropDownLabel = GetResource(OBJ_TYPE_SPBUTTON, objectId, "DDLabel"),
                Title = GetResource(OBJ_TYPE_SPBUTTON, objectId, "Title"),
                Image = GetImage(objectId),
                Description = GetResource(OBJ_TYPE_SPBUTTON, objectId, "Desc"),
                ScreenTip = GetResource(OBJ_TYPE_SPBUTTON, objectId, "ScreenTip"),
                SuperTip = GetResource(OBJ_TYPE_SPBUTTON, objectId, "SuperTip"),
                ShortcutKey = shortcutKey
            };

            ISplitButton spBtn = parent.Add<ISplitButton>(cp);
            spBtn.ObjectID = objectId;
            return spBtn;
        }

        /// <summary>
        /// CommandCode is set so that TypeGallery_SelectionChanged can dispatch through
        /// InvokeCommand. Columns and rows are set only when provided, and the optional items are
        /// added in array order.
        /// </summary>
        private IGallery CreateGallery(IContainerComponent parent, string objectId, CmdType cmdType, int? columns, int? rows, KeyStroke shortcutKey, ListItem[] items)
        {
            ComponentProperties cp = new ComponentProperties()
            {
                Label = GetResource(OBJ_TYPE_GALLERY, objectId, "Label"),
                Title = GetResource(OBJ_TYPE_GALLERY, objectId, "Title"),
                Image = GetImage(objectId),
                Description = GetResource(OBJ_TYPE_GALLERY, objectId, "Desc"),
                ScreenTip = GetResource(OBJ_TYPE_GALLERY, objectId, "ScreenTip"),
                SuperTip = GetResource(OBJ_TYPE_GALLERY, objectId, "SuperTip"),
                ShortcutKey = shortcutKey
            };

            IGallery gallery = parent.Add<IGallery>(cp);
            gallery.ObjectID = objectId;
            gallery.CommandCode = ((int)cmdType).ToString();
            if (columns != null)
            {
                gallery.Columns = (int)columns;
            }
            if (rows != null)
            {
                gallery.Rows = (int)rows;
            }

            if (items != null)
            {
                foreach (ListItem item in items)
                {
                    gallery.Items.Add(item);
                }
            }

            return gallery;
        }

        private Image GetImage(string objectId)
        {
            // Button and gallery images are looked up by object id, the same key used for
            // resources.
            return Images.GetImage(objectId);
        }
        #endregion

        #region Control modifiers

        /// <summary>
        /// Enables or disables a command.
        /// </summary>
        /// <param name="cmd">Command to change</param>
        /// <param name="enabled">Enable or disable?</param>
        public override void EnableCommand(CmdType cmd, bool enabled)
        {
            // Maps a command to at most one control and applies the state after the switch. Two
            // cases instead set shared states directly. Commands with no ribbon control fall to
            // default and change nothing. Any exception is wrapped with the action and command,
            // for example "Error while trying to disable controls. Command: Print".
            IUIComponent control = null;

            try
            {
                switch (cmd)
                {
                    case CmdType.CreateNewItem:
                        control = _btnCreateNewItem;
                        break;
                    case CmdType.CreateNewDoc:
                        control = _btnCreateNewDoc;
                        break;
                    case CmdType.SelectItemType:
                        control = _glrItemTypes;
                        break;
                    case CmdType.SelectDocType:
                        control = _glrDocTypes;
                        break;
                    case CmdType.Refresh:
                        control = _btnRefresh;
                        break;
                    case CmdType.Delete:
                        control = _btnDelete;
                        break;
                    case CmdType.Complete:
                        control = _btnComplete;
                        break;
                    case CmdType.Archive:
                        control = _btnArchive;
                        break;
                    case CmdType.Decline:
                        control = _btnDecline;
                        break;
                    case CmdType.Reopen:
                        control = _btnReopen;
                        break;
                    case CmdType.Cancel:
                        control = _btnCancel;
                        break;
                    case CmdType.Freeze:
                        control = _btnFreeze;
                        break;
                    case CmdType.Forward:
                        control = _btnForward;
                        break;
                    case CmdType.Print:
                        control = _btnPrint;
                        break;
                    case CmdType.Duplicate:
                        control = _btnDuplicate;
                        break;
                    case CmdType.Label:
                        control = _btnLabel;
                        break;
                    case CmdType.Accept:
                        control = _btnAccept;
                        break;
                    case CmdType.Respond:
                        control = _btnRespond;
                        break;
                    case CmdType.OpenReportWindow:
                        control = _btnOpenReportWindow;
                        break;
                    case CmdType.OpenTypeWindow:
                        control = _btnOpenTypeWindow;
                        break;
                    case CmdType.OpenSettingsWindow:
                        control = _btnOpenSettingsWindow;
                        break;
                    case CmdType.OpenRecurrentTasksWindow:
                        control = _btnOpenRecurrentTasksWindow;
                        break;
                    case CmdType.Help:
                        control = _btnHelp;
                        break;
                    case CmdType.About:
                        control = _btnAbout;
                        break;
                    case CmdType.ServerSync:
                        control = _btnServerSync;
                        break;
                    case CmdType.RefreshSchedules:
                        control = _btnRefreshSchedules;
                        break;
                    case CmdType.LaunchDebugger:
                        control = _btnLaunchDebugger;
                        break;
                    // Search and My Views always share one enabled state: either command toggles
                    // both buttons.
                    case CmdType.OpenSearchWindow:
                    case CmdType.OpenMyViewsWindow:
                        _btnSearch.Enabled = enabled;
                        _btnOpenMyViewsWindow.Enabled = enabled;
                        _btnSearch.Invalidate();
                        _btnOpenMyViewsWindow.Invalidate();
                        break;
                    // UseFilters enables or disables all three filter dropdowns together.
                    case CmdType.UseFilters:
                        _ddDocTypeFilter.Enabled = enabled;
                        _ddRelatedToMeFilter.Enabled = enabled;
                        _ddStatusFilter.Enabled = enabled;
                        _ddDocTypeFilter.Invalidate();
                        _ddRelatedToMeFilter.Invalidate();
                        _ddStatusFilter.Invalidate();
                        break;
                    default:
                        break;
                }

                // Null here covers commands without a control and controls never built, such as
                // groups omitted for limited users, a hidden recurrent-tasks button, or backstage
                // buttons when backstage is unsupported. Invalidate makes the ribbon refresh the
                // control's state.
                if (control != null)
                {
                    control.Enabled = enabled;
                    control.Invalidate();
                }
            }
            catch (Exception ex)
            {
                string action = enabled ? "enable" : "disable";
                throw new Exception(String.Format("Error while trying to {0} controls. Command: {1}", action, cmd), ex);
            }
        }

        public override void SetSelectedTypeCaption(DocTypeEnum docType, string value)
        {
            // A null or empty caption falls back to the default type name for the doc type, and
            // the button label is then formatted from it.
            if (String.IsNullOrEmpty(value))
            {
                value = GetDefaultTypeName(docType);
            }
            IButton createButton = GetCreateButton(docType);
            SetCreateItemButtonLabel(createButton, value);
        }

        public override void AddTypeEntry(long userID, long templateID, string templateName, DocTypeEnum docType)
        {
            // Meeting entries go to the doc gallery and all other types to the item gallery; the
            // new entry is tagged with templateID so UpdateTypeName can find it.
            IGallery gallery = GetTypeGallery(docType);
            Image img = GetTypeImage(docType);

            AddTypeItem(templateID, templateName, gallery, img);
            gallery.Invalidate();
        }

        public override void UpdateTypeName(long userID, long templateID, string templateName, DocTypeEnum docType)
        {
            IGallery gallery = GetTypeGallery(docType);
            // Finds the entry whose Tag equals the template id assigned by AddTypeItem and renames
            // it.
            gallery.FindItemByTag(templateID).Label = templateName;
            gallery.Invalidate();
        }

        public override void PopulateTypeList(long userId, ref CEntityList itemTypeList, ref CEntityList docTypeList, long selectedItemType, long selectedDocType, bool allowNonTypeItems)
        {
            // Item types fill the item gallery as Task and doc types fill the doc gallery as
            // Meeting. The lists are passed by ref so a null list loaded from favourites is handed
            // back to the caller.
            PopulateTypeList(userId, ref itemTypeList, _btnCreateNewItem, _glrItemTypes, DocTypeEnum.Task, selectedItemType, allowNonTypeItems);
            PopulateTypeList(userId, ref docTypeList, _btnCreateNewDoc, _glrDocTypes, DocTypeEnum.Meeting, selectedDocType, allowNonTypeItems);
        }

        private void CreateTypeWindowGalleryButton(ref IButton btnVar, IGallery glr)
        {
            // The gallery button reuses the OpenTypeWindow resources and image, with an ellipsis
            // appended to the label. Its ObjectID and CommandCode equal the Tools button's, so
            // both dispatch the same command through Button_Click.
            ComponentProperties cp = new ComponentProperties()
            {
                Label = GetResource(OBJ_TYPE_BUTTON, CmdType.OpenTypeWindow.ToString(), "Label") + Consts.ELLIPSYS,
                Image = GetImage(CmdType.OpenTypeWindow.ToString()),
                Description = GetResource(OBJ_TYPE_BUTTON, CmdType.OpenTypeWindow.ToString(), "Desc"),
                ScreenTip = GetResource(OBJ_TYPE_BUTTON, CmdType.OpenTypeWindow.ToString(), "ScreenTip"),
                SuperTip = GetResource(OBJ_TYPE_BUTTON, CmdType.OpenTypeWindow.ToString(), "SuperTip"),
                ShortcutKey = null
            };
            btnVar = glr.AddButton(cp);
            btnVar.ObjectID = CmdType.OpenTypeWindow.ToString();
            btnVar.CommandCode = ((int)CmdType.OpenTypeWindow).ToString();
            btnVar.Click += Button_Click;
        }

        public override void PopulateRelationFilter(string userName)
        {
            // Rebuilds the list on every call, appending the user name to the From, To and CC
            // labels. Example: the From resource text, a space, and then the user name. The
            // persisted index is restored the same way as for the other filters.
            _ddRelatedToMeFilter.Items.Clear();
            ListItem[] items = new ListItem[] {
                CreateListItem("RelToMeFilterAll", "All", RelationOptions.All,
                    SelraNia.Shared.Resources.Enums.StatusSummeryEnum.ResourceManager.GetString(SelraNia.Common.Types.StatusSummeryEnum.All.ToString()), "", ""),
                CreateListItem("RelToMeFilterFrom", "From", RelationOptions.From,
                    SelraNia.Shared.Resources.Enums.SearchWhereUserInEnum.ResourceManager.GetString(SelraNia.Common.Types.SearchWhereUserInEnum.Task_From.ToString())+" "+userName, "", ""),
                CreateListItem("RelToMeFilterTo", "To", RelationOptions.To,
                    SelraNia.Shared.Resources.Enums.SearchWhereUserInEnum.ResourceManager.GetString(SelraNia.Common.Types.SearchWhereUserInEnum.Task_To.ToString()) + " " + userName, "", ""),
                CreateListItem("RelToMeFilterCC", "CC", RelationOptions.CC,
                    SelraNia.Shared.Resources.Enums.SearchWhereUserInEnum.ResourceManager.GetString(SelraNia.Common.Types.SearchWhereUserInEnum.Task_Cc.ToString()) + " " + userName, "", "")
            };

            foreach (ListItem item in items)
            {
                _ddRelatedToMeFilter.Items.Add(item);
            }

            int selectedItem;
            GetDefaultFilter(FilterEnum.RelatedToMe, items, out selectedItem);
            _ddRelatedToMeFilter.SelectedItemID = items[selectedItem].ID;
            _ddRelatedToMeFilter.Invalidate();
        }

        /// <summary>
        /// Removes the command bar.
        /// </summary>
        public override void RemoveCommandBar()
        {
            // Not needed for Ribbon.
        }

        /// <summary>
        /// Applies the view filter(s).
        /// </summary>
        public override void ApplyViewFilter()
        {
        }

        /// <summary>
        /// Enables or disables all buttons.
        /// </summary>
        /// <param name="enabled">Enable or disable all?</param>
        /// <param name="ignoreExceptions">Ignore exceptions?</param>
        /// <exception>Throws generic exceptions on any error.</exception>
        public override void EnableAllButtons(bool enabled, bool ignoreExceptions)
        {
            // Walks every CmdType value but skips Search and My Views, so those two keep their
            // state. When ignoreExceptions is true, a failing command is logged as a warning and
            // the loop continues. Otherwise the first failure is rethrown, and commands handled
            // earlier keep their new state.
            foreach (CmdType cmdType in Enum.GetValues(typeof(CmdType)))
            {
                try
                {
                    switch (cmdType)
                    {
                        case CmdType.OpenSearchWindow:
                        case CmdType.OpenMyViewsWindow:
                            break;
                        default:
                            EnableCommand(cmdType, enabled);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    if (ignoreExceptions)
                    {
                        Log.ClientLog.Warn(ex.Message, ex);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the standard command bar visibility.
        /// </summary>
        /// <param name="visible">If true, the command bar will be visible.</param>
        public override void SetStandardCommandBarVisibility(bool visible)
        {
            // Not important for Ribbon.
        }

        /// <summary>
        /// Gets the Ribbon UI extension's XML.
        /// </summary>
        /// <returns>Ribbon UI extension's XML.</returns>
        public override string GetXml()
        {
            return _ribbonUIExt.GetXml();
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// Disposes of the ribbon command manager.
        /// </summary>
        public override void Dispose()
        {
            // There is no COM object to release.
        }
        #endregion

        #region Ribbon operations

        /// <summary>
        /// Activates the command bar.
        /// </summary>
        /// <param name="exp">Outlook explorer window for which to activate the command bar.</param>
        public override void ActivateCommandBar(Managers.OutlookExplorer exp)
        {
            // Activation is skipped while the inherited _disposing flag is set.
            if (_disposing)
            {
                return;
            }

            // The tab can be activated only after the host has requested the ribbon XML. Otherwise
            // a warning is logged with a constructed exception, which is not thrown.
            if (AddInManager.RibbonXmlRequested)
            {
                _ribbonTab.Activate();
            }
            else
            {
                Exception ex = new Exception("Ribbon XML was not requested by the host application.");
                Log.ClientLog.Warn("Cannot activate the SelraNia ribbon tab", ex);
            }
        }

        /// <summary>
        /// On a folder switch the current view is rebuilt from the stored filter selections;
        /// nothing is written to local storage.
        /// </summary>
        public override void HandleABFolderSwitch(Managers.OutlookExplorer exp)
        {
            if (_disposing)
            {
                return;
            }

            ApplyFilter(exp);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Must be called before PopulateTypeList, which records the selected type through this
        /// explorer.
        /// </summary>
        public void SetExplorer(Managers.OutlookExplorer explorer)
        {
            this.explorer = explorer;
        }

        /// <summary>
        /// Returns a resource from the resource file.
        /// </summary>
        /// <param name="objectType">Object type</param>
        /// <param name="objectId">Object ID</param>
        /// <param name="propertyName">Property name</param>
        /// <returns>Resource from the resource file</returns>
        private static string GetResource(string objectType, string objectId, string propertyName)
        {
            // Example key: "BTN_Refresh_Label". ResourceManager.GetString returns null when the
            // key is missing, and that null passes straight to the control property.
            string resourceId = String.Format("{0}_{1}_{2}", objectType, objectId, propertyName);
            string resourceValue = null;
            resourceValue = UIResx.ResourceManager.GetString(resourceId);

            return resourceValue;
        }

        private static void TruncateString(ref string s, int maxLength)
        {
            // A string longer than maxLength keeps maxLength - 2 characters plus the ellipsis.
            // Example: maxLength 10 turns "ABCDEFGHIJKL" into "ABCDEFGH" followed by the ellipsis.
            // The caller checks for null first.
            if (s.Length > maxLength)
            {
                s = s.Substring(0, maxLength - 2) + Consts.ELLIPSYS;
            }
        }

        private void UpdateCreateItemButtonLabel(long userId, IButton button, ref CEntityList typeList, DocTypeEnum docType, string defaultTypeName, bool allowNonTypeItems)
        {
            // The label text depends on the remembered selection. With no type (id 0) and non-type
            // items disallowed, it uses the first listed type, or stays empty for an empty list.
            // With no type but non-type items allowed, it uses the default name. Otherwise it uses
            // the name from the current list, falling back to the remembered name when the type is
            // no longer listed.
            SelectedType selectedType = this.SelectedTypeMemory.Get(userId, docType);
            string typeName = String.Empty;

            if (selectedType.TypeID == 0 && !allowNonTypeItems)
            {
                if (typeList.List.Count > 0)
                {
                    typeName = typeList.List[0].Name;
                }
            }
            else if (selectedType.TypeID == 0)
            {
                typeName = defaultTypeName;
            }
            else
            {
                CEntityList.ListRow typeListRow = null;
                if (typeList != null)
                {
                    typeListRow = typeList.List.FindByEntityID(selectedType.TypeID);
                }
                if (typeListRow != null)
                {
                    typeName = typeListRow.Name;
                }
                else
                {
                    typeName = selectedType.TypeName;
                }
            }

            if (typeName != null)
            {
                TruncateString(ref typeName, Consts.MAX_TEMPLATE_DISPLAY_NAME);
            }

            SetCreateItemButtonLabel(button, typeName);
        }

        private void SetCreateItemButtonLabel(IButton btn, string typeName)
        {
            // The type name fills the placeholder of the localized MiscResx.NewTypeFormat pattern.
            btn.Label = String.Format(MiscResx.NewTypeFormat, typeName);
        }

        private void PopulateTypeList(long userId, ref CEntityList typeList, IButton button, IGallery gallery, DocTypeEnum docType, long selectedTypeId, bool allowNonTypeItems)
        {
            // The gallery is cleared first, so repeated calls rebuild it rather than append. A
            // placeholder entry with id 0 and the default name comes first when non-type items are
            // allowed.
            gallery.Items.Clear();

            string defaultTypeName = GetDefaultTypeName(docType);
            Image img = GetTypeImage(docType);

            if (allowNonTypeItems)
            {
                AddTypeItem(0, defaultTypeName, gallery, img);
            }

            if (typeList == null)
            {
                // A null list is replaced by the user's favourite templates for this doc type, and
                // the caller receives it through the ref parameter.
                typeList = SelraNia.Client.API.ABClientAPI.TemplateManager.GetFavoriteTemplatesFromSettings(userId, docType);
            }

            try
            {
                // The explorer's selected type is set in priority order: the requested id if it is
                // listed, then the id-0 default if allowed, then the first listed type. Any
                // failure is only logged, and population continues.
                CEntityList.ListRow selectedTypeListRow = typeList.List.FindByEntityID(selectedTypeId);
                if (selectedTypeListRow != null)
                {
                    // A found type replaces defaultTypeName, and that replaced name is what
                    // UpdateCreateItemButtonLabel receives below.
                    defaultTypeName = selectedTypeListRow.Name;

                    explorer.SetSelectedType(userId, docType, selectedTypeId, defaultTypeName);
                }
                else if (allowNonTypeItems)
                {
                    explorer.SetSelectedType(userId, docType, 0, defaultTypeName);
                }
                else if (typeList.List.Count > 0)
                {
                    explorer.SetSelectedType(userId, docType, typeList.List[0].EntityID, typeList.List[0].Name);
                }
            }
            catch (Exception ex)
            {
                Log.GetLog().Warn("Failed to select default type.", ex);
            }

            UpdateCreateItemButtonLabel(userId, button, ref typeList, docType, defaultTypeName, allowNonTypeItems);

            if (typeList != null)
            {
                // Gallery entries follow the row order of the view from CreateTypeView, each
                // tagged with its entity id and labelled with its name.
                DataView dv = CreateTypeView(typeList);
                foreach (DataRowView rowView in dv)
                {
                    AddTypeItem((long)rowView[typeList.List.EntityIDColumn.ColumnName], (string)rowView[typeList.List.NameColumn.ColumnName], gallery, img);
                }
            }

            // Both controls are invalidated so the ribbon refreshes the new label and items.
            button.Invalidate();
            gallery.Invalidate();
        }

        private ListItem AddTypeItem(long typeId, string typeName, IListControl listCtrl, Image img)
        {
            // The Tag is the boxed long id that TypeGallery_SelectionChanged and UpdateTypeName
            // read back; no item ID is set.
            ListItem item = new ListItem()
            {
                Label = typeName,
                Tag = typeId,
                Image = img
            };
            listCtrl.Items.Add(item);

            return item;
        }

        private IGallery GetTypeGallery(DocTypeEnum docType)
        {
            IGallery gallery = _glrItemTypes;

            // Every type other than Meeting, Task included, maps to the item gallery.
            if (docType == DocTypeEnum.Meeting)
            {
                gallery = _glrDocTypes;
            }

            return gallery;
        }

        private IButton GetCreateButton(DocTypeEnum docType)
        {
            IButton button = _btnCreateNewItem;

            // Every type other than Meeting maps to the new-item button.
            if (docType == DocTypeEnum.Meeting)
            {
                button = _btnCreateNewDoc;
            }
            return button;
        }

        private Image GetTypeImage(DocTypeEnum docType)
        {
            // Meeting entries use the QuickDoc image, and every other type uses the ActionMail
            // image.
            if (docType == DocTypeEnum.Meeting)
            {
                return OutlookRibbon.QuickDoc16;
            }
            return OutlookRibbon.ActionMail16;
        }

        private void Button_Click(object sender, ClickEventArgs e)
        {
            // The sender is cast to the shared component interface, so ribbon buttons and
            // backstage buttons both work here.
            ICommandBarComponent component = (ICommandBarComponent)sender;
            InvokeCommand(component, e.ControlInfo);
        }

        private void CreateButton_Click(object sender, ClickEventArgs e)
        {
            // Create buttons take a separate path so that the type to create is resolved before
            // dispatch.
            IButton button = (IButton)sender;
            InvokeCreateCommand(button, e.ControlInfo);
        }

        private void TypeGallery_SelectionChanged(object sender, ListControlEventArgs e)
        {
            IGallery gallery = (IGallery)sender;
            // The gallery selection is reset, so the choice lives in the explorer's selected type
            // rather than in the gallery.
            gallery.SelectedItemID = null;
            long typeId = (long)e.SelectedItem.Tag;
            string typeName = e.SelectedItem.Label;

            var exp = GetExplorer(e.ControlInfo);
            // The gallery's object id decides whether the choice is stored as Task or Meeting for
            // the explorer's current user. The command then runs with saveType true.
            exp.SetSelectedType(exp.CurrentSelraNiaUserID, GetDocTypeByGallertyObjId(gallery.ObjectID), typeId, typeName);

            InvokeCommand(gallery, e.ControlInfo, typeId, typeName, true);
        }

        private DocTypeEnum GetDocTypeByGallertyObjId(string galleryObjId)
        {
            DocTypeEnum docType;
            // Only the two known gallery ids are mapped; any other id throws
            // ArgumentOutOfRangeException.
            if (galleryObjId == OBJ_ID_GLR_ITEM_TYPES)
            {
                docType = DocTypeEnum.Task;
            }
            else if (galleryObjId == OBJ_ID_GLR_DOC_TYPES)
            {
                docType = DocTypeEnum.Meeting;
            }
            else
            {
                throw new ArgumentOutOfRangeException("galleryObjId");
            }

            return docType;
        }

        /// <summary>
        /// Invokes a command.
        /// </summary>
        /// <param name="component">Command bar component</param>
        /// <param name="controlInfo">Control info</param>
        private void InvokeCommand(ICommandBarComponent component, IControlInfo controlInfo)
        {
            // Ordinary buttons dispatch with type id 0, no type name and saveType false.
            InvokeCommand(component, controlInfo, 0L, null, false);
        }

        private void InvokeCreateCommand(ICommandBarComponent component, IControlInfo controlInfo)
        {
            // Only the two create-button ids produce a doc type; any other component falls through
            // to an empty SelectedType.
            DocTypeEnum? docType = null;

            if (component.ObjectID == OBJ_ID_BTN_NEW_ITEM)
            {
                docType = DocTypeEnum.Task;
            }
            else if (component.ObjectID == OBJ_ID_BTN_NEW_DOC)
            {
                docType = DocTypeEnum.Meeting;
            }

            long userId = GetExplorer(controlInfo).CurrentSelraNiaUserID;

            SelectedType selectedType = null;
            if (docType != null)
            {
                // AllowNonTypeItems comes from the current user's settings. When the remembered
                // type id is 0 and non-type items are not allowed, the first favourite template
                // supplies the id and name, if the favourites list has any entries.
                bool allowNonTypeItems = ((IClientAPI)AddInManager.Instance.Proxy).DelegateAgentAPI.GetUserSettings(userId, false).AllowNonTypeItems;

                selectedType = _selectedTypeMemory.Get(userId, (DocTypeEnum)docType);
                if (selectedType.TypeID == 0 && !allowNonTypeItems)
                {
                    CEntityList favoriteTemplates = SelraNia.Client.API.ABClientAPI.TemplateManager.GetFavoriteTemplatesFromSettings(userId, (DocTypeEnum)docType);
                    if (favoriteTemplates.List.Count > 0)
                    {
                        selectedType.TypeID = favoriteTemplates.List[0].EntityID;
                        selectedType.TypeName = favoriteTemplates.List[0].Name;
                    }
                }
            }

            if (selectedType == null)
            {
                selectedType = new SelectedType();
            }

            // saveType is false here: the type comes from memory or favourites, not from a new
            // gallery choice.
            InvokeCommand(component, controlInfo, selectedType.TypeID, selectedType.TypeName, false);
        }

        private void InvokeCommand(ICommandBarComponent component, IControlInfo controlInfo, long typeId, string typeName, bool saveType)
        {
            // The component and the control context are validated first, and then the command
            // code, whose absence is reported together with the object id.
            if (component == null)
            {
                throw new ArgumentNullException("component");
            }

            if (controlInfo == null)
            {
                throw new ArgumentNullException("controlInfo");
            }

            if (component.CommandCode == null)
            {
                throw new Exception(String.Format("CommandCode must not be null. ObjectID: '{0}'", component.ObjectID));
            }

            // The stored integer string is parsed back into CmdType; for example, a code set from
            // CmdType.Print returns Print. A non-numeric code makes Int32.Parse throw.
            CmdType cmdType = (CmdType)Int32.Parse(component.CommandCode);
            Managers.OutlookExplorer exp = GetExplorer(controlInfo);
            // The inherited InvokeCommand receives the command, the type details and the explorer
            // wrapper that owns the clicked control.
            InvokeCommand(cmdType, typeId, typeName, saveType, exp);
        }                

        private static Managers.OutlookExplorer GetExplorer(IControlInfo controlInfo)
        {
            if (controlInfo == null)
            {
                throw new ArgumentNullException("controlInfo");
            }

            // Only an Outlook Explorer context is accepted. Any other context, or an explorer with
            // no managed wrapper, ends in the "Could not get active explorer." exception.
            outlook.Explorer explorer = controlInfo.Context as outlook.Explorer;

            Managers.OutlookExplorer exp = null;

            if (explorer != null)
            {
                exp = AddInManager.Instance.ExplorerManager.FindByCoreObject(explorer);
            }

            if (exp == null)
            {
                throw new Exception("Could not get active explorer.");
            }

            return exp;
        }
        #endregion
    }
}
