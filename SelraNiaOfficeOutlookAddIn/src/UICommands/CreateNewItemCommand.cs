/*
 * Creates a task draft of the stored type in the folder currently selected in the explorer, and
 * reports the task-creation error text.
 */
using SelraNia.Common.Types;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;
using SelraNia.Shared.Resources.Messages;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class CreateNewItemCommand : CreateCommand
    {
        public CreateNewItemCommand(CommandManager cm, OutlookExplorer explorer, long typeId, string typeName, bool saveSelectedType)
            : base(cm, explorer, typeId, typeName, saveSelectedType)
        {
        }

        public override string ErrorMessage
        {
            get { return Errors.TaskCreationFailed; }
        }

        public override void Execute()
        {
            // Saving runs before CreateDraft, so the selected type is stored even if creating the
            // draft then fails.
            if (SaveSelectedType)
            {
                SaveSeletedType(DocTypeEnum.Task);
            }
            AddInManager.Instance.ClientAPI.CreateDraft(UserID, DocTypeEnum.Task, TypeID, CurrentFolderPath);
        }

    }
}
