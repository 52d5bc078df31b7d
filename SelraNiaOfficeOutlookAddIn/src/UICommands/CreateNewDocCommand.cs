/*
 * Creates a meeting draft of the stored type in the folder currently selected in the explorer, and
 * reports the meeting-creation error text.
 */
using SelraNia.Common.Types;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;
using SelraNia.Shared.Resources.Messages;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class CreateNewDocCommand : CreateCommand
    {
        public CreateNewDocCommand(CommandManager cm, OutlookExplorer explorer, long typeId, string typeName,
            bool saveSelectedType)
            : base(cm, explorer, typeId, typeName, saveSelectedType)
        {
        }

        public override string ErrorMessage
        {
            get { return Errors.MeetingCreationFailed; }
        }

        public override void Execute()
        {
            // When the flag is set, the type is stored as the explorer's selected meeting type
            // before the draft is created.
            if (SaveSelectedType)
            {
                SaveSeletedType(DocTypeEnum.Meeting);
            }
            AddInManager.Instance.ClientAPI.CreateDraft(UserID, DocTypeEnum.Meeting, TypeID, CurrentFolderPath);
        }

    }
}
