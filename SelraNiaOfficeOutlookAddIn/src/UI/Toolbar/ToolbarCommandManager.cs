/*
 * Drives the classic command-bar interface through the CommandManager contract using three bars: a
 * menu, a shortcut bar and a filter bar. The constructor builds all three and routes each bar's
 * CommandInvoked event into one handler, which hands the command to the base InvokeCommand.
 * Enable, caption and template calls are fanned out only to the bars that carry the matching
 * control. The inherited _disposing flag is shared by Dispose and CommandBarsVisible, so once
 * disposal starts the bars can no longer be shown again.
 */
using SelraNia.Common;
using SelraNia.Common.Types;
using ClientDataSets = SelraNia.Common.ClientDataSets;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UICommands;

namespace SelraNia.Office.OutlookAddIn.UI.Toolbar
{
	internal class ToolbarCommandManager : CommandManager
	{
        /// <summary>
        /// The three bars are assigned only in the constructor. Dispose releases them but leaves
        /// the references set, so methods called after Dispose still reach the disposed bars.
        /// </summary>
        private readonly ABOutlookMenu _menu;
        private readonly ABOutlookShortcutBar _shortcutBar;
		private readonly ABOutlookFilterBar _filterBar;

        /// <summary>
        /// Each bar is built before its handler is attached, so commands raised while it is being
        /// created are not routed. The menu and shortcut bar start with their buttons disabled,
        /// while the filter bar keeps its default state.
        /// </summary>
        public ToolbarCommandManager(OutlookExplorer oe) : base(oe)
        {
            _menu = new ABOutlookMenu(oe);
            _menu.CreateMenu();
            _menu.EnableButtons = false;
            _menu.CommandInvoked += CommandInvokedHandler;

            _shortcutBar = new ABOutlookShortcutBar(oe);
            _shortcutBar.CreateShortcutBar();
            _shortcutBar.EnableButtons = false;
            _shortcutBar.CommandInvoked += CommandInvokedHandler;

            _filterBar = new ABOutlookFilterBar(oe);
            _filterBar.CreateFilterBar();
            _filterBar.CommandInvoked += CommandInvokedHandler;
        }

        /// <summary>
        /// The getter reports only the filter bar's visibility. In the chained assignment the
        /// setter first sets the menu's EnableAllButtons, then the shortcut bar's visibility, then
        /// the filter bar's visibility. The menu's buttons are enabled or disabled, but its
        /// visibility is not changed.
        /// </summary>
        public override bool CommandBarsVisible
        {
            get { return _filterBar != null && _filterBar.Visible; }
            set
            {
                // After Dispose has started, a request to show the bars is ignored, but hiding
                // still goes through.
                if (value && _disposing) return;
                if (_filterBar != null)
                    _filterBar.Visible = _shortcutBar.Visible = _menu.EnableAllButtons = value;
            }
        }

        public override bool IsRibbon
        {
            get { return false; }
        }

