/*
 * Best practice action editor: DataBind supplies the template, practice and action details, and
 * ActionType and ActionLink expose the edited action.
 */
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.BestPractice;
using System.Windows.Forms;

namespace SelraNia.Client.Common.View
{
    public interface IBestPracticeActionEditor
    {
         BestPracticeActionType ActionType { get; }
         string ActionLink { get; }
         void DataBind(long userID, CTemplateDataset template, long practiceID, string actionText, string actionGuid, BestPracticeActionType actionType, string actionTooltip);

         DialogResult ShowDialog();

        void Show();
    }
}
