/*
 * Lists the user-level commands in one enum. Item actions carry the Item_ prefix and file transfer
 * actions carry the File_ prefix.
 */
namespace SelraNia.Client.Common.Commands
{
    /// <summary>
    /// Members are numbered from zero in declaration order, so inserting one shifts every later
    /// value.
    /// </summary>
    public enum UserCommand
    {
        Item_Send,
        Item_Publish,
        Item_Save,
        Item_Reopen,
        Item_Forward,
        Item_Decline,
        Item_Duplicate,
        Item_ImOnIt,
        Item_Complete,
        Item_Refresh,
        Item_Edit,
        Item_Print,
        Item_Delete,
        Item_Archive,
        Item_Freeze,
        Item_Cancel,
        Item_EmailEveryone,
        Item_EmailInitiator,
        Item_Attach,
        Item_AttachLink,
        Item_AddActionMail,
        Item_AddActionDoc,
        Item_OpenOptionsDialog,
        Item_CheckSpelling,
        Item_ViewResponses,
        File_Export,
        File_Import
    }
}