        /// <summary>
        /// Each command is mapped to the flag on every bar that shows a matching control; commands
        /// not listed here are ignored. For example, OpenReportWindow updates both the filter bar
        /// and the menu, while Refresh updates only the shortcut bar.
        /// </summary>
        public override void EnableCommand(CmdType cmd, bool enabled)
        {
            switch (cmd)
            {
                case CmdType.CreateNewItem:
                    _shortcutBar.CanCreateNew = enabled;
                    _menu.CanCreateNew = enabled;
                    break;
                case CmdType.CreateNewDoc:
                    _shortcutBar.CanCreateNewAD = enabled;
                    _menu.CanCreateNewAD = enabled;
                    break;
                case CmdType.SelectItemType:
                    _menu.CanTypesDropDown = enabled;
                    break;
                case CmdType.SelectDocType:
                    _menu.CanDocTypesDropDown = enabled;
                    break;
                case CmdType.Refresh:
                    _shortcutBar.CanRefresh = enabled;
                    break;
                case CmdType.Delete:
                    _shortcutBar.CanDelete = enabled;
                    break;
                case CmdType.Complete:
                    _shortcutBar.CanClose = enabled;
                    break;
                case CmdType.Archive:
                    _shortcutBar.CanArchive = enabled;
                    break;
                case CmdType.Decline:
                    _shortcutBar.CanReject = enabled;
                    break;
                case CmdType.Reopen:
                    _shortcutBar.CanReopen = enabled;
                    break;
                case CmdType.Cancel:
                    _shortcutBar.CanCancel = enabled;
                    break;
                case CmdType.Freeze:
                    _shortcutBar.CanFreeze = enabled;
                    break;
                case CmdType.Forward:
                    _shortcutBar.CanForward = enabled;
                    break;
                case CmdType.Print:
                    _shortcutBar.CanPrint = enabled;
                    break;
                case CmdType.Duplicate:
                    _shortcutBar.CanDuplicate = enabled;
                    break;
                case CmdType.Accept:
                    _shortcutBar.CanImOnIt = enabled;
                    break;
                case CmdType.Respond:
                    _shortcutBar.CanResponse = enabled;
                    break;
                case CmdType.UseFilters:
                    _filterBar.CanUseFilters = enabled;
                    break;
                case CmdType.OpenReportWindow:
                    _filterBar.CanOpenReportsManager = enabled;
                    _menu.CanOpenReportsManager = enabled;
                    break;
                // Search and My Views share the same controls, so whichever of the two is set last
                // decides their state.
                case CmdType.OpenSearchWindow:
                case CmdType.OpenMyViewsWindow:
                    _menu.CanOpenSearchesManager = enabled;
                    _filterBar.CanOpenSearchesManager = enabled;
                    break;
                case CmdType.OpenTypeWindow:
                    _menu.CanOpenTypesManager = enabled;
                    _filterBar.CanOpenTypesManager = enabled;
                    break;
                // From here on, some menu controls are switched through methods rather than
                // properties. Only OpenRecurrentTasksWindow also reaches the filter bar.
                case CmdType.OpenSettingsWindow:
                    _menu.EnableUserSettingsButton(enabled);
                    break;
                case CmdType.OpenRecurrentTasksWindow:
                    _menu.EnableOpenRecurrentTasksButton(enabled);
                    _filterBar.CanOpenRecurrentTaskWindow = enabled;
                    break;
                case CmdType.Help:
                    _menu.CanOpenHelp = enabled;
                    break;
                case CmdType.About:
                    _menu.CanOpenAbout = enabled;
                    break;
                case CmdType.ServerSync:
                    _menu.EnableRefreshStorageButton(enabled);
                    break;
                case CmdType.RefreshSchedules:
                    _menu.EnableRefreshSchedulesButton(enabled);
                    break;
            }
        }

		/// <summary>
		/// The filter bar has no template caption, so only the menu and the shortcut bar are
		/// updated.
		/// </summary>
		public override void SetSelectedTypeCaption(DocTypeEnum docType, string value)
		{
			_menu.SetSelectedTemplateCaption(docType, value);
			_shortcutBar.SetSelectedTemplateCaption(docType, value);
		}

		/// <summary>
		/// Task templates go into the action-item popup and Meeting templates into the document
		/// popup; any other DocTypeEnum value adds nothing. Both bars are gated on the shortcut
		/// bar's popup check alone, so if that bar lacks the popup, the menu gets no entry either.
		/// Each bar passes its own ShortCuts identifier.
		/// </summary>
		public override void AddTypeEntry(long userID, long templateID, string templateName, DocTypeEnum docType)
		{
            if (docType == DocTypeEnum.Task)
            {
                if (_shortcutBar.HasTemplatesSelectionPopupActionItem)
                {
                    _shortcutBar.AddTemplate(userID,
                                             templateID,
                                             templateName,
                                             _shortcutBar.TemplateSelectionPopupActionItem,
                                             docType, OutlookGUIControl.ShortCuts.SelraNiaShortCutBar);
                    _menu.AddTemplate(userID,
                                      templateID,
                                      templateName,
                                      _menu.TemplateSelectionPopupActionItem,
                                      docType, OutlookGUIControl.ShortCuts.SelraNiaMenu);
                }
            }
            else if (docType == DocTypeEnum.Meeting && _shortcutBar.HasTemplatesSelectionPopupDocument)
            {
                _shortcutBar.AddTemplate(userID,
                                         templateID,
                                         templateName,
                                         _shortcutBar.TemplateSelectionPopupDocument,
                                         docType, OutlookGUIControl.ShortCuts.SelraNiaShortCutBar);
                _menu.AddTemplate(userID,
                                  templateID,
                                  templateName,
                                  _menu.TemplateSelectionPopupDocument,
                                  docType, OutlookGUIControl.ShortCuts.SelraNiaMenu);
            }
		}

        /// <summary>
        /// Uses the same Task and Meeting routing as AddTypeEntry, but without checking that the
        /// popup exists first.
        /// </summary>
        public override void UpdateTypeName(long userID, long templateID, string templateName, DocTypeEnum docType)
        {
            if (docType == DocTypeEnum.Task)
            {
                _menu.UpdateTemplateName(userID, templateID, templateName, _menu.TemplateSelectionPopupActionItem);
                _shortcutBar.UpdateTemplateName(userID, templateID, templateName, _shortcutBar.TemplateSelectionPopupActionItem);
            }
            else if (docType == DocTypeEnum.Meeting)
            {
                _menu.UpdateTemplateName(userID, templateID, templateName, _menu.TemplateSelectionPopupDocument);
                _shortcutBar.UpdateTemplateName(userID, templateID, templateName, _shortcutBar.TemplateSelectionPopupDocument);
            }
        }

