using SelraNia.Office.OutlookAddIn.UI.Resx;
using SelraNia.Office.OutlookAddIn.UICommands;
using Microsoft.Office.Core;

namespace SelraNia.Office.OutlookAddIn.UI
{
	/// <summary>
	/// The controls of the SelraNia Filter bar (Outlook 2003): the document type, related-to-me
	/// and status filters, and the manager buttons.
	/// </summary>
	partial class ABOutlookFilterBar
	{
		private void createFilterBarSubItems()
		{
			if (m_ABFilterBar == null)
			{
				return;
			}

			m_selectDocumentTypeComboBox = CreateFilterComboBox("DocTypeFilter");
			m_selectDocumentTypeComboBox.AddItem(MiscResx.TASKS, INDEX_TASKS);
			m_selectDocumentTypeComboBox.AddItem(MiscResx.MEETINGS, INDEX_MEETINGS);
			m_selectDocumentTypeComboBox.AddItem(MiscResx.ALL_ABDOCUMENTS, INDEX_ALL_ABDOCUMENTS);
			m_selectDocumentTypeComboBox.DropDownLines = INDEX_ALL_ABDOCUMENTS;
			m_selectDocumentTypeComboBox.ListIndex = INDEX_ALL_ABDOCUMENTS;
			m_selectDocumentTypeComboBox.Change += m_selectionDocumentTypeComboBox_Change;

			m_selectDocumentRelatedToMeComboBox = CreateFilterComboBox("RelToMeFilter");
			m_selectDocumentRelatedToMeComboBox.Change += m_selectDocumentRelatedToMeComboBox_Change;

			m_selectDocumentStatusComboBox = CreateFilterComboBox("StatusFilter");
			m_selectDocumentStatusComboBox.Change += m_selectDocumentStatusComboBox_Change;

			m_openTemplatesManagerShortcutButton = CreateShortcutButton("OpenTypeWindow", CmdType.OpenTypeWindow, 0);
			m_openTemplatesManagerShortcutButton.BeginGroup = true;
			m_openQuickSearchShortcutButton = CreateShortcutButton("Search", CmdType.OpenSearchWindow, Consts.OPEN_QUICK_SEARCHES_BUTTON_FACEID);
			m_openSearchesManagerShortcutButton = CreateShortcutButton("OpenMyViewsWindow", CmdType.OpenMyViewsWindow, Consts.OPEN_SEARCHES_MANAGER_BUTTON_FACEID);
			m_openReportsManagerShortcutButton = CreateShortcutButton("OpenReportWindow", CmdType.OpenReportWindow, Consts.OPEN_REPORTS_MANAGER_BUTTON_FACEID);
			m_openRecurrentTasksWindowShortcutButton = CreateShortcutButton("OpenRecurrentTasksWindow", CmdType.OpenRecurrentTasksWindow, 0);
		}

		private CommandBarComboBox CreateFilterComboBox(string objectId)
		{
			CommandBarComboBox comboBox = (CommandBarComboBox)m_ABFilterBar.Controls.Add(Type: MsoControlType.msoControlComboBox, Temporary: true);
			comboBox.Caption = ResxUtil.GetResource("DD", objectId, ResxUtil.PROPERTY_LABEL);
			comboBox.TooltipText = comboBox.Caption;
			return comboBox;
		}

		private CommandBarButton CreateShortcutButton(string objectId, CmdType cmdType, int faceID)
		{
			CommandBarButton btn = createButton(m_ABFilterBar, ResxUtil.GetResource("BTN", objectId, ResxUtil.PROPERTY_LABEL), true, cmdType, CommandEventHandler);
			if (faceID > 0)
			{
				SetButtonImage(ref btn, faceID);
			}
			return btn;
		}
	}
}
