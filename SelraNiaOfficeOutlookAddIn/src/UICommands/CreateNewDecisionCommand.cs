/*
 * Creates a decision draft of the stored type in the folder currently selected in the explorer,
 * and reports the decision-creation error text.
 */
using SelraNia.Common.Types;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;
using SelraNia.Shared.Resources.Messages;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class CreateNewDecisionCommand : CreateCommand
    {
        public CreateNewDecisionCommand(CommandManager cm, OutlookExplorer explorer, long typeId, string typeName,
            bool saveSelectedType)
            : base(cm, explorer, typeId, typeName, saveSelectedType)
        {
        }

        public override string ErrorMessage
        {
            get { return Errors.DecisionCreationFailed; }
        }

        public override void Execute()
        {
            // Unlike the task and meeting commands, this one does not read the SaveSelectedType
            // flag, so the explorer's selected type stays as it was.
            AddInManager.Instance.ClientAPI.CreateDraft(UserID, DocTypeEnum.Decision, TypeID, CurrentFolderPath);
        }

    }
}
