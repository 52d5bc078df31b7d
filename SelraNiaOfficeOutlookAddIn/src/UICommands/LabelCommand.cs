/*
 * Opens label selection for all selected documents at once, passing their document IDs and a false
 * flag to the client API.
 */
using SelraNia.Client.API;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Office.Common.RibbonCore;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;
using Microsoft.Office.Interop.Outlook;
using System.Collections.Generic;
using System.Linq;
using System;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Office.OutlookAddIn.Helpers;
using System.Data;


namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class LabelCommand : Command
    {
        public LabelCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {
        }

        public override void Execute()
        {
            Log.ClientLog.Debug("Executing LabelCommand");
            List<long> docIDs = GetSelectedDocIDs();
            // Logs the IDs as a comma-separated list, for example [12,15,40] for three selected
            // items. An empty selection logs [].
            Log.ClientLog.Debug("Selected DocIDs: [" + String.Join(",", docIDs.Select(d => d.ToString()).ToArray()) + "]");
            // The list is empty when nothing is selected or when the explorer is outside the
            // add-in's folder, and it is passed on as it is.
            AddInManager.Instance.ClientAPI.SelectLabels(UserID, docIDs, false);
        }

        public override string ErrorMessage
        {
            get { return string.Empty; }
        }
    }
}
