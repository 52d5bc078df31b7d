using SelraNia.Common.Types;
using SelraNia.Office.OutlookAddIn.Helpers;
using SelraNia.Office.OutlookAddIn.UI.Resx;
using SelraNia.Office.OutlookAddIn.UICommands;
using Microsoft.Office.Core;

namespace SelraNia.Office.OutlookAddIn.UI
{
	/// <summary>
	/// The entries of the Action&amp;Base menu (Outlook 2003): the item and document template
	/// popups first (positions 1 and 2, rebuilt per user), then the manager and settings entries.
	/// </summary>
	internal partial class ABOutlookMenu
	{
		private void CreateABMenuSubItems()
		{
			if (_menu == null)
			{
				return;
			}

			_popItemTypeMenu = (CommandBarPopup)_menu.Controls.Add(Type: MsoControlType.msoControlPopup, Temporary: true);
			_popItemTypeMenu.Caption = CommandManager.GetDefaultTypeName(DocTypeEnum.Task);
			_popDocTypeMenu = (CommandBarPopup)_menu.Controls.Add(Type: MsoControlType.msoControlPopup, Temporary: true);
			_popDocTypeMenu.Caption = CommandManager.GetDefaultTypeName(DocTypeEnum.Meeting);

			_btnOpenTypeWindow = CreateMenuButton("OpenTypeWindow", CmdType.OpenTypeWindow, 0);
			_btnOpenTypeWindow.BeginGroup = true;
			_btnOpenQuickSearchWindow = CreateMenuButton("Search", CmdType.OpenSearchWindow, Consts.OPEN_QUICK_SEARCHES_BUTTON_FACEID);
			_btnOpenSearchWindow = CreateMenuButton("OpenMyViewsWindow", CmdType.OpenMyViewsWindow, Consts.OPEN_SEARCHES_MANAGER_BUTTON_FACEID);
			_btnOpenReportWindow = CreateMenuButton("OpenReportWindow", CmdType.OpenReportWindow, Consts.OPEN_REPORTS_MANAGER_BUTTON_FACEID);
			if (!SettingsWrapper.UI_HideRecurrentTasks)
			{
				_btnRecurrentTasksWindow = CreateMenuButton("OpenRecurrentTasksWindow", CmdType.OpenRecurrentTasksWindow, 0);
			}

			_btnOpenUserSettings = CreateMenuButton("OpenSettingsWindow", CmdType.OpenSettingsWindow, Consts.SETTINGS_BUTTON_FACEID);
			_btnOpenUserSettings.BeginGroup = true;
			_btnRefreshStorage = CreateMenuButton("ServerSync", CmdType.ServerSync, 0);
			_btnRefreshSchedules = CreateMenuButton("RefreshSchedules", CmdType.RefreshSchedules, 0);

			_btnHelp = CreateMenuButton("Help", CmdType.Help, 0);
			_btnHelp.BeginGroup = true;
			_btnAbout = CreateMenuButton("About", CmdType.About, 0);
		}

		private CommandBarButton CreateMenuButton(string objectId, CmdType cmdType, int faceID)
		{
			CommandBarButton btn = createButton(_menu, ResxUtil.GetResource("BTN", objectId, ResxUtil.PROPERTY_LABEL), true, cmdType, CommandEventHandler);
			if (faceID > 0)
			{
				SetButtonImage(ref btn, faceID);
			}
			return btn;
		}
	}
}