		/// <summary>
		/// The lists are passed by reference, first to the shortcut bar and then to the menu. If
		/// the shortcut bar replaces either list, the menu receives the replacement, and so does
		/// the caller.
		/// </summary>
		public override void PopulateTypeList(long userID,
											  ref ClientDataSets.CEntityList itemTypeList,
											  ref ClientDataSets.CEntityList docTypeList,
											  long selectedItemType,
											  long selectedDocType,
											  bool allowNonTypeItems)
		{
			if (_shortcutBar != null)
                _shortcutBar.RepopulateTemplateSelectionListForUser(userID,
				                                                   ref itemTypeList,
				                                                   ref docTypeList,
				                                                   OutlookGUIControl.ShortCuts.SelraNiaShortCutBar,
																   selectedItemType,
																   selectedDocType,
                                                                   allowNonTypeItems);

            if (_menu != null)
                _menu.RepopulateTemplateSelectionListForUser(userID,
                                                            ref itemTypeList,
                                                            ref docTypeList,
                                                            OutlookGUIControl.ShortCuts.SelraNiaMenu,
                                                            selectedItemType,
                                                            selectedDocType,
                                                            allowNonTypeItems);
		}

		public override void PopulateRelationFilter(string userName)
		{
			_filterBar.PopulateRelatedToMeList(userName);
		}

		/// <summary>
		/// Only the menu and the shortcut bar are disabled here. The filter bar is left as it is,
		/// and nothing is disposed.
		/// </summary>
		public override void RemoveCommandBar()
		{
            _menu.DisableAddIn();
            _shortcutBar.DisableAddIn();
		}

		public override void ApplyViewFilter()
		{
			if (_filterBar != null)
				_filterBar.ApplyViewFilter();
		}

		/// <summary>
		/// Each bar is updated in its own try block, in the order shortcut bar, menu, filter bar.
		/// With ignoreExceptions set to true, a failure in the shortcut bar still lets the menu and
		/// the filter bar be updated. With it set to false, the first failure is rethrown and the
		/// remaining bars are left unchanged.
		/// </summary>
		public override void EnableAllButtons(bool enabled, bool ignoreExceptions)
		{
			try
			{
                _shortcutBar.EnableAllButtons = enabled;
			} 
			catch
			{
				if (!ignoreExceptions)
					throw;
			}
			try
			{
                _menu.EnableAllButtons = enabled;
			} 
			catch
			{
				if (!ignoreExceptions)
					throw;
			}
			try
			{
                _filterBar.EnableAllButtons = enabled;
			} 
			catch
			{
				if (!ignoreExceptions)
					throw;
			}
		}

		/// <summary>
		/// Looks up the command bar named "Standard" through the shortcut bar. Nothing happens if
		/// the shortcut bar is null or no bar by that name is found.
		/// </summary>
		public override void SetStandardCommandBarVisibility(bool visible)
		{
            if (_shortcutBar == null) return;
			Microsoft.Office.Core.CommandBar standardBar = _shortcutBar.GetShortcutBarByName("Standard");
			if (standardBar != null)
				standardBar.Visible = visible;
		}

		public override void Dispose()
		{
			if (_disposing) return;
			// The flag is set before the bars are disposed, so a second call returns at once and
			// CommandBarsVisible refuses to show the bars from here on.
			_disposing = true;
			if (_menu != null)
				_menu.Dispose();
			if (_shortcutBar != null)
				_shortcutBar.Dispose();
			if (_filterBar != null)
				_filterBar.Dispose();
		}

		/// <summary>
		/// Performs no action for this manager.
		/// </summary>
		public override void ActivateCommandBar(OutlookExplorer exp)
		{
		}

		/// <summary>
		/// Performs no action for this manager.
		/// </summary>
		public override void HandleABFolderSwitch(OutlookExplorer exp)
		{
		}

        /// <summary>
        /// All three bars share this handler. The sender is ignored, so a command behaves the same
        /// whichever bar raised it.
        /// </summary>
        private void CommandInvokedHandler(object sender, CommandEventArgs e)
        {
            InvokeCommand(e.CmdType, e.TypeID, e.TypeName, e.SaveType, e.Explorer);
        }
	}
}
