/*
 * Base for commands that create a new draft of a chosen type. It keeps the type ID, type name and
 * save flag given at construction. SaveSeletedType can store that type as the explorer's selected
 * type for the current user and a given document kind.
 */
using SelraNia.Common.Types;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal abstract class CreateCommand : Command
    {
        public long TypeID { get; protected set; }
        public string TypeName { get; protected set; }
        public bool SaveSelectedType { get; protected set; }

        protected CreateCommand(CommandManager cm, OutlookExplorer explorer, long typeId, string typeName, bool saveSelectedType)
            :base (cm, explorer)
        {
            TypeID = typeId;
            TypeName = typeName;
            SaveSelectedType = saveSelectedType;
        }

        protected void SaveSeletedType(DocTypeEnum docType)
        {
            Explorer.SetSelectedType(UserID, docType, TypeID, TypeName);
        }
    }
}
