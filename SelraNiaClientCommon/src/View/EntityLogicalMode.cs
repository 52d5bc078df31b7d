namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// Represents the reason tasks form is shown.
    /// </summary>
    public enum EntityLogicalMode
    { 
        /// <summary>
        /// Numbering starts at 1, so a zero value is not a defined mode.
        /// </summary>
        View = 1,
        Attachments,
        ProcessExplorer,
        BestPractice,
        Edit,
        Responses,
        GraphicProcessExplorer,
        Print,
        AddUsersView,
        None = 0
    }
}
