/*
 * Debug aid that shows or saves the cached data set behind selected mail items. The path depends
 * on how many items the explorer has selected. Several items are saved to XML after a yes/no
 * prompt, one item is shown in a viewer, and none opens an empty viewer.
 */
using System.Windows.Forms;
using SelraNia.Client.UI;
using SelraNia.Client.Common.Utils;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;
using SelraNia.Office.OutlookAddIn.Helpers;
using Microsoft.Office.Interop.Outlook;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class DebugMailItemCommand : Command
    {
        public DebugMailItemCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {
        }

        public override void Execute()
        {
            // This reads Explorer.Selection directly, without the base helpers' check that the
            // explorer is inside the add-in's folder.
            if (Explorer.Selection.Count > 1)
            {
                if (MessageBox.Show("Do you want to save muliple Mail Items? ", "Save Mail Items", MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    foreach (MailItem item in Explorer.Selection)
                    {
                        TraceHelper.SaveDataSetToXML(MailItemManipulator.Instance.GetCDocDataSetFromCache(item));
                    }
                }
            }
            else if(Explorer.Selection.Count.Equals(1))
            {
                CachedItemDataSetViewer debugViewer = new CachedItemDataSetViewer();
                // GetSelectedMailItem does check the folder, so outside it the cache lookup is
                // given null.
                MailItem mailItem = GetSelectedMailItem();
                debugViewer.CurrDataSet = MailItemManipulator.Instance.GetCDocDataSetFromCache(mailItem);
                debugViewer.Show();
            }
            else
            {
                CachedItemDataSetViewer debugViewer = new CachedItemDataSetViewer();
                debugViewer.Show();
            }
            
       }
	}
}
