using System.IO;
using SelraNia.Common.Types;
using SelraNia.Office.OutlookAddIn.UI.Resx;
using SelraNia.Office.OutlookAddIn.UICommands;
using Microsoft.Office.Core;

namespace SelraNia.Office.OutlookAddIn.UI
{
	/// <summary>
	/// The buttons of the SelraNia toolbar (Outlook 2003): new task and its template popup
	/// (positions 1 and 2), new meeting and its template popup (3 and 4), then the actions on the
	/// selected item.
	/// </summary>
	internal partial class ABOutlookShortcutBar
	{
		private void createABShortcutBarSubItems()
		{
			if (_commandBar == null)
			{
				return;
			}

			_btnCreateTask = createButton(_commandBar, ResxUtil.GetResource("BTN", "CreateNewItem", ResxUtil.PROPERTY_LABEL), true, CmdType.CreateNewItem, CreateTaskEventHandler);
			_popItemTypes = (CommandBarPopup)_commandBar.Controls.Add(Type: MsoControlType.msoControlPopup, Temporary: true);
			_popItemTypes.Caption = CommandManager.GetDefaultTypeName(DocTypeEnum.Task);
			_btnCreateDoc = createButton(_commandBar, ResxUtil.GetResource("BTN", "CreateNewDoc", ResxUtil.PROPERTY_LABEL), true, CmdType.CreateNewDoc, CreateDocEventHandler);
			_popDocTypes = (CommandBarPopup)_commandBar.Controls.Add(Type: MsoControlType.msoControlPopup, Temporary: true);
			_popDocTypes.Caption = CommandManager.GetDefaultTypeName(DocTypeEnum.Meeting);

			_btnAccept = CreateBarButton("Accept", CmdType.Accept);
			_btnAccept.BeginGroup = true;
			_btnForward = CreateBarButton("Forward", CmdType.Forward);
			_btnReject = CreateBarButton("Decline", CmdType.Decline);
			_btnRespond = CreateBarButton("Respond", CmdType.Respond);
			_btnClose = CreateBarButton("Complete", CmdType.Complete);
			_btnReopen = CreateBarButton("Reopen", CmdType.Reopen);
			_btnCancel = CreateBarButton("Cancel", CmdType.Cancel);
			_btnFreeze = CreateBarButton("Freeze", CmdType.Freeze);
			_btnDuplicate = CreateBarButton("Duplicate", CmdType.Duplicate);
			_btnPrint = CreateBarButton("Print", CmdType.Print);
			_btnArchive = CreateBarButton("Archive", CmdType.Archive);
			_btnDelete = CreateBarButton("Delete", CmdType.Delete);
			_btnRefresh = CreateBarButton("Refresh", CmdType.Refresh);
			_btnRefresh.BeginGroup = true;

			// The data set viewer is for support only: it appears when tracing is switched on.
			if (File.Exists(m_enableTraceFile))
			{
				_btnMailItemDataSet = CreateBarButton("Debug", CmdType.DebugMailItem);
			}
		}

		private CommandBarButton CreateBarButton(string objectId, CmdType cmdType)
		{
			return createButton(_commandBar, ResxUtil.GetResource("BTN", objectId, ResxUtil.PROPERTY_LABEL), true, cmdType, CommandEventHandler);
		}
	}
}
