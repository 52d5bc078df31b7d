/*
 * Builds and tracks the add-in's Office command-bar buttons and template popups for one Outlook
 * explorer, and turns their clicks into CommandInvoked events. Each button's Tag holds a command
 * number plus a per-command counter; click handlers parse it back into a CmdType, wrap it in
 * CommandEventArgs, raise the event and then ask the explorer to refresh for its selection. The
 * template popups are rebuilt per user from a template list or the favourites in settings. The
 * chosen template is written back through the explorer and read from SelectedTypeMemory. Every
 * popup and button kept in the fields is released when unmanaged resources are freed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SelraNia.Client.API;
using SelraNia.Client.Common.Unmanaged;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Office.OutlookAddIn.Helpers;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UICommands;
using stdole;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace SelraNia.Office.OutlookAddIn.UI
{
    using Office = Microsoft.Office.Core;

    /// <summary>
    /// General class for handling the UI type tasks.
    /// </summary>
    internal partial class OutlookGUIControl : UnmanagedResourceHandler
    {
        /// <summary>
        /// Static, so the per-command counter is shared by every instance: the first tag for a
        /// command gets index 0, later ones 1, 2 and so on.
        /// </summary>
        private static readonly Dictionary<int, int> _tagIndexes = new Dictionary<int, int>();
        /// <summary>
        /// Positions in ControlsOnGUI where the template popups are deleted and re-added; the menu
        /// uses 1 and 2, the shortcut bar 2 and 4.
        /// </summary>
        private const int templatePopupShortcutIndexActionItem = 2;
        private const int templatePopupShortcutIndexDocument = 4;
        private const int templatePopupMenuIndexActionItem = 1;
        private const int templatePopupMenuIndexDocument = 2;
        protected readonly OutlookExplorer _explorer;
        protected Office.CommandBarPopup _popItemTypes;
        protected Office.CommandBarPopup _popDocTypes;
        protected Office.CommandBarPopup _popItemTypeMenu;
        protected Office.CommandBarPopup _popDocTypeMenu;
        protected static bool _releasedStaticResources = false;
        /// <summary>
        /// Default type IDs saved by the public RepopulateTemplateSelectionListForUser and read by
        /// the private overload to pick the initial selection for tasks and for other document
        /// types.
        /// </summary>
        private long?    _selectedItemType = null;
        private long?    _selectedDocType = null;
        /// <summary>
        /// Maps each template popup to its buttons keyed by template ID; it is cleared on every
        /// rebuild, so it only holds the most recently built popup.
        /// </summary>
        private readonly Dictionary<Office.CommandBarPopup, Dictionary<long, Office.CommandBarButton>> _typeButtonList = new Dictionary<Office.CommandBarPopup, Dictionary<long, Office.CommandBarButton>>();
        /// <summary>
        /// Keeps every button map ever created, including those dropped from _typeButtonList, so
        /// ReleaseUnmanagedResources can still reach their buttons.
        /// </summary>
        private readonly List<Dictionary<long, Office.CommandBarButton>> _buttonList = new List<Dictionary<long, Office.CommandBarButton>>();

        public enum ShortCuts
        {
            SelraNiaMenu = 0,
            SelraNiaShortCutBar = 1
        };


        internal OutlookGUIControl(OutlookExplorer explorer)
        {
            _explorer = explorer;
        }

        public event EventHandler<CommandEventArgs> CommandInvoked;

        /// <summary>
        /// The event is raised, and the explorer's SelectionChange called afterwards, only when
        /// someone has subscribed; with no subscribers neither happens.
        /// </summary>
        protected void OnCommandInvoked(CommandEventArgs args)
        {
            if (CommandInvoked != null)
            {
                CommandInvoked.Invoke(this, args);
                _explorer.SelectionChange();
            }
        }

        /// <summary>
        /// In this class these three getters return fixed values and their setters do nothing.
        /// </summary>
        internal virtual bool Visible
        {
            get { return false; }
            set { }
        }

        internal virtual bool EnableButtons
        {
            get { return true; }
            set { }
        }

        internal virtual bool EnableAllButtons
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// Each Can* flag below is a plain stored value, false until set, and is virtual so
        /// subclasses may change it.
        /// </summary>
        private bool m_canCreateNew = false;
        internal virtual bool CanCreateNew
        {
            set { m_canCreateNew = value; }
            get { return m_canCreateNew; }
        }

        private bool m_canCreateNewAD = false;
        internal virtual bool CanCreateNewAD
        {
            set { m_canCreateNewAD = value; }
            get { return m_canCreateNewAD; }
        }

        private bool canRefresh = false;
        internal virtual bool CanRefresh
        {
            set { canRefresh = value; }
            get { return canRefresh; }
        }

        private bool canOpenTypesManager = false;
        internal virtual bool CanOpenTypesManager
        {
            set { canOpenTypesManager = value; }
            get { return canOpenTypesManager; }
        }

        private bool canOpenSearchesManager = false;
        internal virtual bool CanOpenSearchesManager
        {
            set { canOpenSearchesManager = value; }
            get { return canOpenSearchesManager; }
        }

        private bool canOpenReportsManager = false;
        internal virtual bool CanOpenReportsManager
        {
            set { canOpenReportsManager = value; }
            get { return canOpenReportsManager; }
        }

        private bool canOpenRecurrentTaskWindow = false;
        internal virtual bool CanOpenRecurrentTaskWindow
        {
            set { canOpenRecurrentTaskWindow = value; }
            get { return canOpenRecurrentTaskWindow; }
        }

        private bool canOpenOptionsManager = false;
        internal virtual bool CanOpenOptionsManager
        {
            set { canOpenOptionsManager = value; }
            get { return canOpenOptionsManager; }
        }

        private bool canTypesDropDown = false;
        internal virtual bool CanTypesDropDown
        {
            set { canTypesDropDown = value; }
            get { return canTypesDropDown; }
        }

        private bool canDocTypesDropDown = false;
        internal virtual bool CanDocTypesDropDown
        {
            set { canDocTypesDropDown = value; }
            get { return canDocTypesDropDown; }
        }

        private bool canOpenServerSync = false;
        internal virtual bool CanOpenServerSync
        {
            set { canOpenServerSync = value; }
            get { return canOpenServerSync; }
        }

        private bool canOpenHelp = false;
        internal virtual bool CanOpenHelp
        {
            set { canOpenHelp = value; }
            get { return canOpenHelp; }
        }

        private bool canOpenAbout = false;
        internal virtual bool CanOpenAbout
        {
            set { canOpenAbout = value; }
            get { return canOpenAbout; }
        }

        /// <summary>
        /// Click handler for command buttons: the tag gives the CmdType, and after subscribers run,
        /// args.Cancel is copied to CancelDefault so they can suppress Office's default action.
        /// Buttons whose tag does not parse are ignored; exceptions, including one from a null Tag,
        /// are logged.
        /// </summary>
        protected void CommandEventHandler(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                CmdType? cmdType = ParseTag(Ctrl.Tag);

                if (cmdType != null)
                {
                    CommandEventArgs args = new CommandEventArgs(_explorer, cmdType.Value);

                    OnCommandInvoked(args);
                    CancelDefault = args.Cancel;
                }
            }
            catch (Exception exc)
            {
                HandleUIException(exc);
            }
        }

        /// <summary>
        /// The create handlers fix the document type, this one Meeting and the next Task, and log
        /// exceptions instead of letting them reach Office.
        /// </summary>
        protected void CreateDocEventHandler(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                CreateCommandEventHandler(Ctrl, ref CancelDefault, DocTypeEnum.Meeting);
            }
            catch (Exception exc)
            {
                HandleUIException(exc);
            }
        }

        protected void CreateTaskEventHandler(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                CreateCommandEventHandler(Ctrl, ref CancelDefault, DocTypeEnum.Task);
            }
            catch (Exception exc)
            {
                HandleUIException(exc);
            }
        }

        /// <summary>
        /// Has no try/catch of its own; exceptions from parsing the tag or Parameter reach the
        /// calling handler's catch.
        /// </summary>
        protected void CreateCommandEventHandler(Office.CommandBarButton Ctrl, ref bool CancelDefault, DocTypeEnum docType)
        {
            CmdType? cmdType = ParseTag(Ctrl.Tag);

            if (cmdType != null)
            {
                long typeId;
                string typeName;
                bool forceTypeId;

                // An empty Parameter means a generic create button: the type comes from the user's
                // remembered selection and forceTypeId is false. With nothing remembered, Get
                // supplies TypeID 0 and a null name.
                if (String.IsNullOrEmpty(Ctrl.Parameter))
                {
                    var sel = GetSelectedType(_explorer.CurrentSelraNiaUserID, docType);

                    typeId = sel.TypeID;

                    if (docType == DocTypeEnum.Task)
                    {  // 'ActionItem'
                        typeName = sel.TypeName;
                        forceTypeId = false;
                    }
                    else
                    {   // Any other DocType
                        typeName = sel.TypeName;
                        forceTypeId = false;
                    }
                }
                else
                {
                    // A template button carries its ID in Parameter: "42" gives typeId 42, the
                    // button caption as the name and forceTypeId true. A non-numeric Parameter
                    // makes int.Parse throw.
                    typeId = int.Parse(Ctrl.Parameter);
                    typeName = Ctrl.Caption;
                    forceTypeId = true;
                }

                CommandEventArgs args = new CommandEventArgs(_explorer, cmdType.Value, typeId, typeName, forceTypeId);

                OnCommandInvoked(args);
                CancelDefault = args.Cancel;
            }
        }

        /// <summary>
        /// Returns the item only when InsideABFolder is true and exactly one item is selected;
        /// Outlook selection indexes start at 1, and 'as' yields null when that item is not a
        /// MailItem.
        /// </summary>
        protected Outlook.MailItem getSelectedMailItem()
        {
            if (_explorer.InsideABFolder && _explorer.Selection.Count == 1)
            {
                return _explorer.Selection[1] as Outlook.MailItem;
            }

            return null;
        }


        /// <summary>
        /// Same single-selection rule as getSelectedMailItem, returning 0 instead of an ID
        /// otherwise.
        /// </summary>
        protected long getSelectedMailItemSelraNiaID()
        {
            if (_explorer.InsideABFolder && _explorer.Selection.Count == 1)
            {
                return MailItemManipulator.Instance.GetMAPIPropertyEntityID(_explorer.Selection[1] as Outlook.MailItem);
            }

            return 0;
        }

        protected long getSelectedMailItemSelraNiaID(Outlook.MailItem mailItem)
        {
            return MailItemManipulator.Instance.GetMAPIPropertyEntityID(mailItem);
        }

        /// <summary>
        /// Both overloads add a temporary button, which Office does not keep after the host closes,
        /// then set its caption, style, tag and Click handler.
        /// </summary>
        internal Office.CommandBarButton createButton(Office.CommandBarPopup parent,
                                                string caption, bool showText,
                                                CmdType cmdType,
                                                Office._CommandBarButtonEvents_ClickEventHandler eventHandler)
        {
            Office.CommandBarButton btn = (Office.CommandBarButton)parent.Controls.Add(Type: Office.MsoControlType.msoControlButton, Temporary: true);

            CreateButtonCommon(ref btn, caption, showText, cmdType, eventHandler);
            return btn;
        }

        internal Office.CommandBarButton createButton(Office.CommandBar parent,
                                      string caption, bool showText,
                                      CmdType cmdType,
                                      Office._CommandBarButtonEvents_ClickEventHandler eventHandler)
        {
            Office.CommandBarButton btn = (Office.CommandBarButton)parent.Controls.Add(Type: Office.MsoControlType.msoControlButton, Temporary: true);

            CreateButtonCommon(ref btn, caption, showText, cmdType, eventHandler);
            return btn;
        }

        private void CreateButtonCommon(ref Office.CommandBarButton btn, string caption, bool showText,
                                      CmdType cmdType,
                                      Office._CommandBarButtonEvents_ClickEventHandler eventHandler)
        {
            ConfigButtonCommon(ref btn, caption, showText, cmdType);
            btn.Click += eventHandler;
        }

        internal void SetButtonImage(ref Office.CommandBarButton btn, int faceID)
        {
            btn.FaceId = faceID;
        }

        /// <summary>
        /// Any failure converting either image leaves the button showing its caption only; the mask
        /// is optional.
        /// </summary>
        internal void SetButtonImage(ref Office.CommandBarButton btn, Image image, Image mask)
        {

            try
            {
                btn.Picture = ImageToPictureConverter.Convert(image);

                if (mask != null)
                    btn.Mask = ImageToPictureConverter.Convert(mask);

            }
            catch
            {
                btn.Style = Office.MsoButtonStyle.msoButtonCaption;
            }
        }

        /// <summary>
        /// The tag must be unique per button: Office raises Click for every control that shares a
        /// Tag, so repeated tags would send one click to several handlers.
        /// </summary>
        private void ConfigButtonCommon(ref Office.CommandBarButton button,
                                         string caption, bool showText,
                                         CmdType cmdType)
        {
            button.Caption = caption;
            button.Style = showText ? Microsoft.Office.Core.MsoButtonStyle.msoButtonIconAndCaption : Microsoft.Office.Core.MsoButtonStyle.msoButtonIcon;
            button.Visible = true;
            button.Tag = CreateTag(cmdType);
        }

        /// <summary>
        /// Returns null instead of throwing when no command bar has that name or the active
        /// explorer cannot be reached.
        /// </summary>
        public Office.CommandBar GetShortcutBarByName(string name)
        {
            try
            {
                Office.CommandBar bar = AddInManager.Instance.OutlookApplication.ActiveExplorer().CommandBars[name];

                return bar;
            }
            catch
            {
                return null;
            }
        }

        protected long CurrUserID
        {
            get
            {
                return _explorer.CurrentSelraNiaUserID;
            }
        }

        /// <summary>
        /// Example: for a command whose value is 5, the first call returns "5_0" and the next
        /// "5_1". ParseTag only reads the part before the underscore, so the counter never changes
        /// which command runs.
        /// </summary>
        protected string CreateTag(CmdType cmdType)
        {
            int intCmdType = (int)cmdType;
            int currentIndex;

            if (!_tagIndexes.ContainsKey(intCmdType))
            {
                _tagIndexes.Add(intCmdType, 0);
                currentIndex = 0;
            }
            else
            {
                currentIndex = ++_tagIndexes[intCmdType];
            }

            return String.Format("{0}_{1}", intCmdType, currentIndex);
        }

        /// <summary>
        /// Returns null unless the tag splits into exactly two parts with a whole number first:
        /// "5_1" gives command 5, but "5" or "5_1_2" give null. The number is cast without checking
        /// that CmdType defines it.
        /// </summary>
        protected static CmdType? ParseTag(string tag)
        {
            string[] items = tag.Split('_');

            if (items.Length != 2)
            {
                return null;
            }

            int value;

            if (!int.TryParse(items[0], out value))
            {
                return null;
            }

            return (CmdType)value;
        }

        protected void HandleUIException(Exception ex)
        {
            Log.ClientLog.Error(ex.Message, ex);
        }

        #region Template selection.

        /// <summary>
        /// Only Task and Meeting have captions; any other document type changes nothing.
        /// </summary>
        internal void SetSelectedTemplateCaption(DocTypeEnum docType, string value)
        {
            try
            {
                if (docType == DocTypeEnum.Task)
                {
                    SelectedTemplateCaptionActionItem = value;
                }
                else if (docType == DocTypeEnum.Meeting)
                {
                    SelectedTemplateCaptionDocument = value;
                }
            }
            catch(Exception exc)
            {
                // COM-related failures are logged and counted instead of thrown; any other
                // exception is rethrown after the finally block runs.
                if(AddInManager.IsComRelatedException(exc))
                {
                    Log.ClientLog.Error("Error (COMException) occured on 'SetSelectedTypeCaption'", exc);
                    AddInManager.Instance.IncreaseComExceptionCounter(); 
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // Runs whether the caption was set, the COM error swallowed or another exception
                // rethrown.
                MailItemManipulator.Instance.AddOpenRpcConnection();
            }  
        }

        /// <summary>
        /// Both caption properties work on the shortcut-bar popups, not the menu ones. They return
        /// an empty string, or ignore the value, until the popup exists.
        /// </summary>
        internal string SelectedTemplateCaptionActionItem
        {
            get { return _popItemTypes != null ? _popItemTypes.Caption : String.Empty; }
            set
            {
                if (_popItemTypes != null)
                {
                    _popItemTypes.Caption = value;
                }
            }
        }

        internal string SelectedTemplateCaptionDocument
        {
            get { return _popDocTypes != null ? _popDocTypes.Caption : String.Empty; }
            set
            {
                if (_popDocTypes != null)
                {
                    _popDocTypes.Caption = value;
                }
            }
        }

        /// <summary>
        /// Stores the default type IDs before rebuilding because the private overload reads them to
        /// choose each popup's selection. The popup fields go by ref so the new popups replace
        /// them, and the lists go by ref so a null list loaded from settings is handed back. An
        /// unknown ShortCuts value only stores the defaults.
        /// </summary>
        internal virtual void RepopulateTemplateSelectionListForUser(long userID, ref CEntityList templatesItemsList, ref CEntityList templatesDocsList, ShortCuts sc, long defaultAMTypeID, 
            long defaultADTypeID, bool allowNonTypeItems)
        {
            _selectedItemType = defaultAMTypeID;
            _selectedDocType = defaultADTypeID;

            switch (sc)
            {
                case ShortCuts.SelraNiaMenu:
                    RepopulateTemplateSelectionListForUser(userID, ref templatesItemsList, ref _popItemTypeMenu, templatePopupMenuIndexActionItem, DocTypeEnum.Task, sc, allowNonTypeItems);
                    RepopulateTemplateSelectionListForUser(userID, ref templatesDocsList, ref _popDocTypeMenu, templatePopupMenuIndexDocument, DocTypeEnum.Meeting, sc, allowNonTypeItems);
                    break;

                case ShortCuts.SelraNiaShortCutBar:
                    RepopulateTemplateSelectionListForUser(userID, ref templatesItemsList, ref _popItemTypes, templatePopupShortcutIndexActionItem, DocTypeEnum.Task, sc, allowNonTypeItems);
                    RepopulateTemplateSelectionListForUser(userID, ref templatesDocsList, ref _popDocTypes, templatePopupShortcutIndexDocument, DocTypeEnum.Meeting, sc, allowNonTypeItems);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Rebuilds one template popup: removes the old control at templatePopupIndex, creates a
        /// fresh one there, fills it, then records one selection for the user through
        /// _explorer.SetSelectedType. The selection comes from the saved default, else the no-type
        /// entry, else ID 0 with the default type name.
        /// </summary>
        private void RepopulateTemplateSelectionListForUser(long userID, ref CEntityList templateList, ref Office.CommandBarPopup templateSelectionPopup, 
                                                            int templatePopupIndex, DocTypeEnum docType, ShortCuts sc, bool allowNonTypeItems)
        {
            // Only a popup at that position is deleted, so a different kind of control there stays
            // in place.
            if(ControlsOnGUI != null && ControlsOnGUI.Count > 0 && ControlsOnGUI[templatePopupIndex] is Office.CommandBarPopup)
            {
                ControlsOnGUI[templatePopupIndex].Delete(true);
            }

            // Clearing drops the maps of all popups; after the public overload's two calls only
            // the second popup's map is left here.
            _typeButtonList.Clear();

            if (templateSelectionPopup != null)
            {
                try
                {
                    // The old popup's COM reference is released before the field is replaced;
                    // failures are ignored so the rebuild can continue.
                    Marshal.ReleaseComObject(templateSelectionPopup);
                    templateSelectionPopup = null;
                }
                catch
                {
                }
            }

            templateSelectionPopup = (Office.CommandBarPopup)ControlsOnGUI.Add(Type: Office.MsoControlType.msoControlPopup, Before: templatePopupIndex, Temporary: true);

            // The same map object is registered in both collections, so entries added while
            // filling the popup are visible through either.
            Dictionary<long, Office.CommandBarButton> dict = new Dictionary<long, Office.CommandBarButton>();
            _buttonList.Add(dict);
            _typeButtonList.Add(templateSelectionPopup, dict);
            string defaultTypeName = CommandManager.GetDefaultTypeName(docType);

            templateSelectionPopup.Caption = defaultTypeName;

            // The no-type entry uses ID 0 and the default type name, which is the key the
            // selection logic below looks for.
            if (allowNonTypeItems)
            {
                AddTemplate(userID, 0, defaultTypeName, templateSelectionPopup, docType, sc);
            }

            // A null list is loaded from the user's favourite templates in settings, and through
            // ref the caller gets it too.
            if (templateList == null)
            {
                templateList = ABClientAPI.TemplateManager.GetFavoriteTemplatesFromSettings(userID, docType);
            }

            if (templateList != null)
            {
                foreach (DataRowView drv in CommandManager.CreateTypeView(templateList))
                {
                    // Each row supplies the template ID and name through the list's own ID and
                    // name column names.
                    AddTemplate(userID, (long)drv[templateList.List.EntityIDColumn.ColumnName], (string)drv[templateList.List.NameColumn.ColumnName], templateSelectionPopup, docType, sc);
                }
            }

            if (AddInManager.Instance.Proxy.ABSettings.UI.ShowTemplatesManager)
            {
                AddOpenTemplateManagerEntry(userID, templateSelectionPopup, docType);
            }

            Dictionary<long, Office.CommandBarButton> templateSelectionButtons = _typeButtonList[templateSelectionPopup];

            // Task popups use the action-item default; every other document type uses the document
            // default.
            long? toUse = (docType == DocTypeEnum.Task ? _selectedItemType : _selectedDocType);

            // Without a no-type entry, a default of 0 is replaced by the first template in the
            // view. For example, defaults of 0 and a first row with ID 17 give toUse 17, while an
            // empty list leaves it 0.
            if (!allowNonTypeItems)
            {
                if (toUse != null && toUse == 0)
                {
                    if(templateList != null)
                    {
                        foreach (DataRowView drv in CommandManager.CreateTypeView(templateList))
                        {
                            toUse = (long)drv[templateList.List.EntityIDColumn.ColumnName];
                            break;
                        }
                    }
                }
            }

            // Check to see if we have a saved configuration for this user
            if (toUse != null && toUse != 0)
            {
                long id = toUse.Value;
                string name;

                // A saved ID with no button in this popup falls back to ID 0 and the default type
                // name.
                if(templateSelectionButtons.ContainsKey(id))
                {
                    name = templateSelectionButtons[id].Caption;
                }
                else
                {
                    name = defaultTypeName;
                    id = 0;
                }

                _explorer.SetSelectedType(userID, docType, id, name);

                return;
            }

            // Look for 'No type'
            if (templateSelectionButtons.ContainsKey(0))
            {
                string nameNonType = templateSelectionButtons[0].Caption;

                if (templateSelectionPopup == _popItemTypes)
                {
                    templateSelectionPopup.Caption = nameNonType;

                    _explorer.SetSelectedType(userID, docType, 0, nameNonType);
                }
                else
                {
                    templateSelectionPopup.Caption = nameNonType;

                    _explorer.SetSelectedType(userID, docType, 0, nameNonType);
                }

                return;
            }

            // Nothing saved, and no 'No type' template, show the default
            long id2 = GetSelectedType(userID, docType).TypeID;

            if (templateSelectionButtons.ContainsKey(id2))
            {
                templateSelectionPopup.Caption = templateSelectionButtons[id2].Caption;
            }

            _explorer.SetSelectedType(userID, docType, 0, defaultTypeName);
        }

        /// <summary>
        /// Renames a button's caption and tooltip when the popup has a button for that template ID.
        /// An unknown popup just gets an empty map, and nothing is renamed.
        /// </summary>
        internal void UpdateTemplateName(long userID, long templateID, string templateName, Office.CommandBarPopup templateSelectionPopup)
        {
            if (!_typeButtonList.ContainsKey(templateSelectionPopup))
            {
                _typeButtonList.Add(templateSelectionPopup, new Dictionary<long, Office.CommandBarButton>());
            }

            if (_typeButtonList[templateSelectionPopup].ContainsKey(templateID))
            {
                _typeButtonList[templateSelectionPopup][templateID].Caption = templateName;
                _typeButtonList[templateSelectionPopup][templateID].TooltipText = templateName;
            }
        }

        /// <summary>
        /// True once the shortcut-bar action-item popup has been built; the menu popup is not
        /// considered.
        /// </summary>
        internal bool HasTemplatesSelectionPopupActionItem
        {
            get { return _popItemTypes != null; }
        }

        internal bool HasTemplatesSelectionPopupDocument
        {
            get { return _popDocTypes != null; }
        }

        /// <summary>
        /// Never returns null, because SelectedTypeMemory.Get substitutes an empty SelectedType.
        /// </summary>
        protected SelectedType GetSelectedType(long userID, DocTypeEnum docType)
        {
            return _explorer.CommandManager.SelectedTypeMemory.Get(userID, docType);
        }

        #endregion

        /// <summary>
        /// Release unmanaged resources
        /// </summary>
        override protected void ReleaseUnmanagedResources()
        {
            // Releases the four popup fields, then the buttons in every map ever created, then the
            // buttons and popups still listed in _typeButtonList.
            FinalReleaseComObject(_popItemTypes);
            FinalReleaseComObject(_popDocTypes);
            FinalReleaseComObject(_popItemTypeMenu);
            FinalReleaseComObject(_popDocTypeMenu);

            foreach (Dictionary<long, Office.CommandBarButton> dict in _buttonList)
            {
                foreach (KeyValuePair<long, Office.CommandBarButton> kvp in dict)
                {
                    FinalReleaseComObject(kvp.Value);
                }
            }

            foreach (KeyValuePair<Office.CommandBarPopup, Dictionary<long, Office.CommandBarButton>> kvp in _typeButtonList)
            {
                foreach (KeyValuePair<long, Office.CommandBarButton> kvp2 in kvp.Value)
                {
                    FinalReleaseComObject(kvp2.Value);
                }
                FinalReleaseComObject(kvp.Key);
            }
        }
    }

    /// <summary>
    /// Turns an Image object into a Picture object that can be assigned to command bar buttons.
    /// </summary>
    public sealed class ImageToPictureConverter : AxHost
    {
        /// <summary>
        /// AxHost's protected static GetIPictureDispFromPicture is reachable only from a subclass.
        /// The private constructor keeps this class from being instantiated, so Convert is its only
        /// use.
        /// </summary>
        private ImageToPictureConverter() : base(null)
        {
        }

        public static stdole.IPictureDisp Convert(System.Drawing.Image image)
        {
            return (stdole.IPictureDisp)AxHost.GetIPictureDispFromPicture(image);
        }
    }


}
