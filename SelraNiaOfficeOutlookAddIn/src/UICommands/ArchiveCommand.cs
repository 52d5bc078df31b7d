/*
 * Archives the Outlook selection by moving its documents to the recycle bin through the client API
 * and then deleting the selected mail items. The whole selection is skipped if any item has an
 * open dialog. A failed recycle call is rethrown with the IDs, while a failed local deletion is
 * only logged.
 */
using System;
using System.Collections.Generic; 
using System.Linq;
using SelraNia.Common.Logging;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.View;
using SelraNia.Office.OutlookAddIn.UI;
using Microsoft.Office.Interop.Outlook;
using SelraNia.Client.API;
using SelraNia.Client.Logic;
using SelraNia.Client.UI;
using Application = Microsoft.Office.Interop.Outlook.Application;
using Exception = System.Exception;
using _Attachments = Microsoft.Office.Interop.Outlook.Attachments;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
	class ArchiveCommand : BaseDeleteCommand
	{
		public ArchiveCommand(CommandManager cm, OutlookExplorer exp) : base(cm, exp) { }

		public override void Execute()
		{
			List<long> ids = GetSelectedDocIDs();
			// Any ID with an open item dialog turns this false, so the whole selection is left
			// alone. An empty selection stays true.
			bool canOpen = true;
			foreach (long id in ids) {
				canOpen = canOpen && !CommandManager.IsItemDialogOpen(UserID, id);
			}

			if (canOpen) {
				try {
					((IClientAPI)AddInManager.Instance.Proxy).EntityAPI.MoveToRecycle(UserID, ids.ToArray());
				} catch (Exception exc) {
					throw new Exception("Error while trying to archive items " + string.Join(",", ids.Select(id => id.ToString()).ToArray()), exc);
				}
				try {
					// This runs only after MoveToRecycle returned, because a failure there is
					// rethrown above and leaves the mail items in place.
					DeleteCurrentSelectionItems();
				} catch (Exception exc) {
					// The error is logged and not rethrown, because the items are already archived
					// on the server.
					Log.GetLog().Error(string.Format("Error while trying to delete mail items {0} after they were successfully archived.", string.Join(",", ids.Select(id => id.ToString()).ToArray())), exc);
				}
				
			}
		}



	}
}
